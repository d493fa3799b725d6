using UnityEngine;

// Placeholder until the runner is written.
public class OCPlayerController : MonoBehaviour
{
	public bool IsWaiting () { return true; }
	public bool IsRecapped () { return false; }
	public bool IsMoving () { return false; }
	public bool IsJumping () { return false; }
	public float GetSpeed () { return 0; }
	public float GetHangTime () { return 0; }
}
