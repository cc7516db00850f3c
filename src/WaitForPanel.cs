/*
 * Modal wait overlay. ShowPanel records the box that was active, takes the event layer and a
 * translucent mask, and loops the arrow through a full turn per second. HidePanel returns the
 * layer and mask to that recorded box and kills the spin.
 */
using UnityEngine;
using DG.Tweening;

public class WaitForPanel :UIBoxBase
{
    public static WaitForPanel Instance;
    public Transform arrowTran;
    UIBoxType preUIBoxType;

    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    public void ShowPanel()
    {
        gameObject.SetActive(true);
        // UIScene boxes are tracked by UIManager, and boxes in other scenes by GameUIManager.
        if (Global.CurrentSceneName.CompareTo("UIScene") == 0)
        {
            preUIBoxType = UIManager.Instance.CurrentUIBoxType;
        }
        else
        {
            preUIBoxType = MonoSingletonBase<GameUIManager>.Instance.curBoxType;
        }
        EventLayerManager.Instance.SetEventLayer(UIBoxType.WaitForPanel);
        TranslucentUIMaskManager.Instance.Show(UIBoxType.WaitForPanel, 0.4f);
        arrowTran.localEulerAngles = Vector3.zero;
        arrowTran.DOLocalRotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear)
            .SetLoops(int.MaxValue);
    }

    public void HidePanel()
    {
        EventLayerManager.Instance.SetEventLayer(preUIBoxType);
        TranslucentUIMaskManager.Instance.Show(preUIBoxType, 0.4f);
        DOTween.Kill(arrowTran, false);
        gameObject.SetActive(false);
    }

}
