/*
 * Upgrade screen for owned guns. Init spawns a pooled tab for every gun id PlayerData reports and
 * binds six fixed part tabs. Choosing a gun or a part runs through the CurGunId and CurGunTabItem
 * setters into SetGunData and SetGunPartData, which fill the part tabs, the UpgradeDetailBox stat
 * panel, the cost buttons and the pooled 3D model. Coin and jewel clicks spend props and write a
 * part level to PlayerData, whose change events trigger the refresh. Update spins the model about
 * the vertical axis from mouse drags and lets it coast afterwards.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class UpgradeBox : UIBoxBase
{
    public static UpgradeBox Instance;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public Transform tabContainer;
    public Transform gunTabContainer;
    public Transform modelContainer;
    public tk2dUIScrollableArea scrollArea;
    public UpgradeDetailBox upgradeDetailBox;
    public EasyFontTextMesh nameText;
    public GameObject BtnCoin;
    public GameObject BtnJewel;
    public GameObject BtnFull;
    public GameObject BtnOneKey;
    List<int> haveGunList = new List<int>();
    List<int> haveEquipWeaponList = new List<int>();
    /// <summary>
    /// tabDict is keyed by gun id, one entry per owned gun; gunTabDict is keyed by part index 0 to
    /// 5.
    /// </summary>
    Dictionary<int, TabItem> tabDict = new Dictionary<int, TabItem>();
    Dictionary<int, GunTabItem> gunTabDict = new Dictionary<int, GunTabItem>();
    SpawnPool itemPool;
    SpawnPool gunPool;
    public EasyFontTextMesh coinText;
    public EasyFontTextMesh jewelText;
    /// <summary>
    /// These are the prices of the selected part's next level, copied from UpgradeDetailBox in
    /// SetGunPartData and checked against the player's props on click. They keep their last values
    /// while the part is at full level.
    /// </summary>
    int coinCost = 0;
    int jewelCost = 0;
    int haveGunCount = 0;
    private int curGunId = 0;
    /// <summary>
    /// Switching gun turns off the old tab, highlights the new one and rebuilds the view, and
    /// setting the same id does nothing. The ContainsKey guard covers the starting value 0, which
    /// may not be an owned gun id. The new id must already have a tab, or the indexer throws.
    /// </summary>
    public int CurGunId
    {
        get
        {
            return curGunId;
        }
        set
        {
            if (curGunId != value)
            {
                if (tabDict.ContainsKey(curGunId))
                {
                    tabDict[curGunId].SetTabState(false);
                }
                curGunId = value;
                tabDict[curGunId].SetTabState(true);
                SetGunData(curGunId);
            }
        }
    }

    private GunTabItem curGunTabItem;
    /// <summary>
    /// Setting a part tab moves the highlight and refreshes only the detail panel and buttons, not
    /// the model. Assigning the current item again does nothing.
    /// </summary>
    public GunTabItem CurGunTabItem
    {
        get
        {
            return curGunTabItem;
        }
        set
        {
            if (curGunTabItem != value)
            {
                if (curGunTabItem != null)
                {
                    curGunTabItem.SetTabState(false);
                }
                curGunTabItem = value;
                curGunTabItem.SetTabState(true);
                SetGunPartData();
            }
        }
    }

    Transform curGunModel;
    /// <summary>
    /// Assigning a different transform returns the previous model to gunPool, so one pooled model
    /// is out at a time. A first assignment, or the same transform again, despawns nothing.
    /// </summary>
    public Transform CurGunModel
    {
        get
        {
            return curGunModel;
        }
        set
        {
            if (curGunModel != null && curGunModel != value)
            {
                gunPool.Despawn(curGunModel);
            }
            curGunModel = value;
        }
    }

    /// <summary>
    /// This is drag state for Update. theSpeed is the per-frame spin, avgSpeed is its smoothed
    /// value while dragging, and only the x component turns the model.
    /// </summary>
    Vector3 theSpeed;
    Vector3 avgSpeed;
    float rotationSpeed = 10f;
    float lerpSpeed = 1f;
    bool isDragging;
    Vector3 targetSpeedX;
    bool stopRotate;

    public override void Init()
    {
        base.Init();
        Instance = this;
        itemPool = PoolManager.Pools["UIItemPool"];
        gunPool = PoolManager.Pools["UIGunPool"];
        haveEquipWeaponList = PlayerData.Instance.GetWeaponEquip();
        haveGunList = PlayerData.Instance.GetPlayerHaveGun();
        haveGunCount = haveGunList.Count;
        for (int i = 0; i < haveGunCount; i++)
        {
            Transform tabTran = itemPool.Spawn("TabItem");
            tabTran.parent = tabContainer;
            // Tabs sit 115 units apart starting at x = -270, so the fourth gun (i = 3) lands at x
            // = 75.
            tabTran.localPosition = new Vector3(-270 + i * 115, 0, 0);
            TabItem tabItemScript = tabTran.GetComponent<TabItem>();
            tabItemScript.SetTabIndex(haveGunList[i], this);
            tabItemScript.SetTabState(false);
            tabItemScript.SetTabTitle(GunData.Instance.GetGunName(haveGunList[i]));
            tabItemScript.SetLayer(UIBoxType.UpgradeBox);
            tabDict.Add(haveGunList[i], tabItemScript);
        }
        scrollArea.OnScroll += ScrollChange;
        // The content length follows the tab spacing against a 656-unit view. Six guns give 690
        // and may show arrows; five give 575 and hide both. When content overflows, the left arrow
        // shows once Value > 0 and the right arrow while Value < 1.
        scrollArea.ContentLength = 115 * haveGunCount;
        scrollArea.VisibleAreaLength = 656;
        if (scrollArea.ContentLength > scrollArea.VisibleAreaLength)
        {
            leftArrow.SetActive(scrollArea.Value > 0);
            rightArrow.SetActive(scrollArea.Value < 1);
        }
        else
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(false);
        }
        // The six part tabs are existing children named GunTabItem0 to GunTabItem5. They are
        // looked up rather than spawned and keyed by their index.
        for (int i = 0; i < 6; i++)
        {
            Transform tabTran = gunTabContainer.Find("GunTabItem" + i);
            GunTabItem tabItemScript = tabTran.GetComponent<GunTabItem>();
            tabItemScript.SetTabIndex(i, this);
            tabItemScript.SetTabState(false);
            gunTabDict.Add(i, tabItemScript);
        }
        PlayerData.Instance.HaveGunChangeEvent += HaveGunChange;
        PlayerData.Instance.WeaponStateChangeEvent += WeaponStateChange;
        PlayerData.Instance.GunPartsLevelChangeEvent += GunPartsLevelChange;
        // This needs at least one owned gun. CurGunId is set first so that SetGunPartData, run by
        // the CurGunTabItem setter, reads the selected gun. On the first pass CurGunTabItem is
        // still null, so the SetGunPartData call inside SetGunData returns early.
        CurGunId = haveGunList[0];
        CurGunTabItem = gunTabDict[0];
    }

    // The PlayerData singleton outlives the scene, so a destroyed box stops listening.
    void OnDestroy()
    {
        PlayerData.Instance.HaveGunChangeEvent -= HaveGunChange;
        PlayerData.Instance.WeaponStateChangeEvent -= WeaponStateChange;
        PlayerData.Instance.GunPartsLevelChangeEvent -= GunPartsLevelChange;
    }

    /// <summary>
    /// Arrows change here only when content overflows. Otherwise they stay as Init or HaveGunChange
    /// left them, which is hidden.
    /// </summary>
    void ScrollChange(tk2dUIScrollableArea uiScrollArea)
    {
        if (uiScrollArea.ContentLength <= uiScrollArea.VisibleAreaLength)
        {
            return;
        }
        leftArrow.SetActive(uiScrollArea.Value > 0);
        rightArrow.SetActive(uiScrollArea.Value < 1);
    }

    void SetGunData(int gunId)
    {
        int[] gunPartLevelArray = PlayerData.Instance.GetGunPartsLevel(gunId);
        for (int i = 0; i < 6; i++)
        {
            // Part ids encode gun and part as gunId * 10 + index + 1. For example, gun 3 part 2
            // gives 33, and the click handlers recover the index with 33 % 10 - 1 = 2. The level
            // array needs at least six entries.
            gunTabDict[i].SetTabId(gunId * 10 + i + 1, i, gunPartLevelArray[i]);
        }
        nameText.text = GunData.Instance.GetGunName(gunId);
        SetGunPartData();

        // The new model is spawned before it is assigned, so the setter can despawn the old one.
        CurGunModel = gunPool.Spawn(GunData.Instance.GetUIGunPrefabName(gunId));
        CurGunModel.parent = modelContainer;
        CurGunModel.localScale = Vector3.one * GunData.Instance.GetGunPrefabScale(gunId);
        CurGunModel.localPosition = new Vector3(1.2f, 48.5f, 20f);
        CurGunModel.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Below level 5, the coin and jewel buttons show the costs UpgradeDetailBox has just computed;
    /// at level 5 only the full button shows. The one-key button is shown while the gun level is
    /// under its maximum.
    /// </summary>
    void SetGunPartData()
    {
        if (CurGunTabItem == null)
        {
            return;
        }
        upgradeDetailBox.SetData(CurGunId, CurGunTabItem.gunPartIndex, CurGunTabItem.gunPartLevel);
        if (CurGunTabItem.gunPartLevel < 5)
        {
            BtnCoin.SetActive(true);
            BtnJewel.SetActive(true);
            BtnFull.SetActive(false);
            coinCost = upgradeDetailBox.GetCoinCost();
            jewelCost = upgradeDetailBox.GetJewelCost();
            coinText.text = coinCost.ToString();
            jewelText.text = jewelCost.ToString();
        }
        else
        {
            BtnCoin.SetActive(false);
            BtnJewel.SetActive(false);
            BtnFull.SetActive(true);
        }
        BtnOneKey.SetActive(PlayerData.Instance.GetGunLevel(CurGunId) < PlayerData.Instance.GetMaxGunLevel(CurGunId));
    }

    /// <summary>
    /// Gun tabs carry their gun id as the tab index, because Init gave each TabItem its haveGunList
    /// id.
    /// </summary>
    public override void ChangeTab(int tabIndex)
    {
        base.ChangeTab(tabIndex);
        CurGunId = tabIndex;
    }

    public void ChangeGunTab(int tabIndex)
    {
        CurGunTabItem = gunTabDict[tabIndex];
    }

    /// <summary>
    /// Tabs are appended only from the old count onward. This relies on the new list keeping
    /// earlier guns in the same positions, and an id already in tabDict would make Add throw. The
    /// scroll length and arrows are then recomputed as in Init.
    /// </summary>
    void HaveGunChange(List<int> hadGunList)
    {
        haveGunList = hadGunList;
        for (int i = haveGunCount; i < haveGunList.Count; i++)
        {
            Transform tabTran = itemPool.Spawn("TabItem");
            tabTran.parent = tabContainer;
            tabTran.localPosition = new Vector3(-270 + i * 115, 0, 0);
            TabItem tabItemScript = tabTran.GetComponent<TabItem>();
            tabItemScript.SetTabIndex(haveGunList[i], this);
            tabItemScript.SetTabState(false);
            tabItemScript.SetTabTitle(GunData.Instance.GetGunName(haveGunList[i]));
            tabItemScript.SetLayer(UIBoxType.UpgradeBox);
            tabDict.Add(haveGunList[i], tabItemScript);
        }
        haveGunCount = haveGunList.Count;
        scrollArea.ContentLength = 115 * haveGunCount;
        scrollArea.VisibleAreaLength = 656;
        if (scrollArea.ContentLength > scrollArea.VisibleAreaLength)
        {
            leftArrow.SetActive(scrollArea.Value > 0);
            rightArrow.SetActive(scrollArea.Value < 1);
        }
        else
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(false);
        }
    }

    void WeaponStateChange(List<int> weaponEquiList)
    {
        haveEquipWeaponList = weaponEquiList;
    }

    /// <summary>
    /// The current gun's view is rebuilt, also when another gun changed, respawning the model.
    /// </summary>
    void GunPartsLevelChange(int gunId, int index, int level)
    {
        SetGunData(CurGunId);
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Back()
    {
        base.Back();
    }

    public override void GuideFocus()
    {
        // Each guide focus adds one to AutoGiftChecker's static counter.
        base.GuideFocus();
        AutoGiftChecker.iEnterUpgradeBoxTimes++;
    }

    public override void CurrentFocusPanel()
    {
        base.CurrentFocusPanel();
    }

    public override void LossFocus()
    {
        base.LossFocus();
    }

    /// <summary>
    /// The stored coinCost is charged, so the price set by the last SetGunPartData is what the
    /// player pays. Without enough coins, the ShenHe pay version opens the shop on its coin tab and
    /// any other version opens PropNotEnoughBox.
    /// </summary>
    public void CoinUpgradeOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click);
        if (PlayerData.Instance.GetPropCount(PropType.Coin) >= coinCost)
        {
            // The new level is one above the level shown on the part tab.
            int index = CurGunTabItem.gunPartId % 10 - 1;
            int level = CurGunTabItem.gunPartLevel + 1;
            // The coins are taken before the level is raised, since GunPartsLevelChange then
            // refreshes the view and the cost to the next step's.
            PlayerData.Instance.ReducePropCount(PropType.Coin, coinCost);
            PlayerData.Instance.SetGunPartsLevel(CurGunId, index, level);
            MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.Upgrade_Count, 1);
            CollectInfoEvent.SendEvent(CollectInfoEventType.Gun_UpgradeTimes, new string[] { "UpgradeType", "Coin" });
            CollectInfoEvent.SendEvent(CollectInfoEventType.Gun_UpgradeID, new string[] { GunData.Instance.GetGunName(CurGunId), CurGunTabItem.GetPartName() });
        }
        else if (MonoSingletonBase<PlatformSetting>.Instance.PayVersionType == PayVersionItemType.ShenHe)
        {
            ShopBox.Instance.ChangeTab((int)ShopType.Coin);
            UIManager.Instance.Show(UIBoxType.ShopBox);
        }
        else
        {
            PropNotEnoughBox.Instance.Show(PayType.CoinGift);
        }
    }

    /// <summary>
    /// This follows the coin path with jewelCost. When jewels are short it opens the shop on the
    /// gift tab or shows the jewel gift prompt.
    /// </summary>
    public void JewelUpgradeOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click);
        if (PlayerData.Instance.GetPropCount(PropType.Jewel) >= jewelCost)
        {
            int index = CurGunTabItem.gunPartId % 10 - 1;
            int level = CurGunTabItem.gunPartLevel + 1;
            PlayerData.Instance.ReducePropCount(PropType.Jewel, jewelCost);
            PlayerData.Instance.SetGunPartsLevel(CurGunId, index, level);
            MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.Upgrade_Count, 1);

            CollectInfoEvent.SendEvent(CollectInfoEventType.Gun_UpgradeTimes, new string[] { "UpgradeType", "Jewel" });
            CollectInfoEvent.SendEvent(CollectInfoEventType.Gun_UpgradeID, new string[] { GunData.Instance.GetGunName(CurGunId), CurGunTabItem.GetPartName() });
        }
        else if (MonoSingletonBase<PlatformSetting>.Instance.PayVersionType == PayVersionItemType.ShenHe)
        {
            ShopBox.Instance.ChangeTab((int)ShopType.Gift);
            UIManager.Instance.Show(UIBoxType.ShopBox);
        }
        else
        {
            PropNotEnoughBox.Instance.Show(PayType.JewelGift);
        }
    }

    //一键满级
    public void OneKeyFullLevelCallBack(string result)
    {
        // The result string is not read. All six parts of the gun that is current when the
        // callback runs are set to level 5, then the one-key flag is stored.
        for (int i = 0; i < 6; i++)
        {
            PlayerData.Instance.SetGunPartsLevel(CurGunId, i, 5);
        }
        PlayerData.Instance.SetOneKeyFullLevel(true);
    }

    public void OneKeyFullLevelOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click);
        Debug.Log(CurGunId);
        // The gun id is stored in PlayerData before the pay box opens with OneKeyFullLevelCallBack
        // attached.
        PlayerData.Instance.SetOrderReissueOneKeyFullWeaponId(CurGunId);
        PropNotEnoughBox.Instance.Show(PayType.OneKeyFullLevel, OneKeyFullLevelCallBack);
        CollectInfoEvent.SendGiftEvent(CollectInfoEventType.Gift_OneKeyFullLevel, GiftEventType.Activate, new string[] { "Level", PlayerData.Instance.GetCurrentLevelId().ToString() });
    }

    public void EquiOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click);
        SwitchGunBox.Instance.SetEquipGunId(CurGunId);
        UIManager.Instance.Show(UIBoxType.SwitchGunBox);
    }

    void SlideOnDown()
    {
        isDragging = true;
        stopRotate = false;
    }

    /// <summary>
    /// While button 0 is held during a drag, mouse movement is eased into avgSpeed at 5 * deltaTime
    /// per frame. On release, avgSpeed becomes the spin, which then eases toward ±0.03 in the
    /// direction of its sign, so the model keeps turning slowly. Mathf.Sign gives 1 for 0, so a
    /// still model drifts to +0.03, which is 0.3 degrees per frame with rotationSpeed 10.
    /// </summary>
    void Update()
    {
        if (stopRotate)
        {
            return;
        }
        if (Input.GetMouseButton(0) && isDragging)
        {
            theSpeed = new Vector3(-Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0);
            avgSpeed = Vector3.Lerp(avgSpeed, theSpeed, Time.deltaTime * 5);
        }
        else
        {
            if (isDragging)
            {
                theSpeed = avgSpeed;
                isDragging = false;
            }
            // With lerpSpeed 1 at 60 fps, time is about 0.017, so each frame closes roughly 1.7%
            // of the gap.
            float time = Time.deltaTime * lerpSpeed;
            float signX = Mathf.Sign(theSpeed.x);
            float signY = Mathf.Sign(theSpeed.y);
            theSpeed = Vector3.Lerp(theSpeed, new Vector3(signX, signY) * 0.03f, time);
        }
        CurGunModel.Rotate(Vector3.up * theSpeed.x * rotationSpeed, Space.World);
    }

}
