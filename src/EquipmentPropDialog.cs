/// <summary>
/// 道具出战框
/// </summary>
public class EquipmentPropDialog : UIBoxBase
{
    public static EquipmentPropDialog Instance;

    public tk2dSprite iconSprite;
    public tk2dSprite bgSprite;
    public EasyFontTextMesh nameText;

    /// <summary>
    /// Kept from InitData so that the click equips the prop last shown.
    /// </summary>
    private int propId;

    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    public void InitData(int id)
    {
        propId = id;
        iconSprite.SetSprite(SingletonBase<PropData>.Instance.GetIconName(id));
        // The quality name is lower-cased into the sprite name, so Epic gives "prop_epic_bg".
        bgSprite.SetSprite("prop_" + SingletonBase<PropData>.Instance.GetPropQualityType(id).ToString().ToLower() + "_bg");
        nameText.text = SingletonBase<PropData>.Instance.GetPropName(id);
    }

    private void EquipOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        // The equip is stored in PlayerData before Back leaves this dialog.
        SingletonBase<PlayerData>.Instance.SetPropEquip(propId);
        UIManager.Instance.Back();
    }
}
