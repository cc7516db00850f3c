/// <summary>
/// 枪械部件表，部件编号 = 枪编号*10 + 部件索引 + 1
/// </summary>
public class GunPartsData : CsvTable<GunPartsData>
{
    public string GetName(int partId) { return GetString(partId, "name"); }
}
