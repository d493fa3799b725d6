/*
 * Drives the legacy Animation component from the OCPlayerController on the same object. Start puts
 * jump and slide on layer 1 so they override base-layer clips, Update picks idle, run or fly each
 * frame, and the Did and Stop methods start or end the jump and slide clips.
 */
using UnityEngine;

public class OCPlayerAnimation : MonoBehaviour
{
	public float hangTimeUntilFallingAnimation = 0.1f;
	
	// Use this for initialization
	public void Start ()
	{
		animation.Stop();
		animation.wrapMode = WrapMode.Loop;
		
		int layer = 1;
		AnimationState state = animation["jump"];
		state.layer = layer;
		state.wrapMode = WrapMode.Once;
		
		state = animation["slide"];
		state.layer = layer;
		state.wrapMode = WrapMode.ClampForever;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		OCPlayerController controller = gameObject.GetComponent<OCPlayerController>();
		
		if(controller.IsWaiting() || controller.IsRecapped())
			animation.Play("idle");
		else
		{	
			if(controller.IsMoving() && !controller.IsJumping())
			{
				// Below speed 2, run is cross-faded in rather than started at once, which smooths
				// the start of movement.
				if(controller.GetSpeed() < 2.0f)
				{
					animation.CrossFade("run");
				}
				else
					animation.Play("run");
				
				AnimationState state = animation["run"];
				// Run plays at half the movement speed, so speed 4 plays it at double rate.
				state.speed = controller.GetSpeed() / 2.0f;
			}
		
			// Checked after run, so a hang time past hangTimeUntilFallingAnimation switches to fly.
			if(controller.GetHangTime() > hangTimeUntilFallingAnimation)
				animation.CrossFade("fly");
		}
	}
	
	void DidJump()
	{
		animation.Play("jump");
		animation.PlayQueued("fly");
	}
	
	void DidLand()
	{
		// Blending fly to weight 0 after stopping it clears any weight it still holds while run
		// takes over.
		animation.Stop("fly");
		animation.Play("run");
		animation.Blend("fly", 0.0f);
	}
	
	void DidSlide()
	{
		animation.Play("slide");
	}
	
	void StopSlide()
	{
		animation.Stop("slide");
		animation.Play("run");
		animation.Blend("slide", 0.0f);
	}
	
	void StopAnimations()
	{
		animation.Stop();
		animation.Play("idle");
	}
}
