/*
 * Keeps the daily task progress in PlayerData for one calendar day. Init compares the stored
 * creation time with the local clock. When the day, month or year differs, or nothing is stored,
 * it zeroes every task count and claim state and saves the new time. Check then adds amounts to a
 * task's stored count and raises DailyChangeEvent with the task index.
 */
using System;

public class DailyCheckManager : MonoSingletonBase<DailyCheckManager>
{
    /// <summary>
    /// 每日级别
    /// </summary>
    private const int dailyCount = 6;
    /// <summary>
    /// 成就索引图,值表示Daily级别对应的目标次数
    /// </summary>
    private int[] dailyMap = new int[dailyCount];

    public override void Init()
    {
        DontDestroyOnLoad(base.gameObject);

        string dailyDateTime = SingletonBase<PlayerData>.Instance.GetDailyDateTime();
        if (!string.IsNullOrEmpty(dailyDateTime))
        {
            // The time is written by DateTime.ToString and read by DateTime.Parse, both in the
            // current culture format, so both sides must run under the same culture.
            DateTime dateTime = DateTime.Parse(dailyDateTime);
            DateTime nowTime = DateTime.Now;
            //判断日、月、年中有一个数值发生改变
            if (dateTime.Day != nowTime.Day || dateTime.Month != nowTime.Month || dateTime.Year != nowTime.Year)
            {
                CreateDaily();
            }
        }
        else
        {
            //首次打开，创建Daily
            CreateDaily();
        }

        //初始化成就索引图
        for (int i = 0; i < dailyCount; i++)
        {
            // Target counts come from table rows 1 to 6.
            dailyMap[i] = SingletonBase<DailyData>.Instance.GetTargetCount(i + 1);
        }
    }

    private void CreateDaily()
    {

        SingletonBase<PlayerData>.Instance.SetDailyDateTime(DateTime.Now.ToString());

        int dataCount = SingletonBase<DailyData>.Instance.GetDataRow() - 1;
        int[] currentCountArr = new int[dataCount];
        int[] currentStateArr = new int[dataCount];
        for (int i = 0; i < dataCount; i++)
        {
            currentCountArr[i] = 0;
            currentStateArr[i] = 0;
        }
        SingletonBase<PlayerData>.Instance.SetDailyCurrentCount(currentCountArr);
        SingletonBase<PlayerData>.Instance.SetDailyCurrentState(currentStateArr);
    }

    /// <summary>
    /// 检测
    /// </summary>
    /// <param name="dailyType"></param>
    /// <param name="count"></param>
    public void Check(DailyType dailyType, int count)
    {
        if (count <= 0)
        {
            return;
        }

        // A task's index is its enum value minus 1, matching DailyItem's index. Counts keep
        // growing past the target.
        int index = (int)dailyType - 1;

        //当前进度 = 存储进度  + 本次累计的进度
        int now = SingletonBase<PlayerData>.Instance.GetDailyCurrentCount(index) + count;
        //存储
        SingletonBase<PlayerData>.Instance.SetDailyCurrentCount(index, now);
        if (SingletonBase<GameData>.Instance.DailyChangeEvent != null)
        {
            SingletonBase<GameData>.Instance.DailyChangeEvent(index);
        }
    }
}
