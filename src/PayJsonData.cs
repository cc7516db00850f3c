/*
 * Loads the pay-point configuration once and answers lookups by PayType. GetPayItem finds the pack
 * whose PayType text equals the enum's name, and the other getters read fields of that pack or the
 * top-level ShopSecondSure flag.
 */
using System;
using UnityEngine;

/// <summary>
/// 计费点配置，读取Resources/Data/PayJsonData.json
/// </summary>
public class PayJsonData : SingletonBase<PayJsonData>
{
    [Serializable]
    public class PayItem
    {
        public string PayType;
        public int MinLevel;
        public int ParameterA;
        public int Price;
        public string Title;
        /// <summary>
        /// 道具编号，大于100为护身符
        /// </summary>
        public int[] PropIds;
        public int[] PropCounts;
        public int[] GunIds;
    }

    [Serializable]
    private class PayJson
    {
        public bool ShopSecondSure;
        public PayItem[] Packs;
    }

    /// <summary>
    /// Runs when the singleton is constructed, on the first Instance access.
    /// </summary>
    private readonly PayJson payJson = JsonUtility.FromJson<PayJson>(Resources.Load<TextAsset>("Data/PayJsonData").text);

    public PayItem GetPayItem(PayType payType)
    {
        // Array.Find returns null when no pack matches, and the getters below dereference the
        // result directly.
        return Array.Find(payJson.Packs, item => item.PayType == payType.ToString());
    }

    public int GetMinLevelToShow(PayType payType) { return GetPayItem(payType).MinLevel; }
    public int GetParameterA(PayType payType) { return GetPayItem(payType).ParameterA; }
    /// <summary>
    /// 商店购买是否需要二次确认
    /// </summary>
    public bool GetShopSecondSureState() { return payJson.ShopSecondSure; }
}
