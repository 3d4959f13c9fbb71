// Stand-in for NGUI's UISpriteAnimation: steps the UISprite on its object through the atlas sprites
// whose names start with namePrefix, in name order; the game's interval pauses between loops.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool looping = true;
	public bool usePixelPerfect = true;
	/// <summary>
	/// Seconds of pause after the last frame before the next loop.
	/// </summary>
	public float interval = 0f;

	UISprite mSprite;
	UIAtlas mAtlas;
	string mPrefix;
	List<string> mNames = new List<string>();
	int mIndex = 0;
	float mDelta = 0f;
	bool mPaused = false;
	bool mPlaying = true;

	public void Restart()
	{
		mPlaying = true;
		mPaused = false;
		mIndex = 0;
		mDelta = 0f;
		if (Frames())
			ShowFrame();
	}

	void Update()
	{
		if (!mPlaying || framesPerSecond <= 0 || !Frames())
			return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mPlaying && mDelta >= rate)
		{
			mDelta -= rate;
			if (mIndex + 1 < mNames.Count)
				mIndex++;
			else if (!looping)
				mPlaying = false;
			else if (interval > 0f && !mPaused)
			{
				mPaused = true;
				mDelta -= interval;
				continue;
			}
			else
			{
				mPaused = false;
				mIndex = 0;
			}
			ShowFrame();
		}
	}

	/// <summary>
	/// Collects the frame names again when the sprite's atlas or the prefix changed; false when
	/// there are no frames.
	/// </summary>
	bool Frames()
	{
		if (mSprite == null)
			mSprite = GetComponent<UISprite>();
		if (mSprite == null)
			return false;
		if (mSprite.atlas != mAtlas || namePrefix != mPrefix)
		{
			mAtlas = mSprite.atlas;
			mPrefix = namePrefix ?? "";
			mNames.Clear();
			if (mAtlas != null)
			{
				foreach (UIAtlas.Sprite sp in mAtlas.spriteList)
				{
					if (sp.name.StartsWith(mPrefix, System.StringComparison.Ordinal))
						mNames.Add(sp.name);
				}
			}
			mNames.Sort(string.CompareOrdinal);
			if (mIndex >= mNames.Count)
				mIndex = 0;
		}
		return mNames.Count > 0;
	}

	void ShowFrame()
	{
		mSprite.spriteName = mNames[mIndex];
		if (usePixelPerfect)
			mSprite.MakePixelPerfect();
	}
}
