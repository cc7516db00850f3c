/// <summary>
/// UI盒类型，名称即BoxPool中的预设名
/// </summary>
public enum UIBoxType
{
    /// <summary>
    /// GameUIManager spawns each box from BoxPool by its ToString name, so renaming a member also
    /// needs the prefab renamed.
    /// </summary>
    HomeBox, PropertyBox, PackageBox, LevelBox, SettingBox, MissionBox, LevelInfoBox, MonthCardBox,
    UpgradeBox, WeaponBox, ShopBox, SwitchGunBox, PropNotEnoughBox, EquipmentPropDialog, EquipmentAmuletDialog,
    MaterialDetailDialog, AwardPropBox, SellDetailDialog, GuideBox, MonthCardDetailDialog, MonthCardRewardBox,
    WaitForPanel, OrderReissueReward, GamePlayerUI, FriendBox, PauseBox, ScoreBox, RebornBox, RewardBox
}

/// <summary>
/// 画布类型，顺序与UIManager.panelList一致
/// </summary>
public enum UIPanelType { UICanvas, FirstCanvas, SecondCanvas, ThirdCanvas, FourthCanvas, FifthCanvas }

public enum EventLayer { Nothing, EveryThing, UI, FirstDialog, SecondDialog, ThirdDialog, FourthDialog, FifthDialog, Guide }

public enum TweenEffectType { Move, Scale }

public enum MusicName { UIBackground }

public enum SoundName { Click }

/// <summary>
/// 支付类型，值为计费点编号
/// </summary>
public enum PayType
{
    /// <summary>
    /// Only TimeLimit is given a value; the rest count up from it, so JiaoCha is 2 and BaoLie is
    /// 13.
    /// </summary>
    TimeLimit = 1, JiaoCha, KuangFeng, NewPlayer, DoubleCoin, OneKeyFullLevel, CoinGift, JewelGift,
    ChangXiangGift, FourStar, FiveStar, ThreeStar, BaoLie
}

public enum PayVersionItemType { Normal, ShenHe }

/// <summary>
/// 新手引导步骤，值为GuideData的行号
/// </summary>
public enum GuideType
{
    /// <summary>
    /// The values run from 1 to 8, so each step is a GuideData id; GamePlayerUI starts the in-game
    /// part at Game_Blood = 5.
    /// </summary>
    HomeBox_Start = 1, LevelInfoBox_Gun, LevelInfoBox_Level, LevelInfoBox_Start, Game_Blood, Game_Camera, Game_Fire, Game_Bullet
}

public enum CollectInfoEventType
{
    /// <summary>
    /// CollectInfoEvent logs these members by their ToString names.
    /// </summary>
    Guide, Ui_Bag, Ui_Mission, Ui_Gun, Ui_Upgrade, Weapon_Equip, Gun_UpgradeTimes, Gun_UpgradeID,
    Mission_Complete, Mission_Manxue, Mission_Guanka, Mission_Jishu, Mission_Xunlian, Mission_Houqin,
    Gift_TimeLimit, Gift_JiaoCha, Gift_KuangFeng, Gift_MonthCardGift, Gift_ChangXiangGift, Gift_OneKeyFullLevel,
    Gift_FourStar, Gift_FiveStar, Gift_ThreeStar, Gift_BaoLie
}

public enum GiftEventType { Activate, Auto }

/// <summary>
/// 成就类型，值为AchievementData的索引图编号
/// </summary>
public enum AchievementType { Upgrade_Count = 1 }

/// <summary>
/// 每日任务类型，值为DailyData的编号
/// </summary>
public enum DailyType
{
    /// <summary>
    /// There are six members, the same count as the daily rows that MissionBox spawns.
    /// </summary>
    FinishAllDaily = 1, FullBloodPassLevel_Count, PassLevel_Count, HeadShoot_Count, Kill_Count, UseBullet_Count
}

/// <summary>
/// MissionBox counts rows in the NowGet state as ready to claim.
/// </summary>
public enum GetState { BeforeGet, NowGet, AfterGet }

/// <summary>
/// 道具类型，值为道具编号-1
/// </summary>
public enum PropType { Coin, Jewel }

/// <summary>
/// Starts at 1; the dialogs lower-case the name into a sprite name, so Rare becomes "prop_rare_bg".
/// </summary>
public enum PropQualityType { Normal = 1, Rare, Epic }

/// <summary>
/// 护身符品质，与PropQualityType取值相同
/// </summary>
public enum AmuletQuality { Normal = 1, Rare, Epic }

/// <summary>
/// Starts at 1, so a reward id whose ones digit is 0 or 5 to 9 casts to a value that
/// GeneraterAmulet matches with no case.
/// </summary>
public enum AmuletProperty { Recovery = 1, Defense, Plus, ExtraHarvest }

public enum AmuletSellType { Normal, Sell }

/// <summary>
/// 关卡状态，值是按钮图片名的一部分
/// </summary>
public enum LevelState { Lock, UnLock, NewUnLock }

public enum ShopContentType { One, Two, OneProp, TwoProp, Gun, DoubleCoin }

public enum ShopType { Coin, Gift }
