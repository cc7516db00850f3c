/*
 * A mission box with a daily tab and an achievement tab. Init touches the daily and achievement
 * check managers first. It then spawns six daily rows and one achievement row for each entry in
 * the saved current-id array. Next it subscribes to GameData's change events and refreshes the
 * home tip. Each event carries a row index; its handler rebuilds that row and updates the tip
 * again. The two Check methods count the rows in the NowGet state.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 任务界面：每日任务和成就两个选项卡
/// </summary>
public class MissionBox : UIBoxBase
{
    public static MissionBox Instance;

    public Transform tabContainer;
    public GameObject dailyContent;
    public GameObject achievementContent;

    private const int dailyCount = 6;
    private List<TabItem> tabList;
    private List<DailyItem> dailyList = new List<DailyItem>();
    private List<AchievementItem> achievementList = new List<AchievementItem>();

    public override void Init()
    {
        base.Init();
        Instance = this;
        //先初始化每日任务（跨天重置）和成就（创建存档槽）
        _ = MonoSingletonBase<DailyCheckManager>.Instance;
        // Reading Instance runs Init on first access, through MonoSingletonBase; the discard keeps
        // only that side effect.
        _ = MonoSingletonBase<AchievementCheckManager>.Instance;

        SpawnPool itemPool = PoolManager.Pools["UIItemPool"];
        tabList = Util.SpawnTabs(tabContainer, new string[] { "每日任务", "成就" }, this);

        for (int i = 0; i < dailyCount; i++)
        {
            DailyItem dailyItem = itemPool.Spawn("DailyItem").GetComponent<DailyItem>();
            dailyItem.transform.parent = dailyContent.transform;
            // Rows stack downward 110 apart from y = 150, so row 5 sits at y = -400.
            dailyItem.transform.localPosition = new Vector3(0, 150 - i * 110, 0);
            dailyItem.Init(i);
            dailyList.Add(dailyItem);
        }

        int[] currentIdArr = SingletonBase<PlayerData>.Instance.GetAchievementCurrentId();
        for (int i = 0; i < currentIdArr.Length; i++)
        {
            AchievementItem achievementItem = itemPool.Spawn("AchievementItem").GetComponent<AchievementItem>();
            achievementItem.transform.parent = achievementContent.transform;
            achievementItem.transform.localPosition = new Vector3(0, 150 - i * 110, 0);
            // The id is set before Init so that the row builds from it; AchievementChange repeats
            // this order.
            achievementItem.SetId(currentIdArr[i]);
            achievementItem.Init(i);
            achievementList.Add(achievementItem);
        }

        // Subscribes only after both lists are filled, since the handlers index into them.
        SingletonBase<GameData>.Instance.DailyChangeEvent += DailyChange;
        SingletonBase<GameData>.Instance.AchievementChangeEvent += AchievementChange;
        // The daily tab opens first.
        ChangeTab(0);
        HomeBox.Instance.SetTipState();
    }

    // The GameData singleton outlives the scene, so a destroyed box stops listening.
    void OnDestroy()
    {
        SingletonBase<GameData>.Instance.DailyChangeEvent -= DailyChange;
        SingletonBase<GameData>.Instance.AchievementChangeEvent -= AchievementChange;
    }

    public override void ChangeTab(int tabIndex)
    {
        base.ChangeTab(tabIndex);
        Util.SelectTab(tabList, tabIndex);
        // Index 0 shows the daily content and index 1 the achievements; any other index hides
        // both.
        dailyContent.SetActive(tabIndex == 0);
        achievementContent.SetActive(tabIndex == 1);
    }

    private void DailyChange(int index)
    {
        // The index must fall within the six daily rows.
        dailyList[index].Init(index);
        HomeBox.Instance.SetTipState();
    }

    private void AchievementChange(int index)
    {
        // Re-reads the whole id array from PlayerData and takes this row's entry.
        achievementList[index].SetId(SingletonBase<PlayerData>.Instance.GetAchievementCurrentId()[index]);
        achievementList[index].Init(index);
        HomeBox.Instance.SetTipState();
    }

    /// <summary>
    /// 可领取的每日任务数量
    /// </summary>
    public int CheckDailyCount()
    {
        return dailyList.FindAll(item => item.getState == GetState.NowGet).Count;
    }

    /// <summary>
    /// 可领取的成就数量
    /// </summary>
    public int CheckAchievementCount()
    {
        return achievementList.FindAll(item => item.getState == GetState.NowGet).Count;
    }
}
