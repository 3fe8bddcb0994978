using UnityEngine;

public class StartBackgroundCamera : MonoBehaviour
{
	private WebCamTexture webCamTexture;
	
	public void Awake()
	{
		int width = 1280;
		int height = 720;
		
		AndroidJavaClass aclClass = null;
		AndroidJavaObject aclObject = null;
		AndroidJavaObject aclParameters = null;
		AndroidJavaObject aclSize = null;
		try
		{
			// Asks the Android camera for its preferred video preview size. Any failure, including
			// off Android, falls back to 640x480.
			aclClass = new AndroidJavaClass("android.hardware.Camera");
			aclObject = aclClass.CallStatic<AndroidJavaObject>("open", 0);
			aclParameters = aclObject.Call<AndroidJavaObject>("getParameters");
			aclSize = aclParameters.Call<AndroidJavaObject>("getPreferredPreviewSizeForVideo");
			
			width = aclSize.Get<int>("width");
			height = aclSize.Get<int>("height");
		}
		catch (System.Exception)
		{
			width = 640;
			height = 480;
		}
		finally
		{
			if (aclSize != null)
				aclSize.Dispose();
			if (aclParameters != null)
				aclParameters.Dispose();
			if (aclObject != null)
			{
				// Releases the camera opened above so the device is free for the WebCamTexture.
				aclObject.Call("release");
				aclObject.Dispose();
			}
			if (aclClass != null)
				aclClass.Dispose();
		}
		
		// Uses the first listed device, so at least one must exist.
		webCamTexture = new WebCamTexture(WebCamTexture.devices[0].name, width, height);
		webCamTexture.Play();
		renderer.material.mainTexture = webCamTexture;
	}
	
	public void OnDestroy()
	{
		webCamTexture.Stop();
	}
}
