/*
 * Asteroid obstacle that drifts at a random velocity when enabled, damages the player-tagged
 * rigidbody it hits, then removes itself. Awake caches the pooler, rigidbody and animator that
 * OnEnable, OnCollisionEnter and Destruct use, so those methods rely on Awake having run first.
 * The Dangerous flag is kept as an animator parameter rather than in a field.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Animator))]
public class Asteroid : MonoBehaviour, IDestructible
{
	public AudioClip hit;
	
	public float perpendicularDrift = 10f;
	
	public float angularDrift = 1f;

	public Material sharedMaterial;
	
	private Pooler pooler;
	
	private Rigidbody _rigidbody;

	private Animator _animator;

	public event Action Destructed;
	
	public void Destruct()
	{
		// Pooled asteroids go back to the pooler. Destructed is raised only on the plain-destroy
		// path, so subscribers hear nothing for pooled ones.
		if (pooler && pooler.ContainsObject(gameObject))
		{
			pooler.DestroyObject(gameObject);
		}
		else
		{
			Destroy(gameObject);
			if (Destructed != null)
			{
				Destructed();
			}
		}
	}
	
	protected void Awake()
	{
		this.pooler = GameObject.FindWithTag("GameController").GetComponent<Pooler>();
		this._rigidbody = GetComponent<Rigidbody>();
		this._animator = GetComponent<Animator>();
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
		{
			// Reading renderer.material makes a per-renderer copy, so that copy is destroyed
			// before every renderer is pointed at the one shared material.
			Destroy(renderer.material);
			renderer.sharedMaterial = sharedMaterial;
		}
	}
	
	protected void OnEnable ()
	{
		Dangerous = false;
		// On Noob difficulty asteroids spawn stationary. Other levels drift in x and y within
		// [-perpendicularDrift, perpendicularDrift], with no z drift.
		if (Session.instance.difficulty == DifficultyLevel.Noob)
		{
			_rigidbody.velocity = Vector3.zero;
		}
		else
		{
			_rigidbody.velocity = new Vector3(UnityEngine.Random.Range(-perpendicularDrift, perpendicularDrift), UnityEngine.Random.Range(-perpendicularDrift, perpendicularDrift), 0f);
		}
		_rigidbody.angularVelocity = UnityEngine.Random.insideUnitSphere * angularDrift;
	}

	protected void OnCollisionEnter(Collision collision)
	{
		var otherRigidBody = collision.rigidbody;
		if (otherRigidBody && otherRigidBody.CompareTag("Player"))
		{
			otherRigidBody.GetComponent<AnimatorSpaceship>().Injure();
			AudioSource.PlayClipAtPoint(hit, _rigidbody.position, Settings.SoundVolume);
			this.Destruct();
		}
	}

	public bool Dangerous
	{
		get
		{
			return _animator.GetBool("Dangerous");
		}
		set
		{
			_animator.SetBool("Dangerous", value);
		}
	}
}
