/*
 * At Awake, picks an atlas for the screen. A width reaching UIRoot's maximumHeight loads the SHD
 * atlas from Resources, a width reaching manualHeight loads the HD atlas, and ReferenceAtlas then
 * forwards to it through its replacement. Awake also sets the target frame rate to 60 and unloads
 * unused assets. OnDisable can clear every atlas and font replacement.
 */
using UnityEngine;

public class ResolutionSwitchController : MonoBehaviour {

	const string HDAtlasName = "BravatecAtlasHD";
	const string SHDAtlasName = "BravatecAtlasSHD";
	
	public bool clearReferencesOnDisable = false;
	public bool disableInEditor = true;

	public UIAtlas ReferenceAtlas;
	public UIAtlas ReplacementAtlas;
	
	UIRoot mRoot;

	void Awake () {
		// By default the whole setup is skipped in the editor, leaving the atlases as they were
		// assigned there.
		if (disableInEditor && Application.isEditor) {
			return;
		}

		Application.targetFrameRate = 60;
		
		mRoot = FindObjectOfType (typeof(UIRoot)) as UIRoot;
		
		// Screen width, not height, is compared with the root's height values. The SHD test runs
		// first, so a width that reaches both values picks SHD.
		if (Screen.width >= mRoot.maximumHeight) {
			Debug.Log ("SHD device detected");
			ReplacementAtlas = Resources.Load("GUI/SHD/" + SHDAtlasName, typeof (UIAtlas)) as UIAtlas;
			Debug.Log ("Setting atlas texture to SHD");
		}
		else if (Screen.width >= mRoot.manualHeight) {
			Debug.Log ("HD device detected");
			ReplacementAtlas = Resources.Load("GUI/HD/" + HDAtlasName, typeof (UIAtlas)) as UIAtlas;
			
			if (Screen.height == 1136) {
				Debug.Log ("iPhone5 detected");
			}
			
			Debug.Log ("Setting atlas texture to HD");
		}
		else {
			Debug.Log ("SD device detected - NOT SUPPORTED");
		}
		
		Debug.Log ("Setting reference atlas and fonts to UIAtlas & UIFont reference replacements");
		
		// Below manualHeight nothing is loaded and ReplacementAtlas keeps its inspector value; if
		// that value is empty, ReferenceAtlas is left unchanged.
		if (ReplacementAtlas) {
			ReferenceAtlas.replacement = ReplacementAtlas.GetComponent<UIAtlas>();
		}
		
		Debug.Log ("Unloading unused assets");
		Resources.UnloadUnusedAssets();
	}
	
	void OnDisable () {
		if (clearReferencesOnDisable) {
			ClearReferences();
		}
	}
	
	/// <summary>
	/// Resets only atlases and fonts that have a replacement, clearing their material along with
	/// it.
	/// </summary>
	void ClearReferences () {
		Debug.Log ("Clearing atlas and font references");
		
		UIAtlas[] atlases = (UIAtlas[]) Resources.FindObjectsOfTypeAll(typeof(UIAtlas));
		
		foreach (UIAtlas _atlas in atlases) {
			if (_atlas.replacement != null) {
				Debug.Log (string.Format ("atlas: {0} reference: {1} set to null", _atlas.name, _atlas.replacement.name));
				_atlas.replacement = null;
				_atlas.spriteMaterial = null;
			}
		}
		
		UIFont[] fonts = (UIFont[]) Resources.FindObjectsOfTypeAll(typeof(UIFont));
		
		foreach (UIFont _font in fonts) {
			if (_font.replacement != null) {
				Debug.Log (string.Format ("font: {0} reference: {1} set to null", _font.name, _font.replacement.name));
				_font.replacement = null;
				_font.material = null;
			}
		}
	}
}
