/*
 * Reads the Android app's version name through JNI by asking the current Unity activity's package
 * manager for its own package's info.
 */
using UnityEngine;

public static class MobileVersionUtility
{
	public static string Version
	{
		get
		{
			using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity"))
				{
					using (AndroidJavaObject pm = activity.Call<AndroidJavaObject> ("getPackageManager"))
					{
						using (AndroidJavaObject pkgname = activity.Call<AndroidJavaObject> ("getPackageName"))
						{
							// A flags value of 0 requests the basic package info, which already
							// carries versionName.
							using (AndroidJavaObject pi = pm.Call<AndroidJavaObject> ("getPackageInfo", pkgname, 0))
							{
								return pi.Get<string> ("versionName");
							}
						}
					}
				}
	        }
		}
	}
}
