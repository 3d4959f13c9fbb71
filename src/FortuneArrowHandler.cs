/*
 * Makes a pointer arrow react to a 2D trigger: while another collider overlaps it, the arrow turns
 * toward that collider, and on exit it clicks and swings back to upright.
 */
using UnityEngine;
using System.Reflection;
[Obfuscation(Exclude = true)]
public class FortuneArrowHandler : MonoBehaviour 
{
	internal bool isTrigged;
	
	private void OnTriggerStay2D(Collider2D other)
	{
		isTrigged = true;
		Vector3 toScreen = Camera.mainCamera.WorldToScreenPoint(transform.position);
		Vector3 hitpoint = Camera.mainCamera.WorldToScreenPoint(other.transform.position);
		
		// Only colliders at or left of the arrow on screen bend it; Vector2.Angle is unsigned, so
		// the z rotation set here is never positive.
		if(hitpoint.x <= toScreen.x)
		{
			float ang = Vector2.Angle(Vector3.down, Vector3.Normalize(other.transform.position - transform.position));
			transform.localEulerAngles = new Vector3(0f, 0f, -ang);
		}
	}
	
	private void OnTriggerExit2D(Collider2D other)
	{
		isTrigged = false;
        SoundManager.PlayFX("wheel_click", true, 0.94f, 1f);
		TweenRotation tw = TweenRotation.Begin(gameObject, 0.1f, Quaternion.identity);
		tw.from = new Vector3(0f, 0f, -42f);
	}
}
