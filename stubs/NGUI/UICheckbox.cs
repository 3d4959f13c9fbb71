// Stand-in for NGUI's UICheckbox: a click toggles it; on Start and on every change it sends
// functionName with the state to eventReceiver.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mStarted = false;
	bool mChecked = true;

	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set
		{
			if (!mStarted)
				startsChecked = value;
			else if (mChecked != value)
				Send(mChecked = value);
		}
	}

	void Start()
	{
		if (eventReceiver == null)
			eventReceiver = gameObject;
		mStarted = true;
		Send(mChecked = startsChecked);
	}

	void OnClick()
	{
		if (enabled)
			isChecked = !isChecked;
	}

	void Send(bool state)
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}
}
