/*
 * Builds the shop once in Init: one ShopItem per ShopData row, sorted into the coin or gift
 * container by shop type, with items already bought despawned at once. Each type keeps its own
 * list in itemDict, laid out in a row, and RemoveItem closes the gaps after a purchase.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 商店：金币页（选项卡0）和礼包页（选项卡1）
/// </summary>
public class ShopBox : UIBoxBase
{
    public static ShopBox Instance;

    public Transform tabContainer;
    public Transform coinContainer;
    public Transform giftContainer;

    private List<TabItem> tabList;
    private Dictionary<ShopType, List<Transform>> itemDict = new Dictionary<ShopType, List<Transform>>();

    public override void Init()
    {
        base.Init();
        Instance = this;
        SpawnPool itemPool = PoolManager.Pools["UIItemPool"];
        tabList = Util.SpawnTabs(tabContainer, new string[] { "金币", "礼包" }, this);
        itemDict[ShopType.Coin] = new List<Transform>();
        itemDict[ShopType.Gift] = new List<Transform>();

        // Rows 1 through GetDataRow() minus one are used, and the row number is the ShopItem
        // index.
        int dataCount = SingletonBase<ShopData>.Instance.GetDataRow() - 1;
        for (int index = 1; index <= dataCount; index++)
        {
            ShopType shopType = SingletonBase<ShopData>.Instance.GetShopType(index);
            Transform itemTran = itemPool.Spawn("ShopItem");
            itemTran.parent = shopType == ShopType.Coin ? coinContainer : giftContainer;
            ShopItem shopItem = itemTran.GetComponent<ShopItem>();
            shopItem.Init(index);
            //已购买的礼包不再显示
            if (shopItem.GetBuyState())
            {
                itemPool.Despawn(itemTran);
                continue;
            }
            itemDict[shopType].Add(itemTran);
        }
        LayOut(ShopType.Coin);
        LayOut(ShopType.Gift);
        ChangeTab((int)ShopType.Coin);
    }

    private void LayOut(ShopType shopType)
    {
        for (int i = 0; i < itemDict[shopType].Count; i++)
        {
            // Items sit 240 apart starting at x=-240: index 0 lands at -240, index 1 at 0 and
            // index 2 at 240.
            itemDict[shopType][i].localPosition = new Vector3(-240 + i * 240, 0, 0);
        }
    }

    public override void ChangeTab(int tabIndex)
    {
        base.ChangeTab(tabIndex);
        Util.SelectTab(tabList, tabIndex);
        // The tab index is compared with ShopType values, so the tab order has to follow that
        // enum's numbering.
        coinContainer.gameObject.SetActive(tabIndex == (int)ShopType.Coin);
        giftContainer.gameObject.SetActive(tabIndex == (int)ShopType.Gift);
    }

    /// <summary>
    /// 移除已购买的商品，后面的商品前移补位
    /// </summary>
    public void RemoveItem(ShopType shopType, Transform itemTran)
    {
        // For example, removing the first of three items moves the other two to -240 and 0.
        itemDict[shopType].Remove(itemTran);
        LayOut(shopType);
    }
}
