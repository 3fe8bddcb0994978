/*
 * Runs holdActions when a press lasts holdDuration seconds. Every release runs cancelActions and
 * also stops the pending timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[RequireComponent(typeof(UIEventTrigger))]
public class HoldButton : MonoBehaviour
{
	public List<EventDelegate> holdActions;
	public List<EventDelegate> cancelActions;
	public float holdDuration=3f;
	private int counter=0;
	
	protected void Awake()
	{
		var trigger=GetComponent<UIEventTrigger>();
		trigger.onPress.Add(new EventDelegate(()=>StartCoroutine(TimeHold())));
		trigger.onRelease.Add(new EventDelegate(()=>{
			this.StopAllCoroutines();
			foreach(EventDelegate cancel in cancelActions.ToArray())
			{
				cancel.Execute();
			}
		}));
	}
	
	private IEnumerator TimeHold()
	{
		// Each press takes a new counter value, and only the timer holding the latest value fires
		// the hold actions.
		int count=++counter;
		yield return new WaitForSeconds(holdDuration);
		if(count==counter)
		{
			this.StopAllCoroutines();
			foreach(EventDelegate completion in holdActions.ToArray())
			{
				completion.Execute();
			}
		}
	}
}
