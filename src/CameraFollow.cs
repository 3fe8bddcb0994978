/*
 * Camera that keeps its starting offset from the player, easing toward it with SmoothDamp every
 * LateUpdate and adding random jitter while shaking. Shake may be called repeatedly; each call
 * bumps a counter so that only the latest shake's timer ends the jitter.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Transform player;

	public float smoothing = 1f;
	
	public float shakeAmount = 2f;
	
	public float shakeDuration = 0.25f;
	
	public bool shaking;

	private Transform _transform;
	
	private Vector3 velocity;
	
	private int shakeCount;
	
	private Vector3 originalOffset;
	
	public void Shake()
	{
		StartCoroutine(DoShake());
	}

	protected void Awake() 
	{
		this._transform = transform;
	}
	
	protected void Start()
	{
		if ( !player )
		{
			player = GameObject.FindWithTag("Player").transform;
		}
		// The offset is captured once, so the framing at start is kept for the rest of play.
		this.originalOffset = _transform.position - player.transform.position;
	}
	
	protected void LateUpdate() 
	{		
		Vector3 v = Vector3.SmoothDamp(_transform.position, player.transform.position + originalOffset, ref velocity, smoothing);
		if (shaking) 
		{
			v += UnityEngine.Random.onUnitSphere * shakeAmount;
		}
		_transform.position = v;
	}
	
	private IEnumerator DoShake()
	{
		int count = ++shakeCount;
		shaking = true;
		yield return new WaitForSeconds(shakeDuration);
		// When an earlier shake's timer ends while a newer shake runs, shaking stays on.
		if (count == shakeCount) 
		{
			shaking = false;
		}
	}
}
