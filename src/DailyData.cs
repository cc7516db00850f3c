/// <summary>
/// 每日任务表，编号即DailyType
/// </summary>
public class DailyData : CsvTable<DailyData>
{
    /// <summary>
    /// Ids match the DailyType values, from FinishAllDaily = 1 to UseBullet_Count = 6; the reward
    /// columns are "|"-separated integer cells.
    /// </summary>
    public int GetTargetCount(int id) { return GetInt(id, "targetCount"); }
    public string GetTitle(int id) { return GetString(id, "title"); }
    public string GetDesc(int id) { return GetString(id, "desc"); }
    public int[] GetRewardIdArr(int id) { return GetIntArr(id, "rewardIds"); }
    public int[] GetRewardCountArr(int id) { return GetIntArr(id, "rewardCounts"); }
}
