/*
 * Lists guns as pooled GunItem rows in a scroll area and keeps one highlighted. GunItem clicks
 * reach ChangeTab with a gun id, which moves the highlight and tells the WeaponBox to show that
 * gun. Showing the page resets it to the first gun.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;


public class WeaponItem : TabBase
{
    public tk2dUIScrollableArea scrollArea;
    public Transform itemContainer;

    SpawnPool itemPool;
    List<int> gunIdList;
    Dictionary<int, GunItem> gunDict = new Dictionary<int, GunItem>();
    WeaponBox weaponBox;

    int curGunId;


    public int CurGunId
    {
        get
        {
            return curGunId;
        }

        set
        {
            if (curGunId!=value)
            {
                // The old and new ids must both be keys of gunDict.
                gunDict[curGunId].SetGunState(false);
                curGunId = value;
                gunDict[curGunId].SetGunState(true);
            }
        }
    }

    public void InitData(List<int> idList, WeaponBox box)
    {
        gunIdList = idList;
        weaponBox = box;
        itemPool = PoolManager.Pools["UIItemPool"];
        for (int i = 0; i < gunIdList.Count; i++)
        {
            var tran = itemPool.Spawn("GunItem");
            tran.parent = itemContainer;
            // Rows step 105 down from y 85 (85, -20, -125), and 4 guns give a content length of
            // 420 against 276 visible.
            tran.localPosition = new Vector3(0, 85 - i * 105, 0);
            GunItem item = tran.GetComponent<GunItem>();
            item.SetGunId(gunIdList[i], this);
            item.SetGunState(false);
            item.SetLayer(UIBoxType.WeaponBox);
            gunDict.Add(gunIdList[i], item);
        }
        scrollArea.ContentLength = gunIdList.Count * 105;
        scrollArea.VisibleAreaLength = 276;
        // Bypasses the setter, which would first look up the default id 0. The list must not be
        // empty.
        curGunId = gunIdList[0];
        gunDict[curGunId].SetGunState(true);
    }

    public void SetWeaponState(bool weaponState)
    {
        gameObject.SetActive(weaponState);
        if (weaponState)
        {
            CurGunId = gunIdList[0];
            weaponBox.SetGunData(gunIdList[0]);
        }
    }

    /// <summary>
    /// tabIndex here is a gun id, since GunItem passes its gunId.
    /// </summary>
    public override void ChangeTab(int tabIndex)
    {
        base.ChangeTab(tabIndex);
        CurGunId = tabIndex;
        weaponBox.SetGunData(tabIndex);
    }
}
