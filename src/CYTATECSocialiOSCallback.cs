/*
 * Relays messages passed to the three callback methods onto matching static events, logging each
 * message first. The events are static, so subscribers need no reference to the instance. Instance
 * returns null, without a warning, when no such component is in the scene.
 */
using UnityEngine;

public class CYTATECSocialiOSCallback : MonoBehaviour {
	private static CYTATECSocialiOSCallback instance;

	public static event OnFacebookEvent OnFacebook;
	public static event OnTwitterEvent OnTwitter;
	public static event OnEmailEvent OnEmail;

	public delegate void OnFacebookEvent(string message);
	public delegate void OnTwitterEvent(string message);
	public delegate void OnEmailEvent(string message);

	private CYTATECSocialiOSCallback() {}

	public static CYTATECSocialiOSCallback Instance {
		get
		{
			if (instance == null) {
				instance = FindObjectOfType (typeof(CYTATECSocialiOSCallback)) as CYTATECSocialiOSCallback;
			}
			return instance;
		}
	}

	// Callbacks
	public void OnFacebookCallback(string message) {
		Debug.Log ("Got a native callback from Facebook: " + message);
		// With no subscriber the event is skipped and the message is only logged.
		if (OnFacebook != null) {
			OnFacebook (message);
		}
	}

	public void OnTwitterCallback(string message) {
		Debug.Log ("Got a native callback from Twitter: " + message);
		if (OnTwitter != null) {
			OnTwitter (message);
		}
	}

	public void OnEmailCallback(string message) {
		Debug.Log ("Got a native callback from Email: " + message);
		if (OnEmail != null) {
			OnEmail (message);
		}
	}
}
