/*
 * Supplies one long-lived share component. Instance reuses a copy already in the scene; otherwise
 * it creates a GameObject, adds the component and keeps it across level loads. Either way, callers
 * get a non-null instance.
 */
using UnityEngine;


public class CYTATECSocialiOS : MonoBehaviour 
{
	private static CYTATECSocialiOS instance;
	
	private CYTATECSocialiOS() {}
	
	public static CYTATECSocialiOS Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType (typeof(CYTATECSocialiOS)) as CYTATECSocialiOS;
				if (instance == null) {
					GameObject go = new GameObject("CYTATECSocialiOS");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<CYTATECSocialiOS>();
				}
			}
			
			return instance;
		}
	}
	
	public void ShareToFacebook (string message, string imagePath) {
	}
	
	public void ShareToTwitter (string message, string imagePath) {
	}
	
	public void ShareViaEmail (string message, string imagePath) {	
	}
	
	public void ShareViaTextMessage (string message, string imagePath) {	
	}

}
