/*
 * At Awake, doubles the font size of every UILabel then in the scene when the screen height
 * reaches the UIRoot's maximumHeight. Lower screens keep the authored sizes, and labels created
 * later are not touched.
 */
using UnityEngine;

public class ResolutionFontController : MonoBehaviour {

	UILabel[] sceneLabels = new UILabel[0];
	UIRoot root;

	void Awake () {
		sceneLabels = FindObjectsOfType (typeof(UILabel)) as UILabel[];
		root = FindObjectOfType (typeof(UIRoot)) as UIRoot;
		CalculateResolutionAndProcess();
	}
	
	void CalculateResolutionAndProcess () {
		if (Screen.height >= root.maximumHeight) {
			Debug.Log ("SHD device detected : Doubling our font sizes");
			for (int i = 0; i < sceneLabels.Length; i++) {
				sceneLabels[i].fontSize *= 2;
			}
		}
		else if (Screen.height >= root.manualHeight) {
		//	nothing currently required, these are already sized correctly.
		}
	}
}
