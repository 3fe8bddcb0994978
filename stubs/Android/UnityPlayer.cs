// Stand-in for the Android side that AndroidJavaClass reaches: Unity's player activity, with
// the package name and version name that Host sets, and UnitySendMessage back into the game.
using UnityEngine;

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static android.app.Activity currentActivity { get { return new android.app.Activity(); } }

		public static void UnitySendMessage(string gameObject, string method, string message)
		{
			var go = GameObject.Find(gameObject);
			if (go) go.SendMessage(method, message);
		}
	}
}

namespace android.app
{
	public class Activity
	{
		public content.pm.PackageManager getPackageManager() { return new content.pm.PackageManager(); }
		public string getPackageName() { return Host.PackageName; }
	}
}

namespace android.content.pm
{
	public class PackageManager
	{
		public PackageInfo getPackageInfo(string packageName, int flags)
		{
			if (packageName != Host.PackageName) throw new System.Exception("NameNotFoundException: " + packageName);
			return new PackageInfo { versionName = Host.VersionName };
		}
	}

	public class PackageInfo { public string versionName; }
}
