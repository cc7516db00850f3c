/*
 * Fills the stat panel for one gun part. SetData reads the gun's part levels from PlayerData and
 * asks GunPartsAddtionData for six stats at the current levels and with every part at level 5.
 * Below level 5 it asks again with the chosen part one level higher. It writes current values,
 * signed differences and current and next progress bars, and prices that step in coins and jewels;
 * UpgradeBox reads the prices through GetCoinCost and GetJewelCost after each SetData.
 */
using UnityEngine;

public class UpgradeDetailBox : MonoBehaviour
{
    public EasyFontTextMesh levelText;
    public EasyFontTextMesh addLevelText;
    public ProgressBarNoMask damageProgressBar;
    public ProgressBarNoMask shootingSpeedProgressBar;
    public ProgressBarNoMask stabilityProgressBar;
    public ProgressBarNoMask shootingDistanceProgressBar;
    public ProgressBarNoMask clipSizeProgressBar;
    public ProgressBarNoMask reloadSpeedProgressBar;

    public ProgressBarNoMask nextDamageProgressBar;
    public ProgressBarNoMask nextShootingSpeedProgressBar;
    public ProgressBarNoMask nextStabilityProgressBar;
    public ProgressBarNoMask nextShootingDistanceProgressBar;
    public ProgressBarNoMask nextClipSizeProgressBar;
    public ProgressBarNoMask nextReloadSpeedProgressBar;

    public EasyFontTextMesh damageValueText;
    public EasyFontTextMesh shootingSpeedValueText;
    public EasyFontTextMesh stabilityValueText;
    public EasyFontTextMesh shootingDistanceValueText;
    public EasyFontTextMesh clipSizeValueText;
    public EasyFontTextMesh reloadSpeedValueText;

    public EasyFontTextMesh adddamageText;
    public EasyFontTextMesh addshootingSpeedText;
    public EasyFontTextMesh addstabilityText;
    public EasyFontTextMesh addShootingDistanceText;
    public EasyFontTextMesh addclipSizeText;
    public EasyFontTextMesh addreloadSpeedText;


    int coinCost = 0;
    int jewelCost = 0;
    /// <summary>
    /// Every part is at level 5 here. Stats computed from this array form the full-level side of
    /// each bar ratio, so a fully upgraded gun reads 1 on every bar.
    /// </summary>
    int[] maxGunPartsLevel = { 5, 5, 5, 5, 5, 5 };

    /// <summary>
    /// gunPartIndex selects the part stepped up for the preview, and gunPartLevel chooses between
    /// the preview and full-level layouts. The stats come from PlayerData's stored levels for
    /// gunId.
    /// </summary>
    public void SetData(int gunId,int gunPartIndex, int gunPartLevel)
    {
        int[] gunPartsLevelArray= PlayerData.Instance.GetGunPartsLevel(gunId);
        float gunCurDamage = GunPartsAddtionData.Instance.GetGunCurDamage(gunId, gunPartsLevelArray);
        float gunCurShootingSpeed = GunPartsAddtionData.Instance.GetGunCurShootingSpeed(gunId, gunPartsLevelArray);
        float gunCurStability = GunPartsAddtionData.Instance.GetGunCurStability(gunId, gunPartsLevelArray);
        float gunCurShootingDistance = GunPartsAddtionData.Instance.GetGunCurShootingDistance(gunId, gunPartsLevelArray);
        float gunCurClipSize = GunPartsAddtionData.Instance.GetGunCurClipSize(gunId, gunPartsLevelArray);
        float gunCurReloadSpeed = GunPartsAddtionData.Instance.GetGunCurReloadSpeed(gunId, gunPartsLevelArray);
        // The fire factor is not displayed. Its rise between levels scales the coin cost below.
        float gunCurCoinFactor = GunPartsAddtionData.Instance.GetGunCurFire(gunId, gunPartsLevelArray);

        float maxGunCurDamage = GunPartsAddtionData.Instance.GetGunCurDamage(gunId, maxGunPartsLevel);
        float maxGunCurShootingSpeed = GunPartsAddtionData.Instance.GetGunCurShootingSpeed(gunId, maxGunPartsLevel);
        float maxGunCurStability = GunPartsAddtionData.Instance.GetGunCurStability(gunId, maxGunPartsLevel);
        float maxGunCurShootingDistance = GunPartsAddtionData.Instance.GetGunCurShootingDistance(gunId, maxGunPartsLevel);
        float maxGunCurClipSize = GunPartsAddtionData.Instance.GetGunCurClipSize(gunId, maxGunPartsLevel);
        float maxGunCurReloadSpeed = GunPartsAddtionData.Instance.GetGunCurReloadSpeed(gunId, maxGunPartsLevel);

        if (gunPartLevel < 5)
        {
            levelText.text = PlayerData.Instance.GetGunLevel(gunId).ToString();
            addLevelText.text = "+" + GunData.Instance.GetUpgradeLevel(gunId);
            // The level array is raised at the chosen part so the same calculators yield the stats
            // one step up. For example, {2,0,0,0,0,0} with index 0 becomes {3,0,0,0,0,0}.
            gunPartsLevelArray[gunPartIndex]++;

            float nextDamage = GunPartsAddtionData.Instance.GetGunCurDamage(gunId, gunPartsLevelArray);
            float nextShootingSpeed = GunPartsAddtionData.Instance.GetGunCurShootingSpeed(gunId, gunPartsLevelArray);
            float nextClipSize = GunPartsAddtionData.Instance.GetGunCurClipSize(gunId, gunPartsLevelArray);
            float nextReloadSpeed = GunPartsAddtionData.Instance.GetGunCurReloadSpeed(gunId, gunPartsLevelArray);
            float nextStability = GunPartsAddtionData.Instance.GetGunCurStability(gunId, gunPartsLevelArray);
            float nextShootingDistance = GunPartsAddtionData.Instance.GetGunCurShootingDistance(gunId, gunPartsLevelArray);
            float nextCoinFactor = GunPartsAddtionData.Instance.GetGunCurFire(gunId, gunPartsLevelArray);

            // Each difference is next minus current, so a stat that drops on upgrade gives a
            // negative value, printed with its minus sign.
            float addtionDamageValue = nextDamage - gunCurDamage;
            float addtionShootingSpeedValue = nextShootingSpeed - gunCurShootingSpeed;
            float addtionClipSizeValue = nextClipSize - gunCurClipSize;
            float addtionReloadSpeedValue = nextReloadSpeed - gunCurReloadSpeed;
            float addtionStabilityValue = nextStability - gunCurStability;
            float addtionShootingDistanceValue = nextShootingDistance - gunCurShootingDistance;
            float addtionCoinFactorValue = nextCoinFactor - gunCurCoinFactor;

            // Formats differ per stat: shooting speed uses three decimals, damage and reload two,
            // stability and distance one, and clip size is rounded to a whole number.
            damageValueText.text = gunCurDamage.ToString("F2");
            adddamageText.text = GetFloatAddtionStr(addtionDamageValue);
            shootingSpeedValueText.text = gunCurShootingSpeed.ToString("F3");
            addshootingSpeedText.text = GetFloatAddtionStr(addtionShootingSpeedValue, "F3");
            clipSizeValueText.text = Mathf.RoundToInt(gunCurClipSize).ToString();
            addclipSizeText.text = GetIntAddtionStr(addtionClipSizeValue);
            reloadSpeedValueText.text = gunCurReloadSpeed.ToString("F2");
            addreloadSpeedText.text = GetFloatAddtionStr(addtionReloadSpeedValue);
            stabilityValueText.text = gunCurStability.ToString("F1");
            addstabilityText.text = GetFloatAddtionStr(addtionStabilityValue);
            shootingDistanceValueText.text = gunCurShootingDistance.ToString("F1");
            addShootingDistanceText.text = GetFloatAddtionStr(addtionShootingDistanceValue);

            damageProgressBar.SetProgress(gunCurDamage/ maxGunCurDamage);
            // The shooting speed and reload speed bars divide the full-level value by the current
            // one, the reverse of the other bars. A stat that falls as parts improve therefore
            // still fills toward 1.
            shootingSpeedProgressBar.SetProgress(maxGunCurShootingSpeed/gunCurShootingSpeed);
            clipSizeProgressBar.SetProgress(gunCurClipSize/maxGunCurClipSize);
            reloadSpeedProgressBar.SetProgress(maxGunCurReloadSpeed/gunCurReloadSpeed);
            stabilityProgressBar.SetProgress(gunCurStability/maxGunCurStability);
            shootingDistanceProgressBar.SetProgress(gunCurShootingDistance/maxGunCurShootingDistance);

            nextDamageProgressBar.SetProgress(nextDamage / maxGunCurDamage);
            nextShootingSpeedProgressBar.SetProgress(maxGunCurShootingSpeed / nextShootingSpeed);
            nextClipSizeProgressBar.SetProgress(nextClipSize / maxGunCurClipSize);
            nextReloadSpeedProgressBar.SetProgress(maxGunCurReloadSpeed / nextReloadSpeed);
            nextStabilityProgressBar.SetProgress(nextStability / maxGunCurStability);
            nextShootingDistanceProgressBar.SetProgress(nextShootingDistance / maxGunCurShootingDistance);

            // A next bar shows only when its difference produced text. A stat this part leaves
            // unchanged (a difference of exactly 0, or under 0.5 for clip size) hides its preview
            // bar.
            nextDamageProgressBar.gameObject.SetActive(!string.IsNullOrEmpty(adddamageText.text));
            nextShootingSpeedProgressBar.gameObject.SetActive(!string.IsNullOrEmpty(addshootingSpeedText.text));
            nextClipSizeProgressBar.gameObject.SetActive(!string.IsNullOrEmpty(addclipSizeText.text));
            nextReloadSpeedProgressBar.gameObject.SetActive(!string.IsNullOrEmpty(addreloadSpeedText.text));
            nextStabilityProgressBar.gameObject.SetActive(!string.IsNullOrEmpty(addstabilityText.text));
            nextShootingDistanceProgressBar.gameObject.SetActive(!string.IsNullOrEmpty(addShootingDistanceText.text));

          
            // The coin cost is the gun's base cost times the rise in fire factor; for example,
            // base 200 with a rise of 2.5 gives 500.
            coinCost = Mathf.RoundToInt(GunData.Instance.GetUpgradeCoinCostBaseValue(gunId) * addtionCoinFactorValue);
            // The jewel cost is 1 up to 40 coins. Above that it is coinCost / 40 minus coinCost /
            // 500, both integer divisions that truncate before RoundToInt. For example, 500 gives
            // 12 - 1 = 11, and 41 gives 1 - 0 = 1.
            if (coinCost <= 40)
            {
                jewelCost = 1;
            }
            else
            {
                jewelCost = Mathf.RoundToInt(coinCost / 40) - Mathf.RoundToInt(coinCost / 500);
            }
        }
        else
        {
            // At full level the add texts are blanked and the next bars hidden, while coinCost and
            // jewelCost keep their values from the last preview.
            levelText.text = PlayerData.Instance.GetGunLevel(gunId).ToString();
            addLevelText.text = string.Empty;
            damageValueText.text = gunCurDamage.ToString("F2");
            adddamageText.text = string.Empty;
            shootingSpeedValueText.text = gunCurShootingSpeed.ToString("F3");
            addshootingSpeedText.text = string.Empty;
            clipSizeValueText.text = Mathf.RoundToInt(gunCurClipSize).ToString();
            addclipSizeText.text = string.Empty;
            reloadSpeedValueText.text = gunCurReloadSpeed.ToString("F2");
            addreloadSpeedText.text = string.Empty;
            stabilityValueText.text = gunCurStability.ToString("F1");
            addstabilityText.text = string.Empty;
            shootingDistanceValueText.text = gunCurShootingDistance.ToString("F1");
            addShootingDistanceText.text = string.Empty;

            damageProgressBar.SetProgress(gunCurDamage / maxGunCurDamage);
            shootingSpeedProgressBar.SetProgress(maxGunCurShootingSpeed / gunCurShootingSpeed);
            clipSizeProgressBar.SetProgress(gunCurClipSize / maxGunCurClipSize);
            reloadSpeedProgressBar.SetProgress(maxGunCurReloadSpeed / gunCurReloadSpeed);
            shootingDistanceProgressBar.SetProgress(gunCurShootingDistance / maxGunCurShootingDistance);
            stabilityProgressBar.SetProgress(gunCurStability / maxGunCurStability);

            nextDamageProgressBar.gameObject.SetActive(false);
            nextShootingSpeedProgressBar.gameObject.SetActive(false);
            nextClipSizeProgressBar.gameObject.SetActive(false);
            nextReloadSpeedProgressBar.gameObject.SetActive(false);
            nextStabilityProgressBar.gameObject.SetActive(false);
            nextShootingDistanceProgressBar.gameObject.SetActive(false);
        }
    }

    public int GetCoinCost()
    {
        return coinCost;
    }
    public int GetJewelCost()
    {
        return jewelCost;
    }

    /// <summary>
    /// Positive changes get a leading plus and negative ones keep their own sign. Exactly zero
    /// returns an empty string, which SetData uses to hide the next bar; for example, 0.5 gives
    /// "+0.50".
    /// </summary>
    string GetFloatAddtionStr(float _addtionValue,string decimalF="F2")
    {
        if (_addtionValue > 0)
        {
            return "+" + _addtionValue.ToString(decimalF);
        }
        else if (_addtionValue <0)
        {
            return _addtionValue.ToString(decimalF);
        }
        return string.Empty;
    }

    /// <summary>
    /// The value is rounded first, so 0.4 gives an empty string and 1.6 gives "+2".
    /// </summary>
    string GetIntAddtionStr(float _addtionValue)
    {
        int intValue = Mathf.RoundToInt(_addtionValue);
        if (intValue > 0)
        {
            return "+" + intValue;
        }
        else if (intValue < 0)
        {
            return intValue.ToString();
        }
        return string.Empty;
    }
}
