// Stand-in for NGUI (not available here): UITweener, the base of the tweens: moves a value from `from` to `to` over
// duration seconds after delay, eased by method (and animationCurve if set), once, looping or ping-ponging, as frames
// pass; a tween played once turns itself off at the end and runs onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mWait;
	float mFactor;
	float mDirection = 1f;

	void Update()
	{
		float delta = Time.unscaledDeltaTime; // the UI keeps moving while the game is paused (Time.timeScale 0)
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= delta;
			if (mWait > 0f) return;
			delta = -mWait;
			mWait = 0f;
		}
		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = Mathf.Clamp01(2f - mFactor); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = Mathf.Clamp01(-mFactor); mDirection = -mDirection; }
		}
		else if (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: val = 1f - (float)Math.Cos(val * Math.PI * 0.5); break;
			case Method.EaseOut: val = (float)Math.Sin(val * Math.PI * 0.5); break;
			case Method.EaseInOut: val = (1f - (float)Math.Cos(val * Math.PI)) * 0.5f; break;
			case Method.BounceIn: val = Bounce(val); break;            // bounces as it lands on `to`
			case Method.BounceOut: val = 1f - Bounce(1f - val); break; // bounces as it leaves `from`
		}
		if (animationCurve != null) val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	// a ball dropped from 0 onto 1, bouncing three times lower each time
	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward()
	{
		mDirection = 1f;
		enabled = true;
	}

	// back to the start: the value at `from`, the delay waited again
	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	// the tween of type T on go (added if missing), restarted forward once over duration
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.animationCurve = null;
		comp.onFinished.Clear(); // as NGUI's Begin: a restarted tween keeps no finish callbacks of its earlier run
		comp.enabled = true;
		return comp;
	}
}
