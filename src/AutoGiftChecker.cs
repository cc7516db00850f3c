/// <summary>
/// Decides whether a paid gift offer should pop up automatically and, when it does, opens it right
/// away, so reading a property or calling a check here can open UI. Every check returns false early
/// when PlatformSetting.PayVersionType is ShenHe. Level-based checks test the selected chapter and
/// level in PlayerData, and some also test difficulty. Count-based offers run through the entry
/// counters, two of whose setters call the AutoGiftCheck overloads. Those overloads combine
/// ownership in PlayerData with ParameterA from PayJsonData.
/// </summary>
public class AutoGiftChecker
{
    /// <summary>
    /// Lowest level at which each pay type is shown. Each is read from PayJsonData once, when the
    /// class is first initialized, and stored as an int, so later changes to the config are not
    /// seen here.
    /// </summary>
    private static int OpenTimeLimitLevel = SingletonBase<PayJsonData>.Instance.GetMinLevelToShow(PayType.TimeLimit);
    private static int OpenDoubleCoinLevel = SingletonBase<PayJsonData>.Instance.GetMinLevelToShow(PayType.DoubleCoin);
    private static int OpenNewPlayerLevel = SingletonBase<PayJsonData>.Instance.GetMinLevelToShow(PayType.NewPlayer);
    private static int OpenKuangFengLevel = SingletonBase<PayJsonData>.Instance.GetMinLevelToShow(PayType.KuangFeng);
    private static int OpenJiaoChaLevel = SingletonBase<PayJsonData>.Instance.GetMinLevelToShow(PayType.JiaoCha);
    private static int OpenOneKeyFullLevel = SingletonBase<PayJsonData>.Instance.GetMinLevelToShow(PayType.OneKeyFullLevel);

    /// <summary>
    /// Entry counters for the upgrade, level and home screens. They start at 0 and change only
    /// through the matching properties, whose setters drop writes in the ShenHe version.
    /// </summary>
    private static int _iEnterUpgradeBoxTimes = 0;
    private static int _iEnterLevelBoxTimes = 0;
    private static int _iEnterHomeBoxTimes = 0;     //进入主界面次数

    /// <summary>
    /// 是否为审核版本
    /// </summary>
    public static bool IsNoAutoGiftVer
    {
        get
        {
            if (MonoSingletonBase<PlatformSetting>.Instance.PayVersionType == PayVersionItemType.ShenHe)
                return true;

            return false;
        }
    }
    /// <summary>
    /// C类大礼包是否显示
    /// </summary>
    public static bool IsCTypeBagEnabled
    {
        get
        {
            if (IsNoAutoGiftVer)
                return false;

            if (!MonoSingletonBase<PlatformSetting>.Instance.IsCTypeBag)
                return false;
            if (SingletonBase<PlayerData>.Instance.GetTimeLimit())
                return false;
            // Once all three checks pass, reading this property sends the TimeLimit event and
            // opens the TimeLimit offer. The outcome matches IsShowCTypeBag, except that here the
            // event is sent before the box is shown.
            CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_TimeLimit, GiftEventType.Auto);
            PropNotEnoughBox.Instance.Show(PayType.TimeLimit);
            return true;
        }
    }
    /// <summary>
    /// 月卡奖励是否自动弹出
    /// </summary>
    public static bool IsMonthCardGiftRewardEnabled
    {
        get
        {
            if (IsNoAutoGiftVer)
                return false;

            if (!MonoSingletonBase<PlatformSetting>.Instance.IsShowedMonthCardGift)
                return false;
            //月卡已激活并且奖励未全部领取
            if (!SingletonBase<PlayerData>.Instance.GetMonthCardGiftState())
                return false;
            // Opens the reward box only while the card is active and GetMonthCardGiftRewardsState
            // is false. Unlike most checks here, this path sends no gift event.
            if (SingletonBase<PlayerData>.Instance.GetMonthCardGiftRewardsState())
                return false;

            UIManager.Instance.Show(UIBoxType.MonthCardRewardBox);
            return true;
        }
    }
    /// <summary>
    /// 月卡礼包是否自动弹出
    /// </summary>
    public static bool IsMonthCardGiftEnabled
    {
        get
        {
            if (IsNoAutoGiftVer)
                return false;

            if (!MonoSingletonBase<PlatformSetting>.Instance.IsShowedMonthCardGift)
                return false;
            // This is the counterpart of IsMonthCardGiftRewardEnabled, since the card offer opens
            // only while the card is not active. For a given state, at most one of the two
            // properties opens a box.
            if (SingletonBase<PlayerData>.Instance.GetMonthCardGiftState())
                return false;
            UIManager.Instance.Show(UIBoxType.MonthCardBox);
            CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_MonthCardGift, GiftEventType.Auto);
            return true;
        }
    }
    /// <summary>
    /// 长相思是否自动弹出
    /// </summary>
    public static bool IsChangXiangGiftEnabled
    {
        get
        {
            if (IsNoAutoGiftVer)
                return false;

            if (!MonoSingletonBase<PlatformSetting>.Instance.IsShowedChangXiangGift)
                return false;
            if (SingletonBase<PlayerData>.Instance.GetChangXiangGiftState())
                return false;
            PropNotEnoughBox.Instance.Show(PayType.ChangXiangGift);
            CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_ChangXiangGift, GiftEventType.Auto);
            return true;
        }
    }
    /// <summary>
    /// 进入商店界面次数，达到条件弹界面
    /// </summary>
    public static int iEnterUpgradeBoxTimes
    {
        get
        {
            return _iEnterUpgradeBoxTimes;
        }
        set
        {
            // In the ShenHe version the write is dropped, so the counter keeps its old value and
            // no offer opens.
            if (IsNoAutoGiftVer)
                return;
            _iEnterUpgradeBoxTimes = value;
            // The new value is the count passed to AutoGiftCheck. For example, with ParameterA 3
            // the offer opens at counts 1, 4 and 7.
            if (AutoGiftCheck(PayType.OneKeyFullLevel, _iEnterUpgradeBoxTimes))
            {
                CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_OneKeyFullLevel, GiftEventType.Auto);
                PropNotEnoughBox.Instance.Show(PayType.OneKeyFullLevel, UpgradeBox.Instance.OneKeyFullLevelCallBack);
            }

        }
    }
    /// <summary>
    /// 进入关卡界面次数
    /// </summary>
    public static int iEnterLevelBoxTimes
    {
        get
        {
            return _iEnterLevelBoxTimes;
        }
        set
        {
            if (IsNoAutoGiftVer)
                return;

            _iEnterLevelBoxTimes = value;
            // JiaoCha and NewPlayer also read this counter in ForeseeAutoGiftCheck, but this
            // setter opens only the KuangFeng offer.
            if (AutoGiftCheck(PayType.KuangFeng, _iEnterLevelBoxTimes)) {
                CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_KuangFeng, GiftEventType.Auto);
                PropNotEnoughBox.Instance.Show(PayType.KuangFeng);
            }
        }
    }
    /// <summary>
    /// 进入主界面次数
    /// </summary>
    public static int iEnterHomeBoxTimes
    {
        get
        {
            return _iEnterHomeBoxTimes;
        }
        set
        {
            if (IsNoAutoGiftVer)
                return;

            // Unlike the other two counters, writing this one opens nothing; its value only feeds
            // the TimeLimit prediction in ForeseeAutoGiftCheck.
            _iEnterHomeBoxTimes = value;
        }
    }
    /// <summary>
    /// 是否显示A类大礼包
    /// </summary>
    public static bool IsShowATypeBag(bool isInGame)
    {
        if (IsNoAutoGiftVer)
            return false;

        bool isShow = false;
        if (!MonoSingletonBase<PlatformSetting>.Instance.IsATypeBag)
            return false;
        int currDifficulty = SingletonBase<PlayerData>.Instance.GetCurrentSelectDifficulty();
        int currChapter = SingletonBase<PlayerData>.Instance.GetCurrentSelectChapter();
        int currLevel = SingletonBase<PlayerData>.Instance.GetCurrentSelectLevel();
        // Only difficulty 1, chapter 1 qualifies. With isInGame true only level 1 opens the
        // FourStar offer; otherwise levels 5 and 7 do, so level 5 opens it outside the game but
        // not inside.
        if (currDifficulty == 1 && currChapter == 1)
        {
            if (isInGame)
            {
                if (currLevel == 1)
                {
                    isShow = true;
                }
            }
            else
            {
                if (currLevel == 5 || currLevel == 7)
                {
                    isShow = true;
                }
            }
        }
        if (isShow)
        {
            PropNotEnoughBox.Instance.Show(PayType.FourStar);
            CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_FourStar, GiftEventType.Auto);
        }
        return isShow;
    }
    /// <summary>
    /// 是否显示B类大礼包
    /// </summary>
    public static bool IsShowBTypeBag()
    {
        if (IsNoAutoGiftVer)
            return false;

        bool isShow = false;
        if (!MonoSingletonBase<PlatformSetting>.Instance.IsBTypeBag)
            return false;

        int currDifficulty = SingletonBase<PlayerData>.Instance.GetCurrentSelectDifficulty();
        int currChapter = SingletonBase<PlayerData>.Instance.GetCurrentSelectChapter();
        int currLevel = SingletonBase<PlayerData>.Instance.GetCurrentSelectLevel();
        if (currDifficulty == 1 && currChapter == 1)
        {
            // Levels 1 and 3 of difficulty 1, chapter 1 open the FiveStar offer, so level 1 can
            // also pass the in-game A-type check.
            if (currLevel == 1 || currLevel == 3)
            {
                isShow = true;
            }
        }
        if (isShow)
        {
            PropNotEnoughBox.Instance.Show(PayType.FiveStar);
            CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_FiveStar, GiftEventType.Auto);
        }
        return isShow;
    }
    /// <summary>
    /// 是否显示C类大礼包
    /// </summary>
    public static bool IsShowCTypeBag()
    {
        if (IsNoAutoGiftVer)
            return false;

        bool isShow = false;
        if (!MonoSingletonBase<PlatformSetting>.Instance.IsCTypeBag)
            return false;

        // There is no level test: whenever the flag is on and TimeLimit is not owned, every call
        // opens the offer again.
        isShow = !SingletonBase<PlayerData>.Instance.GetTimeLimit();
        if (isShow)
        {
            PropNotEnoughBox.Instance.Show(PayType.TimeLimit);
            CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_TimeLimit, GiftEventType.Auto);
        }
        return isShow;
    }
    /// <summary>
    /// 是否显示通行证礼包
    /// </summary>
    public static bool IsShowPassGift()
    {
        if (IsNoAutoGiftVer)
            return false;

        bool isShow = false;


        // Unlike the A, B and C checks, there is no PlatformSetting flag and no difficulty test,
        // so a given chapter and level qualify on any difficulty.
        int currChapter = SingletonBase<PlayerData>.Instance.GetCurrentSelectChapter();
        int currLevel = SingletonBase<PlayerData>.Instance.GetCurrentSelectLevel();


        // Chapter 1 uses levels 2, 4 and 6, and chapters 2 and 3 use levels 1, 3 and 5. Any other
        // chapter leaves isShow false.
        switch (currChapter)
        {
            case 1:
                if (currLevel == 2 || currLevel == 4 || currLevel == 6)
                {
                    isShow = true;
                }
                break;
            case 2:
            case 3:
                if (currLevel == 1 || currLevel == 3 || currLevel == 5)
                {
                    isShow = true;
                }
                break;
        }
        if (isShow)
        {
            PropNotEnoughBox.Instance.Show(PayType.ThreeStar);
            CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_ThreeStar, GiftEventType.Auto);
        }
        return isShow;
    }
    /// <summary>
    /// 爆裂礼包是否展示
    /// </summary>
    public static bool IsShowLevelGift()
    {
        if (IsNoAutoGiftVer)
            return false;

        bool isShow = false;


        int currChapter = SingletonBase<PlayerData>.Instance.GetCurrentSelectChapter();
        int currLevel = SingletonBase<PlayerData>.Instance.GetCurrentSelectLevel();


        // Chapter 1 uses levels 2, 3, 5 and 7, and chapters 2 and 3 use levels 2, 4 and 6. So
        // chapter 1 level 2 passes both this BaoLie check and the pass gift check.
        switch (currChapter)
        {
            case 1:
                if (currLevel == 2 || currLevel == 3 || currLevel == 5 || currLevel == 7)
                {
                    isShow = true;
                }
                break;
            case 2:
            case 3:
                if (currLevel == 2 || currLevel == 4 || currLevel == 6)
                {
                    isShow = true;
                }
                break;
        }

        if (isShow)
        {
            PropNotEnoughBox.Instance.Show(PayType.BaoLie);
            CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_BaoLie, GiftEventType.Auto);
        }
        return isShow;
    }

    /// <summary>
    /// Predicts whether the next entry would trigger the offer by testing the current count plus
    /// one, without changing any counter or opening UI.
    /// </summary>
    public static bool ForeseeAutoGiftCheck(PayType payType)
    {
        if (IsNoAutoGiftVer)
            return false;

        int currTimes = 0;
        // A type outside this switch, such as DoubleCoin, keeps currTimes at 0, which
        // AutoGiftCheck passes only when ParameterA is 1.
        switch (payType)
        {
            case PayType.TimeLimit:
                currTimes = iEnterHomeBoxTimes + 1;
                break;
            case PayType.KuangFeng:
            case PayType.JiaoCha:
            case PayType.NewPlayer:
                currTimes = _iEnterLevelBoxTimes + 1;
                break;
            case PayType.OneKeyFullLevel:
                currTimes = _iEnterUpgradeBoxTimes + 1;
                break;
        }
        return AutoGiftCheck(payType, currTimes);
    }


    /// <summary>
    /// An offer that PlayerData shows as already owned never pops up, whatever the count. Types
    /// outside the switch go straight to the count rule.
    /// </summary>
    private static bool AutoGiftCheck(PayType payType, int curTimes)
    {
        if (IsNoAutoGiftVer)
            return false;

        switch (payType)
        {
            case PayType.TimeLimit:
                if (SingletonBase<PlayerData>.Instance.GetTimeLimit())
                    return false;
                break;
            case PayType.DoubleCoin:
                if (SingletonBase<PlayerData>.Instance.GetDoubleCoin())
                    return false;
                break;
            case PayType.KuangFeng:
                if (SingletonBase<PlayerData>.Instance.GetKuangFeng())
                    return false;
                break;
            case PayType.JiaoCha:
                if (SingletonBase<PlayerData>.Instance.GetJiaoCha())
                    return false;
                break;
            case PayType.NewPlayer:
                if (SingletonBase<PlayerData>.Instance.GetNewPlayer())
                    return false;
                break;
            case PayType.OneKeyFullLevel:
                if (SingletonBase<PlayerData>.Instance.GetOneKeyFullLevel())
                    return false;
                //如果枪械满级则不弹框
                if (SingletonBase<PlayerData>.Instance.GetGunLevel(UpgradeBox.Instance.CurGunId) == SingletonBase<PlayerData>.Instance.GetMaxGunLevel(UpgradeBox.Instance.CurGunId))
                    return false;
                break;
        }
        int parameterA = SingletonBase<PayJsonData>.Instance.GetParameterA(payType);
        return AutoGiftCheck(parameterA, curTimes);
    }

    private static bool AutoGiftCheck(int parameterA, int curTimes)
    {
        //参数a 为0 的话 只弹出一次
        if (parameterA == 0)
        {
            if (curTimes == 1)
                return true;
            else
                return false;
            //参数a 为1 的话 除第一次外每次弹出
        }
        else if (parameterA == 1)
        {
            if (curTimes == 1)
                return false;
            else
                return true;

        }
        else
        {
            // Any other a opens when the count leaves remainder 1, which is the first count and
            // every a-th count after it. For example, a = 3 gives 1, 4, 7 and 10, and a = 2 gives
            // every odd count; a count of 0 never matches.
            if (curTimes % parameterA == 1)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
    }

}
