/*
 * Trigger volume that moves any player-tagged rigidbody entering it to the position of the object
 * tagged Respawn, found once in Awake.
 */
using UnityEngine;

public class Respawn : MonoBehaviour
{
	private Transform respawnPoint;
	
	protected void Awake()
	{
		this.respawnPoint = GameObject.FindWithTag("Respawn").transform;
	}
	
	protected void OnTriggerEnter(Collider other)
	{
		var otherRigidBody = other.attachedRigidbody;
		if (otherRigidBody && otherRigidBody.CompareTag("Player"))
		{
			otherRigidBody.MovePosition(this.respawnPoint.position);
		}
	}
}
