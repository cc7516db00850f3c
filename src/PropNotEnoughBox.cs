/*
 * Runs a single pack purchase. Show stores the PayType and optional callback, fills the title,
 * price and a content line from PayJsonData, and opens the box through the manager of the current
 * scene. BuyOnClick sends the pay type to PayBuildPayManage, whose result comes back to
 * PayCallBack; that either forwards the result to the stored callback or grants the content here,
 * then closes the box. GrantGunsAndPackState is public and static so the reissue reward can apply
 * the same gun and one-time-pack rules.
 */
using System;
using System.Collections.Generic;
using PayBuild;
using UnityEngine;

/// <summary>
/// 礼包购买框：显示礼包的标题、价格和内容，购买走计费；有回调时支付成功调用回调，否则自己发放礼包内容
/// </summary>
public class PropNotEnoughBox : UIBoxBase
{
    public static PropNotEnoughBox Instance;

    public EasyFontTextMesh titleText;
    public EasyFontTextMesh priceText;
    public EasyFontTextMesh contentText;

    /// <summary>
    /// Set on every Show and read again when the payment result arrives, so only the last shown
    /// pack is paid and granted.
    /// </summary>
    private PayType payType;
    private Action<string> callback;

    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    public void Show(PayType type, Action<string> payCallback = null)
    {
        payType = type;
        callback = payCallback;
        PayJsonData.PayItem payItem = SingletonBase<PayJsonData>.Instance.GetPayItem(type);
        titleText.text = payItem.Title;
        priceText.text = payItem.Price + "元";
        string content = string.Empty;
        for (int i = 0; i < payItem.PropIds.Length; i++)
        {
            // Ids of 100 or more show as 护身符; for example, PropIds [3,101] with counts [5,1] gives
            // "<name of prop 3>x5 护身符x1 ".
            content += (payItem.PropIds[i] < 100 ? SingletonBase<PropData>.Instance.GetPropName(payItem.PropIds[i]) : "护身符") + "x" + payItem.PropCounts[i] + " ";
        }
        for (int i = 0; payItem.GunIds != null && i < payItem.GunIds.Length; i++)
        {
            content += SingletonBase<GunData>.Instance.GetGunName(payItem.GunIds[i]) + " ";
        }
        // Trim drops the space left after the last entry.
        contentText.text = content.Trim();

        //与GuideBox相同，由当前场景的管理类显示
        if (Global.CurrentSceneName == "UIScene")
        {
            UIManager.Instance.Show(UIBoxType.PropNotEnoughBox);
        }
        else
        {
            GameUIManager.Instance.Show(UIBoxType.PropNotEnoughBox);
        }
    }

    private void BuyOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        PayBuildPayManage.Instance.Pay((int)payType, PayCallBack);
    }

    private void PayCallBack(string result)
    {
        // The result string reaches only the supplied callback; without one, the pack content is
        // granted.
        if (callback != null)
        {
            callback(result);
        }
        else
        {
            GrantContent();
        }
        // In UIScene the UIManager's Back closes the box; in other scenes the box hides itself.
        if (Global.CurrentSceneName == "UIScene")
        {
            UIManager.Instance.Back();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// 发放礼包内容
    /// </summary>
    private void GrantContent()
    {
        PayJsonData.PayItem payItem = SingletonBase<PayJsonData>.Instance.GetPayItem(payType);
        for (int i = 0; i < payItem.PropIds.Length; i++)
        {
            if (payItem.PropIds[i] < 100)
            {
                // Prop ids map to enum value id-1, matching PropData.GetPropType.
                SingletonBase<PlayerData>.Instance.AddPropCount((PropType)payItem.PropIds[i] - 1, payItem.PropCounts[i]);
            }
            else
            {
                SingletonBase<AmuletManager>.Instance.GeneraterAmulet(payItem.PropIds[i]);
            }
        }
        GrantGunsAndPackState(payType);
    }

    /// <summary>
    /// 发放礼包的枪，一次性礼包设置为已购买（触发首页或商店等待的事件）；补单奖励也由此发放
    /// </summary>
    public static void GrantGunsAndPackState(PayType payType)
    {
        PayJsonData.PayItem payItem = SingletonBase<PayJsonData>.Instance.GetPayItem(payType);
        List<int> haveGunList = SingletonBase<PlayerData>.Instance.GetPlayerHaveGun();
        // The owned list is read once before the loop. GunIds may be absent, which the null check
        // allows.
        for (int i = 0; payItem.GunIds != null && i < payItem.GunIds.Length; i++)
        {
            int gunId = payItem.GunIds[i];
            if (haveGunList.Contains(gunId))
            {
                //已拥有的枪折算成购买消耗
                PropType costType = SingletonBase<PropData>.Instance.GetPropType(SingletonBase<GunData>.Instance.GetCostType(gunId));
                SingletonBase<PlayerData>.Instance.AddPropCount(costType, SingletonBase<GunData>.Instance.GetCostCount(gunId));
            }
            else
            {
                SingletonBase<PlayerData>.Instance.AddGun(gunId);
            }
        }
        // Only these six pack types set a saved flag, each firing its change event; any other
        // type, such as OneKeyFullLevel, gets guns only.
        switch (payType)
        {
            case PayType.TimeLimit:
                SingletonBase<PlayerData>.Instance.SetTimeLimit(true);
                break;
            case PayType.JiaoCha:
                SingletonBase<PlayerData>.Instance.SetJiaoCha(true);
                break;
            case PayType.KuangFeng:
                SingletonBase<PlayerData>.Instance.SetKuangFeng(true);
                break;
            case PayType.NewPlayer:
                SingletonBase<PlayerData>.Instance.SetNewPlayer(true);
                break;
            case PayType.DoubleCoin:
                SingletonBase<PlayerData>.Instance.SetDoubleCoin(true);
                break;
            case PayType.ChangXiangGift:
                SingletonBase<PlayerData>.Instance.SetChangXiangGiftState(true);
                break;
        }
    }
}
