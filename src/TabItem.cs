/*
 * A generic tab button that swaps between selected and unselected sprites and reports its index to
 * a UIBoxBase on click.
 */
using UnityEngine;

public class TabItem : MonoBehaviour {
    public tk2dSprite tabSprite;
    public EasyFontTextMesh titleText;
    int tabIndex;
    UIBoxBase currentBox;

    /// <summary>
    /// WeaponBox and UpgradeBox both move it to layer Third without changing sort order. Other box
    /// types leave it as is.
    /// </summary>
    public void SetLayer(UIBoxType boxType)
    {
        switch (boxType)
        {
            case UIBoxType.WeaponBox:
                Util.ChangeLayer(transform, LayerMask.NameToLayer("Third"),true);
                break;
            case UIBoxType.UpgradeBox:
                Util.ChangeLayer(transform, LayerMask.NameToLayer("Third"),true);
                break;
        }
    }

    /// <summary>
    /// Must run before any click, as TabOnClick calls the stored box.
    /// </summary>
    public void SetTabIndex(int index,UIBoxBase box)
    {
        tabIndex = index;
        currentBox = box;
    }
    public void SetTabState(bool tabState)
    {
        tabSprite.SetSprite(tabState?"tap_selected":"tap_unselected");
    }
    public void SetTabTitle(string title)
    {
        titleText.text = title;
    }
    void TabOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        currentBox.ChangeTab(tabIndex);
    }

}
