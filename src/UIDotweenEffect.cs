/*
 * Drives one move or scale tween on a transform between startValue and endValue. When useTime is
 * positive, OnEnable snaps the transform to startValue. DotweenEffectPlay tweens it to endValue
 * after delayTime. DotweenEffectRewind tweens it back with no delay and hands completion to a
 * coroutine that fires the stored callback once. A useTime of zero or less turns both tweens off,
 * but each call still kills any running tween.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using PathologicalGames;

public class UIDotweenEffect : MonoBehaviour
{
	public Transform tweenRectTransform;
	public TweenEffectType effectType;
	/// <summary>
	/// The callback is kept until a later non-null argument replaces it, so it also fires after
	/// later plays that pass no callback.
	/// </summary>
	private System.Action ShowComplateCallBack=null;

	public float useTime=0;
	public Ease easeType;
	public Ease remindEaseType;//反向动作的缓动函数

	public LoopType loopType;
	public int loopCount = 0;
	
	[Space(10)]
	public Vector3 startValue = Vector3.zero;
	public Vector3 endValue = Vector3.zero;

   
	/// <summary>
	/// This rate scales only the rewind duration: useTime 0.4 with a rate of 0.5 rewinds in 0.2
	/// seconds.
	/// </summary>
	public float useTimeRate = 1.0f;
    public float delayTime = 0.2f;

    
	
	public delegate void TweenComplateEventHandler();
	private event TweenComplateEventHandler TweenComplateEvent;
	
	void OnEnable()
	{
		if (tweenRectTransform == null)
		{
			tweenRectTransform = this.transform;
		}
		
		InitEffect();
	}
	
	void OnDisable()
	{
		if (tweenRectTransform == null)
		{
			tweenRectTransform = this.GetComponent<RectTransform>();
		}

      
		// Killing without completing leaves the transform where the tween stopped, and the killed
		// tween's OnComplete does not run.
		tweenRectTransform.DOKill(false);
	}



    

	void InitEffect()
	{
        tweenRectTransform.DOKill(false);
		if(useTime<=0)
		{
			return;
		}
		
		switch (effectType)
		{
		case TweenEffectType.Move:
			tweenRectTransform.localPosition = startValue;
			break;
		case TweenEffectType.Scale:
			tweenRectTransform.localScale = startValue;
			break;
		}
	}

	public void DotweenEffectPlay(System.Action e = null)
	{
		if (e!=null )
		{
			ShowComplateCallBack = e;
		}

		tweenRectTransform.DOKill(false);
		if (useTime <= 0)
		{
			return;
		}



		switch (effectType)
		{
		case TweenEffectType.Move:
			tweenRectTransform.DOLocalMove(endValue, useTime).SetLoops(loopCount, loopType).SetEase(easeType).SetDelay(delayTime).OnComplete(ShowCallBack);
			break;
		case TweenEffectType.Scale:
			tweenRectTransform.DOScale(endValue, useTime).SetLoops(loopCount, loopType).SetEase(easeType).SetDelay(delayTime).OnComplete(ShowCallBack);
			break;
		}
	}

	private void ShowCallBack()
	{
		if (ShowComplateCallBack != null)
		{
			ShowComplateCallBack();
		}
	}


    public void DotweenEffectRewind(TweenComplateEventHandler e = null)
    {
        if (e != null)
        {
            // Assignment replaces any earlier handler, so only one rewind callback is held at a
            // time.
            TweenComplateEvent = e;
        }

        tweenRectTransform.DOKill(false);
        if (useTime <= 0)
        {
            return;
        }

        // An unset rewind ease is permanently replaced by easeType.
        if (remindEaseType == Ease.Unset)
        {
            remindEaseType = easeType;
        }
        switch (effectType)
        {
            case TweenEffectType.Move:
                tweenRectTransform.DOLocalMove(startValue, useTime * useTimeRate).SetLoops(loopCount, loopType).SetEase(remindEaseType).OnComplete(EventHandler);
                break;
            case TweenEffectType.Scale:
                tweenRectTransform.DOScale(startValue, useTime * useTimeRate).SetLoops(loopCount, loopType).SetEase(remindEaseType).OnComplete(EventHandler);
                break;
        }
    }

    public void EventHandler()
	{
        if (TweenComplateEvent != null)
        {
            // The handler runs inside a coroutine, which needs this GameObject to be active.
            StartCoroutine(EventHandlerIE());
        }

       
	}

    IEnumerator EventHandlerIE()
    {
        
        TweenComplateEvent();
        // The handler is cleared after one call, so a later rewind that passes no callback fires
        // nothing.
        TweenComplateEvent = null;
        yield return null;
    }

	public void Reset()
	{
		// Unlike InitEffect, this snaps to startValue even when useTime is zero or less.
		tweenRectTransform.DOKill (false);
		switch (effectType)
		{
		case TweenEffectType.Move:
			tweenRectTransform.localPosition =startValue;
			break;
		case TweenEffectType.Scale:
			tweenRectTransform.localScale = startValue;
			break;
		}
	}
}
