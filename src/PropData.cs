/*
 * Reads prop rows from a CSV table by id and column name.
 */
using System;

/// <summary>
/// 道具表：1金币，2钻石，之后为道具和材料
/// </summary>
public class PropData : CsvTable<PropData>
{
    public string GetIconName(int id) { return GetString(id, "iconName"); }
    public string GetPropName(int id) { return GetString(id, "name"); }
    /// <summary>
    /// Enum.Parse throws when the quality text names no enum value.
    /// </summary>
    public PropQualityType GetPropQualityType(int id) { return (PropQualityType)Enum.Parse(typeof(PropQualityType), GetString(id, "quality")); }
    /// <summary>
    /// Maps id to enum value id-1, so id 1 becomes 0.
    /// </summary>
    public PropType GetPropType(int id) { return (PropType)(id - 1); }
    /// <summary>
    /// 是否为材料（否则为道具）
    /// </summary>
    public bool GetIsMaterial(int id) { return GetString(id, "kind") == "material"; }
}
