/*
 * Shows one gun's name and icon as a selectable list entry. Clicking it passes the gun id to the
 * owning TabBase, which WeaponItem uses to change the selected gun.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class GunItem : MonoBehaviour
{
    public tk2dSprite iconSprite;
    public EasyFontTextMesh nameText;
    public GameObject selectedSprite;

    private int gunId;
    private TabBase tabBox;

    /// <summary>
    /// PackageBox puts the entry on layer First with sort value 20, and WeaponBox puts it on Third
    /// with 60. Any other box type leaves the layers unchanged.
    /// </summary>
    public void SetLayer(UIBoxType boxType)
    {
        switch (boxType)
        {
            case UIBoxType.PackageBox:
                Util.ChangeLayer(transform, LayerMask.NameToLayer("First"),true);
                Util.ChangeSortLayer(transform, 20);
                break;
            case UIBoxType.WeaponBox:
                Util.ChangeLayer(transform, LayerMask.NameToLayer("Third"),true);
                Util.ChangeSortLayer(transform, 60);
                break;
        }
    }

    /// <summary>
    /// Must run before a click, since GunOnClick uses the stored box.
    /// </summary>
    public void SetGunId(int id, TabBase box)
    {
        gunId = id;
        nameText.text = SingletonBase<GunData>.Instance.GetGunName(gunId);
        iconSprite.SetSprite(SingletonBase<GunData>.Instance.GetIconName(gunId));
        tabBox = box;
    }

    public void SetGunState(bool gunState)
    {
        selectedSprite.SetActive(gunState);
    }

    public void GunOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        tabBox.ChangeTab(gunId);
    }
}
