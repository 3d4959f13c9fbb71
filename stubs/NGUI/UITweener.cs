// Stand-in for NGUI's UITweener: a tween that runs on real time each frame, with the game's
// additions OnEndTweenAction and ReinitDelay.
using System;
using UnityEngine;

public abstract class UITweener : IgnoreTimeScale
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public Action<UITweener> OnEndTweenAction;

	bool mStarted;
	/// <summary>
	/// The delay is waited once per tween; ReinitDelay makes the next start wait again.
	/// </summary>
	bool mDelayUsed;
	float mWait;
	float mFactor;
	float mDirection = 1f;
	/// <summary>
	/// Counts restarts, so the end of a run can tell that a callback restarted the tween.
	/// </summary>
	int mRun;

	protected abstract void OnUpdate(float factor, bool isFinished);

	void Update()
	{
		float delta = UpdateRealTimeDelta();
		if (!mStarted)
		{
			mStarted = true;
			if (!mDelayUsed)
			{
				mDelayUsed = true;
				mWait = delay;
			}
		}
		if (mWait > 0f)
		{
			mWait -= delta;
			if (mWait > 0f)
				return;
			delta = -mWait;
			mWait = 0f;
		}

		mFactor += duration > 0f ? mDirection * delta / duration : mDirection;

		if (style == Style.Loop)
		{
			mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f || mFactor < 0f)
			{
				mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
				mDirection = -mDirection;
			}
			mFactor = Mathf.Clamp01(mFactor);
		}
		else if (mDirection > 0f ? mFactor > 0.99999f : mFactor < 0.00001f)
		{
			mFactor = mDirection > 0f ? 1f : 0f;
			int run = mRun;
			Sample(mFactor, true);
			if (run != mRun)
				return;
			if (OnEndTweenAction != null)
				OnEndTweenAction(this);
			if (run == mRun && eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			if (run == mRun)
				enabled = false;
			return;
		}
		Sample(mFactor, false);
	}

	void Sample(float factor, bool isFinished)
	{
		float value = factor;
		if (factor > 0f && factor < 1f)
		{
			if (method == Method.EaseIn)
				value = 1f - Mathf.Cos(factor * Mathf.PI * 0.5f);
			else if (method == Method.EaseOut)
				value = Mathf.Sin(factor * Mathf.PI * 0.5f);
			else if (method == Method.EaseInOut)
				value = 0.5f - 0.5f * Mathf.Cos(factor * Mathf.PI);
		}
		OnUpdate(value, isFinished);
	}

	void Wake()
	{
		mStarted = false;
		mWait = 0f;
		mRun++;
		ResetRealTime();
		enabled = true;
	}

	public void ReinitDelay()
	{
		mDelayUsed = false;
		mStarted = false;
	}

	/// <summary>
	/// Reuses the T on go (adds one if there is none) and restarts it forward, once, with no end
	/// message; OnEndTweenAction is kept.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.Wake();
		return comp;
	}
}
