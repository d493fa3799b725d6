using UnityEngine;

/*
Tilt to keep level.  Also looks at something so balloon will always sit in the same place in the frame
regardless of rotation.
*/

public class KeepLevelWithTilt : MonoBehaviour
{	
	// Public member variables
	public Transform lookAt;		// Transform to look at as well as keep level
	public Vector3 lookAtOffset;	// Offset for it
	public float tiltLimit;			// limit to tilting in degrees
	
	// Private member variables
	float halfPI;
	/// <summary>
	/// This is a five-sample window, so a change in tilt fully takes effect only after five frames.
	/// </summary>
	float[] lastAccelerationYs;
	float tiltLimitRadians;
	
	// Unity calls Reset() when the script is added to a game object in the editor.
	void Reset()
	{
		lookAt = null;
		lookAtOffset = Vector3.zero;
		tiltLimit = 15.0f;
	}

	// Called when the script is first loaded
	void Start ()
	{
		// compute a few constants to save time later
		halfPI = 90.0f * (Mathf.PI / 180.0f);
		
		// Set up averaging array.
		lastAccelerationYs = new float [5];
		
		// compute tilt limit in radians
		tiltLimitRadians = tiltLimit * Mathf.PI / 180.0f;
	}
	
	// Update called by Unity once a frame
	void Update ()
	{
		// shut up if paused
		if (Time.timeScale == 0.0f)
			return;
		
		// Shift averaging array
		for (int i = 1; i < lastAccelerationYs.Length; i++)
			lastAccelerationYs[i-1] = lastAccelerationYs[i];
			
		// Add current sample to end.  Note Y is actually Z due to phone orientation.  Also, negative
		// is used to simulated reverse tilt due to balloon being underneath.
		lastAccelerationYs[lastAccelerationYs.Length-1] = -Input.acceleration.y;
		
		// Average recent samples to smooth things out
		float acceleration = GetAverageAccelerationYs();
		
		// Compute an angle in radians
		float angleInRadians = (acceleration * halfPI) / 2;
		
		// Limit it
		if (angleInRadians > tiltLimitRadians)
			angleInRadians = tiltLimitRadians;
		else if (angleInRadians < -tiltLimitRadians)
			angleInRadians = -tiltLimitRadians;

		// compute orientation we should have if it's constat
		Vector3 up = new Vector3 (-Mathf.Sin(angleInRadians), Mathf.Cos (angleInRadians));
			
		// Rotate to match
		Quaternion q1 = transform.localRotation;
		Quaternion q2 = q1;
		// lookAt must be assigned, because it is dereferenced every frame.
		q2.SetLookRotation (lookAt.position + lookAtOffset - transform.position, up);
		
		// Do the thing
		transform.localRotation = Quaternion.Lerp (q1, q2, 0.5f);
	}
	
	// Returns a teensy-bit averaged value for the accelerometer
	public float GetAverageAccelerationYs ()
	{
		// Compute average
		float acceleration = 0.0f;
		for (int i = 0; i < lastAccelerationYs.Length; i++)
			acceleration += lastAccelerationYs[i];
		acceleration /= lastAccelerationYs.Length;
		
		return acceleration;
	}
}
