// Stand-in for NGUI's Localization: texts by key from Resources/<language>.txt (lines
// "key = value"), with the game's GetEx and OnLanguageChange.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	/// <summary>
	/// The game listens for a change of language; the language stays the one the component is given.
	/// </summary>
	public static event Action OnLanguageChange;

	[SerializeField] string mLanguage = "English";
	Dictionary<string, string> mTexts;

	/// <summary>
	/// The Localization in the scene; a "Localization" object is made for it when there is none.
	/// </summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(Localization)) as Localization;
				if (mInstance == null)
					mInstance = new GameObject("Localization").AddComponent<Localization>();
			}
			return mInstance;
		}
	}

	public string currentLanguage
	{
		get { return mLanguage; }
	}

	/// <summary>
	/// The text for key, or the key itself when there is none.
	/// </summary>
	public string Get(string key)
	{
		if (mTexts == null)
			Load();
		string text;
		return key != null && mTexts.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>
	/// Get with each written "\n" made a line break.
	/// </summary>
	public string GetEx(string key)
	{
		return Get(key).Replace("\\n", "\n");
	}

	void Load()
	{
		mTexts = new Dictionary<string, string>();
		TextAsset asset = Resources.Load(mLanguage) as TextAsset;
		if (asset == null)
			return;
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0)
				mTexts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
	}
}
