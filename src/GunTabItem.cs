/*
 * Displays one gun part as a tab with its name and, when above level 0, its level. A click reports
 * the tab's index to an UpgradeBox.
 */
using UnityEngine;

public class GunTabItem : MonoBehaviour {
    public GameObject selectedSprite;
    public EasyFontTextMesh nameText;

    public EasyFontTextMesh levelText;

    public int gunPartId;
    public int gunPartIndex;
    public int gunPartLevel;

    /// <summary>
    /// Maps gunPartIndex 0 to 5 to a fixed label each. Any other index keeps the index-0 label set
    /// before the switch.
    /// </summary>
    public string GetPartName()
    {
        string partName = "枪头";

        switch (gunPartIndex)
        {
            case 0:
                partName = "枪头";
                break;
            case 1:
                partName = "子弹";
                break;
            case 2:
                partName = "主体";
                break;
            case 3:
                partName = "准镜";
                break;
            case 4:
                partName = "枪托";
                break;
            case 5:
                partName = "弹夹";
                break;

        }
        return partName;
    }
    public void SetTabId(int partId,int partIndex,int partLevel)
    {
        gunPartId = partId;
        gunPartIndex = partIndex;
        gunPartLevel = partLevel;
        // Level 0 hides the level label. For example, level 3 shows it with the number 3 followed
        // by a fixed suffix.
        if (partLevel == 0)
        {
            levelText.gameObject.SetActive(false);
        }
        else
        {
            levelText.gameObject.SetActive(true);
            levelText.text = partLevel + "级";
        }
        nameText.text = SingletonBase<GunPartsData>.Instance.GetName(partId);
    }
    int tabIndex;
    UpgradeBox currentBox;
    /// <summary>
    /// Separate from SetTabId: the index and box set here, not the part id, are what a click sends
    /// through ChangeGunTab.
    /// </summary>
    public void SetTabIndex(int index, UpgradeBox box)
    {
        tabIndex = index;
        currentBox = box;
    }
    public void SetTabState(bool tabState)
    {
        selectedSprite.SetActive(tabState);
    }

    void TabOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        currentBox.ChangeGunTab(tabIndex);
    }
}
