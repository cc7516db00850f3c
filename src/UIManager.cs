/*
 * Owns every UI box and the navigation between them. On Start it takes two spawn pools,
 * initialises the shared managers and maps the canvases in panelList to panel types. A coroutine
 * then spawns each box under its canvas over several frames and finally shows the first box chosen
 * by Global.FirstShowBox. Show, Hide and Back keep a stack of the ten types that IsNeedToPushStack
 * accepts. CurrentUIBoxType may also be a dialog that is never pushed. Each change refocuses the
 * current box and updates the event layer, the PropertyBox layer and the translucent mask.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// UI 管理类
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// UI管理单例
    /// </summary>
    public static UIManager Instance;

    /// <summary>
    /// UI实体池缓存
    /// </summary>
    private SpawnPool boxPool;

    /// <summary>
    /// UI 标准预设缓存
    /// </summary>
    [HideInInspector]
    public SpawnPool itemPool; 

    /// <summary>
    /// 面板及其对应的画布关系
    /// </summary>
    public Transform[] panelList;

    /// <summary>
    /// UI盒缓存
    /// </summary>
    public Dictionary<UIBoxType, UIBoxBase> m_BoxDict = new Dictionary<UIBoxType, UIBoxBase>();

    /// <summary>
    /// This dictionary is filled from panelList by array index, so panelList must list canvases in
    /// the order of UIPanelType's values.
    /// </summary>
    public Dictionary<UIPanelType, Transform> m_PanelList = new Dictionary<UIPanelType, Transform>();

    /// <summary>
    /// 当前UIBoxType
    /// </summary>
    public UIBoxType CurrentUIBoxType;

    /// <summary>
    /// UIbox 堆栈
    /// </summary>
    public Stack<UIBoxType> boxStack = new Stack<UIBoxType>();

    /// <summary>
    /// 当前UIBoxType
    /// </summary>
    public UIBoxType CurrentStackPeekUIBoxType;

    void Awake()
    {
        // Awake runs before any Start, so other scripts can use Instance from their own Start.
        Instance = this;
    }

    void Start()
    {
        boxPool = PoolManager.Pools["BoxPool"];
        itemPool = PoolManager.Pools["UIItemPool"];
        

        InitData();
    }

    /// <summary>
    /// When this is false, the back key is ignored; Back can still be called directly.
    /// </summary>
    public bool isCanBack = true;//不允许返回标志

    /// <summary>
    /// 游戏数据初始化
    /// </summary>
    void InitData()
    {

        // This block runs only on the first entry; the flag is cleared so later entries skip these
        // two inits.
        if (Global.IsFirstIn)
        {
            Global.IsFirstIn = false;
            CollectInfoEvent.Init();
            PlatformSetting.Instance.Init();
        }

        EventLayerManager.Instance.Init();
        TranslucentUIMaskManager.Instance.Init();
        AudioManager.Instance.Init();
        PublicSceneObject.Instance.Init();
        OpenAwardManager.Instance.Init();
        AmuletManager.Instance.Init();
        PublicSceneObject.Instance.AndroidBackKeyEvent += AndroidBackKeyEvent;

        boxStack.Clear();
        //加入时
        for (int i = 0; i < panelList.Length; i++)
        {
            // Dictionary.Add throws on a duplicate key, so InitData must run only once per
            // manager.
            m_PanelList.Add((UIPanelType)i, panelList[i]);
        }
        // The current box starts at HomeBox without a push, so the stack stays empty until the
        // first Show.
        CurrentStackPeekUIBoxType = UIBoxType.HomeBox;
        CurrentUIBoxType = CurrentStackPeekUIBoxType;

        StartCoroutine("IELoadBox");

        AudioManager.Instance.PlayMusic(MusicName.UIBackground);
    }

    IEnumerator IELoadBox()
    {
        LoadAndInitPanel(UIBoxType.HomeBox, UIPanelType.UICanvas);
        LoadAndInitPanel(UIBoxType.PropertyBox, UIPanelType.UICanvas);

        // Each WaitForEndOfFrame spreads the spawning over several frames instead of one.
        yield return new WaitForEndOfFrame();
        LoadAndInitPanel(UIBoxType.PackageBox, UIPanelType.FirstCanvas);
        LoadAndInitPanel(UIBoxType.LevelBox, UIPanelType.FirstCanvas);
        LoadAndInitPanel(UIBoxType.SettingBox, UIPanelType.FirstCanvas);
        LoadAndInitPanel(UIBoxType.MissionBox, UIPanelType.FirstCanvas);

        yield return new WaitForEndOfFrame();
        LoadAndInitPanel(UIBoxType.LevelInfoBox, UIPanelType.SecondCanvas);
        LoadAndInitPanel(UIBoxType.MonthCardBox, UIPanelType.SecondCanvas);

        LoadAndInitPanel(UIBoxType.UpgradeBox, UIPanelType.ThirdCanvas);
        LoadAndInitPanel(UIBoxType.WeaponBox, UIPanelType.ThirdCanvas);

        LoadAndInitPanel(UIBoxType.ShopBox, UIPanelType.FourthCanvas);

        LoadAndInitPanel(UIBoxType.SwitchGunBox, UIPanelType.FifthCanvas);
        LoadAndInitPanel(UIBoxType.PropNotEnoughBox, UIPanelType.FifthCanvas);
        LoadAndInitPanel(UIBoxType.EquipmentPropDialog, UIPanelType.FifthCanvas);
        LoadAndInitPanel(UIBoxType.EquipmentAmuletDialog, UIPanelType.FifthCanvas);
        LoadAndInitPanel(UIBoxType.MaterialDetailDialog, UIPanelType.FifthCanvas);
        LoadAndInitPanel(UIBoxType.AwardPropBox, UIPanelType.FifthCanvas);
        LoadAndInitPanel(UIBoxType.SellDetailDialog, UIPanelType.FifthCanvas);
        LoadAndInitPanel(UIBoxType.GuideBox, UIPanelType.FifthCanvas);
        LoadAndInitPanel(UIBoxType.MonthCardDetailDialog, UIPanelType.FifthCanvas);
        LoadAndInitPanel(UIBoxType.MonthCardRewardBox, UIPanelType.FifthCanvas);
        LoadAndInitPanel(UIBoxType.WaitForPanel, UIPanelType.FifthCanvas);

        LoadAndInitPanel(UIBoxType.OrderReissueReward, UIPanelType.FifthCanvas);

        yield return new WaitForEndOfFrame();

        {
            // PackageBox clears the stack before showing; any value other than these three shows
            // no box.
            if (Global.FirstShowBox == UIBoxType.PackageBox)
            {
                ClearStack();
                Show(UIBoxType.PackageBox);
            }
            else if (Global.FirstShowBox == UIBoxType.LevelBox)
            {
                Show(UIBoxType.LevelBox);
            }
            else if (Global.FirstShowBox == UIBoxType.HomeBox)
            {
                Show(UIBoxType.HomeBox);
            }
        }
    }

    private void LoadAndInitPanel(UIBoxType boxType, UIPanelType panel)
    {
        // The pool is looked up by the enum name, so each prefab in BoxPool must be named exactly
        // like its UIBoxType member.
        Transform box = boxPool.Spawn(boxType.ToString());
        box.SetParent(m_PanelList[panel]);
        box.localPosition = Vector3.zero;
        box.rotation = Quaternion.identity;

        UIBoxBase uiBox = box.GetComponent<UIBoxBase>();
        uiBox.Init();

        // Add throws if a box type is loaded twice.
        m_BoxDict.Add(boxType, uiBox);
        // Boxes stay inactive until Show activates them.
        box.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示UI盒
    /// </summary>
    /// <param name="boxType">UI盒类型</param>
    public void Show(UIBoxType boxType)
    {
        // The box is shown before the stack check, so showing the box already on top replays its
        // animation and then returns without changing focus.
        m_BoxDict[boxType].Show();

        if (IsNeedToPushStack(boxType))
        {

            if (boxStack.Count != 0 && boxStack.Peek() == boxType)
            {
                return;
            }
            boxStack.Push(boxType);
            CurrentStackPeekUIBoxType = boxStack.Peek();
        }

        // For a dialog type nothing is pushed, so the dialog becomes current while the stack top
        // stays the box beneath it.
        m_BoxDict[CurrentUIBoxType].LossFocus();

        //设置当前页面为显示的页面
        CurrentUIBoxType = boxType;

        //设置当前页面初始数据
        m_BoxDict[CurrentUIBoxType].CurrentFocusPanel();

        EventLayerManager.Instance.SetEventLayer(CurrentUIBoxType);
        PropertyBox.Instance.ChangeLayer(CurrentUIBoxType);
        TranslucentUIMaskManager.Instance.Show(CurrentUIBoxType);

        m_BoxDict[CurrentUIBoxType].GuideFocus();
    }

    /// <summary>
    /// 隐藏UI盒
    /// </summary>
    /// <param name="boxType">UI盒类型</param>
    public void Hide(UIBoxType boxType)
    {
        m_BoxDict[boxType].Hide();

        // Peek requires a non-empty stack. A hidden dialog is not on top, so nothing is popped and
        // focus returns to the top box.
        if (boxStack.Peek() == boxType)
        {
            boxStack.Pop();
        }

        if (boxStack.Count > 0)
        {
            CurrentStackPeekUIBoxType = boxStack.Peek();
        }
        else
        {
            // As Back does, an emptied stack returns to the home box.
            Show(UIBoxType.HomeBox);
            return;
        }

        CurrentUIBoxType = CurrentStackPeekUIBoxType;

        m_BoxDict[CurrentUIBoxType].CurrentFocusPanel();
        EventLayerManager.Instance.SetEventLayer(CurrentUIBoxType);
        PropertyBox.Instance.ChangeLayer(CurrentUIBoxType);

        TranslucentUIMaskManager.Instance.Show(CurrentUIBoxType);


    }

    /// <summary>
    /// 根据栈中的UIBox发生返回事件
    /// </summary>
    public void Back()
    {
        
        // Back at HomeBox exits the game instead of navigating.
        if (CurrentUIBoxType == UIBoxType.HomeBox)
        {
            PlatformSetting.Instance.ExitGame();
            return;
        }

        m_BoxDict[CurrentUIBoxType].LossFocus();


        m_BoxDict[CurrentUIBoxType].Back();
        // Example: with the stack Home, Shop and SwitchGunBox open, current is SwitchGunBox and
        // peek is Shop. Back animates the dialog out without popping, and Shop becomes current
        // again. From Shop itself, Shop is popped and Home becomes current.
        if (CurrentUIBoxType == CurrentStackPeekUIBoxType)
        {
            boxStack.Pop();
        }

        if (boxStack.Count > 0)
        {
            CurrentStackPeekUIBoxType = boxStack.Peek();

            CurrentUIBoxType = CurrentStackPeekUIBoxType;

            m_BoxDict[CurrentUIBoxType].CurrentFocusPanel();
            EventLayerManager.Instance.SetEventLayer(CurrentUIBoxType);
            PropertyBox.Instance.ChangeLayer(CurrentUIBoxType);

            TranslucentUIMaskManager.Instance.Show(CurrentUIBoxType);
        }
        else
        {
            // Show pushes HomeBox here, so Back never leaves the stack empty.
            Show(UIBoxType.HomeBox);
        }
    }

    /// <summary>
    /// 栈清除并不返回
    /// </summary>
    public void ClearStack()
    {
        // Each stacked box plays its hide animation before it is popped.
        while (boxStack.Count > 0)
        {
            m_BoxDict[boxStack.Peek()].Hide();
            boxStack.Pop();
        }

        boxStack.Clear();

        // The current box is reset to HomeBox without calling Show, so callers must show a box
        // afterwards, as GoHome does.
        CurrentStackPeekUIBoxType = UIBoxType.HomeBox;

        //设置当前页面为显示的页面
        CurrentUIBoxType = CurrentStackPeekUIBoxType;
    }

    public void GoHome()
    {
        ClearStack();
        Show(UIBoxType.HomeBox);
    }
    /// <summary>
    /// 跳转页面是否是有效跳转
    /// </summary>
    /// <param name="boxType"></param>
    /// <returns></returns>
    private bool IsNeedToPushStack(UIBoxType boxType)
    {
        // Only these ten types are pushed; every other type is shown over the top box without
        // entering the stack.
        switch (boxType)
        {
            case UIBoxType.HomeBox:
            case UIBoxType.PackageBox:
            case UIBoxType.MissionBox:
            case UIBoxType.ShopBox:
            case UIBoxType.LevelBox:
            case UIBoxType.LevelInfoBox:
            case UIBoxType.WeaponBox:
            case UIBoxType.UpgradeBox:
            case UIBoxType.SettingBox:
            case UIBoxType.MonthCardBox:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// InitData subscribes this handler to PublicSceneObject's back-key event.
    /// </summary>
    void AndroidBackKeyEvent()
    {
        if (isCanBack)
        {
            Back();
        }

    }

    private void OnApplicationQuit()
    {
        // Player data is cleared and then saved when the application quits.
        PlayerData.Instance.Clear();
        PlayerData.Instance.SaveData();
    }

    private void Update()
    {      
        if (Input.GetKeyDown(KeyCode.A))
        {
            // Each press of the A key generates a Rare amulet with the Plus property.
            SingletonBase<AmuletManager>.Instance.GeneraterAmulet(AmuletQuality.Rare, AmuletProperty.Plus);
        }
    }
}
