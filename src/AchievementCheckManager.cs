/*
 * Tracks achievement progress for a fixed grid of 24 achievement types, each with up to three
 * levels. It uses table rows read from AchievementData and per-slot progress stored in PlayerData.
 * Init must run first: it makes sure PlayerData holds one current row id per slot, creating them
 * if needed, then builds the target grid and the set of finished ids. Check is then called with a
 * type and an amount. It finds every slot whose current id is a row of that type and writes the
 * new progress through UpdateState, which saves it and raises AchievementChangeEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class AchievementCheckManager : MonoSingletonBase<AchievementCheckManager>
{
    /// <summary>
    /// 成就最高等级
    /// </summary>
    private const int achievementMaxLevel = 3;
    /// <summary>
    /// 成就数量
    /// </summary>
    private const int achievementCount = 24;

    /// <summary>
    /// 数据数量
    /// </summary>
    private int dataCount;
    /// <summary>
    /// 当前编号数组
    /// </summary>
    private int[] currentIdArr;
    /// <summary>
    /// 成就索引图，第一维表示AchievementType，第二维表示选项卡索引，值表示成就等级对应的目标次数
    /// 如果值为-1表示达成该目标类型
    /// </summary>
    private int[,] achievementMap = new int[achievementCount, achievementMaxLevel];
    /// <summary>
    /// 完成状态哈希表
    /// </summary>
    private HashSet<int> finishStateHashSet = new HashSet<int>();

    public override void Init()
    {
        // Keeps the manager alive across scene loads so the grid and the finished set are built
        // once.
        DontDestroyOnLoad(base.gameObject);

        // Table rows are addressed by ids 1 to dataCount throughout this class.
        dataCount = SingletonBase<AchievementData>.Instance.GetDataRow() - 1;

        // A stored array of any length other than 24 counts as missing. It is then rebuilt from
        // the table, which also resets the stored counts, states and finish flags to zero.
        currentIdArr = SingletonBase<PlayerData>.Instance.GetAchievementCurrentId();
        //数据为空
        if (currentIdArr == null || currentIdArr.Length == 0 || currentIdArr.Length != achievementCount)
        {
            //创建
            CreateAchievement();
            //再次获取
            currentIdArr = SingletonBase<PlayerData>.Instance.GetAchievementCurrentId();
        }

        //初始化成就索引图
        for (int i = 0; i < achievementCount; i++)
        {
            for (int j = 0; j < achievementMaxLevel; j++)
            {
                // -1 marks a type and level that no table row defines.
                achievementMap[i, j] = -1;
            }
        }
        //遍历数据库
        for (int i = 1; i <= dataCount; i++)
        {
            // GetMapIndex and GetLevel are 1-based and must fall in 1..24 and 1..3, or the write
            // is out of bounds. Example: a row with map index 2, level 3 and target 50 sets
            // achievementMap[1, 2] to 50.
            achievementMap[SingletonBase<AchievementData>.Instance.GetMapIndex(i) - 1, SingletonBase<AchievementData>.Instance.GetLevel(i) - 1] = SingletonBase<AchievementData>.Instance.GetTargetCount(i);
        }

        //初始化已完成状态容器
        RefreshFinishState(SingletonBase<PlayerData>.Instance.GetAchievementFinishState());
    }
    /// <summary>
    /// 刷新当前编号数据
    /// </summary>
    /// <param name="idArr"></param>
    public void RefreshCurrentId(int[] idArr)
    {
        // Only the array is replaced; finishStateHashSet keeps ids from the old array until
        // RefreshFinishState runs again.
        this.currentIdArr = idArr;
    }

    /// <summary>
    /// 刷新已完成状态
    /// </summary>
    /// <param name="finishStateArr"></param>
    public void RefreshFinishState(int[] finishStateArr)
    {
        // The set is rebuilt from scratch on each call, and a null array leaves it empty.
        finishStateHashSet.Clear();
        if (finishStateArr != null)
        {
            for (int i = 0; i < finishStateArr.Length; i++)
            {
                //存已完成项的当前编号
                if (finishStateArr[i] == 1)
                {
                    // The set holds the slot's current row id, not the slot index, so Check can
                    // test row ids directly. currentIdArr must be at least as long as
                    // finishStateArr.
                    finishStateHashSet.Add(currentIdArr[i]);
                }
            }
        }
    }

    /// <summary>
    /// Saves the count for slot index in PlayerData and passes that slot index to listeners; the
    /// event is skipped when nothing is subscribed.
    /// </summary>
    public void UpdateState(int index, int count)
    {
        SingletonBase<PlayerData>.Instance.SetAchievementCurrentCount(index, count);
        if (SingletonBase<GameData>.Instance.AchievementChangeEvent != null)
        {
            SingletonBase<GameData>.Instance.AchievementChangeEvent(index);
        }
    }

    /// <summary>
    /// 检测
    /// </summary>
    /// <param name="achievementType"></param>
    /// <param name="count"></param>
    public void Check(AchievementType achievementType, int count)
    {
        // Zero or negative amounts change nothing.
        if (count <= 0)
        {
            return;
        }
        // Every table row is scanned, so each row of the given type is compared with the slots'
        // current ids.
        for (int i = 1; i <= dataCount; i++)
        {
            //判断类型是否相同
            if (SingletonBase<AchievementData>.Instance.GetMapIndex(i) == (int)achievementType)
            {
                //类型相同
                for (int j = 1; j < achievementMaxLevel + 1; j++)
                {
                    //如果该项已经达成，
                    if (achievementMap[((int)achievementType) - 1, j - 1] == -1)
                    {
                        // A -1 here means no row gave this type a first-level target, and the row
                        // is skipped.
                        break;
                    }
                    //当前编号
                    int currentId = (i + j - 1);
                    //如果该项已经完成
                    if (finishStateHashSet.Contains(currentId))
                    {
                        // Rows already finished are not advanced.
                        break;
                    }
                    int currentProgress = 0;
                    //需要验证当前编号是否为成就当前编号
                    if (currentIdArr != null)
                    {
                        // Each slot whose current id matches is updated. Example: slot k at row 13
                        // with stored count 4, given count 3, becomes 7 if the row is cumulative,
                        // or stays 4 otherwise.
                        for (int k = 0; k < currentIdArr.Length; k++)
                        {
                            if (currentIdArr[k] == currentId)
                            {
                                currentProgress = SingletonBase<PlayerData>.Instance.GetAchievementCurrentCount(k);
                                //是否累计
                                if (SingletonBase<AchievementData>.Instance.GetIsCumulative(currentId))
                                {
                                    //累计
                                    currentProgress += count;
                                    // A cumulative achievement adds to the stored count. A
                                    // non-cumulative one keeps the higher of the stored count and this one.
                                    UpdateState(k,currentProgress);
                                }
                                else
                                {
                                    //不累计     
                                    UpdateState(k,Math.Max(currentProgress, count));
                                }
                            }
                        }
                    }     
                    // Leaving after the first pass means j stays 1, so currentId is always the row
                    // id i.
                    break;
                }
            }
        }
    }

    private void CreateAchievement()
    {
        // Each row id i with i % 3 == 1 starts a slot at index i / 3, so ids 1, 4 and 7 fill slots
        // 0, 1 and 2. With 72 rows this gives 24 slots, the length Init expects.
        int dataCount = SingletonBase<AchievementData>.Instance.GetDataRow() - 1;
        int count = dataCount / 3;
        int[] currentIdArr = new int[count];
        int[] currentCountArr = new int[count];
        int[] currentStateArr = new int[count];
        int[] finishStateArr = new int[count];
        for (int i = 1; i <= dataCount; i++)
        {
            if (i % 3 == 1)
            {
                currentIdArr[i / 3] = i;
                currentCountArr[i / 3] = 0;
                currentStateArr[i / 3] = 0;
                finishStateArr[i / 3] = 0;
            }
        }
        // All four progress arrays are replaced, so counts, states and finish flags restart at
        // zero.
        SingletonBase<PlayerData>.Instance.SetAchievementCurrentId(currentIdArr);
        SingletonBase<PlayerData>.Instance.SetAchievementCurrentCount(currentCountArr);
        SingletonBase<PlayerData>.Instance.SetAchievementCurrentState(currentStateArr);
        SingletonBase<PlayerData>.Instance.SetAchievementFinishState(finishStateArr);
    }
}
