/*
 * Gives the same display as MaterialItem plus an equipped marker. The marker is on when
 * PlayerData's equipped prop id string equals this prop's id. A click opens EquipmentPropDialog
 * for the prop.
 */
using UnityEngine;

public class PropItem : MonoBehaviour {
    public tk2dSprite iconSprite;
    public tk2dSprite bgSprite;
    public EasyFontTextMesh nameText;
    public EasyFontTextMesh countText;

    public GameObject equipSprite;

    [HideInInspector]
    public int propId;
    [HideInInspector]
    public int propCount;
    [HideInInspector]
    public int propQuality;
    [HideInInspector]
    public bool isHaveEquip;

    public void Init(int id, int count)
    {
        propId = id;
        PropQualityType qualityType = SingletonBase<PropData>.Instance.GetPropQualityType(id);
        propQuality = (int)qualityType;
        iconSprite.SetSprite(SingletonBase<PropData>.Instance.GetIconName(id));
        nameText.text = SingletonBase<PropData>.Instance.GetPropName(id);
        bgSprite.SetSprite("prop_" + qualityType.ToString().ToLower() + "_bg");
        SetPropCount(count);
        string equipId = SingletonBase<PlayerData>.Instance.GetPropEquip();
        // Compares against the decimal text of id, so id 12 counts as equipped only when the
        // stored string is 12.
        SetPropEquipState(equipId.CompareTo(id.ToString())==0);
    }

    public void SetPropCount(int count)
    {
        propCount = count;
        countText.text = "x" + count;
    }

    /// <summary>
    /// Callable on its own to move the marker without re-running Init.
    /// </summary>
    public void SetPropEquipState(bool state)
    {
        isHaveEquip = state;
        equipSprite.SetActive(state);
    }

    void ItemOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        EquipmentPropDialog.Instance.InitData(propId);
        UIManager.Instance.Show(UIBoxType.EquipmentPropDialog);
    }
}
