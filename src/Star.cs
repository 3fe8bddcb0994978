/*
 * Moves a pooled object toward the player's renderer with SmoothDamp. Each enable gives it a
 * random start velocity and starts a coroutine that eases the smoothing time toward
 * playerSmoothing over targetDelay seconds; only after that can it be collected, returning to the
 * pooler once close enough.
 */
using UnityEngine;

using System.Collections;
public class Star : MonoBehaviour
{
	public float targetDelay = 1f;
	public float velocityMultiplier = 1f;
	public float smoothing = 1.0f;
	public float playerSmoothing = 0.1f;
	
	/// <summary>
	/// Compared against squared distance, so 0.5 means roughly 0.71 units.
	/// </summary>
	public float closeDistanceSqr = 0.5f;
	
	private Transform _transform;
	private Vector3 velocity;
	private Transform player;
	private bool targetingPlayer;
	private Pooler pooler;
	private float usedSmoothing;
	
	protected void Awake()
	{
		_transform = transform;
		player = GameObject.FindWithTag("Player").GetComponentInChildren<Renderer>().transform;
		pooler = GameObject.FindWithTag("GameController").GetComponent<Pooler>();
	}
	
	protected void OnEnable()
	{
		velocity = UnityEngine.Random.insideUnitCircle * velocityMultiplier;
		targetingPlayer = false;
		StartCoroutine(SwitchTargetToPlayer());
		usedSmoothing = smoothing;
	}
	
	protected void Update()
	{
		_transform.position = Vector3.SmoothDamp(_transform.position, player.position, ref velocity, usedSmoothing);
		if (targetingPlayer)
		{
			if ((_transform.position - player.position).sqrMagnitude < closeDistanceSqr)
			{
				pooler.DestroyObject(gameObject);
				StopAllCoroutines();
			}
		}
	}
	
	private IEnumerator SwitchTargetToPlayer()
	{
		float start = Time.time;
		float end = start + targetDelay;
		while (Time.time < end)
		{
			// Halfway through a 1 s delay with smoothing 1.0 and playerSmoothing 0.1, the
			// smoothing time is 0.55.
			usedSmoothing = Mathf.Lerp(smoothing, playerSmoothing, (Time.time - start)/targetDelay);
			yield return null;
		}
		targetingPlayer = true;
	}
}
