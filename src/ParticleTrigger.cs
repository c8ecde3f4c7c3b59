/*
 * Starts or stops a particle emitter when triggered, optionally spawning a fresh one from
 * emitterPrefab at the trigger's position. In toggle mode each trigger flips between emitting and
 * stopped. Otherwise setTo picks the state, and while a useShuttingOff timer runs the trigger does
 * nothing. ShutOff turns emission off after shutOffTime.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Activates a particle effect on a BaseTrigger.
/// </summary>
public class ParticleTrigger : BaseTrigger
{
	#region Public Members
	
    public ParticleEmitter emitter;
	public ParticleEmitter emitterPrefab;
	
	public float shutOffTime;
	public bool particleOneShot;
	
	private bool emitting;
	
	public bool setTo;
	
	public bool useShuttingOff;
	
	private bool shuttingOff;
	
	public bool toggle = true;
	#endregion
	#region Constructors
	public ParticleTrigger()
	{
	}
	#endregion
	#region Unity Methods
	protected override void Start ()
	{
		base.Start ();
	}
	#endregion
	#region BaseTrigger Methods
	protected override void Do ()
	{
		Debug.Log("PARTICLE");
		
		if(toggle)
		{
			if(!emitting)
			{
				if(emitterPrefab)
				{
					// Each start replaces the reference with a new copy, so stopping later affects
					// only the newest one.
					emitter = Instantiate(emitterPrefab, transform.position, Quaternion.identity) as ParticleEmitter;
				}
				
            	emitter.emit = true;
				
				// Emit releases a burst at once; with particleOneShot, emission is switched off
				// straight after, leaving only that burst.
				emitter.Emit();
				
				if(particleOneShot)
	            {
	                emitter.emit = false;
	            }
				
				if(shutOffTime > 0)
				{
					StartCoroutine(ShutOff());
				}
				
				emitting = true;
			}
			else
			{
				emitter.emit = false;
				emitting = false;
				// This also cancels a pending ShutOff.
				StopAllCoroutines();
			}
		}
		else
		{
			if(!shuttingOff)
			{
				if(setTo)
				{
					if(emitterPrefab)
					{
						emitter = Instantiate(emitterPrefab, transform.position, Quaternion.identity) as ParticleEmitter;
					}
					
					emitter.emit = true;
					
					emitter.Emit();
					
					if(particleOneShot)
					{
						emitter.emit = false;
					}
					
					if(shutOffTime > 0)
					{
						StartCoroutine(ShutOff());
					}
					
					emitting = true;
				}
				else
				{
					emitter.emit = false;
					emitting = false;
					StopAllCoroutines();
				}
			}
		}
	}
	
	private IEnumerator ShutOff()
	{
		if(useShuttingOff)
		{
			shuttingOff = true;		
		}
		
		yield return new WaitForSeconds(shutOffTime);
		
		emitting = false;
		emitter.emit = false;
		
		shuttingOff = false;
	}
	#endregion
}
