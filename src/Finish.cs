using UnityEngine;

public class Finish : MonoBehaviour {

  protected void OnTriggerEnter(Collider other) {
    var otherRigitbody = other.attachedRigidbody;
    if (otherRigitbody && otherRigitbody.CompareTag("Player")) {
      GameObject.FindWithTag("GameController").GetComponent<LevelController>().Win();
    }
  }
}
