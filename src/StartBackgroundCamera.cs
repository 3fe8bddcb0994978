/*
 * Shows the device camera as this object's texture. Awake asks the Android camera API for its
 * preferred video preview size, releases that camera, then plays the first WebCamTexture device at
 * the size found; OnDestroy stops it.
 */
using UnityEngine;

public class StartBackgroundCamera : MonoBehaviour
{
	private WebCamTexture webCamTexture;
	
	public void Awake()
	{
		int width = 1280;
		int height = 720;
		
		AndroidJavaClass cameraClass = null;
		AndroidJavaObject cameraObject = null;
		AndroidJavaObject parameters = null;
		AndroidJavaObject preferredSize = null;
		try
		{
			cameraClass = new AndroidJavaClass("android.hardware.Camera");
			cameraObject = cameraClass.CallStatic<AndroidJavaObject>("open", 0);
			parameters = cameraObject.Call<AndroidJavaObject>("getParameters");
			preferredSize = parameters.Call<AndroidJavaObject>("getPreferredPreviewSizeForVideo");
			
			width = preferredSize.Get<int>("width");
			height = preferredSize.Get<int>("height");
		}
		catch (System.Exception)
		{
			width = 640;
			height = 480;
		}
		finally
		{
			if (preferredSize != null)
				preferredSize.Dispose();
			if (parameters != null)
				parameters.Dispose();
			if (cameraObject != null)
			{
				// The camera opened only for the size query is released so it is no longer held
				// when WebCamTexture opens the device.
				cameraObject.Call("release");
				cameraObject.Dispose();
			}
			if (cameraClass != null)
				cameraClass.Dispose();
		}
		
		webCamTexture = new WebCamTexture(WebCamTexture.devices[0].name, width, height);
		webCamTexture.Play();
		renderer.material.mainTexture = webCamTexture;
	}
	
	public void OnDestroy()
	{
		webCamTexture.Stop();
	}
}
