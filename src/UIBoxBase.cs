using UnityEngine;
/// <summary>
/// UI盒类
/// </summary>
public class UIBoxBase : TabBase
{
    /// <summary>
    /// 获取UI盒类型
    /// </summary>
    [HideInInspector]
    public UIBoxType preBoxType;

    /// <summary>
    /// UI盒初始化接口
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// 显示UI盒
    /// </summary>
    public virtual void Show()
    {
        if (this.gameObject.activeSelf == false)
        {
            this.gameObject.SetActive(true);
        }

        // Every tween effect under the box replays each time it is shown, so the opening animation
        // starts again from its start value.
        UIDotweenEffect[] mUIDotweenEffect = this.gameObject.GetComponentsInChildren<UIDotweenEffect>();
        for (int i = 0; i < mUIDotweenEffect.Length;i++ )
        {
            mUIDotweenEffect[i].DotweenEffectPlay();
        }
    }

    /// <summary>
    /// 隐藏UI盒
    /// </summary>
    public virtual void Hide()
    {
        if (this.gameObject.activeInHierarchy == false)
        {
            return;
        }

        // Only the first effect that tweens gets the callback, so the box deactivates once that
        // one finishes rewinding, not when the last one does.
        UIDotweenEffect[] mUIDotweenEffect = this.gameObject.GetComponentsInChildren<UIDotweenEffect>();
        int first = System.Array.FindIndex(mUIDotweenEffect, e => e.useTime > 0);
        for (int i = 0; i < mUIDotweenEffect.Length; i++)
        {
            if(i==first)
                mUIDotweenEffect[i].DotweenEffectRewind(HideCallBack);
            else
                mUIDotweenEffect[i].DotweenEffectRewind();
        }

    }

    /// <summary>
    /// Runs when the hide animation ends; if no child effect has a positive duration, it never runs
    /// and the box stays active.
    /// </summary>
    virtual public void HideCallBack()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 返回UI盒
    /// </summary>
    public virtual void Back()
    {
        if (this.gameObject.activeInHierarchy == false)
        {
            return;
        }
        
        UIDotweenEffect[] mUIDotweenEffect = this.gameObject.GetComponentsInChildren<UIDotweenEffect>();
        int first = System.Array.FindIndex(mUIDotweenEffect, e => e.useTime > 0);
        for (int i = 0; i < mUIDotweenEffect.Length; i++)
        {
            if (i == first)
                mUIDotweenEffect[i].DotweenEffectRewind(HideCallBack);
            else
                mUIDotweenEffect[i].DotweenEffectRewind();
        }
        
    }

    /// <summary>
    /// UI盒初始化数据
    /// </summary>
    public virtual void CurrentFocusPanel()
    {

    }

    public virtual void LossFocus()
    {

    }

    public virtual void GuideFocus()
    {

    }



}
