/*
 * Shows the latest capture on screen. SetTexture puts Screenshot.Instance.screenshot on the child
 * UITexture cached in Start and makes the panel fully visible. It belongs after a capture has set
 * screenshot, such as in an OnScreenshot handler.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanelAddon))]
public class PreviewScreenshot : MonoBehaviour {
	
	private static PreviewScreenshot instance;
	
	private UITexture uiTexture {
		get; set;
	}
	
	private UIPanelAddon panel {
		get; set;
	}
	
	private PreviewScreenshot() {}

	public static PreviewScreenshot Instance 
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType (typeof(PreviewScreenshot)) as PreviewScreenshot;
			}
			return instance;
		}
	}
	
	void Start () {
		uiTexture = GetComponentInChildren<UITexture>();
		panel = GetComponent<UIPanelAddon>();
	}
	
	public void SetTexture () {
		uiTexture.mainTexture = Screenshot.Instance.screenshot;
		panel.enabled = true;
		panel.alpha = 1f;
	}
}
