/*
 * Builds one shop offer from ShopData by index, shows the one content panel matching its type, and
 * starts payment on click. Purchases finish in BuyCallBack, which grants props, guns or the
 * double-coin flag through PlayerData. One-time offers (Two, Gun, DoubleCoin) subscribe to a
 * PlayerData change event. When that event fires, the item hides itself and asks ShopBox to remove
 * it from the gift or coin list.
 */
using System.Collections.Generic;
using DG.Tweening;
using PayBuild;
using UnityEngine;

public class ShopItem : MonoBehaviour {
    /// <summary>
    /// Parallel arrays from ShopData: propCountArr[i] is the amount for propIdArr[i]. For Gun
    /// offers the ids are gun ids.
    /// </summary>
    private int[] propIdArr;
    private int[] propCountArr;
    private ShopContentType shopContentType;
    private PayType curPayType;
    /// <summary>
    /// Shop index. Gun offers branch on the value 9 to choose which PlayerData flag and event they
    /// use.
    /// </summary>
    private int itemIndex;

    public EasyFontTextMesh titleText;
    public tk2dSprite giftSprite;
    public tk2dSprite oneIconSprite;
    public tk2dSprite twoIconSprite1;
    public tk2dSprite twoIconSprite2;
    public tk2dSprite onePropIconSprite;
    public tk2dSprite twoPropIconSprite;
    public EasyFontTextMesh oneCountText;
    public EasyFontTextMesh twoCountText1;
    public EasyFontTextMesh twoCountText2;
    public EasyFontTextMesh onePropCountText;
    public EasyFontTextMesh twoPropCountText;
    /// <summary>
    /// Six alternative panels; SetContentVisible activates the one for shopContentType.
    /// </summary>
    public GameObject oneContent;
    public GameObject twoContent;
    public GameObject onePropContent;
    public GameObject twoPropContent;
    public GameObject gunContent;
    public GameObject doubleCoinContent;

    public tk2dSprite onePropSprite;
    public tk2dSprite onePropBgSprite;
    public EasyFontTextMesh propCountText;

    public tk2dSprite twoPropSprite1;
    public tk2dSprite twoPropBgSprite1;
    public tk2dSprite twoPropSprite2;
    public tk2dSprite twoPropBgSprite2;
    public EasyFontTextMesh propCountText1;
    public EasyFontTextMesh propCountText2;

    public tk2dSprite gunSprite1;
    public tk2dSprite gunSprite2;
    public EasyFontTextMesh gunNameText1;
    public EasyFontTextMesh gunNameText2;

    public EasyFontTextMesh buyText;

    public void Init(int index)
    {
        itemIndex = index;
        titleText.text = SingletonBase<ShopData>.Instance.GetTitle(index);
        giftSprite.SetSprite(SingletonBase<ShopData>.Instance.GetIconName(index));
        propIdArr = SingletonBase<ShopData>.Instance.GetPropTypeArr(index);
        propCountArr = SingletonBase<ShopData>.Instance.GetPropCountArr(index);
        shopContentType = SingletonBase<ShopData>.Instance.GetContentType(index);
        curPayType =SingletonBase<ShopData>.Instance.GetPayType(index);
        // Must follow reading shopContentType, since it picks the visible panel from it.
        SetContentVisible();
        switch (shopContentType)
        {
            // A single-entry offer reads only index 0.
            case ShopContentType.One:
                oneIconSprite.SetSprite(SingletonBase<PropData>.Instance.GetIconName(propIdArr[0]));
                oneCountText.text = "x" + propCountArr[0];
                break;
            // Needs at least two entries. It subscribes so the item removes itself when PlayerData
            // raises NewPlayerChangeEvent.
            case ShopContentType.Two:
                twoIconSprite1.SetSprite(SingletonBase<PropData>.Instance.GetIconName(propIdArr[0]));
                twoCountText1.text = "x" + propCountArr[0];
                twoIconSprite2.SetSprite(SingletonBase<PropData>.Instance.GetIconName(propIdArr[1]));
                twoCountText2.text = "x" + propCountArr[1];
                SingletonBase<PlayerData>.Instance.NewPlayerChangeEvent += GiftStateChange;

                break;
            // Entry 0 is shown plain and entry 1 gets its quality background. OneProp needs at
            // least two entries, TwoProp at least three.
            case ShopContentType.OneProp:
                onePropIconSprite.SetSprite(SingletonBase<PropData>.Instance.GetIconName(propIdArr[0]));
                onePropCountText.text = "x" + propCountArr[0];

                PropQualityType qualityType = SingletonBase<PropData>.Instance.GetPropQualityType(propIdArr[1]);
                onePropBgSprite.SetSprite("prop_" + qualityType.ToString().ToLower() + "_bg");
                onePropSprite.SetSprite(SingletonBase<PropData>.Instance.GetIconName(propIdArr[1]));
                propCountText.text = "x" + propCountArr[1];
                break;
            case ShopContentType.TwoProp:
                twoPropIconSprite.SetSprite(SingletonBase<PropData>.Instance.GetIconName(propIdArr[0]));
                twoPropCountText.text = "x" + propCountArr[0];

                qualityType = SingletonBase<PropData>.Instance.GetPropQualityType(propIdArr[1]);
                twoPropBgSprite1.SetSprite("prop_" + qualityType.ToString().ToLower() + "_bg");
                twoPropSprite1.SetSprite(SingletonBase<PropData>.Instance.GetIconName(propIdArr[1]));
                propCountText1.text = "x" + propCountArr[1];

                qualityType = SingletonBase<PropData>.Instance.GetPropQualityType(propIdArr[2]);
                twoPropBgSprite2.SetSprite("prop_" + qualityType.ToString().ToLower() + "_bg");
                twoPropSprite2.SetSprite(SingletonBase<PropData>.Instance.GetIconName(propIdArr[2]));
                propCountText2.text = "x" + propCountArr[2];

                break;
            // Gun offers hold two gun ids, shown by name and icon from GunData.
            case ShopContentType.Gun:
                gunNameText1.text= SingletonBase<GunData>.Instance.GetGunName(propIdArr[0]);
                gunSprite1.SetSprite(SingletonBase<GunData>.Instance.GetIconName(propIdArr[0]));
                gunNameText2.text = SingletonBase<GunData>.Instance.GetGunName(propIdArr[1]);
                gunSprite2.SetSprite(SingletonBase<GunData>.Instance.GetIconName(propIdArr[1]));

                // Both branches use the same handler; only the event differs, matching GetBuyState
                // and BuyCallBack.
                if (itemIndex==9)
                {
                    SingletonBase<PlayerData>.Instance.KuangFengChangeEvent += GiftStateChange;
                }
                else
                {   
                    SingletonBase<PlayerData>.Instance.JiaoChaChangeEvent += GiftStateChange;
                }

                break;
            // DoubleCoin sets no content fields and only hooks the removal event.
            case ShopContentType.DoubleCoin:
                SingletonBase<PlayerData>.Instance.DoubleCoinChangeEvent += CoinStateChange;
                break;
        }
        // The cost number followed by a fixed suffix.
        buyText.text = SingletonBase<ShopData>.Instance.GetCost(index)+"元购买";
    }

    // The PlayerData singleton outlives the scene, so a destroyed item stops listening.
    void OnDestroy()
    {
        // Removing a handler that was never added is a no-op, so all four are removed whatever
        // this item's type.
        SingletonBase<PlayerData>.Instance.NewPlayerChangeEvent -= GiftStateChange;
        SingletonBase<PlayerData>.Instance.KuangFengChangeEvent -= GiftStateChange;
        SingletonBase<PlayerData>.Instance.JiaoChaChangeEvent -= GiftStateChange;
        SingletonBase<PlayerData>.Instance.DoubleCoinChangeEvent -= CoinStateChange;
    }

    /// <summary>
    /// Exactly one panel is active for a known type. Any other type leaves all six hidden.
    /// </summary>
    void SetContentVisible()
    {
        oneContent.SetActive(shopContentType == ShopContentType.One);
        twoContent.SetActive(shopContentType == ShopContentType.Two);
        onePropContent.SetActive(shopContentType == ShopContentType.OneProp);
        twoPropContent.SetActive(shopContentType == ShopContentType.TwoProp);
        gunContent.SetActive(shopContentType == ShopContentType.Gun);
        doubleCoinContent.SetActive(shopContentType==ShopContentType.DoubleCoin);
    }

    /// <summary>
    /// True when PlayerData already records the one-time offer as bought. One, OneProp, TwoProp and
    /// any other type return false.
    /// </summary>
    public bool GetBuyState()
    {
        switch (shopContentType)
        {
            case ShopContentType.Two:
                return SingletonBase<PlayerData>.Instance.GetNewPlayer();
            case ShopContentType.DoubleCoin:
                return SingletonBase<PlayerData>.Instance.GetDoubleCoin();
            case ShopContentType.Gun:
                if (itemIndex==9)
                {
                    return SingletonBase<PlayerData>.Instance.GetKuangFeng();

                }
                return SingletonBase<PlayerData>.Instance.GetJiaoCha();
            default:
                return false;
        }
    }

    /// <summary>
    /// Hides the item and drops it from ShopBox's coin list, whatever state is passed.
    /// </summary>
    void CoinStateChange(bool state)
    {
        transform.gameObject.SetActive(false);
        ShopBox.Instance.RemoveItem(ShopType.Coin,transform);
    }

    /// <summary>
    /// The gift counterpart of CoinStateChange, removing the item from the gift list.
    /// </summary>
    void GiftStateChange(bool state)
    {
        transform.gameObject.SetActive(false);
        ShopBox.Instance.RemoveItem(ShopType.Gift, transform);
    }

    /// <summary>
    /// Passed as the completion callback by both paths in BuyOnClick. It grants the offer's
    /// contents through PlayerData.
    /// </summary>
    void BuyCallBack(string result)
    {
        switch (shopContentType)
        {
            case ShopContentType.One:
            case ShopContentType.Two:
            case ShopContentType.OneProp:
            case ShopContentType.TwoProp:
                for (int i=0;i<propIdArr.Length;i++)
                {
                    // Prop ids are one-based while PropType is zero-based, so id 3 becomes
                    // PropType value 2.
                    PropType propType = (PropType)(propIdArr[i] - 1);
                    SingletonBase<PlayerData>.Instance.AddPropCount(propType, propCountArr[i]);
                }
                // Two also sets the new-player flag, the same flag GetBuyState reads for it.
                if (shopContentType==ShopContentType.Two)
                {
                    SingletonBase<PlayerData>.Instance.SetNewPlayer(true);
                }
                break;
            case ShopContentType.Gun:
                List<int> haveGunId = SingletonBase<PlayerData>.Instance.GetPlayerHaveGun();
                // Each gun in the offer is handled separately, so a mixed offer can grant one gun
                // and convert the other.
                for (int i =0;i<propIdArr.Length;i++)
                {
                    // An owned gun is converted into its cost. The player receives GetCostCount
                    // units of the prop matching the gun's cost type instead of a duplicate.
                    if (haveGunId.Contains(propIdArr[i]))
                    {
                        int costType = SingletonBase<GunData>.Instance.GetCostType(propIdArr[i]);
                        PropType propType = SingletonBase<PropData>.Instance.GetPropType(costType);
                        int count = SingletonBase<GunData>.Instance.GetCostCount(propIdArr[i]);
                        SingletonBase<PlayerData>.Instance.AddPropCount(propType, count);
                    }
                    else
                    {
                        SingletonBase<PlayerData>.Instance.AddGun(propIdArr[i]);
                    }
                }
                // Sets the flag GetBuyState checks for this index.
                if (itemIndex==9)
                {
                    SingletonBase<PlayerData>.Instance.SetKuangFeng(true);
                }
                else
                {
                    SingletonBase<PlayerData>.Instance.SetJiaoCha(true);
                }
                break;
            case ShopContentType.DoubleCoin:
                SingletonBase<PlayerData>.Instance.SetDoubleCoin(true);
                break;
        }
    }

    public void BuyOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        // With the second-confirm state on, payment goes through PropNotEnoughBox for the pay
        // type. Otherwise PayBuildPayManage is called directly with the pay type's integer value.
        // Both receive BuyCallBack.
        if (SingletonBase<PayJsonData>.Instance.GetShopSecondSureState()) {
            PropNotEnoughBox.Instance.Show(curPayType,BuyCallBack);
        }
        else
        {
            PayBuildPayManage.Instance.Pay((int)curPayType, BuyCallBack);
        }
    }
}
