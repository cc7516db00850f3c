/*
 * Shows owned guns as a two-column scrolling grid of pooled GunItem entries, with a detail pane
 * and equip buttons for the selected gun. Init subscribes to PlayerData change events, spawns one
 * item per owned gun, sizes the scroll area and selects the first gun, and OnDestroy unsubscribes.
 * Selection goes through CurGunId, whose setter flips item highlights and refreshes the detail
 * pane and buttons. The event handlers keep the cached owned and equipped lists in step with
 * PlayerData.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class GunBox : UIPackageBase
{
    public Transform itemContainer;
    public tk2dUIScrollableArea scrollableArea;
    public GunDetailBox gunDetailBox;
    public GameObject BtnEquip;
    public GameObject BtnHaveEquip;
    

    private SpawnPool itemPool;
    private List<int> haveGunList = new List<int>();
    private List<int> haveEquipWeaponList = new List<int>();
    private int haveGunCount;

    /// <summary>
    /// Maps gun id to its grid item; CurGunId's setter indexes it directly, so any id selected must
    /// already have an item here.
    /// </summary>
    private Dictionary<int, GunItem> gunDict = new Dictionary<int, GunItem>();

    private int curGunId;
    public int CurGunId
    {
        get { return curGunId; }
        set
        {
            // Assigning the current id again does nothing; the old-item lookup is guarded because
            // the first selection starts from the default id, which may have no item.
            if (curGunId != value)
            {
                if (gunDict.ContainsKey(curGunId))
                {
                    gunDict[curGunId].SetGunState(false);
                }

                curGunId = value;

                gunDict[curGunId].SetGunState(true);

                SetGunData(curGunId);
            }

        }
    }
    

    public override void Init()
    {
        base.Init();
        itemPool = PoolManager.Pools["UIItemPool"];

        SingletonBase<PlayerData>.Instance.WeaponStateChangeEvent += WeaponStateChange;
        SingletonBase<PlayerData>.Instance.HaveGunChangeEvent += HaveGunChange;
        SingletonBase<PlayerData>.Instance.GunPartsLevelChangeEvent += GunPartsLevelChange;

        haveGunList = SingletonBase<PlayerData>.Instance.GetPlayerHaveGun();

        haveEquipWeaponList = SingletonBase<PlayerData>.Instance.GetWeaponEquip();

        haveGunCount = haveGunList.Count;

        for (int i = 0; i < haveGunCount; ++i)
        {
            Transform itemTran = itemPool.Spawn("GunItem");
            itemTran.parent = itemContainer;
            GunItem gunItem = itemTran.GetComponent<GunItem>();
            gunItem.SetGunId(haveGunList[i], this);
            gunItem.SetGunState(false);
            gunItem.SetLayer(UIBoxType.PackageBox);

            // Even indices go left and odd go right, two per row: i = 3 gives x = 105 and y = 85 −
            // 110 = −25.
            int xGroup = i % 2 == 0 ? -1 : 1;
            int yGroup = i / 2;
            itemTran.localPosition = new Vector3(105 * xGroup, 85 - 110 * yGroup, 0);

            gunDict.Add(haveGunList[i], gunItem);
        }

        // One 110-unit row per pair, rounded up: 5 guns give (4 / 2 + 1) = 3 rows, so a length of
        // 330.
        scrollableArea.ContentLength = 110 * ((haveGunCount - 1) / 2 + 1);

        scrollableArea.VisibleAreaLength = 275f;

        // Selects the first owned gun, so Init expects the owned list to hold at least one entry.
        CurGunId = haveGunList[0];
    }

    // The PlayerData singleton outlives the scene, so a destroyed box stops listening.
    void OnDestroy()
    {
        SingletonBase<PlayerData>.Instance.WeaponStateChangeEvent -= WeaponStateChange;
        SingletonBase<PlayerData>.Instance.HaveGunChangeEvent -= HaveGunChange;
        SingletonBase<PlayerData>.Instance.GunPartsLevelChangeEvent -= GunPartsLevelChange;
    }

    private void SetGunData(int gunId)
    {
        gunDetailBox.SetData(gunId);

        // Equipped guns show the already-equipped button in place of the equip button.
        if (haveEquipWeaponList.Contains(gunId))
        {
            BtnEquip.SetActive(false);
            BtnHaveEquip.SetActive(true);
        }
        else
        {
            BtnEquip.SetActive(true);
            BtnHaveEquip.SetActive(false);
        }        
    }

    public override void SetData(PackageBox box)
    {
        base.SetData(box);
    }

    public override void ChangeTab(int tabIndex)
    {
        base.ChangeTab(tabIndex);
        // The tab index is used directly as a gun id.
        CurGunId = tabIndex;
    }

    private void WeaponStateChange(List<int> weaponList)
    {
        haveEquipWeaponList = weaponList;
        SetGunData(CurGunId);
    }

    private void HaveGunChange(List<int> gunList)
    {
        haveGunList = gunList;

        // Only indices past the previous count get new items, so the owned list must grow by
        // appending; earlier entries keep their existing items.
        for (int i = haveGunCount; i < haveGunList.Count; ++i)
        {
            Transform itemTran = itemPool.Spawn("GunItem");
            itemTran.parent = itemContainer;
            GunItem gunItem = itemTran.GetComponent<GunItem>();
            gunItem.SetGunId(haveGunList[i], this);
            gunItem.SetGunState(false);
            gunItem.SetLayer(UIBoxType.PackageBox);

            int xGroup = i % 2 == 0 ? -1 : 1;
            int yGroup = i / 2;
            itemTran.localPosition = new Vector3(105 * xGroup, 85 - 110 * yGroup, 0);

            gunDict.Add(haveGunList[i], gunItem); 
        }

        haveGunCount = haveGunList.Count;
        scrollableArea.ContentLength = 110 * ((haveGunCount - 1) / 2 + 1);

        scrollableArea.VisibleAreaLength = 275f;
    }

    private void GunPartsLevelChange(int gunId, int index, int level)
    {
        // Any part-level change refreshes the selected gun's detail, whichever gun changed.
        SetGunData(CurGunId);
    }    

    private void WeaponOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        UIManager.Instance.Show(UIBoxType.WeaponBox);

        //打点
        CollectInfoEvent.SendEvent(CollectInfoEventType.Ui_Gun, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
    }

    private void EquipOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);

        // Up to two guns are equipped here; with two already equipped, the selection goes to
        // SwitchGunBox, which picks the one to replace.
        if (haveEquipWeaponList.Count < 2)
        {
            haveEquipWeaponList.Add(CurGunId);

            SingletonBase<PlayerData>.Instance.SetWeaponEquip(haveEquipWeaponList);
        }
        else
        {
            SwitchGunBox.Instance.SetEquipGunId(CurGunId);
            UIManager.Instance.Show(UIBoxType.SwitchGunBox);
        }
    }

    private void UpgradeOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);

        UpgradeBox.Instance.ChangeTab(CurGunId);
        UIManager.Instance.Show(UIBoxType.UpgradeBox);

        //打点
        CollectInfoEvent.SendEvent(CollectInfoEventType.Ui_Upgrade, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
    }

    
}
