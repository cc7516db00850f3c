/*
 * Grants a pack whose payment was recorded but never delivered. It rebuilds the reward grid from
 * the pack's PayJsonData entry and lets each AwardPropItem hand out its prop, then applies the
 * gun, one-key-upgrade and pack-state effects, marks the reissue reward as claimed and opens the
 * box.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 补单奖励：发放已付款未到账的礼包，并标记已领取
/// </summary>
public class OrderReissueReward : UIBoxBase
{
    public static OrderReissueReward Instance;

    public EasyFontTextMesh titleText;
    public Transform itemContainer;

    private List<Transform> itemList = new List<Transform>();

    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    public void Show(PayType payType, Action<string> callback)
    {
        // Items from an earlier Show go back to the shared UIItemPool before the grid is rebuilt.
        SpawnPool itemPool = PoolManager.Pools["UIItemPool"];
        foreach (Transform itemTran in itemList)
        {
            itemPool.Despawn(itemTran);
        }
        itemList.Clear();

        PayJsonData.PayItem payItem = SingletonBase<PayJsonData>.Instance.GetPayItem(payType);
        titleText.text = payItem.Title;
        for (int i = 0; i < payItem.PropIds.Length; i++)
        {
            Transform itemTran = itemPool.Spawn("AwardPropItem");
            itemTran.parent = itemContainer;
            // Items sit 150 apart starting at x=-150: index 0 lands at -150, index 1 at 0 and
            // index 2 at 150.
            itemTran.localPosition = new Vector3(-150 + i * 150, 0, 0);
            //Init时发放道具或生成护身符
            itemTran.GetComponent<AwardPropItem>().Init(payItem.PropIds[i], payItem.PropCounts[i]);
            itemList.Add(itemTran);
        }
        if (payType == PayType.OneKeyFullLevel)
        {
            // All six parts of the stored reissue gun (gun 11 when none was stored) are set to
            // level 5, the level GetMaxGunLevel assumes.
            int gunId = SingletonBase<PlayerData>.Instance.GetOrderReissueOneKeyFullWeaponId();
            for (int i = 0; i < 6; i++)
            {
                SingletonBase<PlayerData>.Instance.SetGunPartsLevel(gunId, i, 5);
            }
        }
        PropNotEnoughBox.GrantGunsAndPackState(payType);
        SingletonBase<PlayerData>.Instance.SetIsGetOrderReissueReward(true);
        UIManager.Instance.Show(UIBoxType.OrderReissueReward);
    }
}
