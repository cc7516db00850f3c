/// <summary>
/// 护身符出战框（预设名EquipmentAmuletDialog）
/// </summary>
public class EquipmentAmuletBox : UIBoxBase
{
    public static EquipmentAmuletBox Instance;

    public tk2dSprite bgSprite;
    public EasyFontTextMesh nameText;
    public EasyFontTextMesh propertyText;

    private Amulet amulet;

    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    public void InitData(Amulet item)
    {
        amulet = item;
        // qualityId is cast to PropQualityType, whose values equal AmuletQuality's, so quality 2
        // selects "prop_rare_bg".
        bgSprite.SetSprite("prop_" + ((PropQualityType)item.qualityId).ToString().ToLower() + "_bg");
        nameText.text = "护身符" + item.id;
        // Shows how many entries each property array holds; GeneraterAmulet fills exactly one of
        // them with a single entry.
        propertyText.text = "恢复" + item.recoveryId.Length + " 防御" + item.defenseId.Length + " 加成" + item.plusId.Length + " 额外收获" + item.extraHarvest.Length;
    }

    private void EquipOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        // The choice is saved before Back leaves the dialog.
        SingletonBase<PlayerData>.Instance.SetAmuletEquip(amulet.id);
        UIManager.Instance.Back();
    }
}
