/*
 * Derives a gun's current stats from its GunData base values and the levels of its parts. Each
 * part's row, with id equal to the part index plus 1, names the stat that part raises. GetStat
 * scans the parts in order and uses the first match's level as the exponent on (1 + the gun's
 * growth). The fire factor instead multiplies every part's own fire growth.
 */
using UnityEngine;

/// <summary>
/// 部件加成表：每行一个部件（编号 = 部件索引 + 1），写明它提升的属性和每级的火力系数增长。
/// 属性 = 基础值 * (1 + 成长值) ^ 提升该属性的部件等级
/// </summary>
public class GunPartsAddtionData : CsvTable<GunPartsAddtionData>
{
    private float GetStat(float baseValue, float growth, string stat, int[] partsLevel)
    {
        // partsLevel[i] is the level of the part with id i + 1. The loop returns at the first part
        // whose stat matches, so later parts are not consulted.
        for (int i = 0; i < partsLevel.Length; i++)
        {
            if (GetString(i + 1, "stat") == stat)
            {
                // Example: damage 10, growth 0.1 and part level 2 give 10 * 1.1^2 = 12.1.
                return baseValue * Mathf.Pow(1 + growth, partsLevel[i]);
            }
        }
        // With no matching part, or an empty level array, the base value is returned.
        return baseValue;
    }

    public float GetGunCurDamage(int gunId, int[] partsLevel)
    {
        return GetStat(GunData.Instance.GetGunDamage(gunId), GunData.Instance.GetDamageGrowthValue(gunId), "Damage", partsLevel);
    }

    public float GetGunCurShootingSpeed(int gunId, int[] partsLevel)
    {
        return GetStat(GunData.Instance.GetShootingSpeed(gunId), GunData.Instance.GetShootingSpeedGrowthValue(gunId), "ShootingSpeed", partsLevel);
    }

    public float GetGunCurStability(int gunId, int[] partsLevel)
    {
        return GetStat(GunData.Instance.GetGunStability(gunId), GunData.Instance.GetStabilityGrowthValue(gunId), "Stability", partsLevel);
    }

    public float GetGunCurShootingDistance(int gunId, int[] partsLevel)
    {
        return GetStat(GunData.Instance.GetGunShootingDistance(gunId), GunData.Instance.GetShootingDistanceGrowthValue(gunId), "ShootingDistance", partsLevel);
    }

    public float GetGunCurClipSize(int gunId, int[] partsLevel)
    {
        return GetStat(GunData.Instance.GetClipSize(gunId), GunData.Instance.GetClipSizeGrowthValue(gunId), "ClipSize", partsLevel);
    }

    public float GetGunCurReloadSpeed(int gunId, int[] partsLevel)
    {
        return GetStat(GunData.Instance.GetReloadSpeed(gunId), GunData.Instance.GetReloadSpeedGrowthValue(gunId), "ReloadSpeed", partsLevel);
    }

    /// <summary>
    /// 火力系数：每个部件每升一级乘以(1 + 该部件的火力增长)
    /// </summary>
    public float GetGunCurFire(int gunId, int[] partsLevel)
    {
        // Example: two parts with fire growth 0.1 and 0.2 at levels 1 and 2 give 1.1 * 1.44 =
        // 1.584; a part at level 0 contributes 1.
        float fire = 1f;
        for (int i = 0; i < partsLevel.Length; i++)
        {
            // partsLevel must not be longer than the list of part rows, or the lookup of a missing
            // id throws.
            fire *= Mathf.Pow(1 + GetFloat(i + 1, "fireGrowth"), partsLevel[i]);
        }
        return fire;
    }
}
