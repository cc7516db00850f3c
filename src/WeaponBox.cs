/*
 * Runs the weapon screen. Guns from GunData that are marked in use are grouped into tabs by the
 * tens digit of their id, and each tab owns a WeaponItem list. The selected gun is shown as a
 * spinning 3D model with buy, equip or equipped buttons. Init sets the static Instance, takes the
 * item and gun pools, copies the owned and equipped gun lists from PlayerData, subscribes to their
 * change events and builds the tabs. SetGunData switches the shown gun and sets curGunId, costType
 * and costCount, which the buttons read. Update turns the model around its vertical axis from
 * mouse drags, with inertia after release.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class WeaponBox : UIBoxBase
{
    /// <summary>
    /// 单列
    /// </summary>
    public static WeaponBox Instance;

    /// <summary>
    /// 选项卡容器
    /// </summary>
    public Transform tabContainer;
    /// <summary>
    /// 条目容器
    /// </summary>
    public Transform itemContainer;
    /// <summary>
    /// 模型容器
    /// </summary>
    public Transform modelContainer;
    /// <summary>
    /// 购买按钮
    /// </summary>
    public GameObject BtnBuy;
    /// <summary>
    /// 装备按钮
    /// </summary>
    public GameObject BtnEquip;
    /// <summary>
    /// 已装备按钮
    /// </summary>
    public GameObject BtnHaveEquip;
    /// <summary>
    /// 武器详细信息框
    /// </summary>
    public GunDetailBox gunDetailBox;

    /// <summary>
    /// 枪名称
    /// </summary>
    public EasyFontTextMesh nameText;
    /// <summary>
    /// 购买图标
    /// </summary>
    public tk2dSprite iconSprite;
    /// <summary>
    /// 购买数量
    /// </summary>
    public EasyFontTextMesh countText;

    /// <summary>
    /// 条目对象池
    /// </summary>
    private SpawnPool itemPool;
    /// <summary>
    /// 模型对象池
    /// </summary>
    private SpawnPool gunPool;
    /// <summary>
    /// 消耗类型
    /// </summary>
    private PropType costType;
    /// <summary>
    /// 消耗数量
    /// </summary>
    private int costCount;
    /// <summary>
    /// 当前选项卡
    /// </summary>
    private int curTabKey;
    /// <summary>
    /// 当前枪模型
    /// </summary>
    private Transform curGunModel;
    /// <summary>
    /// 当前枪编号
    /// </summary>
    private int curGunId;
    /// <summary>
    /// 存储的枪列表
    /// </summary>
    private List<int> haveGunList = new List<int>();
    /// <summary>
    /// 已装备的武器列表
    /// </summary>
    private List<int> haveEquipWeaponList = new List<int>();
    /// <summary>
    /// 武器分组容器
    /// </summary>
    private Dictionary<int, List<int>> gunListDict = new Dictionary<int, List<int>>();
    /// <summary>
    /// 武器列表容器
    /// </summary>
    private Dictionary<int, WeaponItem> weaponDict = new Dictionary<int, WeaponItem>();
    /// <summary>
    /// 选项卡容器
    /// </summary>
    private Dictionary<int, TabItem> tabDict = new Dictionary<int, TabItem>();
 
    /// <summary>
    /// 旋转速度
    /// </summary>
    private float rotationSpeed = 10f;
    /// <summary>
    /// 惯性速度
    /// </summary>
    private float lerpSpeed = 1f;
    /// <summary>
    /// 主要速度
    /// </summary>
    private Vector3 theSpeed;
    /// <summary>
    /// 平均速度
    /// </summary>
    private Vector3 avgSpeed;
    /// <summary>
    /// 是否拖拽
    /// </summary>
    private bool isDragging;
    /// <summary>
    /// X轴最高速度
    /// </summary>
    private Vector3 targetSpeedX;
    /// <summary>
    /// 停止旋转
    /// </summary>
    private bool stopRotate;

    /// <summary>
    /// 选项卡
    /// </summary>
    public int CurTabKey
    {
        get
        {
            return curTabKey;
        }
        set
        {
            // Setting the same key again does nothing, so tabs are not redrawn.
            if (curTabKey != value)
            {
                // On the first assignment the old key is the default 0, and it is only switched
                // off if a tab with that key exists.
                if (tabDict.ContainsKey(curTabKey))
                {
                    tabDict[curTabKey].SetTabState(false);
                    weaponDict[curTabKey].SetWeaponState(false);
                }
                curTabKey = value;
                // The new key must have entries in both tabDict and weaponDict, or the lookup
                // throws.
                tabDict[curTabKey].SetTabState(true);
                weaponDict[curTabKey].SetWeaponState(true);
            }
        }
    }
    /// <summary>
    /// 当前枪模型
    /// </summary>
    public Transform CurGunModel
    {
        get
        {
            return curGunModel;
        }
        set
        {
            // Replacing the model returns the previous one to gunPool; the first model, or
            // assigning the same transform again, despawns nothing.
            if (curGunModel != null && curGunModel != value)
            {
                gunPool.Despawn(curGunModel);
            }
            curGunModel = value;
        }
    }

    /// <summary>
    /// 设置枪信息
    /// </summary>
    /// <param name="gunId"></param>
    public void SetGunData(int gunId)
    {
        curGunId = gunId;
        nameText.text = SingletonBase<GunData>.Instance.GetGunName(gunId);

        gunDetailBox.SetData(gunId);

        // The gun's cost row id is mapped to a PropType so BuyOnClick can compare and deduct the
        // player's stock.
        int costId = SingletonBase<GunData>.Instance.GetCostType(gunId);
        costType = SingletonBase<PropData>.Instance.GetPropType(costId);
        costCount = SingletonBase<GunData>.Instance.GetCostCount(gunId);
        iconSprite.SetSprite(SingletonBase<PropData>.Instance.GetIconName(costId));
        countText.text = costCount.ToString();

        // Buttons are refreshed from the current owned and equipped lists before the model spawns.
        SetEquipState();

        // A fresh model is spawned on every call, and the CurGunModel setter despawns the one it
        // replaces.
        CurGunModel = gunPool.Spawn(SingletonBase<GunData>.Instance.GetUIGunPrefabName(gunId));
        CurGunModel.parent = modelContainer;
        CurGunModel.localScale = Vector3.one * SingletonBase<GunData>.Instance.GetGunPrefabScale(gunId);
        // A fixed placement and zeroed rotation reset any spin left over from the previous gun.
        CurGunModel.localPosition = new Vector3(-23f, 48.5f, 20f);
        CurGunModel.localEulerAngles = Vector3.zero;  
    }

    /// <summary>
    /// 设置装备状态
    /// </summary>
    private void SetEquipState()
    {
        // Owned and equipped shows the equipped marker, owned only shows equip, and not owned
        // shows buy.
        if (haveGunList.Contains(curGunId))
        {
            if (haveEquipWeaponList.Contains(curGunId))
            {
                //已装备状态
                BtnBuy.SetActive(false);
                BtnEquip.SetActive(false);
                BtnHaveEquip.SetActive(true);
            }
            else
            {
                //可装备状态
                BtnBuy.SetActive(false);
                BtnEquip.SetActive(true);
                BtnHaveEquip.SetActive(false);
            }
        }
        else
        {
            //可购买状态
            BtnBuy.SetActive(true);
            BtnEquip.SetActive(false);
            BtnHaveEquip.SetActive(false);
        }
    }

    public override void Init()
    {
        base.Init();
        //初始化单例
        Instance = this;
        //初始化对象池
        itemPool = PoolManager.Pools["UIItemPool"];
        // Both pools are looked up by name in PoolManager: one for tab and list objects, one for
        // gun models.
        gunPool = PoolManager.Pools["UIGunPool"];
        //从存储容器中获取已经拥有的枪械和已经装备的枪械
        haveGunList = SingletonBase<PlayerData>.Instance.GetPlayerHaveGun();
        // These lists are later replaced by the ones passed in through the change events.
        haveEquipWeaponList = SingletonBase<PlayerData>.Instance.GetWeaponEquip();
        //武器状态改变事件
        SingletonBase<PlayerData>.Instance.WeaponStateChangeEvent += WeaponStateChange;
        SingletonBase<PlayerData>.Instance.HaveGunChangeEvent += HaveGunChange;
        //初始化数据
        InitData();
    }

    // The PlayerData singleton outlives the scene, so a destroyed box stops listening.
    void OnDestroy()
    {
        SingletonBase<PlayerData>.Instance.WeaponStateChangeEvent -= WeaponStateChange;
        SingletonBase<PlayerData>.Instance.HaveGunChangeEvent -= HaveGunChange;
    }

    private void InitData()
    {
        // Row numbers 1 to GetDataRow are mapped to gun ids; guns not in use get no tab entry.
        int gunDataCount = SingletonBase<GunData>.Instance.GetDataRow();
        List<int> arr = new List<int>();
        int index = 1;
        int gunType = 1;
        int gunId = 1;
        //获取所有枪械信息
        for (int j = 1; j <= gunDataCount; j++)
        {
            gunId = SingletonBase<GunData>.Instance.GetGunId(j);
            if (!SingletonBase<GunData>.Instance.GetIsUse(gunId))
            {
                continue;
            }
            //按需求分组,武器的十位代表类型
            gunType = gunId / 10;

            //添加开始设置的索引值
            if (!gunListDict.ContainsKey(gunType))
            {
                // Grouping uses integer division: gun 23 lands in group 2 beside 21 and 29, and
                // guns keep the table's order within a group.
                gunListDict.Add(gunType, new List<int>());
            }
            gunListDict[gunType].Add(gunId);

        }

        foreach (int key in gunListDict.Keys)
        {
            Transform itemTran = itemPool.Spawn("TabItem");
            itemTran.parent = tabContainer;
            // Tabs are placed by key, not by loop order, 115 units apart: key 1 sits at x -285 and
            // key 3 at -55.
            itemTran.localPosition = new Vector3(-285 + (key - 1) * 115, 0, 0);
            TabItem item = itemTran.GetComponent<TabItem>();
            item.SetTabIndex(key, this);
            item.SetTabState(false);
            // The tab title comes from the first gun in the group.
            item.SetTabTitle(SingletonBase<GunData>.Instance.GetGunTypeName(gunListDict[key][0]));
            item.SetLayer(UIBoxType.WeaponBox);
            tabDict.Add(key, item);

            itemTran = itemPool.Spawn("WeaponItem");
            itemTran.parent = itemContainer;
            itemTran.localPosition = Vector3.zero;
            WeaponItem weaponItem = itemTran.GetComponent<WeaponItem>();
            weaponItem.InitData(gunListDict[key],this);
            // Every list starts hidden; CurTabKey then shows the chosen group.
            weaponItem.SetWeaponState(false);
            weaponDict.Add(key, weaponItem);

        }
        // Group 1 must exist, or the setter's lookup throws.
        CurTabKey = 1;
    }

    public override void ChangeTab(int tabIndex)
    {
        base.ChangeTab(tabIndex);
        // The tab index doubles as the gun group key.
        CurTabKey = tabIndex;
    }

    #region 装备状态改变监听
    private void WeaponStateChange(List<int> weaponEquiList)
    {
        this.haveEquipWeaponList = weaponEquiList;
        // Only the buttons change here; the model and texts stay as they are.
        SetEquipState();
    }
    #endregion

    #region 已拥有枪械改变监听
    private void HaveGunChange(List<int> hadGunList)
    {
        // Buttons are not refreshed here; SetEquipState reads the new list on its next call.
        this.haveGunList = hadGunList;
    }
    #endregion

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

    public override void CurrentFocusPanel()
    {
        base.CurrentFocusPanel();
        // Regaining focus also shows the PropertyBox.
        PropertyBox.Instance.Show();
    }

    public override void LossFocus()
    {
        base.LossFocus();
    }

    #region 购买按钮点击
    public void BuyOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        // With enough currency the purchase takes place here. Otherwise the ShenHe pay version
        // opens the shop on the coin tab or the gift tab, and other versions show a coin
        // or jewel gift offer.
        if (SingletonBase<PlayerData>.Instance.GetPropCount(costType) >= costCount)
        {
            //金币足够
            SingletonBase<PlayerData>.Instance.ReducePropCount(costType, costCount);
            //给玩家添加枪械
            SingletonBase<PlayerData>.Instance.AddGun(curGunId);
            //刷新装备状态
            SetEquipState();
        }
        else if(MonoSingletonBase<PlatformSetting>.Instance.PayVersionType == PayVersionItemType.ShenHe)
        {
            if(costType == PropType.Coin)
            {
                ShopBox.Instance.ChangeTab((int)ShopType.Coin);
            }
            else
            {
                ShopBox.Instance.ChangeTab((int)ShopType.Gift);
            }
            UIManager.Instance.Show(UIBoxType.ShopBox);
        }
        else
        {
            PayType payType;
            if (costType == PropType.Coin)
            {
                payType = PayType.CoinGift;
            }
            else
            {
                payType = PayType.JewelGift;
            }
            PropNotEnoughBox.Instance.Show(payType, null);
        }
    }
    #endregion

    #region 装备按钮点击
    public void EquiOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        CollectInfoEvent.SendEvent(CollectInfoEventType.Weapon_Equip, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
        // At most two guns can be equipped; when the list is full, SwitchGunBox is given the gun
        // id and decides which one it replaces.
        if (haveEquipWeaponList.Count < 2)
        {
            //没有满
            haveEquipWeaponList.Add(curGunId);
            // The list is edited in place and then saved whole.
            SingletonBase<PlayerData>.Instance.SetWeaponEquip(haveEquipWeaponList);
            SetEquipState();
        }
        else
        {
            //已满
            SwitchGunBox.Instance.SetEquipGunId(curGunId);
            UIManager.Instance.Show(UIBoxType.SwitchGunBox);
        }
    }
    #endregion

    #region 升级按钮点击
    public void UpgradeOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        UIManager.Instance.Show(UIBoxType.UpgradeBox);
    }
    #endregion   

    private void SlideOnDown()
    {
        // A press starts a drag and clears stopRotate so Update turns the model again.
        isDragging = true;
        stopRotate = false;
    }

    private void Update()
    {
        // While stopRotate is set, the model keeps its current angle.
        if (stopRotate)
        {
            return;
        }
        if (Input.GetMouseButton(0) && isDragging)
        {
            // Mouse X is negated before use; the Y part is stored, but only x reaches the rotation
            // below.
            theSpeed = new Vector3(-Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0.0f);
            // avgSpeed trails the drag by a factor of deltaTime * 5 per frame to smooth jitter,
            // and it becomes the throw speed on release.
            avgSpeed = Vector3.Lerp(avgSpeed, theSpeed, Time.deltaTime * 5);
        }
        else
        {
            if (isDragging)
            {
                // On the first frame after release, the smoothed speed takes over.
                theSpeed = avgSpeed;
                isDragging = false;
            }
            float t = Time.deltaTime * lerpSpeed;
            // Mathf.Sign returns 1 for 0, so a model at rest drifts toward +0.03.
            float signX = Mathf.Sign(theSpeed.x);
            float signY = Mathf.Sign(theSpeed.y);
            // The speed eases toward 0.03 in its current direction, so the model never fully
            // stops. From 0.5 at 60 fps with lerpSpeed 1, t is about 0.0167 and the next speed is
            // about 0.492.
            theSpeed = Vector3.Lerp(theSpeed, new Vector3(signX, signY) * 0.03f, t);
        }
        // The turn is applied per frame: an x of 0.03 times rotationSpeed 10 turns the model 0.3
        // degrees every frame.
        CurGunModel.Rotate(Vector3.up * theSpeed.x * rotationSpeed);
    }
}
