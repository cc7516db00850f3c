/*
 * Reads shop rows from a CSV table by index and parses text columns into ShopType, ShopContentType
 * and PayType.
 */
using System;

/// <summary>
/// 商店表，编号即商品索引
/// </summary>
public class ShopData : CsvTable<ShopData>
{
    /// <summary>
    /// Enum.Parse throws when the text names no value of the enum, so every row needs valid
    /// shopType, contentType and payType text.
    /// </summary>
    public ShopType GetShopType(int index) { return (ShopType)Enum.Parse(typeof(ShopType), GetString(index, "shopType")); }
    public string GetTitle(int index) { return GetString(index, "title"); }
    public string GetIconName(int index) { return GetString(index, "iconName"); }
    public int[] GetPropTypeArr(int index) { return GetIntArr(index, "propIds"); }
    public int[] GetPropCountArr(int index) { return GetIntArr(index, "propCounts"); }
    public ShopContentType GetContentType(int index) { return (ShopContentType)Enum.Parse(typeof(ShopContentType), GetString(index, "contentType")); }
    public PayType GetPayType(int index) { return (PayType)Enum.Parse(typeof(PayType), GetString(index, "payType")); }
    /// <summary>
    /// 价格（元）
    /// </summary>
    public int GetCost(int index) { return GetInt(index, "cost"); }
}
