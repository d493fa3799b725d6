/*
 * Moves, spins, scales and fades one mesh object every frame, using per-second rates that shrink
 * by their damping terms. Start records the particle's settings, color, rotation and scale so that
 * Revert can restore them when the particle is reused. Revert reads the renderer and the snapshot
 * captured in Start, so Start must run first. When alpha reaches zero, the component disables
 * itself and moves the object away, and a pooling owner watches for that.
 */
using UnityEngine;

public class BasicParticle : MonoBehaviour
{
	public bool faceCamera;
	
	public Vector3 velocity = Vector3.zero;
	public float velocityDamping = 0;
	
	public float rotationalVelocity = 0;
	public float rotationalVelocityDamping = 0;
	
	public Vector3 scaleVelocity = Vector3.zero;
	public float scaleVelocityDamping = 0;
	
	public float fadeVelocity = 0;
	public float fadeVelocityDamping = 0;
	
	private float rotation = 0;
	
	private Camera mainCamera;
	private MeshRenderer meshRenderer;
	/// <summary>
	/// Snapshot of the public settings, taken in Start through the copy constructor and copied back
	/// by Revert.
	/// </summary>
	private BasicParticle initialValues;
	private Color initialColor;
	private Vector3 initialScale;
	private Quaternion initialRotation;
	
	private float particleAlpha;
	
	public BasicParticle(){}
	
	public BasicParticle(BasicParticle copyFrom)
	{
		this.CopyFrom(copyFrom);
	}
	
	/// <summary>
	/// Copies the motion settings plus the cached camera and renderer, and resets alpha to fully
	/// opaque; the transform and the accumulated rotation are left for Revert to restore.
	/// </summary>
	public void CopyFrom(BasicParticle other)
	{
		faceCamera = other.faceCamera;
		velocity = other.velocity;
		velocityDamping = other.velocityDamping;
		rotationalVelocity = other.rotationalVelocity;
		rotationalVelocityDamping = other.rotationalVelocityDamping;
		scaleVelocity = other.scaleVelocity;
		scaleVelocityDamping = other.scaleVelocityDamping;
		fadeVelocity = other.fadeVelocity;
		fadeVelocityDamping = other.fadeVelocityDamping;
		
		mainCamera = other.mainCamera;
		meshRenderer = other.meshRenderer;
		particleAlpha = 1.0f;
	}
	
	void Reset ()
	{
		faceCamera = true;
		velocity = Vector3.zero;
		velocityDamping = 0;
		rotationalVelocity = 0;
		rotationalVelocityDamping = 0;
		scaleVelocity = Vector3.zero;
		scaleVelocityDamping = 0;
		fadeVelocity = 0;
		fadeVelocityDamping = 0;
		particleAlpha = 1.0f;
	}
	
	public void Revert()
	{
		// Restoring the settings also resets alpha to 1, so a particle that has faded out can run
		// again.
		CopyFrom(initialValues);
		rotation = 0;
		meshRenderer.material.color = initialColor;
		transform.localRotation = initialRotation;
		transform.localScale = initialScale;
	}
	
	// Use this for initialization
	public void Start ()
	{
		rotation = 0;
		mainCamera = Camera.main;
		meshRenderer = gameObject.GetComponent<MeshRenderer>();
		initialValues = new BasicParticle(this);
		initialColor = meshRenderer.material.color;
		initialRotation = transform.localRotation;
		initialScale = transform.localScale;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		
		float deltaTime = Time.deltaTime;
		
		if (faceCamera)
		{
			transform. LookAt(mainCamera.transform.position);
			// LookAt aims local forward at the camera; the extra 90 degrees about local X turns a
			// different local axis toward it.
			transform.Rotate (90, 0, 0);
		}
		
		transform.position += velocity * deltaTime;
		// Damping is a per-second fraction, so damping 2 with a 0.1 s frame multiplies velocity by
		// 0.8.
		velocity *= (1 - velocityDamping * deltaTime);
		
		if (rotationalVelocity != 0)
		{
			// The angle passed is the accumulated rotation, updated after this call, so each frame
			// turns by the running total rather than by one frame's step.
			transform.RotateAround(mainCamera.transform.position - transform.position, rotation);
			rotation += rotationalVelocity * deltaTime;
			rotationalVelocity *= (1 - rotationalVelocityDamping * deltaTime);
		}
		
		transform.localScale += scaleVelocity * deltaTime;
		scaleVelocity *= (1 - scaleVelocityDamping * deltaTime);
		
		// Alpha starts at 1, so fadeVelocity 0.5 empties it in two seconds before damping. It is
		// written to the material's color below, so the particle fades out.
		particleAlpha -= fadeVelocity * deltaTime;
		if(particleAlpha <= 0)
		{
			particleAlpha = 0;
			// Disabling stops further Updates, and BasicParticleSystem checks enabled to move the
			// particle back to its free list.
			enabled = false;
			print ("DEAD PARTICLE " + transform.name);
			transform.position = new Vector3(1000,0,0);
		}
		Color fadeColor = meshRenderer.material.color;
		fadeColor.a = particleAlpha;
		meshRenderer.material.color = fadeColor;
		fadeVelocity *= (1 - fadeVelocityDamping * deltaTime);
	}
}
