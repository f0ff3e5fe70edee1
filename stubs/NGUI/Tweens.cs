// Stand-in for the NGUI tweens (not available here): a tween runs while enabled, over `duration`
// seconds after `delay` (in unscaled time unless ignoreTimeScale is false), and hands the factor
// to OnUpdate. TweenAnchor is the project's tween of a UIAnchor's relativeOffset.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style = Style.Once;
	public float delay, duration = 1f;
	public bool ignoreTimeScale = true;
	float mFactor, mSign = 1f, mStartTime;
	bool mStarted;

	float amountPerDelta { get { return duration > 0f ? mSign / duration : mSign * 1000f; } }

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.FloorToInt(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mSign = -mSign;
		}
		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			// NGUI's UITweener also fires its onFinished callbacks when a Once tween ends; this
			// stub has none to fire.
			enabled = false;
		}
		else Sample(mFactor, false);
	}

	/// <summary>
	/// The factor reaches OnUpdate only clamped. NGUI's UITweener first shapes it by its easing
	/// method and animationCurve, so eased tweens move linearly in this stub.
	/// </summary>
	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		enabled = true;
		Update();
	}
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mSign < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}
	protected virtual void OnUpdate(float factor, bool isFinished) { }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	public float value { get { return GetComponent<UIRect>()?.alpha ?? 1f; } set { var r = GetComponent<UIRect>(); if (r != null) r.alpha = value; } }
	protected override void OnUpdate(float f, bool isFinished) { value = Mathf.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	public Color value { get { var w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; } set { var w = GetComponent<UIWidget>(); if (w != null) w.color = value; } }
	protected override void OnUpdate(float f, bool isFinished) { value = Color.Lerp(from, to, f); }
}

public class TweenAnchor : UITweener
{
	public Vector2 from, to;
	protected override void OnUpdate(float f, bool isFinished)
	{
		var a = GetComponent<UIAnchor>();
		if (a != null) a.relativeOffset = Vector2.Lerp(from, to, f);
	}
}
