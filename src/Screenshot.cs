/*
 * Captures the screen into a texture and can save it as a JPG. TakeScreenshotAdvanced runs a
 * coroutine that hides visible restricted panels, names the file and flashes. It then reads the
 * pixels at the end of a frame, scales them down by quality, hides the watermark panel and raises
 * OnScreenshot. RestoreSavedPanels later shows every hidden panel again, SaveImageToDisk encodes
 * the stored texture and writes it, and DiscardImage destroys it. The Activity indicator is shown
 * during the slow steps.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;

/// <summary>
/// Carries the capture settings into the coroutine, since StartCoroutine by name passes one
/// argument. panel is the watermark panel, which stays visible during the capture.
/// </summary>
public class ScreenshotParams {
	public ScreenshotParams (Screenshot.Type type, Screenshot.Quality quality, UIPanelAddon panel) {
		this.type = type;
		this.quality = quality;
		this.panel = panel;
	}
	
	public Screenshot.Type type {
		get;
		set;
	}
	
	public Screenshot.Quality quality {
		get;
		set;
	}
	
	public UIPanelAddon panel {
		get;
		set;
	}
}

public class Screenshot : MonoBehaviour
{
	private static Screenshot instance;
	
	private Screenshot.Type imageType;
	
	private CameraFlash flash;
	private Texture2D rawScreen;
	
	private List<UIPanelAddon> _savedPanels = new List<UIPanelAddon>();
	/// <summary>
	/// Filled once in Awake, so panels created later are never hidden for a capture.
	/// </summary>
	private UIPanelAddon[] allPanels = new UIPanelAddon[0];
	private byte[] screenshotBytes = new byte[0];
	
	public enum Type {
		JPG,
	}
	
	public enum Quality {
		High,
		Medium,
		Low,
	}
	
	private static readonly System.Random SingleRandom = new System.Random();

	public delegate void OnScreenshotEvent();
	public static event OnScreenshotEvent OnScreenshot;
	
	private Screenshot() {}
	
	public static Screenshot Instance 
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType (typeof(Screenshot)) as Screenshot;
			}
			return instance;
		}
	}
	
	public Texture2D screenshot {
		get; private set;
	}
	
	public string screenshotName {
		get { return _screenshotName; }
	}
	
	public string screenshotPath {
		get; private set;
	}
	
	public UIPanelAddon[] savedPanels {
		get { return _savedPanels.ToArray(); }
	}
	
	private string _screenshotName {
		get; set;
	}
	
	void Awake () {
		flash = FindObjectOfType (typeof(CameraFlash)) as CameraFlash;
		allPanels = FindObjectsOfType (typeof (UIPanelAddon)) as UIPanelAddon[];
	}
	
	void Start () {
		
	}
	
	IEnumerator _TakeScreenshotAdvanced (ScreenshotParams param) {
		HideAllUIPanels(param.panel);
		GenerateStringNotThreadSafe(3);

		// _screenshotName already begins with a slash. With name /screenshot_QZK, the path is
		// persistentDataPath followed by //screenshot_QZK.jpg.
		screenshotPath = Application.persistentDataPath + "/" + _screenshotName + ".jpg";
		flash.Flash();
		
		// Waits for the flash's fade-in plus 0.1 s, which is 0.2 s with the default flashSpeed.
		yield return new WaitForSeconds(CameraFlash.flashSpeed+0.1f);
		
		rawScreen = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);
		// ReadPixels copies from the frame buffer, so it waits until rendering of the frame has
		// finished.
		yield return new WaitForEndOfFrame();
		
		switch (param.quality) {
			case Quality.High :
				// High keeps full resolution, skips mipmap recalculation during the read, and
				// uploads the result with Apply.
				rawScreen.ReadPixels (new Rect(0,0,Screen.width, Screen.height),0,0,false);
				Activity.Instance.Show("Processing Screenshot");
				yield return new WaitForSeconds(0.5f);
				rawScreen.Apply();
			break;
			
			case Quality.Medium :
			rawScreen.ReadPixels (new Rect(0,0,Screen.width, Screen.height),0,0);
				Activity.Instance.Show("Processing Screenshot");
				yield return new WaitForSeconds(0.5f);
				// Medium copies mip level 1, half the size on each side; for example, a 1024×768
				// capture becomes 512×384.
				Texture2D medQualityScreen = new Texture2D (rawScreen.width/2, rawScreen.height/2);
				medQualityScreen.SetPixels(rawScreen.GetPixels(1));
				medQualityScreen.Apply();
				rawScreen = medQualityScreen;
				medQualityScreen = null;
			break;
			
			case Quality.Low :
				rawScreen.ReadPixels (new Rect(0,0,Screen.width, Screen.height),0,0);
				Activity.Instance.Show("Processing Screenshot");
				yield return new WaitForSeconds(0.5f);
				
				// Low copies mip level 2, a quarter per side; for example, 1024×768 becomes
				// 256×192.
				Texture2D lowQualityScreen = new Texture2D (rawScreen.width/4, rawScreen.height/4);
				lowQualityScreen.SetPixels(rawScreen.GetPixels(2));
				lowQualityScreen.Apply();
				rawScreen = lowQualityScreen;
				lowQualityScreen = null;
			break;
		}

		imageType = param.type;
		
		screenshot = rawScreen;
		
		// We don't want to show the watermark and take a screenshot @ the same time
		if (param.panel) {
			// The watermark is hidden only after the capture and joins the saved list, so
			// RestoreSavedPanels brings it back too.
			_savedPanels.Add(param.panel);
			param.panel.alpha = 0f;
			param.panel.enabled = false;
		}
	
		Activity.Instance.Hide();
		
		if (OnScreenshot != null) {
			OnScreenshot();
		}
		else {
			Debug.LogWarning("You are not listening for this event!");
		}
	}
	
	void HideAllUIPanels (UIPanelAddon watermarkPanel) {
		_savedPanels.Clear();
		
		foreach (UIPanelAddon panel in allPanels) {
			// Only panels that are visible (alpha above zero) and have applyRestrictions set are
			// hidden, and never the watermark panel.
			if (panel.alpha > 0 && panel.applyRestrictions && panel != watermarkPanel) {
				_savedPanels.Add (panel);
				panel.alpha = 0;
				panel.enabled = false;
			}		
		}
	}
	
	/// <summary>
	/// Encodes the current screenshot as PNG into screenshotBytes, the buffer that
	/// GetScreenshotBytes returns.
	/// </summary>
	IEnumerator EncodePNG () {
		Debug.Log ("Encode PNG");
		Activity.Instance.Show("Encoding Screenshot...");
		yield return new WaitForSeconds(0.5f);
		
		screenshotBytes = screenshot.EncodeToPNG();
		
		Activity.Instance.Hide();
	}
	
	IEnumerator _SaveImageToDisk (bool saveImageToDisk) {
		if (imageType == Type.JPG) {
			Activity.Instance.Show("Encoding Screenshot...");
			yield return new WaitForSeconds(0.25f);
			
			JPGEncoder encoder = new JPGEncoder(screenshot, 1f);
			encoder.doEncoding();
			byte[] bytes = encoder.GetBytes();
			// Yields one frame at a time until the encoder reports isDone.
			while(!encoder.isDone) {
	            yield return null;
	        }
			
			if (saveImageToDisk) {
				Debug.Log ("Writing to disk...");
				Activity.Instance.Show("Saving Screenshot...");
				yield return new WaitForSeconds(0.5f);
				// screenshot refers to the same texture as rawScreen after a capture, so this
				// Destroy removes it as well.
				File.WriteAllBytes(screenshotPath, bytes);
				Destroy (rawScreen);
			}
			Activity.Instance.Hide();
		}
		
		Resources.UnloadUnusedAssets();
	}
	
	char GenerateChar(System.Random rng)
	{
	    // Returns an uppercase letter from A to Z, since the upper bound 91 of Next is exclusive.
	    return (char)rng.Next(65, 91);
	}
	
	string GenerateString(System.Random rng, int length)
	{
	    char[] buffer = new char[length];
	    for (int i=0; i < length; i++)
	    {
	        buffer[i] = GenerateChar(rng);
	    }
	    return new String(buffer);
	}
	
	/// <summary>
	/// Draws from one shared static Random; System.Random isn't thread-safe. It stores /screenshot_
	/// plus length letters as the name, for example /screenshot_KQB for length 3.
	/// </summary>
	string GenerateStringNotThreadSafe(int length)
	{
	    string newString = GenerateString(SingleRandom, length);
	    _screenshotName = "/screenshot_"+newString;
	    return newString;
	}
	
	public void TakeScreenshot (Screenshot.Type mType) {

	}
	
	public void ResetSavedPanels () {
		_savedPanels.Clear();
	}
	
	public void TakeScreenshotAdvanced (ScreenshotParams param) {
		StartCoroutine("_TakeScreenshotAdvanced", param);
	}
	
	/// <summary>
	/// Sets each saved panel to full alpha, whatever alpha it had before it was hidden, then
	/// empties the list.
	/// </summary>
	public void RestoreSavedPanels () {
		foreach (UIPanelAddon panel in savedPanels) {
			panel.enabled = true;
			panel.alpha = 1f;
		}

		_savedPanels.Clear();
	}
	
	public void SaveImageToDisk (bool saveImage) {
		StartCoroutine("_SaveImageToDisk", saveImage);
	}
	
	public void DiscardImage () {
		Debug.Log ("Discarded image");
		Destroy (screenshot);
		Destroy(rawScreen);
		screenshot = null;
		
		Resources.UnloadUnusedAssets();
	}
	
	public byte[] GetScreenshotBytes () {
		return screenshotBytes;
	}
	
	public UIPanelAddon[] GetSavedPanels () {
		return _savedPanels.ToArray();
	}
}
