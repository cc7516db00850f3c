/*
 * Static helpers for scene objects and tab strips. They change an object's layer, and on request
 * every descendant's layer by recursion. They set the sorting order of all renderers below an
 * object, parse '|'-joined integers, and build and select a row of tabs. SpawnTabs takes its items
 * from the UIItemPool pool and returns them in title order, which is the order SelectTab indexes,
 * so a tab's list index equals the index given to SetTabIndex.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;

public class Util
{
    /// <summary>
    /// 设置层级，withChildren为true时子物体一起设置
    /// </summary>
    public static void ChangeLayer(Transform tran, int layer, bool withChildren)
    {
        tran.gameObject.layer = layer;
        if (withChildren)
        {
            foreach (Transform child in tran)
            {
                ChangeLayer(child, layer, true);
            }
        }
    }

    /// <summary>
    /// 解析以“|”连接的整数（存档和数据表的数组），空串为空数组
    /// </summary>
    public static int[] ParseIntArr(string text)
    {
        // Only the exact empty string gives an empty array. A null text throws, and so does any
        // part that is not an integer, such as the empty middle of "1||2". "3|15" gives {3, 15}.
        return text == string.Empty ? new int[0] : text.Split('|').Select(int.Parse).ToArray();
    }

    /// <summary>
    /// 设置其下所有渲染器的排序
    /// </summary>
    public static void ChangeSortLayer(Transform tran, int order)
    {
        foreach (Renderer renderer in tran.GetComponentsInChildren<Renderer>())
        {
            renderer.sortingOrder = order;
        }
    }

    /// <summary>
    /// 在容器中生成一排选项卡，点击时调用box.ChangeTab(索引)
    /// </summary>
    public static List<TabItem> SpawnTabs(Transform container, string[] titles, UIBoxBase box)
    {
        List<TabItem> tabList = new List<TabItem>();
        for (int i = 0; i < titles.Length; i++)
        {
            TabItem tabItem = PoolManager.Pools["UIItemPool"].Spawn("TabItem").GetComponent<TabItem>();
            tabItem.transform.parent = container;
            // Tabs sit 115 apart and are centred on x = 0: for 3 titles x is -115, 0 and 115, and
            // for 2 titles it is -57.5 and 57.5.
            tabItem.transform.localPosition = new Vector3((i - (titles.Length - 1) / 2f) * 115, 0, 0);
            tabItem.SetTabIndex(i, box);
            tabItem.SetTabTitle(titles[i]);
            tabList.Add(tabItem);
        }
        return tabList;
    }

    /// <summary>
    /// 选中第tabIndex个选项卡，其余取消选中
    /// </summary>
    public static void SelectTab(List<TabItem> tabList, int tabIndex)
    {
        for (int i = 0; i < tabList.Count; i++)
        {
            tabList[i].SetTabState(i == tabIndex);
        }
    }
}
