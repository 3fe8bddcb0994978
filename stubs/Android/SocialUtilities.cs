// Stand-in for the social plug-in's Java class. Alerts go to the device output; saving copies
// the image into a gallery folder; choosing answers with the newest image there, or cancels
// when it is empty; sharing records the post and answers through UnitySendMessage, failing
// when the image is missing.
using System.IO;
using System.Linq;
using com.unity3d.player;
using UnityEngine;

namespace com.torvevia.social
{
	public static class SocialUtilities
	{
		// The object in the game that receives the answers.
		public const string CallbackObject = "CYTATECSocialAndroidCallback";

		public static string Gallery
		{
			get { return Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Gallery")).FullName; }
		}

		public static void showSimpleAlert(string title, string message, android.app.Activity activity)
		{
			Host.Record("Alert: " + title + " | " + message);
		}

		public static void saveImageToCameraRoll(android.app.Activity activity, string path, string name, string description)
		{
			File.Copy(path, Path.Combine(Gallery, name + Path.GetExtension(path)), true);
		}

		public static void chooseImageFromCameraRoll(android.app.Activity activity)
		{
			var newest = new DirectoryInfo(Gallery).GetFiles().OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault();
			if (newest == null) UnityPlayer.UnitySendMessage(CallbackObject, "BravatecSocialImageChooseCanceled", "");
			else UnityPlayer.UnitySendMessage(CallbackObject, "BravatecSocialImageChooseSuccess", newest.FullName);
		}

		public static void shareToFacebook(android.app.Activity activity, string message, string imagePath)
		{
			UnityPlayer.UnitySendMessage(CallbackObject, "BravatecSocialFacebookOpening", "");
			UnityPlayer.UnitySendMessage(CallbackObject, "BravatecSocialFacebookOpened", "");
			if (Share("Facebook", message, imagePath)) UnityPlayer.UnitySendMessage(CallbackObject, "BravatecSocialFacebookSuccess", "");
			else UnityPlayer.UnitySendMessage(CallbackObject, "BravatecSocialFacebookFail", "No image at " + imagePath);
			UnityPlayer.UnitySendMessage(CallbackObject, "BravatecSocialFacebookClosed", "");
		}

		public static void shareToTwitter(android.app.Activity activity, string message, string imagePath)
		{
			if (Share("Twitter", message, imagePath)) UnityPlayer.UnitySendMessage(CallbackObject, "BravatecSocialTwitterSuccess", "");
			else UnityPlayer.UnitySendMessage(CallbackObject, "BravatecSocialTwitterFail", "No image at " + imagePath);
		}

		static bool Share(string network, string message, string imagePath)
		{
			if (!File.Exists(imagePath)) return false;
			Host.Record("Post to " + network + ": " + message + " | " + imagePath);
			return true;
		}
	}
}
