using UnityEngine;
using System.Collections;

public class Hyperdrive : SpecialAbility {

	private const int OBSTACLE_LAYER_MASK = 1 << 10;
	public float distance = 1000f;
	public float relativeSize = 2f;
	public float invulnerabilityDuration = 1f;
	public string fromPrefabName;
	public string toPrefabName;
	public ParticleSystem attractor;
	public ParticleSystem decay;
	public override float Charge { get; protected set; }
	AnimatorSpaceshipControls controls;
	AnimatorSpaceship spaceship;
	float range;
	BoxCollider boxCollider;
	float radius;

	Pooler pooler;

	protected override void Awake() {
		base.Awake();
		spaceship = GetComponent<AnimatorSpaceship>();
		controls = GetComponent<AnimatorSpaceshipControls>();
		range = controls.maxX;
		boxCollider = transform.GetComponentInChildren<BoxCollider>();
		radius = boxCollider.bounds.extents.magnitude * relativeSize;
		pooler = GameObject.FindWithTag("GameController").GetComponent<Pooler>();
	}

	public override void UseAbility() {
		Teleport();
	}

	public void Teleport() {
		if (Charge == 1f) {
			Charge = 0;
			StopAllCoroutines();
			pooler.Create(fromPrefabName, _transform.position, Quaternion.identity);
			AudioSource.PlayClipAtPoint(soundEffectFire, _transform.position, Settings.SoundVolume);

			// Determine optimum position to exit wormhole
			// Position with least objects on path to that position is the optimum
			Vector3 optimumPosition = _transform.position;
			int optimumObstacleCount = -1;
			float sideSign = -Mathf.Sign(controls.SideSpeed);
			float sideDistance = radius * sideSign;

			// Work out which side should be checked first: left if tilting right and vice versa
			// Draw check spheres radius 2x bounding radius of player
			
			// Move to sideDistance to initial side of the player
			float x = _transform.position.x + sideDistance;
			// Check until end of map on that side
			while (-range < x && x < range) {
				Vector3 position = new Vector3(x, _transform.position.y, _transform.position.z);
				RaycastHit[] hits = Physics.SphereCastAll(position, radius, _transform.forward, distance, OBSTACLE_LAYER_MASK);
				if (optimumObstacleCount == -1 || hits.Length <= optimumObstacleCount) {
					optimumObstacleCount = hits.Length;
					optimumPosition = position;
				}
				x += sideDistance;
			}

			// If we already found a free area on that side, teleport to it
			if (optimumObstacleCount == 0) {
				_transform.position = optimumPosition;
				pooler.Create(toPrefabName, _transform.position, Quaternion.identity);
				StartCoroutine(Protect());
				OnAbilityUsed();
			}
			else {
				// Check until end of map on other side
				x = _transform.position.x - sideDistance;
				while (-range < x && x < range) {
					Vector3 position = new Vector3(x, _transform.position.y, _transform.position.z);
					RaycastHit[] hits = Physics.SphereCastAll(position, radius, _transform.forward, distance, OBSTACLE_LAYER_MASK);
					if (optimumObstacleCount == -1 || hits.Length < optimumObstacleCount) {
						optimumObstacleCount = hits.Length;
						optimumPosition = position;
					}
					x -= sideDistance;
				}
				
				// Teleport to optimum position
				_transform.position = optimumPosition;
				pooler.Create(toPrefabName, _transform.position, Quaternion.identity);
				StartCoroutine(Protect());
				OnAbilityUsed();
			}
		}
	}

	IEnumerator Protect() {
		spaceship.invulnerabilityCount++;
		attractor.Play();
		decay.enableEmission = true;
		decay.Play();
		yield return new WaitForSeconds(invulnerabilityDuration);
		spaceship.invulnerabilityCount--;
		decay.enableEmission = false;
		yield return new WaitForSeconds(decay.startLifetime);
		decay.Stop();
	}
}
