/*
 * Moves a sprite along a BezierLine from a start segment to a finish segment, grows a drawn trail
 * in UIBezierLineSprite as it goes, and calls a callback once it passes the last point. StartFly
 * sets up the state and the first target. Update then turns and moves the sprite toward
 * current_target each frame, and on arrival calls SetNextTarget, which advances the step and
 * segment counters. SetPositionMap moves a dragged map target against the plane's position.
 */
using UnityEngine;
using System;
using System.Reflection;

[Obfuscation(Exclude = true)]
public class AirPlaneController : MonoBehaviour 
{
	/// <summary>
	/// Movement speed in local units per second; Update turns at a separate 60 degrees per second.
	/// </summary>
	float speed = 60f;
	
	BezierLine line;
	UIBezierLineSprite line_sprite;
	
	int start_segment_id;
	int finish_segment_id;
	
	bool is_flying;
	Vector3 current_target;
	
	BezierSegment current_segment;
	int current_segment_id;
	
	/// <summary>
	/// 1-based sample index within current_segment: step k aims at t = (k-1)/(segments_per_line-1),
	/// so steps 1 to n cover t from 0 to 1.
	/// </summary>
	int current_step_in_segment;
	
	Transform trans;
	
	public UIDragObject dragObject;

	void Awake()
	{
		trans = transform;
	}

	System.Action on_finish_fly;
	public void StartFly(UIBezierLineSprite _line_sprite, BezierLine _line, int _start_segment_id, int _finish_segment_id, System.Action _on_finish_fly)
	{
		line_sprite = _line_sprite;
		line = _line;
		start_segment_id = _start_segment_id;
		finish_segment_id = _finish_segment_id;
		on_finish_fly = _on_finish_fly;
		
		current_segment_id = start_segment_id;
		current_step_in_segment = 0;
		current_segment = line.GetSegment(current_segment_id);
		
		// This first call moves the step to 1, which is t = 0, so the sprite is placed on the
		// segment's first point before its rotation is measured.
		SetNextTarget();
		
		trans.localPosition = current_target;
		
		SetStartRotation();
		is_flying = true;
        
        SoundManager.PlayFX("airplane", false, 0.94f);
	}
	
	void SetStartRotation()
	{
		// Aims at the sample after the start point, t = 1/(n-1), so the plane starts aligned with
		// the curve instead of turning on the spot.
		float next_point_t = 1f / (current_segment.segments_per_line - 1);
		Vector3 next_point = line.Evaluate(next_point_t, current_segment) + line.transform.localPosition;
		
		float target_rotation = GetRotation(trans.localPosition, next_point);
		Vector3 euler_angles = trans.localEulerAngles;
		euler_angles.z = target_rotation;
		trans.localEulerAngles = euler_angles;
	}
	
	void SetNextTarget()
	{
		current_step_in_segment++;
		
		// Past the last sample (step n+1) the flight moves to the next segment at step 1; past
		// finish_segment_id it stops and fires the callback once.
		if (current_step_in_segment > current_segment.segments_per_line)
		{
			if (++current_segment_id > finish_segment_id)
			{
				is_flying = false;
				
				if (on_finish_fly != null)
					on_finish_fly();
				
				return;
			}
			else
			{
				current_step_in_segment = 1;
				current_segment = line.GetSegment(current_segment_id);
			}
		}
		
		float t = (current_step_in_segment - 1f) / (current_segment.segments_per_line - 1);
		current_target = line.Evaluate(t, current_segment) + line.transform.localPosition;
		// Keeps the sprite's own depth, so only x and y follow the curve.
		current_target.z = trans.localPosition.z;
		
		if (current_step_in_segment < current_segment.segments_per_line - 1)
		{
			line_sprite.FillSubSegment(line, current_segment, current_step_in_segment);
		}
		
		line_sprite.MarkAsChanged();
	}
	
	void Update()
	{
		if (!is_flying) return;
		
		Vector3 euler_angles = trans.localEulerAngles;
		float target_rotation = GetRotation(trans.localPosition, current_target);
		float rot_speed = 60;
		euler_angles.z = Mathf.MoveTowardsAngle(euler_angles.z, target_rotation, rot_speed * Time.deltaTime);
		trans.localEulerAngles = euler_angles;
		trans.localPosition = Vector3.MoveTowards(trans.localPosition, current_target, speed * Time.deltaTime);
		
		// Vector3.MoveTowards returns the target exactly once it is within reach, so this equality
		// does detect arrival.
		if (trans.localPosition == current_target)
		{
			SetNextTarget();
		}
		
		SetPositionMap();
	}
	
	void SetPositionMap()
	{
		if (dragObject != null && dragObject.target != null) 
		{
			Vector3 pos = trans.localPosition;
			// Negates and clamps the plane position so the map moves opposite to it, e.g. a plane
			// at (500, 100) puts the target at (-400, -100).
			pos.x = Mathf.Clamp(-pos.x, -400f, 400f);
			pos.y  = Mathf.Clamp(-pos.y, -220f, 220f);
			dragObject.target.transform.localPosition = new Vector3(pos.x, pos.y, dragObject.target.transform.localPosition.z);
		}
	}
	
	
	/// <summary>
	/// Returns the z angle in degrees as the heading plus 90: a target to the right gives 90, above
	/// gives 180, below 0, left 270 and down-left -45; MoveTowardsAngle in Update handles the wrap.
	/// </summary>
	float GetRotation(Vector3 curr_pos, Vector3 targ_pos)
	{
		float rot = 0;
		
		if (curr_pos.y > targ_pos.y)
		{
			if (curr_pos.x > targ_pos.x)
			{
				rot = Vector3.Angle(Vector3.right, (curr_pos - targ_pos).normalized) - 90f;
			}
			else
			{
				rot = Vector3.Angle(Vector3.left, (targ_pos - curr_pos).normalized) - 90f;
			}
		}
		else
		{
			if (curr_pos.x > targ_pos.x)
			{
				rot = Vector3.Angle(Vector3.left, (curr_pos - targ_pos).normalized) + 90f;
			}
			else
			{
				rot = Vector3.Angle(Vector3.right, (targ_pos - curr_pos).normalized) + 90f;
			}
		}
		
		return rot;
	}
}
