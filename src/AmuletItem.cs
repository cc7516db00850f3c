/*
 * Displays one owned amulet as a grid cell and reacts to taps in two modes. With the Normal sell
 * type a tap opens the amulet detail dialog. With any other sell type a tap toggles selection and
 * reports the change through AmuletEditStateChangeEvent. Init must receive the amulet before other
 * calls; it resets the cell to Normal and unselected, and marks it equipped if its id matches the
 * stored equipped amulet.
 */
using System;
using UnityEngine;

public class AmuletItem : MonoBehaviour
{
    public tk2dSprite iconSprite;
    public tk2dSprite bgSprite;
    public EasyFontTextMesh nameText;
    public EasyFontTextMesh countText;
    /// <summary>
    /// 选中图片
    /// </summary>
    public GameObject selectedSprite;
    /// <summary>
    /// 已出战图标
    /// </summary>
    public GameObject equipSprite;
    /// <summary>
    /// 复选框
    /// </summary>
    public GameObject checkboxSprite;

    private Amulet amuletStruct;
    /// <summary>
    /// 护身符编号
    /// </summary>
    [HideInInspector]
    public int amuletId;
    /// <summary>
    /// 护身符品质
    /// </summary>
    [HideInInspector]
    public int amuletQuality;
    /// <summary>
    /// 是否已出战
    /// </summary>
    [HideInInspector]
    public bool isHaveEquip;
    /// <summary>
    /// 出售类型
    /// </summary>
    private AmuletSellType sellType;
    /// <summary>
    /// 是否已选中,弹出框专用
    /// </summary>
    [HideInInspector]
    public bool isHaveSelected;

    public void Init(Amulet itemStruct)
    {
        amuletStruct = itemStruct;
        amuletId = itemStruct.id;
        amuletQuality = itemStruct.qualityId;

        sellType = AmuletSellType.Normal;

        // The amulet's quality id is cast straight to PropQualityType to pick the background
        // sprite.
        PropQualityType propQuality = (PropQualityType)amuletQuality;
        nameText.text = "护身符";
        countText.gameObject.SetActive(false);
        bgSprite.SetSprite("prop_" + propQuality.ToString().ToLower() + "_bg");

        //已装备识别
        string amuletEquipId = SingletonBase<PlayerData>.Instance.GetAmuletEquip();
        // The stored equip value is a string, so the id is compared as its decimal text, and a
        // result of 0 means a match.
        SetAmuletEquipState(amuletEquipId.CompareTo(itemStruct.id.ToString()) == 0);
        //选中识别
        SetAmuletSelectedState(false);
    }

    #region 设置已出战状态
    public void SetAmuletEquipState(bool state)
    {
        this.isHaveEquip = state;
        equipSprite.SetActive(state);
    }
    #endregion

    #region 设置选中状态
    public void SetAmuletSelectedState(bool state)
    {
        this.isHaveSelected = state;
        selectedSprite.SetActive(state);
    }
    #endregion

    #region 设置编辑状态
    public void SetAmuletEditState(bool state)
    {
        // The equipped amulet never shows the checkbox.
        if (isHaveEquip)
            return;
        checkboxSprite.SetActive(state);
    }
    #endregion

    #region 设置出售类型
    public void SetAmuletSellType(AmuletSellType amuletSellType)
    {
        sellType = amuletSellType;
    }
    #endregion   

    #region 道具单击
    private void ItemOnClick()
    {
        if (sellType == AmuletSellType.Normal)
        {
            AudioManager.Instance.PlaySound(SoundName.Click, 1f);
            EquipmentAmuletBox.Instance.InitData(amuletStruct);
            UIManager.Instance.Show(UIBoxType.EquipmentAmuletDialog);
        }
        else
        {
            // Taps on the equipped amulet are ignored outside the Normal sell type.
            if (isHaveEquip)
                return;
            AudioManager.Instance.PlaySound(SoundName.Click, 1f);
            SetAmuletSelectedState(!isHaveSelected);
            // This runs after the toggle, so the checkbox shows only while the cell is unselected.
            SetAmuletEditState(!isHaveSelected);
            if (SingletonBase<PlayerData>.Instance.AmuletEditStateChangeEvent != null)
            {
                // Sending +1 for a new selection and -1 for a removal lets listeners keep a
                // running count.
                SingletonBase<PlayerData>.Instance.AmuletEditStateChangeEvent(isHaveSelected ? 1 : -1);
            }
        }
    }
    #endregion

}
