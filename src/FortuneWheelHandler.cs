/*
 * Lets the player spin a wheel with NGUI touch events: a press records the touch angle and starts
 * a hold timer, and drags rotate the wheel relative to that angle. On release, or once the hold
 * reaches GUIWheelOfFortuneHandler.maxTime, Go passes the current z angle, the hold time and the
 * last drag direction to GUIFortuneHandler.WheelGo. Go also disables the box collider before
 * handing off.
 */
using UnityEngine;
using System.Reflection;
[Obfuscation(Exclude = true)]
public class FortuneWheelHandler : MonoBehaviour 
{
	public GUIWheelOfFortuneHandler GUIFortuneHandler;
	
	bool _rotateProcess = false; 
	
	bool rotateProcess
	{
		get { return _rotateProcess; }
		set 
		{ 
			_rotateProcess = value;
		}
	}

	
	internal BoxCollider _BoxCollider;
	
	private void Awake()
	{
		_BoxCollider = transform.GetComponent<BoxCollider>();
		_BoxCollider.isTrigger = false;
		angl = transform.localEulerAngles.z;
	}
	
	float startAngle;
	
	[Obfuscation(Exclude = true)]
	void OnPress(bool pressed)
	{
		GUIFortuneHandler.ShowHand(false);
		if(pressed)
		{
			if(!rotateProcess)
			{
				holdTime = 0f;
				// Dividing by 0.004166667 multiplies the world point by 240, putting it on the
				// scale of localPosition for the angle below.
				Vector3 tap = (UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos) / 0.004166667f);
				startAngle = Vector2.Angle(Vector3.right, (transform.localPosition - tap).normalized);
				rotateProcess = true;
			}
		}
		else 
		{
			Go();
		}
	}
	
	float holdTime;
	float angl;
	
	void Update()
	{
		if(!rotateProcess) return;
		
		holdTime += Time.deltaTime;
		if(holdTime >= GUIWheelOfFortuneHandler.maxTime)
		{
			Go();
		}
	}
	
	void Go()
	{
		// This guard makes a release after a timed-out hold, or a timeout after release, call
		// WheelGo only once.
		if(!rotateProcess) return;
		rotateProcess = false;

		_BoxCollider.enabled = false;
		GUIFortuneHandler.WheelGo(transform.localEulerAngles.z, holdTime, leftRotate);
	}
	
	public bool leftRotate = false;
	
	[Obfuscation(Exclude = true)]
	void OnDrag(Vector2 delta)
	{
		if(!rotateProcess) return;
		
		Vector3 tap = (UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos) / 0.004166667f);
		
		// Touches below y = 0 are ignored and leave the wheel where it is.
		if(tap.y < 0)
		{
			return;
		}
		
		leftRotate = delta.x < 0;
		
		float new_angle = Vector2.Angle(Vector3.right, (transform.localPosition - tap).normalized);
		
		Vector3 _angles = transform.localEulerAngles;
		// Vector2.Angle only returns 0 to 180, so whether the touch is above or below the wheel
		// centre decides if the offset from startAngle is subtracted or added.
		if(tap.y > transform.localPosition.y)
		{
			_angles.z = startAngle - new_angle;
		}
		else
		{
			_angles.z = startAngle + new_angle;
		}

		transform.localEulerAngles = _angles;
	}
}
