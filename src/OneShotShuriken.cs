/*
 * Plays its particle system each time the object is enabled and hands the object back to the
 * pooler once the system's duration has elapsed, so pooled effects recycle themselves.
 */
using System.Collections;
using UnityEngine;

public class OneShotShuriken : MonoBehaviour
{
	private ParticleSystem _particleSystem;

	private Pooler pooler;

	protected void Awake()
	{
		this._particleSystem = GetComponent<ParticleSystem>();
		this.pooler = GameObject.FindWithTag("GameController").GetComponent<Pooler>();
	}

	protected void OnEnable()
	{
		this._particleSystem.Play();
		StartCoroutine(DelayUntilParticleEnd());
	}

	protected void OnDisable()
	{
		this._particleSystem.Stop();
	}
	
	private IEnumerator DelayUntilParticleEnd()
	{
		// If the object is deactivated before the wait ends, Unity stops this coroutine, and the
		// next OnEnable starts a fresh one.
		yield return new WaitForSeconds(this._particleSystem.duration);
		this.pooler.DestroyObject(gameObject);
	}
}
