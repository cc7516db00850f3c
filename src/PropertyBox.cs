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
        RefreshCount();
    }

    /// <summary>
    /// 移到当前界面的层（与EventLayerManager的对应关系相同），并刷新数量
    /// </summary>
    public void ChangeLayer(UIBoxType boxType)
    {
        string layerName = null;
        switch (boxType)
        {
            case UIBoxType.HomeBox:
            case UIBoxType.FriendBox:
            case UIBoxType.PropertyBox:
            case UIBoxType.GamePlayerUI:
            case UIBoxType.PauseBox:
                layerName = "UI";
                break;
            case UIBoxType.PackageBox:
            case UIBoxType.MissionBox:
            case UIBoxType.LevelBox:
            case UIBoxType.SettingBox:
            case UIBoxType.ScoreBox:
            case UIBoxType.RebornBox:
                layerName = "First";
                break;
            case UIBoxType.LevelInfoBox:
            case UIBoxType.MonthCardBox:
            case UIBoxType.RewardBox:
                layerName = "Second";
                break;
            case UIBoxType.WeaponBox:
            case UIBoxType.UpgradeBox:
                layerName = "Third";
                break;
            case UIBoxType.ShopBox:
                layerName = "Fourth";
                break;
            case UIBoxType.GuideBox:
            case UIBoxType.WaitForPanel:
                layerName = "Guide";
                break;
            default:
                layerName = "Fifth";
                break;
        }
        Util.ChangeLayer(transform, LayerMask.NameToLayer(layerName), true);
        RefreshCount();
    }

    /// <summary>
    /// 购买、升级、领奖后立即显示存档中的数量
    /// </summary>
    private void Update()
    {
        RefreshCount();
    }

    private void RefreshCount()
    {
        coinText.text = SingletonBase<PlayerData>.Instance.GetPropCount(PropType.Coin).ToString();
        jewelText.text = SingletonBase<PlayerData>.Instance.GetPropCount(PropType.Jewel).ToString();
    }
}
