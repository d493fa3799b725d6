using UnityEngine;

// Placeholder until the jumper is written.
public class SpotJumper : MonoBehaviour
{
	public float ChuteTransitionPercent () { return 0; }
	public bool IsFreeFall () { return true; }
	public float GetSpeedVariance () { return 1; }
}
