/*
 * Shows a message on a panel, either until it is hidden or for a set time. The untimed
 * ShowNotification fades in at once, or queues the message while another is showing.
 * HideNotification fades out, and HideComplete then shows the next queued message or disables the
 * panel. The timed overload starts _ShowNotification, which waits delay, fades in, waits seconds
 * and fades out into the same HideComplete. Each fade lasts 0.5 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Bundles the timed call's arguments, since StartCoroutine by name passes a single object.
/// </summary>
public class NotificationParams {
	public NotificationParams (string message, float seconds, float delay) {
		this.message = message;
		this.seconds = seconds;
		this.delay = delay;
	}
	
	public string message {
		get;
		set;
	}
	
	public float seconds {
		get;
		set;
	}
	
	public float delay {
		get;
		set;
	}
}

[RequireComponent(typeof(UIPanelAddon))]
public class Notification : MonoBehaviour {

	private static Notification instance;
	
	private UILabel notificationLabel;
	private UIPanelAddon panel;

	List<string> stackMessages = new List<string>();
	
	private Notification () {}
	
	public static Notification Instance 
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType (typeof(Notification)) as Notification;
			}
			return instance;
		}
	}
	
	private bool isNotifyingWithTimer {
		get;
		set;
	}
	
	private bool isNotifying {
		get;
		set;
	}
	
	void Start () {
		notificationLabel = GetComponentInChildren<UILabel>();
		panel = GetComponent<UIPanelAddon>();
		
		if (notificationLabel == null) {
			Debug.LogError("Could not find a child UILabel");
		}
	}
	
	IEnumerator _ShowNotification (NotificationParams param) {
		// Timed messages are dropped, not queued, while anything is showing. The check repeats
		// after the delay, since another message may have appeared meanwhile.
		if (isNotifying) {
			yield break;
		}
		
		yield return new WaitForSeconds(param.delay);
		
		if (isNotifying) {
			yield break;
		}
		
		panel.enabled = true;
		
		iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0,
            "to", 1, 
            "time", 0.5f,
            "onupdate", 
            new System.Action<object>((object newVal) => {
				panel.alpha = (float)newVal;
			})));
		
		// The flags are set in the same frame the fade-in starts, so later calls see a message as
		// showing.
		notificationLabel.text = param.message;
		isNotifyingWithTimer = true;
		isNotifying = true;
			
		yield return new WaitForSeconds(param.seconds);
		
		iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1,
            "to", 0, 
            "time", 0.5f,
            "onupdate", 
            new System.Action<object>((object newVal) => {
				panel.alpha = (float)newVal;
			}),
            "oncompletetarget", gameObject, "oncomplete", "HideComplete"));
		
	}
	
	
	void HideComplete () {
		isNotifying = false;
		isNotifyingWithTimer = false;
		
		if (stackMessages.Count > 0) {
			
			// The head of the queue is shown and then removed. Because isNotifying was just
			// cleared, it displays instead of being queued again. For example, with queue [A, B],
			// A shows and the queue becomes [B].
			ShowNotification(stackMessages[0]);
			stackMessages.RemoveAt(0);
			
		} else {
			panel.enabled = false;
		}
	}
	
	public void ShowNotification (string message) {
		if (isNotifying) {
			stackMessages.Add(message);
			return;
		}
		
		panel.enabled = true;
		
		iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0,
            "to", 1, 
            "time", 0.5f,
            "onupdate", 
            new System.Action<object>((object newVal) => {
				panel.alpha = (float)newVal;
			})));
		
		notificationLabel.text = message;
		isNotifying = true;
	}
	
	public void HideNotification () {
		iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1,
            "to", 0, 
            "time", 0.5f,
            "onupdate", 
            new System.Action<object>((object newVal) => {
				panel.alpha = (float)newVal;
			}),
            "oncompletetarget", gameObject, "oncomplete", "HideComplete"));
	}
	
	public void ShowNotification (string message, float forSeconds, float delay) {
		// isNotifyingWithTimer is set only once a timed message appears, so a second timed call
		// during the first one's delay still starts its own coroutine.
		if (isNotifyingWithTimer) {
			return;
		}

		StartCoroutine("_ShowNotification", new NotificationParams(message, forSeconds, delay));
	}
}
