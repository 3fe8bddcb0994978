/*
 * A collectible coin. When the player's rigidbody enters its trigger, it plays a random clip, adds
 * its value as cash through the LevelController, raises Collected and then removes itself. Removal
 * returns the object to the Pooler if the pooler holds it, and otherwise destroys it.
 */
using UnityEngine;

public class Coin : MonoBehaviour, IDestructible {

  public AudioClip[] collectChoices;
  public Material sharedMaterial;

  public event System.Action Collected;

  [Tooltip("Value of this coin")] public int value = 1;

  private Pooler pooler;

  public event System.Action Destructed;

  public void Destruct() {
    if (pooler && pooler.ContainsObject(gameObject)) {
      pooler.DestroyObject(gameObject);
    } else {
      Destroy(gameObject);
      // Destructed is raised only on this non-pooled path.
      if (Destructed != null) Destructed();
    }
  }

  protected void Awake() {
    pooler = GameObject.FindWithTag("GameController").GetComponent<Pooler>();

    GetComponent<Renderer>().sharedMaterial = sharedMaterial;
  }

  protected void OnTriggerEnter(Collider other) {
    var otherRigidbody = other.attachedRigidbody;
    if (otherRigidbody && otherRigidbody.CompareTag("Player")) {

      // Integer Random.Range excludes the max, so index runs from 0 to Length - 1.
      var index = Random.Range(0, collectChoices.Length);
      AudioSource.PlayClipAtPoint(collectChoices[index], transform.position, Settings.SoundVolume);
      
      GameObject.FindWithTag("GameController").GetComponent<LevelController>().CollectCash(value);
      
      if (Collected != null) Collected();
      Destruct();
    }
  }
}
