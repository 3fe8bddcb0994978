/*
 * Calls Win on the GameController's LevelController when a rigidbody tagged Player enters this
 * trigger.
 */
using UnityEngine;

public class Finish : MonoBehaviour {

  protected void OnTriggerEnter(Collider other) {
    var otherRigidbody = other.attachedRigidbody;
    if (otherRigidbody && otherRigidbody.CompareTag("Player")) {
      GameObject.FindWithTag("GameController").GetComponent<LevelController>().Win();
    }
  }
}
