/*
 * Sets which tk2d UI layer accepts clicks, based on the UI box being shown. Awake publishes the
 * component as Instance, Init fetches the tk2dUICamera on the same object, and SetEventLayer maps
 * a box type to an EventLayer and that layer to a raycast mask. Init must run before any
 * SetEventLayer call, since uiCamera is only assigned there.
 */
using UnityEngine;

public class EventLayerManager : MonoBehaviour
{
    public static EventLayerManager Instance;

    private tk2dUICamera uiCamera;

    /// <summary>
    /// Each Awake overwrites Instance, so the component that awakes last is the one held.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        uiCamera = transform.GetComponent<tk2dUICamera>();
    }

    public void SetEventLayer(UIBoxType boxType)
    {
        // Box types not listed here leave the current mask unchanged.
        switch (boxType)
        {
            // Main-screen boxes and in-game UI all share the UI layer.
            case UIBoxType.HomeBox:
            case UIBoxType.FriendBox:
            case UIBoxType.PropertyBox:
            case UIBoxType.GamePlayerUI:
            case UIBoxType.PauseBox:
                SetEventLayer(EventLayer.UI);
                break;

            //界面层级的箱子,1级点击箱子 2级点击箱子 3级点击箱子 4级点击箱子 5级点击箱子
            //注：谁消失由谁控制
            case UIBoxType.PackageBox:
            case UIBoxType.MissionBox:
            case UIBoxType.LevelBox:
            case UIBoxType.SettingBox:
            case UIBoxType.ScoreBox:
            case UIBoxType.RebornBox:

                SetEventLayer(EventLayer.FirstDialog);
                break;


            case UIBoxType.LevelInfoBox:
            case UIBoxType.MonthCardBox:
            case UIBoxType.RewardBox:
                SetEventLayer(EventLayer.SecondDialog);
                break;

            case UIBoxType.WeaponBox:
            case UIBoxType.UpgradeBox:
                SetEventLayer(EventLayer.ThirdDialog);
                break;

            case UIBoxType.ShopBox:  
                SetEventLayer(EventLayer.FourthDialog);
                break;

            //提示框界面（都是打开再也不用关闭的界面）
            case UIBoxType.SwitchGunBox:
            case UIBoxType.PropNotEnoughBox:
            case UIBoxType.EquipmentPropDialog:
            case UIBoxType.EquipmentAmuletDialog:
            case UIBoxType.MaterialDetailDialog:
            case UIBoxType.AwardPropBox:
            case UIBoxType.SellDetailDialog:
            case UIBoxType.MonthCardDetailDialog:
            case UIBoxType.MonthCardRewardBox:
            case UIBoxType.OrderReissueReward:
                SetEventLayer(EventLayer.FifthDialog);
                break;

            //新手引导界面
            case UIBoxType.GuideBox:
            case UIBoxType.WaitForPanel:
                SetEventLayer(EventLayer.Guide);
                break;
        }
    }


    /// <summary>
    /// Each named layer enables exactly one bit, so only colliders on that Unity layer receive
    /// clicks. Deeper dialogs use higher layers, from 9 for FirstDialog up to 13 for FifthDialog,
    /// with 19 for Guide.
    /// </summary>
    public void SetEventLayer(EventLayer layer)
    {
        switch (layer)
        {
            case EventLayer.Nothing:
                uiCamera.AssignRaycastLayerMask(0);  //不响应一切UI层的点击事件 
                break;
            case EventLayer.EveryThing:
                uiCamera.AssignRaycastLayerMask(-1);  //响应一切UI层的点击事件 
                break;
            //层级1:主界面
            case EventLayer.UI:
                // 1 << 5 is 32, the mask for Unity's built-in UI layer.
                uiCamera.AssignRaycastLayerMask(1 << 5);  //只响应ui层的点击事件
                break;
            //层级2:1级点击箱子 主界面缩放之后
            case EventLayer.FirstDialog:
                // Each dialog step shifts by one more bit; for example, 1 << 9 is 512 and 1 << 13
                // is 8192.
                uiCamera.AssignRaycastLayerMask(1 << 9);
                break;
            //层级3:2级点击箱子 1级点击箱子缩放之后
            case EventLayer.SecondDialog:
                uiCamera.AssignRaycastLayerMask(1 << 10);
                break;

            //层级4:3级点击箱子 2级点击箱子弹出之后
            case EventLayer.ThirdDialog:
                uiCamera.AssignRaycastLayerMask(1 << 11);

                break;


            //层级5:4级点击箱子 3级点击箱子弹出之后
            case EventLayer.FourthDialog:
                uiCamera.AssignRaycastLayerMask(1 << 12);
                break;

            //层级6:5级点击箱子 4级点击箱子弹出之后
            case EventLayer.FifthDialog:
                uiCamera.AssignRaycastLayerMask(1 << 13);
                break;
            case EventLayer.Guide:
                // The guide layer stands apart at 19, so while it is set no dialog or main-screen
                // collider gets clicks.
                uiCamera.AssignRaycastLayerMask(1 << 19);
                break;
        }


    }

}
