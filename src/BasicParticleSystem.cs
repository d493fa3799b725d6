/*
 * Pools a fixed set of particles. Start hides each one and queues it as free. GetParticle moves
 * the oldest free particle to the active list, restores it and enables it, or returns null if none
 * is free. Update returns each active particle that has disabled itself to the free list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasicParticleSystem : MonoBehaviour
{
	public BasicParticle[] particles;
	
	private LinkedList<BasicParticle> freeParticles;
	private LinkedList<BasicParticle> activeParticles;
	
	public Vector3 hidePos;
	
	void Reset ()
	{
		particles = new BasicParticle[0];
	}

	// Use this for initialization
	public void Start ()
	{
		freeParticles = new LinkedList<BasicParticle>();
		activeParticles = new LinkedList<BasicParticle>();
		
		foreach(BasicParticle particle in particles)
		{
			particle.transform.position = hidePos;
			freeParticles.AddLast(particle);
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Removals are collected first because a LinkedList cannot change while foreach enumerates
		// it.
		List<BasicParticle> removeList = new List<BasicParticle>();
		
		foreach(BasicParticle particle in activeParticles)
		{
			if(!particle.enabled)
			{
				removeList.Add(particle);
				freeParticles.AddLast(particle);
			}
		}
		
		foreach(BasicParticle particle in removeList)
		{
			activeParticles.Remove(particle);
		}
	}
	
	public BasicParticle GetParticle()
	{
		if(freeParticles.Count > 0)
		{
			BasicParticle particle = freeParticles.First.Value;
			freeParticles.RemoveFirst();
			
			activeParticles.AddLast(particle);
			
			// Revert depends on the particle's own Start having already run.
			particle.Revert();
			particle.enabled = true;
			return particle;
		}
		return null;
	}
}
