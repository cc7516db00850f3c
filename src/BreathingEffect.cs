/*
 * Pulses the transform's scale with a DOTween tween while the object is enabled. OnEnable starts
 * the tween only when PlatformSetting.PlayBreathingEffect is set, while OnDisable always resets
 * the scale and kills the tween.
 */
using UnityEngine;
using DG.Tweening;


public class BreathingEffect : MonoBehaviour {

	public float DelayTime;
	public enum Direction{X,Y,XY};
	public Direction direction = Direction.XY;
	public bool isLooped = true;
	public LoopType EffectLoopType = LoopType.Yoyo;
	public Ease TweenEaseType = Ease.Linear;
	public Vector3 OriScale = Vector3.one;
	public float Duration=1.0f;
	public float Strenth=0.1f;
    
	void OnEnable()
	{
        if (!MonoSingletonBase<PlatformSetting>.Instance.PlayBreathingEffect) return;
		StartBreathingEffect();
	}


	void OnDisable()
	{
		StopBreathingEffect();
	}
	void StartBreathingEffect()
	{
		transform.localScale = OriScale;
        switch (direction)
        {
            case Direction.XY:
                // Only x and y grow, because the new Vector3 has z 0. For example, OriScale
                // (1,1,1) with Strenth 0.1 tweens to (1.1,1.1,1).
                transform.DOScale(OriScale + new Vector3(Strenth, Strenth), Duration).SetEase(TweenEaseType, 0.01f).SetId("BreathingEffect" + gameObject.name).SetLoops(isLooped ? -1 : 0, EffectLoopType).SetDelay(DelayTime);
                break;
            case Direction.X:
                transform.DOScaleX(OriScale.x + Strenth, Duration).SetEase(TweenEaseType, 0.01f).SetId("BreathingEffect" + gameObject.name).SetLoops(isLooped ? -1 : 0, EffectLoopType).SetDelay(DelayTime);

                break;
            case Direction.Y:
                transform.DOScaleY(OriScale.y + Strenth, Duration).SetEase(TweenEaseType, 0.01f).SetId("BreathingEffect" + gameObject.name).SetLoops(isLooped ? -1 : 0, EffectLoopType).SetDelay(DelayTime);
                break;
        }


	}
	void StopBreathingEffect()
	{
		transform.localScale =OriScale;
		// The kill goes by the name-based id, so it also kills any tween of another object with
		// the same name.
		DOTween.Kill("BreathingEffect" + gameObject.name);
	}
}
