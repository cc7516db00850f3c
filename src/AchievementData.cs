/// <summary>
/// 成就表：24类成就，每类3级，按编号顺序排列
/// </summary>
public class AchievementData : CsvTable<AchievementData>
{
    public int GetMapIndex(int id) { return GetInt(id, "mapIndex"); }
    public int GetLevel(int id) { return GetInt(id, "level"); }
    public int GetTargetCount(int id) { return GetInt(id, "targetCount"); }
    /// <summary>
    /// True only when the cell is exactly "1"; any other text, "true" included, reads as false.
    /// </summary>
    public bool GetIsCumulative(int id) { return GetBool(id, "isCumulative"); }
    public string GetTitle(int id) { return GetString(id, "title"); }
    /// <summary>
    /// 描述中的N代表目标次数
    /// </summary>
    public string GetDesc(int id) { return GetString(id, "desc"); }
    /// <summary>
    /// Both reward columns hold "|"-separated integers parsed by Util.ParseIntArr, read for the
    /// same id.
    /// </summary>
    public int[] GetRewardIdArr(int id) { return GetIntArr(id, "rewardIds"); }
    public int[] GetRewardCountArr(int id) { return GetIntArr(id, "rewardCounts"); }
}
