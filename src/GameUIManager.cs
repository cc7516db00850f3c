/*
 * Builds the game scene's UI at Start. It initialises the event layers and shared scene objects,
 * then spawns each box from BoxPool under its canvas. Each box is initialised, recorded by type
 * and hidden. Show then calls the box's own Show, records it as current, and sets the event layer
 * and translucent mask for it. Only after that does it let the box start its guide step.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 游戏场景的UI管理：加载游戏界面、新手引导、等待框和礼包框，加载后显示游戏界面
/// </summary>
public class GameUIManager : MonoSingletonBase<GameUIManager>
{
    /// <summary>
    /// 画布，顺序同UIPanelType
    /// </summary>
    public Transform[] panelList;

    [HideInInspector]
    public UIBoxType curBoxType = UIBoxType.GamePlayerUI;

    private Dictionary<UIBoxType, UIBoxBase> boxDict = new Dictionary<UIBoxType, UIBoxBase>();

    private void Start()
    {
        // These two are initialised before any box so that Show can use them.
        EventLayerManager.Instance.Init();
        PublicSceneObject.Instance.Init();
        LoadAndInitPanel(UIBoxType.GamePlayerUI, UIPanelType.UICanvas);
        LoadAndInitPanel(UIBoxType.GuideBox, UIPanelType.FifthCanvas);
        LoadAndInitPanel(UIBoxType.WaitForPanel, UIPanelType.FifthCanvas);
        LoadAndInitPanel(UIBoxType.PropNotEnoughBox, UIPanelType.FifthCanvas);
        Show(UIBoxType.GamePlayerUI);
    }

    private void LoadAndInitPanel(UIBoxType boxType, UIPanelType panel)
    {
        Transform box = PoolManager.Pools["BoxPool"].Spawn(boxType.ToString());
        // panelList must hold the canvases in UIPanelType order, because the enum value is the
        // index.
        box.SetParent(panelList[(int)panel]);
        box.localPosition = Vector3.zero;
        UIBoxBase uiBox = box.GetComponent<UIBoxBase>();
        uiBox.Init();
        // Dictionary.Add throws on a repeated type, so each box type can be loaded only once.
        boxDict.Add(boxType, uiBox);
        box.gameObject.SetActive(false);
    }

    public void Show(UIBoxType boxType)
    {
        boxDict[boxType].Show();
        curBoxType = boxType;
        EventLayerManager.Instance.SetEventLayer(boxType);
        TranslucentUIMaskManager.Instance.Show(boxType);
        // GuideFocus runs last, after the layer and mask are set for this box.
        boxDict[boxType].GuideFocus();
    }
}
