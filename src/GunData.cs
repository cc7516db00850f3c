/// <summary>
/// 枪械表，枪编号的十位为类型
/// </summary>
public class GunData : CsvTable<GunData>
{
    /// <summary>
    /// 枪械数量
    /// </summary>
    public override int GetDataRow() { return base.GetDataRow() - 1; }
    /// <summary>
    /// Because the override above returns only the data-row count, GetGunId(1) through
    /// GetGunId(GetDataRow()) visit every gun in file order.
    /// </summary>
    public int GetGunId(int row) { return GetIdAtRow(row); }
    /// <summary>
    /// True only when the cell is exactly "1".
    /// </summary>
    public bool GetIsUse(int id) { return GetBool(id, "isUse"); }
    public string GetGunName(int id) { return GetString(id, "name"); }
    public string GetIconName(int id) { return GetString(id, "iconName"); }
    public string GetGunTypeName(int id) { return GetString(id, "typeName"); }
    /// <summary>
    /// 购买消耗的道具编号
    /// </summary>
    public int GetCostType(int id) { return GetInt(id, "costType"); }
    /// <summary>
    /// Read together with GetCostType. A cost type of 1 is prop id 1, which PropType maps to Coin,
    /// because its values are the prop id minus 1.
    /// </summary>
    public int GetCostCount(int id) { return GetInt(id, "costCount"); }
    public string GetUIGunPrefabName(int id) { return GetString(id, "uiPrefabName"); }
    /// <summary>
    /// Float cells parse with the invariant culture, so they use "." as the decimal point.
    /// </summary>
    public float GetGunPrefabScale(int id) { return GetFloat(id, "prefabScale"); }
    public int GetUpgradeLevel(int id) { return GetInt(id, "upgradeLevel"); }
    /// <summary>
    /// Scales the coin cost of upgrades.
    /// </summary>
    public float GetUpgradeCoinCostBaseValue(int id) { return GetFloat(id, "upgradeCoinCostBase"); }
    /// <summary>
    /// Each base stat has a growth column beside it. GunPartsAddtionData multiplies the base by (1
    /// + growth) once per level of the part that raises that stat.
    /// </summary>
    public float GetGunDamage(int id) { return GetFloat(id, "damage"); }
    public float GetDamageGrowthValue(int id) { return GetFloat(id, "damageGrowth"); }
    public float GetClipSize(int id) { return GetFloat(id, "clipSize"); }
    public float GetClipSizeGrowthValue(int id) { return GetFloat(id, "clipSizeGrowth"); }
    public float GetShootingSpeed(int id) { return GetFloat(id, "shootingSpeed"); }
    public float GetShootingSpeedGrowthValue(int id) { return GetFloat(id, "shootingSpeedGrowth"); }
    public float GetReloadSpeed(int id) { return GetFloat(id, "reloadSpeed"); }
    public float GetReloadSpeedGrowthValue(int id) { return GetFloat(id, "reloadSpeedGrowth"); }
    public float GetGunStability(int id) { return GetFloat(id, "stability"); }
    public float GetStabilityGrowthValue(int id) { return GetFloat(id, "stabilityGrowth"); }
    public float GetGunShootingDistance(int id) { return GetFloat(id, "shootingDistance"); }
    public float GetShootingDistanceGrowthValue(int id) { return GetFloat(id, "shootingDistanceGrowth"); }
}
