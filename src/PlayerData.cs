/*
 * Reads and writes every piece of saved player state through PlayerPrefs, one key per value, with
 * booleans stored as 0 or 1 and int arrays as '|'-joined strings. Getters supply the new-save
 * defaults when a key is missing, so nothing has to be written at first start. Setters for gift
 * flags, owned and equipped guns and gun parts raise change events for open UI. Prop changes
 * refresh PropertyBox directly, and achievement changes are pushed to AchievementCheckManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 玩家存档，保存在PlayerPrefs中，每个值一个键，数组以“|”连接。
/// 新存档：新手引导开启，拥有并装备第一把1类枪，少量金币和钻石，第1章难度1第1关开启
/// </summary>
public class PlayerData : SingletonBase<PlayerData>
{
    /// <summary>
    /// The starting gun, used as the default for owned and equipped guns and for the reissue
    /// one-key-upgrade target.
    /// </summary>
    private const int firstGunId = 11;

    /// <summary>
    /// The bool events carry the new flag value; GunPartsLevelChangeEvent carries the gun id, part
    /// index and level.
    /// </summary>
    public event Action<bool> TimeLimitChangeEvent;
    public event Action<bool> JiaoChaChangeEvent;
    public event Action<bool> KuangFengChangeEvent;
    public event Action<bool> ChangXiangChangeEvent;
    public event Action<bool> MonthCardChangeEvent;
    public event Action<bool> NewPlayerChangeEvent;
    public event Action<bool> DoubleCoinChangeEvent;
    public event Action<List<int>> WeaponStateChangeEvent;
    public event Action<List<int>> HaveGunChangeEvent;
    public event Action<int, int, int> GunPartsLevelChangeEvent;
    /// <summary>
    /// A plain delegate field rather than an event, so other classes can invoke it as well as
    /// subscribe; PackageBox listens to it for its sell count.
    /// </summary>
    public Action<int> AmuletEditStateChangeEvent;

    #region 存取工具
    private bool GetBool(string key, bool defaultValue = false)
    {
        // Any stored int other than 1 reads as false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private void SetBool(string key, bool value, Action<bool> changeEvent = null)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        // The event fires after the value is stored, so handlers that read it back see the new
        // state.
        if (changeEvent != null)
        {
            changeEvent(value);
        }
    }

    private int[] GetArr(string key, string defaultValue = "")
    {
        return Util.ParseIntArr(PlayerPrefs.GetString(key, defaultValue));
    }

    /// <summary>
    /// For example, [3,0,5] is stored as "3|0|5".
    /// </summary>
    private void SetArr(string key, IEnumerable<int> arr)
    {
        PlayerPrefs.SetString(key, string.Join("|", arr));
    }

    private void SetArrItem(string key, int index, int value, int length)
    {
        // Grows the stored array to length with zero-filled slots and leaves longer arrays as they
        // are; for example, stored "3|1" with index 4, length 5 and value 7 becomes "3|1|0|0|7".
        int[] arr = GetArr(key);
        if (arr.Length < length)
        {
            Array.Resize(ref arr, length);
        }
        arr[index] = value;
        SetArr(key, arr);
    }
    #endregion

    /// <summary>
    /// 保存存档
    /// </summary>
    public void SaveData()
    {
        // PlayerPrefs.Save flushes all pending writes to disk at once.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 退出时调用：清除本次运行中各界面对事件的监听，不影响存档
    /// </summary>
    public void Clear()
    {
        // All ten events and the AmuletEditStateChangeEvent delegate are nulled.
        TimeLimitChangeEvent = null;
        JiaoChaChangeEvent = null;
        KuangFengChangeEvent = null;
        ChangXiangChangeEvent = null;
        MonthCardChangeEvent = null;
        NewPlayerChangeEvent = null;
        DoubleCoinChangeEvent = null;
        WeaponStateChangeEvent = null;
        HaveGunChangeEvent = null;
        GunPartsLevelChangeEvent = null;
        AmuletEditStateChangeEvent = null;
    }

    #region 礼包
    public bool GetTimeLimit() { return GetBool("TimeLimit"); }
    public void SetTimeLimit(bool state) { SetBool("TimeLimit", state, TimeLimitChangeEvent); }
    public bool GetJiaoCha() { return GetBool("JiaoCha"); }
    public void SetJiaoCha(bool state) { SetBool("JiaoCha", state, JiaoChaChangeEvent); }
    public bool GetKuangFeng() { return GetBool("KuangFeng"); }
    public void SetKuangFeng(bool state) { SetBool("KuangFeng", state, KuangFengChangeEvent); }
    public bool GetNewPlayer() { return GetBool("NewPlayer"); }
    public void SetNewPlayer(bool state) { SetBool("NewPlayer", state, NewPlayerChangeEvent); }
    public bool GetDoubleCoin() { return GetBool("DoubleCoin"); }
    public void SetDoubleCoin(bool state) { SetBool("DoubleCoin", state, DoubleCoinChangeEvent); }
    public bool GetOneKeyFullLevel() { return GetBool("OneKeyFullLevel"); }
    /// <summary>
    /// Unlike the other gift flags, this one raises no event.
    /// </summary>
    public void SetOneKeyFullLevel(bool state) { SetBool("OneKeyFullLevel", state); }
    public bool GetChangXiangGiftState() { return GetBool("ChangXiangGiftState"); }
    public void SetChangXiangGiftState(bool state) { SetBool("ChangXiangGiftState", state, ChangXiangChangeEvent); }
    /// <summary>
    /// These two read the platform configuration, not the save.
    /// </summary>
    public bool GetIsShowedChangXiangGift() { return MonoSingletonBase<PlatformSetting>.Instance.IsShowedChangXiangGift; }
    public bool GetIsShowedMonthCardGift() { return MonoSingletonBase<PlatformSetting>.Instance.IsShowedMonthCardGift; }
    public bool GetMonthCardGiftState() { return GetBool("MonthCardGiftState"); }
    public void SetMonthCardGiftState(bool state) { SetBool("MonthCardGiftState", state, MonthCardChangeEvent); }
    /// <summary>
    /// 购买月卡的月份
    /// </summary>
    public int GetBuyMonthCardDate() { return PlayerPrefs.GetInt("BuyMonthCardDate"); }
    public bool GetMonthCardGiftAutoRenewState() { return GetBool("MonthCardGiftAutoRenewState"); }
    public bool GetMonthCardGiftRewardsState() { return GetBool("MonthCardGiftRewardsState"); }
    public void SetMonthCardGiftRewardsState(bool state) { SetBool("MonthCardGiftRewardsState", state); }
    #endregion

    #region 补单（由计费端写入）
    /// <summary>
    /// Unset keys read as false and 0.
    /// </summary>
    public bool GetIsHasOrderReissue() { return GetBool("IsHasOrderReissue"); }
    public int GetOrderReissuePayIndex() { return PlayerPrefs.GetInt("OrderReissuePayIndex"); }
    public bool GetIsGetOrderReissueReward() { return GetBool("IsGetOrderReissueReward"); }
    public void SetIsGetOrderReissueReward(bool state) { SetBool("IsGetOrderReissueReward", state); }
    /// <summary>
    /// Falls back to firstGunId when no gun was stored.
    /// </summary>
    public int GetOrderReissueOneKeyFullWeaponId() { return PlayerPrefs.GetInt("OrderReissueOneKeyFullWeaponId", firstGunId); }
    public void SetOrderReissueOneKeyFullWeaponId(int gunId) { PlayerPrefs.SetInt("OrderReissueOneKeyFullWeaponId", gunId); }
    #endregion

    #region 道具
    public int GetPropCount(PropType propType)
    {
        // A new save starts with 2000 coins and 20 jewels; every other prop starts at 0.
        int defaultCount = propType == PropType.Coin ? 2000 : propType == PropType.Jewel ? 20 : 0;
        // The key is "Prop" plus the enum value, so value 0 gives "Prop0".
        return PlayerPrefs.GetInt("Prop" + (int)propType, defaultCount);
    }

    public void AddPropCount(PropType propType, int count)
    {
        // Add and Reduce read the current count, default included, and write back the sum or
        // difference; for example, a new save adding 500 coins stores 2500.
        SetPropCount(propType, GetPropCount(propType) + count);
    }

    public void ReducePropCount(PropType propType, int count)
    {
        SetPropCount(propType, GetPropCount(propType) - count);
    }

    private void SetPropCount(PropType propType, int count)
    {
        PlayerPrefs.SetInt("Prop" + (int)propType, count);
        //金币和钻石栏立即显示新数量
        if (PropertyBox.Instance != null)
        {
            PropertyBox.Instance.RefreshCount();
        }
    }

    /// <summary>
    /// The equipped prop and amulet are single ids stored as strings; unset keys read as an empty
    /// string.
    /// </summary>
    public string GetPropEquip() { return PlayerPrefs.GetString("PropEquip"); }
    public void SetPropEquip(int propId) { PlayerPrefs.SetString("PropEquip", propId.ToString()); }
    public string GetAmuletEquip() { return PlayerPrefs.GetString("AmuletEquip"); }
    public void SetAmuletEquip(int amuletId) { PlayerPrefs.SetString("AmuletEquip", amuletId.ToString()); }
    /// <summary>
    /// 护身符列表（AmuletManager的存储）
    /// </summary>
    public string GetAmuletData() { return PlayerPrefs.GetString("AmuletData"); }
    public void SetAmuletData(string data) { PlayerPrefs.SetString("AmuletData", data); }
    #endregion

    #region 枪械
    /// <summary>
    /// Each call parses a fresh list, so editing it changes nothing until it is written back.
    /// </summary>
    public List<int> GetPlayerHaveGun() { return GetArr("HaveGun", firstGunId.ToString()).ToList(); }

    public void AddGun(int gunId)
    {
        List<int> gunList = GetPlayerHaveGun();
        // The id is appended as given. GrantGunsAndPackState checks ownership before calling, so a
        // gun the player already owns is converted to currency instead.
        gunList.Add(gunId);
        SetArr("HaveGun", gunList);
        if (HaveGunChangeEvent != null)
        {
            HaveGunChangeEvent(gunList);
        }
    }

    public List<int> GetWeaponEquip() { return GetArr("WeaponEquip", firstGunId.ToString()).ToList(); }

    public void SetWeaponEquip(List<int> weaponList)
    {
        // The list is stored and then passed unchanged to WeaponStateChangeEvent listeners.
        SetArr("WeaponEquip", weaponList);
        if (WeaponStateChangeEvent != null)
        {
            WeaponStateChangeEvent(weaponList);
        }
    }

    /// <summary>
    /// 六个部件的等级，每次返回新数组
    /// </summary>
    public int[] GetGunPartsLevel(int gunId) { return GetArr("GunParts" + gunId, "0|0|0|0|0|0"); }

    public void SetGunPartsLevel(int gunId, int partIndex, int level)
    {
        // Length 6 makes sure all six part slots exist before partIndex is written.
        SetArrItem("GunParts" + gunId, partIndex, level, 6);
        if (GunPartsLevelChangeEvent != null)
        {
            GunPartsLevelChangeEvent(gunId, partIndex, level);
        }
    }

    /// <summary>
    /// 枪械等级：每升一级部件增加GunData中的升级等级
    /// </summary>
    public int GetGunLevel(int gunId)
    {
        // For example, parts 0|1|2|0|0|0 sum to 3; with an upgrade level of 2 the gun is level
        // 1+3*2=7.
        return 1 + GetGunPartsLevel(gunId).Sum() * SingletonBase<GunData>.Instance.GetUpgradeLevel(gunId);
    }

    /// <summary>
    /// 六个部件都到5级时的等级
    /// </summary>
    public int GetMaxGunLevel(int gunId)
    {
        // With an upgrade level of 2 this gives 1+30*2=61.
        return 1 + 6 * 5 * SingletonBase<GunData>.Instance.GetUpgradeLevel(gunId);
    }
    #endregion

    #region 关卡
    /// <summary>
    /// Selections default to chapter 1, difficulty 1, level 1.
    /// </summary>
    public int GetCurrentSelectChapter() { return PlayerPrefs.GetInt("SelectChapter", 1); }
    public void SetCurrentSelectChapter(int chapter) { PlayerPrefs.SetInt("SelectChapter", chapter); }
    public int GetCurrentSelectDifficulty() { return PlayerPrefs.GetInt("SelectDifficulty", 1); }
    public void SetCurrentSelectDifficulty(int difficulty) { PlayerPrefs.SetInt("SelectDifficulty", difficulty); }
    public int GetCurrentSelectLevel() { return PlayerPrefs.GetInt("SelectLevel", 1); }
    public void SetCurrentSelectLevel(int level) { PlayerPrefs.SetInt("SelectLevel", level); }

    /// <summary>
    /// 当前选择的关卡编号：章*100+难度*10+关
    /// </summary>
    public int GetCurrentLevelId()
    {
        // For example, chapter 2, difficulty 3, level 5 gives 235; ids stay distinct only while
        // difficulty and level are single digits.
        return GetCurrentSelectChapter() * 100 + GetCurrentSelectDifficulty() * 10 + GetCurrentSelectLevel();
    }

    /// <summary>
    /// 该章已开启的最高难度
    /// </summary>
    public int GetChapterUnLockDifficulty(int chapter) { return PlayerPrefs.GetInt("UnlockDifficulty" + chapter, chapter == 1 ? 1 : 0); }

    /// <summary>
    /// 该章该难度已开启的最高关卡
    /// </summary>
    public int GetUnlockLevelState(int chapter, int difficulty)
    {
        // Only chapter 1, difficulty 1 starts with level 1 open; every other pair reads 0 until
        // written. Keys look like "UnlockLevel2_3".
        return PlayerPrefs.GetInt("UnlockLevel" + chapter + "_" + difficulty, chapter == 1 && difficulty == 1 ? 1 : 0);
    }

    public int GetLevelStarCount(int chapter, int difficulty, int level)
    {
        // Unplayed levels read 0 stars; chapter 2, difficulty 1, level 3 uses the key "Star2_1_3".
        return PlayerPrefs.GetInt("Star" + chapter + "_" + difficulty + "_" + level);
    }
    #endregion

    #region 新手引导
    /// <summary>
    /// The true default applies only while the key is unset.
    /// </summary>
    public bool GetGuideState() { return GetBool("GuideState", true); }
    public void SetGuideState(bool state) { SetBool("GuideState", state); }
    #endregion

    #region 每日任务
    public string GetDailyDateTime() { return PlayerPrefs.GetString("DailyDateTime"); }
    public void SetDailyDateTime(string dateTime) { PlayerPrefs.SetString("DailyDateTime", dateTime); }
    /// <summary>
    /// ElementAtOrDefault returns 0 for an index past the stored array, so unset slots read as 0.
    /// </summary>
    public int GetDailyCurrentCount(int index) { return GetArr("DailyCount").ElementAtOrDefault(index); }
    public void SetDailyCurrentCount(int[] countArr) { SetArr("DailyCount", countArr); }
    /// <summary>
    /// The index overloads grow the stored array to index+1 as needed through SetArrItem.
    /// </summary>
    public void SetDailyCurrentCount(int index, int count) { SetArrItem("DailyCount", index, count, index + 1); }
    public int GetDailyCurrentState(int index) { return GetArr("DailyState").ElementAtOrDefault(index); }
    public void SetDailyCurrentState(int[] stateArr) { SetArr("DailyState", stateArr); }
    public void SetDailyCurrentState(int index, int state) { SetArrItem("DailyState", index, state, index + 1); }
    #endregion

    #region 成就
    public int[] GetAchievementCurrentId() { return GetArr("AchievementId"); }

    public void SetAchievementCurrentId(int[] idArr)
    {
        SetArr("AchievementId", idArr);
        // The array is re-read from storage and handed to AchievementCheckManager, so the manager
        // sees the same parsed values a later read would.
        MonoSingletonBase<AchievementCheckManager>.Instance.RefreshCurrentId(GetAchievementCurrentId());
    }

    public void SetAchievementCurrentId(int index, int id)
    {
        SetArrItem("AchievementId", index, id, index + 1);
        MonoSingletonBase<AchievementCheckManager>.Instance.RefreshCurrentId(GetAchievementCurrentId());
    }

    public int GetAchievementCurrentCount(int index) { return GetArr("AchievementCount").ElementAtOrDefault(index); }
    public void SetAchievementCurrentCount(int[] countArr) { SetArr("AchievementCount", countArr); }
    public void SetAchievementCurrentCount(int index, int count) { SetArrItem("AchievementCount", index, count, index + 1); }
    public void SetAchievementCurrentState(int[] stateArr) { SetArr("AchievementState", stateArr); }
    public int[] GetAchievementFinishState() { return GetArr("AchievementFinish"); }
    /// <summary>
    /// Returns 0 for indexes beyond the stored array.
    /// </summary>
    public int GetAchievementFinishState(int index) { return GetAchievementFinishState().ElementAtOrDefault(index); }

    public void SetAchievementFinishState(int[] finishArr)
    {
        SetArr("AchievementFinish", finishArr);
        MonoSingletonBase<AchievementCheckManager>.Instance.RefreshFinishState(GetAchievementFinishState());
    }

    public void SetAchievementFinishState(int index, int state)
    {
        SetArrItem("AchievementFinish", index, state, index + 1);
        MonoSingletonBase<AchievementCheckManager>.Instance.RefreshFinishState(GetAchievementFinishState());
    }
    #endregion
}
