using UnityEngine;

/*
Object that makes the balloons act alive.
*/

public class BalloonLife : MonoBehaviour
{
	// Constants
	const float scaleMax = 1.05f;		// max scale
	const float scaleMin = 0.95f;		// min scale
	const float scaleSpeed = 1.0f / 10.0f;	// 10% per second
	const float rotationSpeed = 15.0f;	// degrees per second
	
	// member variables
	float myScale;	// to get our scale significant digits
	/// <summary>
	/// scale moves between 0.95 and 1.05 at 0.1 per second, so one full pulse takes about 2
	/// seconds.
	/// </summary>
	float scale;	// to set our scale going up and down
	int scaleDirection;		// 1 for up, -1 for down
	Vector3 scaleVector;	// to avoid compilcations
	
	// Like a constructor
	public void Start ()
	{
		// The three axes are all driven from the x scale, so any non-uniform starting scale is
		// lost.
		myScale = transform.localScale.x;	// assuming y and z are the same!
		scale = 1.0f;						// start at 100%
		scaleDirection = 1;					// start by rising
		scaleVector = new Vector3 (myScale, myScale, myScale);
		
		// use a semi-random rotation to get the alignment out of sync
		transform.RotateAround (Vector3.up, Random.Range (0, 360));
	}
	
	/*
	Called once a frame
	*/
	public void Update ()
	{
		// Update scale
		if (scaleDirection == 1)
		{
			scale += scaleSpeed * Time.deltaTime;
			if (scale >= scaleMax)
			{
				scale = scaleMax;
				scaleDirection = -1;
			}
		}
		else
		{
			scale -= scaleSpeed * Time.deltaTime;
			if (scale <= scaleMin)
			{
				scale = scaleMin;
				scaleDirection = 1;
			}
		}
		
		// Update Rotation (dividing by 10.0f for some reason)
		transform.RotateAround (Vector3.up, rotationSpeed * Time.deltaTime / 10.0f);
		
		// Update size
		scaleVector.x = this.myScale * this.scale;
		scaleVector.y = this.myScale * this.scale;
		scaleVector.z = this.myScale * this.scale;
		transform.localScale = scaleVector;
	}
}
