/*
 * Displays a material prop with its quality background, name and count. A click opens
 * MaterialDetailDialog for that prop.
 */
using UnityEngine;

public class MaterialItem : MonoBehaviour {
    public tk2dSprite iconSprite;
    public tk2dSprite bgSprite;
    public EasyFontTextMesh nameText;
    public EasyFontTextMesh countText;

    [HideInInspector]
    public int propId;
    [HideInInspector]
    public int propCount;
    [HideInInspector]
    public int propQuality;

    public void Init(int id,int count)
    {
        propId = id;
        PropQualityType qualityType = SingletonBase<PropData>.Instance.GetPropQualityType(id);
        propQuality = (int)qualityType;
        iconSprite.SetSprite(SingletonBase<PropData>.Instance.GetIconName(id));
        nameText.text = SingletonBase<PropData>.Instance.GetPropName(id);
        // The background name comes from the quality enum member's name in lower case, so a member
        // Xyz gives prop_xyz_bg.
        bgSprite.SetSprite("prop_" + qualityType.ToString().ToLower() + "_bg");
        SetPropCount(count);
    }

    /// <summary>
    /// Also callable alone to refresh the count; 5 shows as x5.
    /// </summary>
    public void SetPropCount(int count)
    {
        propCount = count;
        countText.text = "x" + count;
    }

    void ItemOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        MaterialDetailDialog.Instance.InitData(propId);
        UIManager.Instance.Show(UIBoxType.MaterialDetailDialog);
    }
}
