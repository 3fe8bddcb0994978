/*
 * Bridges Unity to an Android Java utilities class for saving and picking camera-roll images and
 * for sharing to Twitter or Facebook. A lazily created singleton component loads the Java classes
 * in Awake. Every call passes the current Android activity, fetched from Unity's player class.
 * Results come back through the static events of CYTATECSocialAndroidCallback. This component
 * subscribes to them while enabled, logs each result, and for post outcomes asks the Java side to
 * show a simple alert.
 */
using ExecuteEvents = CytatecEventSystem.ExecuteEvents;
using ICytatecEventHandler = CytatecEventSystem.ICytatecEventHandler;
using CYTATECAndroidEventData = CytatecEventSystem.CytatecAndroidEventData;
using UnityEngine;

public class CYTATECSocialAndroid : MonoBehaviour{
	/// <summary>
	/// Cached component returned by Instance; it stays null until Instance is first read.
	/// </summary>
	private static CYTATECSocialAndroid instance = null;
	
	AndroidJavaClass unityJC;
	AndroidJavaClass socialJC;
	
	private CYTATECSocialAndroid () {}
	
	public static CYTATECSocialAndroid Instance
	{
		get
		{
			if (instance == null)
			{
				// Reuses a component already in the scene before creating one; only a newly
				// created container is kept across scene loads.
				instance = (CYTATECSocialAndroid)FindObjectOfType(typeof(CYTATECSocialAndroid));
				if (!instance) {
					GameObject container = new GameObject("CYTATECSocialAndroid");
					DontDestroyOnLoad(container);
					// AddComponent runs Awake at once on this new active object, so the Java
					// classes are loaded before Instance returns.
					instance = container.AddComponent<CYTATECSocialAndroid>();
				}
			}
			return instance;
		}
	}
	
	void Awake()
	{
		unityJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		socialJC = new AndroidJavaClass("com.torvevia.social.SocialUtilities");
	}

	/// <summary>
	/// Read on every call rather than cached, so alerts and shares target whichever activity is
	/// current at that moment.
	/// </summary>
	private AndroidJavaObject GetCurrentActivity()
	{
		return unityJC.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	/// <summary>
	/// The callback events are static, so the handlers are removed again in OnDisable; otherwise a
	/// disabled or destroyed component would keep receiving them.
	/// </summary>
	void OnEnable(){
		CYTATECSocialAndroidCallback.OnSocialFacebookPostSuccess += PostSuccess;
		CYTATECSocialAndroidCallback.OnSocialFacebookOpening 	 += FacebookOpening;
		CYTATECSocialAndroidCallback.OnSocialFacebookOpened 	 += FacebookOpened;
		CYTATECSocialAndroidCallback.OnSocialFacebookClosed 	 += FacebookClosed;
		CYTATECSocialAndroidCallback.OnSocialFacebookPostFail	 += PostFail;
		CYTATECSocialAndroidCallback.OnSocialTwitterPostSuccess  += TwitterSuccess;
		CYTATECSocialAndroidCallback.OnSocialTwitterPostFail 	 += TwitterFail;
	}
	
	void OnDisable(){
		CYTATECSocialAndroidCallback.OnSocialFacebookPostSuccess -= PostSuccess;
		CYTATECSocialAndroidCallback.OnSocialFacebookOpening 	 -= FacebookOpening;
		CYTATECSocialAndroidCallback.OnSocialFacebookOpened 	 -= FacebookOpened;
		CYTATECSocialAndroidCallback.OnSocialFacebookClosed 	 -= FacebookClosed;
		CYTATECSocialAndroidCallback.OnSocialFacebookPostFail	 -= PostFail;
		CYTATECSocialAndroidCallback.OnSocialTwitterPostSuccess  -= TwitterSuccess;
		CYTATECSocialAndroidCallback.OnSocialTwitterPostFail 	 -= TwitterFail;
	}
	
	/// <summary>
	/// The string argument carries nothing used here; it exists only to match the Twitter success
	/// delegate.
	/// </summary>
	void TwitterSuccess(string empty){
		Debug.Log("Posted to twitter!");
		socialJC.CallStatic("showSimpleAlert", "Twitter Post", "Successful!", GetCurrentActivity());
	}
	
	void TwitterFail(string error){
		Debug.Log("Twitter login failed: " + error);
		
		socialJC.CallStatic("showSimpleAlert", "Twitter login failed", "Error: " + error, GetCurrentActivity());
	}
	
	void PostSuccess(){
		Debug.Log("Post Successful!");
		socialJC.CallStatic("showSimpleAlert", "Post Success", "Facebook Post Successful!", GetCurrentActivity());
	}
	
	void FacebookOpening(){
		Debug.Log("Facebook Opening!");
	}
	
	void FacebookOpened(){
		Debug.Log("Facebook Opened!");
	}
	
	void FacebookClosed(){
		Debug.Log("Facebook Closed!");
	}
	
	void PostFail(string error){
		Debug.Log("Post Fail: " + error);
		
		socialJC.CallStatic("showSimpleAlert", "Post Failed", error, GetCurrentActivity());
	}
	
	public void SaveImageToCameraRoll(string path, string name, string desc){
		socialJC.CallStatic("saveImageToCameraRoll", GetCurrentActivity(), path, name, desc);
	}
	
	public void ChooseImageFromCameraRoll (){
		socialJC.CallStatic("chooseImageFromCameraRoll", GetCurrentActivity());
	}
	
	public void ShareToTwitter(string message, string imgPath){
		socialJC.CallStatic("shareToTwitter", GetCurrentActivity(),
		                                                  message, 
														  imgPath);
	}
	
	public void ShareToFacebook(string message, string imagePath){
		Debug.Log ("Share to facebook...");
		socialJC.CallStatic("shareToFacebook", GetCurrentActivity(),
		                                                   message, 
														   imagePath);
	}
}
