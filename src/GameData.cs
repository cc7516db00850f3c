/*
 * Holds runtime state shared across screens: a pause flag and the index-change events that
 * MissionBox subscribes to.
 */
using System;

/// <summary>
/// 运行时游戏数据
/// </summary>
public class GameData : SingletonBase<GameData>
{
    public bool IsPause;
    public Action<int> AchievementChangeEvent;
    public Action<int> DailyChangeEvent;
}
