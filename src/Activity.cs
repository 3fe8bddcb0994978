/*
 * Provides a scene-wide busy indicator. Instance finds the scene's Activity on first use and logs
 * an error if there is none. Start caches the panel and its child label, and Show and Hide switch
 * the panel and isActivity.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanelAddon))]
public class Activity : MonoBehaviour {
	
	private static Activity instance;
	
	private UIPanelAddon activityPanel {
		get; set;
	}
	
	private UILabel activityLabel {
		get; set;
	}
	
	private Activity() {}

	public static Activity Instance 
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType (typeof(Activity)) as Activity;
			}
			
			if (instance == null) {
				Debug.LogError("No Activity found in the scene. You need to drag in a UIPanelAddon - Activity Prefab");
			}
			
			return instance;
		}
	}
	
	public bool isActivity {
		get; set;
	}
	
	void Start () {
		activityPanel = GetComponent<UIPanelAddon>();
		activityLabel = GetComponentInChildren<UILabel>();
	}
	
	public void Show (string message) {
		activityLabel.text = message;
		
		// A Show while the indicator is already open still replaces the label text, but leaves the
		// panel as it is.
		if (!isActivity) {
			activityPanel.enabled = true;
			activityPanel.alpha = 1f;
			isActivity = true;
		}
		else {
			Debug.Log("The activity indicator is already open!");
		}
	}
	
	public void Hide () {
		activityPanel.alpha = 0f;
		activityLabel.text = "No Message Set";
		isActivity = false;
		activityPanel.enabled = false;
	}
}
