/*
 * Fades a scan frame in and out together with its reticles. Show marks it as showing, tweens panel
 * alpha from 0 to 1 over timeToFade and starts each child reticle's move-in. Hide starts each
 * reticle's move-out and fades alpha to 0 in half the time, clearing isShowing only when that fade
 * ends. Awake caches the panel and the reticles present at that point.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class ScanFrame : MonoBehaviour
{
	private ScanFrameReticle[] _reticles = new ScanFrameReticle[0];
	
	private static ScanFrame instance;
	
	public float timeToFade = 0.5f;
	
	private ScanFrame () {}

	public static ScanFrame Instance 
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType (typeof(ScanFrame)) as ScanFrame;
			}
			
			return instance;
		}
	}
	
	public bool isShowing {
		get; private set;
	}
	
	public UIPanel panel {
		get; private set;
	}
	
	void Awake ()
	{
		panel = GetComponent<UIPanel>();
		_reticles = GetComponentsInChildren<ScanFrameReticle>();
	}

	public void Show () {
		isShowing = true;
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0,
			"to", 1,
			"time", timeToFade,
			"easetype", iTween.EaseType.easeOutSine,
			"onupdate",
			new System.Action<object>((object newVal) => {
				panel.alpha = (float)newVal;
			})));
		
		foreach (ScanFrameReticle reticle in _reticles) {
			reticle.Animate ();
		}
	}
	
	public void Hide () {
		foreach (ScanFrameReticle reticle in _reticles) {
			reticle.DeAnimate ();
		}
		
		// With the default 0.5, this fade takes 0.25 s while the reticles keep moving for their
		// fixed 0.5 s.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1,
			"to", 0,
			"time", timeToFade/2f,
			"easetype", iTween.EaseType.easeInSine,
			"onupdate",
			new System.Action<object>((object newVal) => {
				panel.alpha = (float)newVal;
			}),
			"oncomplete",
			new System.Action<object>((object x) => {
				isShowing = false;	
			})));
	}
}
