// Stand-in for NGUI's IgnoreTimeScale: measures real time between updates, whatever Time.timeScale is.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mLast = -1f;
	float mDelta = 0f;

	protected virtual void OnEnable() { ResetRealTime(); }

	/// <summary>
	/// Starts measuring from now, so time spent disabled is not counted.
	/// </summary>
	protected void ResetRealTime()
	{
		mLast = Time.realtimeSinceStartup;
		mDelta = 0f;
	}

	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		mDelta = mLast < 0f ? 0f : Mathf.Max(0f, now - mLast);
		mLast = now;
		return mDelta;
	}
}
