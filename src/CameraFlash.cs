/*
 * Flashes a panel. Flash enables it, tweens its alpha from 0 to 1 over flashSpeed seconds, then
 * back to 0 in 0.01 s, and disables it at the end. With the default 0.1 the whole flash lasts
 * about 0.11 s. flashSpeed is static so other code can time against it; Screenshot waits
 * flashSpeed plus 0.1 s. Start caches the panel, so Flash needs Start to have run.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanelAddon))]
public class CameraFlash : MonoBehaviour {
	
	private static CameraFlash instance;
	public static float flashSpeed = 0.1f;

	private UIPanelAddon panel;

	private CameraFlash() {}
	
	public static CameraFlash Instance 
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType (typeof(CameraFlash)) as CameraFlash;
			}
			return instance;
		}
	}
	
	void Start () {
		panel = GetComponent<UIPanelAddon>();
	}
	
	public void Flash () {
		panel.enabled = true;
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0,
			"to", 1, 
			"time", flashSpeed,
			"easetype", iTween.EaseType.linear,
			"onupdate", 
			new System.Action<object>((object newVal) => {
				panel.alpha = (float)newVal;
			}),
			"oncomplete",
			new System.Action<object>((object x) => {
				iTween.ValueTo(gameObject, iTween.Hash(
			            "from", 1,
			            "to", 0, 
			            "time", 0.01f,
						"easetype", iTween.EaseType.linear,
			            "onupdate", 
			            new System.Action<object>((object newVal) => {
							panel.alpha = (float)newVal;
						}),
			            "oncomplete",
			            new System.Action<object>((object newXVal) => {
							panel.enabled = false;
			            })));
			})));
	}
}
