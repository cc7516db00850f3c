/*
 * Drives the home screen: navigation buttons, gift-offer buttons, the mission tip marker and the
 * start of the tutorial. Init sets the static instance, subscribes to PlayerData gift and
 * month-card events and sets each gift button from stored state, after which the event handlers
 * only hide or lock a button. Show schedules a delayed check for an unclaimed reissued order.
 * GuideFocus starts the tutorial only when no automatic gift popup is due and the guide flag is
 * set; ShowGuide raises the start button, and LevelOnClick puts it back.
 */
using UnityEngine;
using System;

public class HomeBox : UIBoxBase {

    /// <summary>
    /// Static handle set in Init; null until then.
    /// </summary>
    public static HomeBox Instance;

    public Transform btnStartTran;
    public GameObject btnTimeLimit;
    public GameObject btnJiaoCha;
    public GameObject btnKuangFeng;
    public GameObject btnBaoYue;
    public GameObject btnChangXiang;
    public tk2dSprite vipSprite;
    //任务里的问号状态
    public GameObject tipSprite;

    public override void Init()
    {
        base.Init();
        Instance = this;

        SingletonBase<PlayerData>.Instance.TimeLimitChangeEvent += TimeLimitStateChange;
        SingletonBase<PlayerData>.Instance.JiaoChaChangeEvent += JiaoChaStateChange;
        SingletonBase<PlayerData>.Instance.KuangFengChangeEvent += KuangFengStateChange;
        SingletonBase<PlayerData>.Instance.ChangXiangChangeEvent += ChangXiangStateChange;
        SingletonBase<PlayerData>.Instance.MonthCardChangeEvent += MonthCardLimitStateChange;
        // The time-limit, JiaoCha and KuangFeng buttons show only while their PlayerData flags are
        // false.
        btnTimeLimit.SetActive(!SingletonBase<PlayerData>.Instance.GetTimeLimit());
        btnJiaoCha.SetActive(!SingletonBase<PlayerData>.Instance.GetJiaoCha());
        btnKuangFeng.SetActive(!SingletonBase<PlayerData>.Instance.GetKuangFeng());
        SetChangXiangButton();
        SetMonthCardButton();
    }

    // The PlayerData singleton outlives the scene, so a destroyed box stops listening.
    void OnDestroy()
    {
        SingletonBase<PlayerData>.Instance.TimeLimitChangeEvent -= TimeLimitStateChange;
        SingletonBase<PlayerData>.Instance.JiaoChaChangeEvent -= JiaoChaStateChange;
        SingletonBase<PlayerData>.Instance.KuangFengChangeEvent -= KuangFengStateChange;
        SingletonBase<PlayerData>.Instance.ChangXiangChangeEvent -= ChangXiangStateChange;
        SingletonBase<PlayerData>.Instance.MonthCardChangeEvent -= MonthCardLimitStateChange;
    }

    public void SetTipState()
    {
        // The marker shows while either daily tasks or achievements report a count above zero;
        // MissionBox.Instance has to exist for this call.
        int dailyCount = MissionBox.Instance.CheckDailyCount();
        int achievementCount = MissionBox.Instance.CheckAchievementCount();
        tipSprite.SetActive(dailyCount > 0 || achievementCount > 0);       
    }

    public void SetChangXiangButton()
    {
        // Shown only once the offer has been displayed and while it has not been bought.
        btnChangXiang.SetActive(!SingletonBase<PlayerData>.Instance.GetChangXiangGiftState() && SingletonBase<PlayerData>.Instance.GetIsShowedChangXiangGift());
    }

    public void SetMonthCardButton()
    {
        // Visibility follows whether the offer has been displayed; the branches below set only
        // collider, sprite and scale.
        btnBaoYue.SetActive(SingletonBase<PlayerData>.Instance.GetIsShowedMonthCardGift());
        if (SingletonBase<PlayerData>.Instance.GetMonthCardGiftState()) 
        {   
            // Only the month number is compared with the stored purchase value: stored 3 with the
            // current month 4 counts as a new month.
            if (DateTime.Now.Month != SingletonBase<PlayerData>.Instance.GetBuyMonthCardDate())
            {
                //如果自动续费开启
                if (SingletonBase<PlayerData>.Instance.GetMonthCardGiftAutoRenewState())
                {
                    // With auto-renew the card stays active, but its reward state resets to false
                    // and the button locks with the smaller after sprite.
                    SingletonBase<PlayerData>.Instance.SetMonthCardGiftRewardsState(false);
                    btnBaoYue.GetComponent<BoxCollider>().enabled = false;
                    vipSprite.SetSprite("btn_monthcard_gift_after");
                    vipSprite.scale = Vector3.one * 0.8f;
                }
                else
                {
                    //卡设置为过期
                    SingletonBase<PlayerData>.Instance.SetMonthCardGiftState(false);
                    // Without auto-renew the card is marked inactive and the button becomes
                    // clickable again with the before sprite at 1.2 scale.
                    btnBaoYue.GetComponent<BoxCollider>().enabled = true;
                    vipSprite.SetSprite("btn_monthcard_gift_before");
                    vipSprite.scale = Vector3.one * 1.2f;
                }
            }
            else
            {
                // Same month as the purchase: the button stays locked with the after sprite.
                btnBaoYue.GetComponent<BoxCollider>().enabled = false;
                vipSprite.SetSprite("btn_monthcard_gift_after");
                vipSprite.scale = Vector3.one * 0.8f;
            }
        }
        else
        {
            // No active card: clickable, before sprite at 1.2 scale.
            btnBaoYue.GetComponent<BoxCollider>().enabled = true;
            vipSprite.SetSprite("btn_monthcard_gift_before");
            vipSprite.scale = Vector3.one * 1.2f;
        }
    }

    void ChangXiangStateChange(bool state)
    {
        // These handlers ignore the event value and only hide or lock their button.
        btnChangXiang.SetActive(false);
    }

    void MonthCardLimitStateChange(bool state)
    {
        // Any month-card change locks the button in the after look, matching the same-month branch
        // of SetMonthCardButton.
        btnBaoYue.GetComponent<BoxCollider>().enabled = false;
        vipSprite.SetSprite("btn_monthcard_gift_after");
        vipSprite.scale = Vector3.one * 0.8f;
    }

    void TimeLimitStateChange(bool state)
    {
        btnTimeLimit.SetActive(false);
    }

    void JiaoChaStateChange(bool state)
    {
        btnJiaoCha.SetActive(false);
    }

    void KuangFengStateChange(bool state)
    {
        btnKuangFeng.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        // Cancelling first means repeated Show calls within half a second produce one check; the
        // method is invoked by name, so renaming DelayCheckOrderReissue stops it without an error.
        CancelInvoke("DelayCheckOrderReissue");
        Invoke("DelayCheckOrderReissue", 0.5f);
    }

    void DelayCheckOrderReissue()
    {
        // Runs only when a reissued order exists, its reward has not been taken and its stored pay
        // index is not 14; that index is cast to PayType for the reward box.
        if (SingletonBase<PlayerData>.Instance.GetIsHasOrderReissue() && !SingletonBase<PlayerData>.Instance.GetIsGetOrderReissueReward() && SingletonBase<PlayerData>.Instance.GetOrderReissuePayIndex() != 14) 
        {
            Debug.Log((PayType)SingletonBase<PlayerData>.Instance.GetOrderReissuePayIndex());
            OrderReissueReward.Instance.Show((PayType)SingletonBase<PlayerData>.Instance.GetOrderReissuePayIndex(), null);
        }        
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void CurrentFocusPanel()
    {
        base.CurrentFocusPanel();
        // Gaining focus also shows the property box.
        PropertyBox.Instance.Show();
    }

    public override void GuideFocus()
    {
        base.GuideFocus();

        // Any pending automatic gift popup defers the tutorial; the checks return at the first one
        // enabled.
        if (AutoGiftChecker.IsCTypeBagEnabled)
        {
            return;
        }

        if (AutoGiftChecker.IsChangXiangGiftEnabled)
        {
            return;
        }

        if (AutoGiftChecker.IsMonthCardGiftEnabled || AutoGiftChecker.IsMonthCardGiftRewardEnabled)
        {
            return;
        }

        if (SingletonBase<PlayerData>.Instance.GetGuideState())
        {
            ShowGuide();
        }
    }

    public void ShowGuide()
    {
        GuideBox.Instance.Show(GuideType.HomeBox_Start);

        // The start button is raised to the Guide layer and sort order 100 for the tutorial;
        // LevelOnClick restores UI and 0.
        Util.ChangeLayer(btnStartTran, LayerMask.NameToLayer("Guide"), true);

        Util.ChangeSortLayer(btnStartTran, 100);
    }

    public void LevelOnClick()
    {
        // While the guide is active, the start button returns to the UI layer and sort 0 before
        // the level box opens.
        if (SingletonBase<PlayerData>.Instance.GetGuideState())
        {
            //强制引导回调
            Util.ChangeLayer(btnStartTran, LayerMask.NameToLayer("UI"), true);

            Util.ChangeSortLayer(btnStartTran, 0);
        }
        
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        UIManager.Instance.Show(UIBoxType.LevelBox);
    }

    public void SettingOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        UIManager.Instance.Show(UIBoxType.SettingBox);
    }

    public void EquipOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);

        // Package, mission and shop clear UIManager's stack before showing; the level and settings
        // boxes are shown without clearing it.
        UIManager.Instance.ClearStack();

        UIManager.Instance.Show(UIBoxType.PackageBox);

        //打点
        CollectInfoEvent.SendEvent(CollectInfoEventType.Ui_Bag, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
    }

    //任务按钮点击
    public void MissionOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);

        UIManager.Instance.ClearStack();

        UIManager.Instance.Show(UIBoxType.MissionBox);

        //打点
        CollectInfoEvent.SendEvent(CollectInfoEventType.Ui_Mission, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
    }

    public void ShopOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);

        UIManager.Instance.ClearStack();

        UIManager.Instance.Show(UIBoxType.ShopBox);
    }

    //限时礼包按钮点击
    public void TimeLimitOnClick()
    {
        // Each gift button opens PropNotEnoughBox with its PayType and no callback, then logs an
        // activation event with the current level id.
        AudioManager.Instance.PlaySound(SoundName.Click, 1);

        PropNotEnoughBox.Instance.Show(PayType.TimeLimit, null);

        //打点
        CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_TimeLimit, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
    }

    //搅茶礼包按钮点击
    public void JiaoChaOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1);

        PropNotEnoughBox.Instance.Show(PayType.JiaoCha, null);

        //打点
        CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_JiaoCha, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
    }

    //狂风礼包按钮点击
    public void KuangFengOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1);

        PropNotEnoughBox.Instance.Show(PayType.KuangFeng, null);

        //打点
        CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_KuangFeng, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
    }

    public void BaoYueOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1);
        // The month-card button opens its own box, not PropNotEnoughBox.
        UIManager.Instance.Show(UIBoxType.MonthCardBox);

        //打点
        CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_MonthCardGift, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
    }

    public void ChangXiangOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1);

        PropNotEnoughBox.Instance.Show(PayType.ChangXiangGift, null);

        //打点
        CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_ChangXiangGift, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
    }
}
