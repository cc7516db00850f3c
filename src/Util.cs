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
    /// 设置其下所有渲染器的排序
    /// </summary>
    public static void ChangeSortLayer(Transform tran, int order)
    {
        foreach (Renderer renderer in tran.GetComponentsInChildren<Renderer>())
        {
            renderer.sortingOrder = order;
        }
    }
}
