/// <summary>
/// 材料详情框
/// </summary>
public class MaterialDetailDialog : UIBoxBase
{
    public static MaterialDetailDialog Instance;

    public tk2dSprite iconSprite;
    public tk2dSprite bgSprite;
    public EasyFontTextMesh nameText;
    public EasyFontTextMesh countText;

    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    public void InitData(int propId)
    {
        iconSprite.SetSprite(SingletonBase<PropData>.Instance.GetIconName(propId));
        // The quality name is lower-cased into the background sprite name, such as
        // "prop_normal_bg".
        bgSprite.SetSprite("prop_" + SingletonBase<PropData>.Instance.GetPropQualityType(propId).ToString().ToLower() + "_bg");
        nameText.text = SingletonBase<PropData>.Instance.GetPropName(propId);
        // The prop id becomes a PropType by subtracting 1, so prop 1 is Coin and prop 2 is Jewel.
        countText.text = "x" + SingletonBase<PlayerData>.Instance.GetPropCount((PropType)propId - 1);
    }
}
