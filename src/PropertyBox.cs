/*
 * Shows coin and jewel counts read from PlayerData and can move itself onto the layer of another
 * box.
 */
using UnityEngine;

/// <summary>
/// 金币和钻石栏，跟随当前界面所在的层
/// </summary>
public class PropertyBox : UIBoxBase
{
    public static PropertyBox Instance;

    public EasyFontTextMesh coinText;
    public EasyFontTextMesh jewelText;

    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    public override void Show()
    {
        base.Show();
        // Counts are re-read on every Show; between Shows, PlayerData.SetPropCount refreshes them
        // through Instance.
        RefreshCount();
    }

    /// <summary>
    /// 移到当前界面所在的层
    /// </summary>
    public void ChangeLayer(UIBoxType boxType)
    {
        // Uses the layer of the target box's GameObject in UIManager's box dictionary.
        Util.ChangeLayer(transform, UIManager.Instance.m_BoxDict[boxType].gameObject.layer, true);
    }

    public void RefreshCount()
    {
        coinText.text = SingletonBase<PlayerData>.Instance.GetPropCount(PropType.Coin).ToString();
        jewelText.text = SingletonBase<PlayerData>.Instance.GetPropCount(PropType.Jewel).ToString();
    }
}
