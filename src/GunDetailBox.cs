/*
 * Fills the stat panel for one gun with a level label, six current/max value texts and six
 * progress bars. Each maximum is the base stat grown over maxLevel steps, base × (1 +
 * growth)^maxLevel. Damage, shooting speed, clip size and reload speed show values after gun-part
 * bonuses from GunPartsAddtionData, while stability and shooting distance show the base GunData
 * value.
 */
using UnityEngine;

public class GunDetailBox : MonoBehaviour
{
    public EasyFontTextMesh levelText;

    public ProgressBarNoMask damageProgressBar;
    public ProgressBarNoMask shootingSpeedProgressBar;
    public ProgressBarNoMask stabilityProgressBar;
    public ProgressBarNoMask shootingDistanceProgressBar;
    public ProgressBarNoMask clipSizeProgressBar;
    public ProgressBarNoMask reloadSpeedProgressBar;

    public EasyFontTextMesh damageValueText;
    public EasyFontTextMesh shootingSpeedValueText;
    public EasyFontTextMesh stabilityValueText;
    public EasyFontTextMesh shootingDistanceValueText;
    public EasyFontTextMesh clipSizeValueText;
    public EasyFontTextMesh reloadSpeedValueText;

    /// <summary>
    /// Exponent for every maximum; with growth 0.1, a base of 10 reaches 10 × 1.1^5 ≈ 16.11.
    /// </summary>
    private int maxLevel = 5;

    public void SetData(int gunId)
    {
        // Current level over the gun's max level, both read from PlayerData.
        levelText.text = "等级: " + SingletonBase<PlayerData>.Instance.GetGunLevel(gunId) + "/"
            + SingletonBase<PlayerData>.Instance.GetMaxGunLevel(gunId);

        // These base figures feed only the maximums; the displayed current values for damage,
        // speed, clip and reload are read separately below.
        float curDamage = SingletonBase<GunData>.Instance.GetGunDamage(gunId);
        float damageGrowthValue = SingletonBase<GunData>.Instance.GetDamageGrowthValue(gunId);
        float maxDamage = curDamage * Mathf.Pow(1 + damageGrowthValue, maxLevel);

        float clipSize = SingletonBase<GunData>.Instance.GetClipSize(gunId);
        float clipSizeGrowth = SingletonBase<GunData>.Instance.GetClipSizeGrowthValue(gunId);
        float maxClipSize = clipSize * Mathf.Pow(1 + clipSizeGrowth, maxLevel);

        float shootingSpeed = SingletonBase<GunData>.Instance.GetShootingSpeed(gunId);
        float shootingSpeedGrowthValue = SingletonBase<GunData>.Instance.GetShootingSpeedGrowthValue(gunId);
        float maxShootingSpeed = shootingSpeed * Mathf.Pow(1 + shootingSpeedGrowthValue, maxLevel);

        float reloadSpeed = SingletonBase<GunData>.Instance.GetReloadSpeed(gunId);
        float reloadSpeedGrowth = SingletonBase<GunData>.Instance.GetReloadSpeedGrowthValue(gunId);
        float maxReloadSpeed = reloadSpeed * Mathf.Pow(1 + reloadSpeedGrowth, maxLevel);

        float curStability = SingletonBase<GunData>.Instance.GetGunStability(gunId);
        float stabilityGrowth = SingletonBase<GunData>.Instance.GetStabilityGrowthValue(gunId);
        float maxStability = curStability * Mathf.Pow(1 + stabilityGrowth, maxLevel);

        float shootingDistance = SingletonBase<GunData>.Instance.GetGunShootingDistance(gunId);
        float shootingDistanceGrowth = SingletonBase<GunData>.Instance.GetShootingDistanceGrowthValue(gunId);
        float maxShootingDistance = shootingDistance * Mathf.Pow(1 + shootingDistanceGrowth, maxLevel);

        /**改为读取经过武器部件加成后的值**/
        int[] gunPartsLevel = SingletonBase<PlayerData>.Instance.GetGunPartsLevel(gunId);
        // Current values depend on the part levels fetched just above, so the pane has to be
        // refreshed whenever part levels change.
        float curGunDamage = SingletonBase<GunPartsAddtionData>.Instance.GetGunCurDamage(gunId, gunPartsLevel);
        float curGunShootingSpeed = SingletonBase<GunPartsAddtionData>.Instance.GetGunCurShootingSpeed(gunId, gunPartsLevel);
        float curGunClipSize = SingletonBase<GunPartsAddtionData>.Instance.GetGunCurClipSize(gunId, gunPartsLevel);
        float curGunReloadSpeed = SingletonBase<GunPartsAddtionData>.Instance.GetGunCurReloadSpeed(gunId, gunPartsLevel);

        // Stability and distance use the unmodified base, so their bars sit at 1 / (1 + growth)^5;
        // growth 0.1 gives about 0.62.
        float curGunStability = SingletonBase<GunData>.Instance.GetGunStability(gunId);
        float curGunShootingDistance = SingletonBase<GunData>.Instance.GetGunShootingDistance(gunId);

        // F2 gives two decimals; clip size is rounded to whole numbers.
        damageValueText.text = curGunDamage.ToString("F2") + "/" + maxDamage.ToString("F2");
        shootingSpeedValueText.text = curGunShootingSpeed.ToString("F2") + "/" + maxShootingSpeed.ToString("F2");
        clipSizeValueText.text = Mathf.RoundToInt(curGunClipSize) + "/" + Mathf.RoundToInt(maxClipSize);
        reloadSpeedValueText.text = curGunReloadSpeed.ToString("F2") + "/" + maxReloadSpeed.ToString("F2");
        stabilityValueText.text = curGunStability.ToString("F2") + "/" + maxStability.ToString("F2");
        shootingDistanceValueText.text = curGunShootingDistance.ToString("F2") + "/" + maxShootingDistance.ToString("F2");

        // Damage, clip, stability and distance bars are current over max; the shooting speed and
        // reload speed bars divide max by current.
        damageProgressBar.SetProgress(curGunDamage / maxDamage);
        clipSizeProgressBar.SetProgress(curGunClipSize / maxClipSize);
        shootingSpeedProgressBar.SetProgress(maxShootingSpeed / curGunShootingSpeed);
        reloadSpeedProgressBar.SetProgress(maxReloadSpeed / curGunReloadSpeed);
        stabilityProgressBar.SetProgress(curGunStability / maxStability);
        shootingDistanceProgressBar.SetProgress(curGunShootingDistance / maxShootingDistance);
    }
}
