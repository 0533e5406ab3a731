/*
 * Returns a particle effect's object to the pool once it has emitted and then emptied: Update
 * marks it started at the first particle and recycles it when the count falls back to zero.
 */
using UnityEngine;

public class ParticleSystemEvent : MonoBehaviour
{
	private ParticleEmitter pe;
	private bool started = false;
	
	void Start()
	{
		pe = GetComponent<ParticleEmitter>();
	}
	
	void OnDisable()
	{
		if(started)
		{
			pe.ClearParticles();
			if(gameObject.activeSelf)
				gameObject.SetActive(false);
			
			PoolManager.RecycleNextFrame(gameObject);
			
		
			started = false;
		}
	}
	
	void Update()
	{
		if(!started)
		{
			if(pe.particleCount > 0)
			{
				started = true;
			}
		}
		
		if(started)
		{
			if(pe.particleCount == 0)
			{
				started = false;
				
				gameObject.Recycle();
			}
		}
	}
}
