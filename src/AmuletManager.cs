/*
 * Keeps the player's amulets as a list inside a serializable class, because JsonUtility works on
 * objects, not bare lists. Init loads that list from the string PlayerData stores. Each generated
 * amulet is appended, and the whole list is written back at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 护身符管理，护身符列表保存在PlayerData中
/// </summary>
public class AmuletManager : SingletonBase<AmuletManager>
{
    [System.Serializable]
    private class AmuletList
    {
        public List<Amulet> amulets = new List<Amulet>();
    }

    private AmuletList amuletList = new AmuletList();

    public List<Amulet> AmuletArr
    {
        get { return amuletList.amulets; }
    }

    public void Init()
    {
        string data = SingletonBase<PlayerData>.Instance.GetAmuletData();
        // An empty or missing save gives an empty list instead of being parsed.
        amuletList = string.IsNullOrEmpty(data) ? new AmuletList() : JsonUtility.FromJson<AmuletList>(data);
    }

    /// <summary>
    /// 生成护身符：新编号、该品质、在该属性数组中加一项（值为品质）
    /// </summary>
    public Amulet GeneraterAmulet(AmuletQuality quality, AmuletProperty property)
    {
        // The new id is one above the highest existing id, so ids 1, 4 and 2 give 5 and an empty
        // list gives 1; gaps below the maximum are never filled.
        int id = 1;
        foreach (Amulet item in amuletList.amulets)
        {
            if (item.id >= id)
            {
                id = item.id + 1;
            }
        }
        int[] entry = new int[] { (int)quality };
        // The property arrays that are not chosen stay empty, not null, so EquipmentAmuletBox can
        // read their Length directly.
        Amulet amulet = new Amulet { id = id, qualityId = (int)quality, recoveryId = new int[0], defenseId = new int[0], plusId = new int[0], extraHarvest = new int[0] };
        // A property value outside the four cases matches nothing and leaves all four arrays
        // empty.
        switch (property)
        {
            case AmuletProperty.Recovery: amulet.recoveryId = entry; break;
            case AmuletProperty.Defense: amulet.defenseId = entry; break;
            case AmuletProperty.Plus: amulet.plusId = entry; break;
            case AmuletProperty.ExtraHarvest: amulet.extraHarvest = entry; break;
        }
        amuletList.amulets.Add(amulet);
        SingletonBase<PlayerData>.Instance.SetAmuletData(JsonUtility.ToJson(amuletList));
        Debug.Log("AmuletManager: new charm " + id + " " + quality + " " + property);
        return amulet;
    }

    /// <summary>
    /// 按奖励编号生成：十位为品质，个位为属性，如223为稀有、加成
    /// </summary>
    public Amulet GeneraterAmulet(int propId)
    {
        // Example: 223 gives 223 % 100 = 23, so the tens digit 2 is Rare and the ones digit 3 is
        // Plus; any hundreds digit is discarded.
        return GeneraterAmulet((AmuletQuality)((propId % 100) / 10), (AmuletProperty)(propId % 10));
    }
}
