using System;
using UnityEngine;

public class SmoothFollow2 : MonoBehaviour
{
	// The target we are following
	public Transform target;
	public float damping = 10f;
	public float rotationDamping = 10f;
	// the height we want the camera to be above the target
	public float height = 2f;
	
	// Falling settings
	public float	behindTargetFall = -2.89f;
	public float	tweakHeightFall = -0.59f;
	public float	tweakUpFall = 1.24f;
	public float	tweakZoomFall = -0.08f;
	
	// Chuting settings
	public float	behindTargetChute = -2.69f;
	public float	tweakHeightChute = 1.95f;
	public float	tweakUpChute = 0.22f;
	public float	tweakZoomChute = 0.69f;
	public float preJumpYOffset = 100;
	
	public float rotationAdjustment = 1f;
	
	public bool dampen = false;
	public bool smoothRotation = false;
	
	// Chutes Up
	SpotJumper	theJumper;	
	
	/*
	Find the jumper when loaded.
	*/
	public void Awake ()
	{
		// Look Around
		GameObject jumper = GameObject.Find ("Jumper");
		// If no object named Jumper exists, theJumper stays null and LateUpdate will throw.
		if (jumper != null)
			theJumper = jumper.GetComponent<SpotJumper> ();
	}

	public void LateUpdate () 
	{			
		// A percent of 1 or more means the chute transition is complete, and below 1 it blends
		// between the fall and chute settings.
		float	percentInTransition = theJumper.ChuteTransitionPercent ();
		
		// this is where the camera starts - right now it's set to behind him and up
		Vector3 floatyPoint = target.position;
		
		// this number is made negative since we are using the target's right()
		float behindTarget;
		if (theJumper.IsFreeFall())
		{
			behindTarget = behindTargetFall;
		}
		else
		{
			if (percentInTransition < 1.0f)
			{
				behindTarget = Mathf.Lerp (behindTargetFall, behindTargetChute, percentInTransition);
			}
			else
			{
				behindTarget = behindTargetChute;
			}
		}
		
		// Placing the camera uses the target's right axis rather than its forward, so negative
		// values put it behind.
		Vector3	t = target.right;
		t.Normalize();
		
		t = Vector3.Scale(t, new Vector3( behindTarget, behindTarget, behindTarget));
		floatyPoint += t;
		
		floatyPoint.y = floatyPoint.y + height;
		transform.position = floatyPoint;
		
		// focus on him, move up if ramping up, down if ramping down
		Vector3 adjustedTargetPos = target.position;
		
		float speedVar = theJumper.GetSpeedVariance();
		// With a variance above 1 the aim point drops. For example, 1.5 gives Lerp(0, 1.5, 0.5),
		// which is 0.75 below.
		if (speedVar > 1.0f)
		{
			// slow the camera down as he speeds up
			float amount = Mathf.Lerp (0, speedVar, speedVar - 1);
			adjustedTargetPos.y = adjustedTargetPos.y - amount;
		}
		else if (speedVar < 1.0f)
		{
			// speed the camera up as he slows down
			float amount = Mathf.Lerp (0, 2.2f * speedVar, 1.0f - speedVar);	
			adjustedTargetPos.y = adjustedTargetPos.y + amount;
		}
		
		// this isn't looking indirectly along the player object, rather up top of it
		transform.LookAt (adjustedTargetPos, target.right);
		
		// FALLING COORDS
		Vector3 chuteFinal = floatyPoint;
		Vector3 fallFinal = floatyPoint;
		
		// tweak values to make the falling view look better
		fallFinal.y = fallFinal.y + tweakHeightFall;
		
		// move up
		Vector3 tweak = transform.up;
		tweak.Normalize();
		tweak = Vector3.Scale (tweak, new Vector3(tweakUpFall, tweakUpFall, tweakUpFall));
		fallFinal += tweak;
		
		// zoom in
		Vector3 delta = target.position - transform.position;
		delta.Normalize();
		delta = Vector3.Scale (delta, new Vector3(tweakZoomFall, tweakZoomFall, tweakZoomFall));
		fallFinal += delta;
		
		// CHUTING COORDS
		if (theJumper.IsFreeFall() == false)
		{
			// tweak values to make the chuting view look better
			chuteFinal.y = chuteFinal.y + tweakHeightChute;
			
			// move up
			tweak = transform.up;
			tweak.Normalize();
			tweak = Vector3.Scale (tweak, new Vector3(tweakUpChute, tweakUpChute, tweakUpChute));
			chuteFinal += tweak;
			
			// zoom in
			delta = target.position - transform.position;
			delta.Normalize();
			delta = Vector3.Scale (delta, new Vector3(tweakZoomChute, tweakZoomChute, tweakZoomChute));
			chuteFinal += delta;
			
			// LERP them
			if (percentInTransition < 1.0f)
			{
				// The Lerp runs from the fall pose to the chute pose, so the camera slides
				// smoothly as the chute opens.
				transform.position = Vector3.Lerp(fallFinal, chuteFinal, percentInTransition);
			}
			else
			{
				transform.position = chuteFinal;
			}
		}
		else
		{	// normal whilst in free fall, use those coords
			transform.position = fallFinal;
		}
	}
}
