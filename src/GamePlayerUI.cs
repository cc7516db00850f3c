/*
 * The game screen box. When the guide is on, focusing it pauses play and starts at the blood step,
 * and the fire and reload buttons forward their clicks to GuideBox. When the guide is off, these
 * handlers do nothing.
 */
using UnityEngine;

/// <summary>
/// 游戏界面：血条、开火和换弹按钮；新手引导时暂停并从血条开始引导
/// </summary>
public class GamePlayerUI : UIBoxBase
{
    public static GamePlayerUI Instance;

    public Transform playerHpTran;
    public Transform btnFireTran;
    public Transform btnBulletTran;

    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    public override void GuideFocus()
    {
        base.GuideFocus();
        if (SingletonBase<PlayerData>.Instance.GetGuideState())
        {
            // The shared pause flag is set before the first in-game guide step is shown.
            SingletonBase<GameData>.Instance.IsPause = true;
            GuideBox.Instance.Show(GuideType.Game_Blood);
            //抬高血条，GuideBox的BloodOnClick放回
            Util.ChangeSortLayer(playerHpTran, 100);
        }
    }

    private void FireOnClick()
    {
        if (SingletonBase<PlayerData>.Instance.GetGuideState())
        {
            // Lets GuideBox advance its own fire step instead of this button acting.
            GuideBox.Instance.SimulateFireOnClick();
        }
    }

    private void BulletOnClick()
    {
        if (SingletonBase<PlayerData>.Instance.GetGuideState())
        {
            GuideBox.Instance.SimulateBulletOnClick();
        }
    }
}
