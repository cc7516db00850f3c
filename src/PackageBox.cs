/*
 * Shows the player's bag on four tabs: guns handled by GunBox, and grids of props, materials and
 * amulets rebuilt from saved data whenever a tab changes or CurrentFocusPanel runs. Every grid
 * cell comes from the shared UIItemPool and is tracked in itemList so the next rebuild can return
 * it. Amulets can be switched into a sell mode in which each item becomes selectable. The
 * selection count arrives through PlayerData's AmuletEditStateChangeEvent and is shown in
 * sellCountText.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 背包：枪械（GunBox）、道具、材料、护身符四个选项卡，护身符可切换到出售模式
/// </summary>
public class PackageBox : UIBoxBase
{
    public static PackageBox Instance;

    public Transform tabContainer;
    public GunBox gunBox;
    public Transform propContainer;
    public Transform materialContainer;
    public Transform amuletContainer;
    public EasyFontTextMesh sellCountText;

    private SpawnPool itemPool;
    private List<TabItem> tabList;
    /// <summary>
    /// Holds every spawned cell of all three grids, including amulet cells, which are also kept in
    /// amuletList.
    /// </summary>
    private List<Transform> itemList = new List<Transform>();
    private List<AmuletItem> amuletList = new List<AmuletItem>();
    private AmuletSellType sellType = AmuletSellType.Normal;
    private int sellCount;

    public override void Init()
    {
        base.Init();
        Instance = this;
        // itemPool has to be set before ChangeTab(0) below, because that first tab change already
        // runs RefreshItems.
        itemPool = PoolManager.Pools["UIItemPool"];
        tabList = Util.SpawnTabs(tabContainer, new string[] { "枪械", "道具", "材料", "护身符" }, this);
        gunBox.Init();
        gunBox.SetData(this);
        SingletonBase<PlayerData>.Instance.AmuletEditStateChangeEvent += AmuletEditStateChange;
        ChangeTab(0);
    }

    // The PlayerData singleton outlives the scene, so a destroyed box stops listening.
    void OnDestroy()
    {
        SingletonBase<PlayerData>.Instance.AmuletEditStateChangeEvent -= AmuletEditStateChange;
    }

    public override void ChangeTab(int tabIndex)
    {
        base.ChangeTab(tabIndex);
        Util.SelectTab(tabList, tabIndex);
        gunBox.gameObject.SetActive(tabIndex == 0);
        propContainer.gameObject.SetActive(tabIndex == 1);
        materialContainer.gameObject.SetActive(tabIndex == 2);
        amuletContainer.gameObject.SetActive(tabIndex == 3);
        RefreshItems();
    }

    public override void CurrentFocusPanel()
    {
        base.CurrentFocusPanel();
        RefreshItems();
    }

    /// <summary>
    /// 按存档重建道具、材料和护身符格子
    /// </summary>
    private void RefreshItems()
    {
        foreach (Transform itemTran in itemList)
        {
            itemPool.Despawn(itemTran);
        }
        itemList.Clear();
        amuletList.Clear();

        int propCount = 0;
        int materialCount = 0;
        // Ids run from 3 up to GetDataRow() minus one. Items with a count of zero or less are
        // skipped, so the grid indexes stay packed.
        int dataCount = SingletonBase<PropData>.Instance.GetDataRow() - 1;
        //1金币和2钻石显示在金币栏
        for (int id = 3; id <= dataCount; id++)
        {
            // (PropType)id - 1 maps prop id to enum value id-1, the same mapping as
            // PropData.GetPropType.
            int count = SingletonBase<PlayerData>.Instance.GetPropCount((PropType)id - 1);
            if (count <= 0)
            {
                continue;
            }
            if (SingletonBase<PropData>.Instance.GetIsMaterial(id))
            {
                SpawnItem("MaterialItem", materialContainer, materialCount++).GetComponent<MaterialItem>().Init(id, count);
            }
            else
            {
                SpawnItem("PropItem", propContainer, propCount++).GetComponent<PropItem>().Init(id, count);
            }
        }
        List<Amulet> amulets = SingletonBase<AmuletManager>.Instance.AmuletArr;
        for (int i = 0; i < amulets.Count; i++)
        {
            AmuletItem amuletItem = SpawnItem("AmuletItem", amuletContainer, i).GetComponent<AmuletItem>();
            amuletItem.Init(amulets[i]);
            amuletList.Add(amuletItem);
        }
        // Each rebuild leaves sell mode and resets the selection count.
        SetSellType(AmuletSellType.Normal);
    }

    /// <summary>
    /// 四列格子
    /// </summary>
    private Transform SpawnItem(string itemName, Transform container, int index)
    {
        Transform itemTran = itemPool.Spawn(itemName);
        itemTran.parent = container;
        // Four columns, 110 apart: index 5 gives column 1, row 1, so x=-165+110=-55 and
        // y=85-110=-25.
        itemTran.localPosition = new Vector3(-165 + index % 4 * 110, 85 - index / 4 * 110, 0);
        itemList.Add(itemTran);
        return itemTran;
    }

    /// <summary>
    /// 出售按钮：护身符在普通和出售模式之间切换
    /// </summary>
    private void SellOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        SetSellType(sellType == AmuletSellType.Normal ? AmuletSellType.Sell : AmuletSellType.Normal);
    }

    private void SetSellType(AmuletSellType type)
    {
        sellType = type;
        // Switching mode in either direction clears all selections and the count.
        sellCount = 0;
        foreach (AmuletItem amuletItem in amuletList)
        {
            amuletItem.SetAmuletSellType(type);
            amuletItem.SetAmuletSelectedState(false);
            amuletItem.SetAmuletEditState(type == AmuletSellType.Sell);
        }
        sellCountText.text = type == AmuletSellType.Sell ? "已选择0" : string.Empty;
    }

    /// <summary>
    /// change is added as given, so positive and negative values raise and lower the shown total;
    /// for example +1, +1, -1 shows 已选择1.
    /// </summary>
    private void AmuletEditStateChange(int change)
    {
        sellCount += change;
        sellCountText.text = "已选择" + sellCount;
    }
}
