/*
 * Lets the player put one gun into either equipped slot. SetEquipGunId stores the incoming gun,
 * Show lists the guns now equipped, and a click on a slot saves the swap and goes back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 换枪框：显示已装备的两把枪，点击其中一把换成要装备的枪
/// </summary>
public class SwitchGunBox : UIBoxBase
{
    public static SwitchGunBox Instance;

    public tk2dSprite[] iconSpriteArr;
    public EasyFontTextMesh[] nameTextArr;

    private int equipGunId;

    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    public void SetEquipGunId(int gunId)
    {
        equipGunId = gunId;
    }

    public override void Show()
    {
        base.Show();
        List<int> equipList = SingletonBase<PlayerData>.Instance.GetWeaponEquip();
        // Slots follow the stored equip list, so the icon and name arrays need at least as many
        // entries as that list.
        for (int i = 0; i < equipList.Count; i++)
        {
            iconSpriteArr[i].SetSprite(SingletonBase<GunData>.Instance.GetIconName(equipList[i]));
            nameTextArr[i].text = SingletonBase<GunData>.Instance.GetGunName(equipList[i]);
        }
    }

    private void Gun0OnClick()
    {
        SwitchGun(0);
    }

    private void Gun1OnClick()
    {
        SwitchGun(1);
    }

    private void SwitchGun(int index)
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        List<int> equipList = SingletonBase<PlayerData>.Instance.GetWeaponEquip();
        // GetWeaponEquip returns a new list, so the swap is saved only through SetWeaponEquip,
        // which also fires WeaponStateChangeEvent.
        equipList[index] = equipGunId;
        SingletonBase<PlayerData>.Instance.SetWeaponEquip(equipList);
        UIManager.Instance.Back();
    }
}
