// Stand-in for NGUI's UILocalize: puts the text for key into the label on its object, on Start and
// whenever the language changes.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	void Start()
	{
		Localize();
		Localization.OnLanguageChange += Localize;
	}

	void OnDestroy()
	{
		Localization.OnLanguageChange -= Localize;
	}

	void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key))
			label.text = Localization.instance.Get(key);
	}
}
