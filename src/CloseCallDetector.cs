/*
 * When a collider with one of the listed tags leaves this trigger, plays the close-call clip at
 * this position using the sound volume setting and raises CloseCallAvoided.
 */
using UnityEngine;
using System.Linq;

public class CloseCallDetector : MonoBehaviour {

  [Tooltip("Tags to detect")]
  public string[] tags;

  public AudioClip closeCall;

  public event System.Action CloseCallAvoided;

  protected void OnTriggerExit(Collider other) {
    if (tags.Contains(other.tag)) {
      AudioSource.PlayClipAtPoint(closeCall, transform.position, Settings.SoundVolume);

      if (CloseCallAvoided != null) CloseCallAvoided();
    }
  }
}
