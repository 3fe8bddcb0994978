/*
 * Builds small UI trees in code and drives the screenshot, notification and native sharing
 * components through simulated time. The screenshot test makes one capture per quality level,
 * checking that panels are hidden during capture, the flash and activity overlays show, the saved
 * JPEG has the scaled size and restoring brings the panels back. The notification test checks
 * queuing and timed display, and the sharing test checks the image-choice events and the lines
 * each share writes to Host output.
 */
using System.IO;
using System.Linq;
using StbImageSharp;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Screenshots, notifications and sharing on Android.
public class MediaTests : GameTest
{
	// A panel with a label; an overlay starts hidden.
	static UIPanelAddon Panel(GameObject parent, string name, bool overlay = false)
	{
		// An overlay starts at alpha 0, so the test can see it change once its component shows it.
		var panel = Scenes.Add<UIPanelAddon>(parent, name);
		if (overlay) panel.alpha = 0;
		Scenes.Label(panel.gameObject, "Label");
		return panel;
	}

	[Fact]
	public void ScreenshotHidesThePanelsFlashesCapturesAtItsQualityAndSavesAJpeg()
	{
		var root = Scenes.UIRootNode();
		UIPanelAddon hud = null, watermark = null;
		// Host.Build creates the hierarchy, and Screenshot.Instance is read only after the
		// following Step.
		Host.Build(() =>
		{
			hud = Panel(root, "HUD");
			watermark = Panel(root, "Watermark");
			Panel(root, "Flash", true).gameObject.AddComponent<CameraFlash>();
			Panel(root, "Activity", true).gameObject.AddComponent<Activity>();
			var preview = Panel(root, "Preview", true);
			Scenes.Add<UITexture>(preview.gameObject, "Image");
			preview.gameObject.AddComponent<PreviewScreenshot>();
			Scenes.Node("Screenshot", root).AddComponent<Screenshot>();
		});
		Host.Step();
		int shots = 0;
		Screenshot.OnScreenshot += () => shots++;
		var screenshot = Screenshot.Instance;
		// Each quality divides the screen size by its scale, High 1, Medium 2 and Low 4, so a
		// 1280-wide screen gives 1280, 640 and 320 pixel captures.
		foreach (var (quality, scale) in new[] { (Screenshot.Quality.High, 1), (Screenshot.Quality.Medium, 2), (Screenshot.Quality.Low, 4) })
		{
			screenshot.TakeScreenshotAdvanced(new ScreenshotParams(Screenshot.Type.JPG, quality, watermark));
			// The waits check the sequence: by 0.1 s the HUD is hidden and the flash visible, by
			// 0.4 s the activity overlay reports processing, and by 0.9 s the capture exists and
			// the activity overlay is off.
			Host.Run(0.1f);
			Assert.Equal(0, hud.alpha);
			Assert.True(Find<UIPanelAddon>("UI Root/Flash").alpha > 0);
			Host.Run(0.3f);
			Assert.Equal("Processing Screenshot", Find<UILabel>("UI Root/Activity/Label").text);
			Host.Run(0.5f);
			Assert.Equal(Screen.width / scale, screenshot.screenshot.width);
			// savedPanels must hold the HUD and the watermark in that order, among any other
			// panels it saved.
			Assert.Equal(new[] { hud, watermark }, screenshot.savedPanels.Where(p => p == hud || p == watermark));
			Assert.False(Find<UIPanelAddon>("UI Root/Activity").enabled);

			PreviewScreenshot.Instance.SetTexture();
			Assert.Same(screenshot.screenshot, Find<UITexture>("UI Root/Preview/Image").mainTexture);
			screenshot.SaveImageToDisk(true);
			Host.Run(1);
			var image = ImageResult.FromMemory(File.ReadAllBytes(screenshot.screenshotPath));
			Assert.Equal((Screen.width / scale, Screen.height / scale), (image.Width, image.Height));
			// Every byte of the decoded image is under 8, as the screen reads back black here.
			Assert.True(image.Data.All(b => b < 8), "the screen reads back black");

			// Restoring puts the HUD back at full alpha and the watermark panel back on, ready for
			// the next capture.
			screenshot.RestoreSavedPanels();
			Assert.Equal(1, hud.alpha);
			Assert.True(watermark.enabled);
		}
		// OnScreenshot fired once per capture.
		Assert.Equal(3, shots);
		// Saving with false is expected to leave both the activity and flash overlays off once
		// done.
		screenshot.SaveImageToDisk(false);
		Host.Run(1);
		Assert.False(Find<UIPanelAddon>("UI Root/Activity").enabled);
		Assert.False(Find<UIPanelAddon>("UI Root/Flash").enabled);
		var shot = screenshot.screenshot;
		// DiscardImage clears the reference and, after a frame, the texture itself; shot is
		// checked with == because Unity's overloaded equality makes a destroyed object compare
		// equal to null.
		screenshot.DiscardImage();
		Host.Step();
		Assert.Null(screenshot.screenshot);
		Assert.True(shot == null);
	}

	[Fact]
	public void NotificationsShowHideAndQueueWhileShowing()
	{
		UIPanelAddon panel = null;
		Host.Build(() => panel = Panel(Scenes.UIRootNode(), "Notification"));
		panel.gameObject.AddComponent<Notification>();
		Host.Step();
		var label = Find<UILabel>("UI Root/Notification/Label");
		var notification = Notification.Instance;

		// Three messages sent at once: the first shows and the others wait in order, each
		// appearing within 1.1 s of hiding the one before.
		notification.ShowNotification("First");
		notification.ShowNotification("Second");
		notification.ShowNotification("Third");
		Host.Run(0.6f);
		Assert.Equal("First", label.text);
		Assert.Equal(1, panel.alpha);
		foreach (var next in new[] { "Second", "Third" })
		{
			notification.HideNotification();
			Host.Run(1.1f);
			Assert.Equal(next, label.text);
			Assert.Equal(1, panel.alpha);
			Assert.True(panel.enabled);
		}
		// With the queue empty, hiding fades the panel to 0 and disables it.
		notification.HideNotification();
		Host.Run(0.6f);
		Assert.Equal(0, panel.alpha);
		Assert.False(panel.enabled);

		// With a last argument of 1, Timed has not appeared after 0.9 s; a message sent while it
		// shows does not replace it, and 2.7 s later the panel is off and a new message appears
		// within 0.2 s.
		notification.ShowNotification("Timed", 2, 1);
		Host.Run(0.9f);
		Assert.Equal("Third", label.text);
		Host.Run(0.7f);
		notification.ShowNotification("Ignored", 2, 0);
		Host.Step();
		Assert.Equal("Timed", label.text);
		Assert.True(panel.enabled);
		Host.Run(2.7f);
		Assert.False(panel.enabled);
		notification.ShowNotification("Again", 1, 0);
		Host.Run(0.2f);
		Assert.Equal("Again", label.text);
	}

	[Fact]
	public void SharingSavingAndChoosingImagesAnswerThroughTheNativeCallbacks()
	{
		Directory.Delete(com.torvevia.social.SocialUtilities.Gallery, true);
		Scenes.Node("CYTATECSocialAndroidCallback").AddComponent<CYTATECSocialAndroidCallback>();
		string chosen = null;
		bool canceled = false;
		CYTATECSocialAndroidCallback.OnChooseImageSuccess += path => chosen = path;
		CYTATECSocialAndroidCallback.OnChooseImageCanceled += _ => canceled = true;
		var social = CYTATECSocialAndroid.Instance;
		var image = Path.Combine(Application.persistentDataPath, "shot.jpg");
		File.WriteAllBytes(image, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });

		// With the gallery removed, choosing raises the canceled event; after saving with the
		// title Flight, choosing returns Flight.jpg inside the gallery.
		social.ChooseImageFromCameraRoll();
		Assert.True(canceled);
		social.SaveImageToCameraRoll(image, "Flight", "My flight");
		social.ChooseImageFromCameraRoll();
		Assert.Equal(Path.Combine(com.torvevia.social.SocialUtilities.Gallery, "Flight.jpg"), chosen);

		// Each share is checked through the lines it writes to Host output, ending with a success
		// alert.
		social.ShareToFacebook("Look", image);
		Assert.True(Host.Saw("Post to Facebook: Look | " + image));
		Assert.True(Host.Saw("Log: Facebook Opened!"));
		Assert.True(Host.Saw("Alert: Post Success | Facebook Post Successful!"));
		social.ShareToTwitter("Look", image);
		Assert.True(Host.Saw("Alert: Twitter Post | Successful!"));

		// A path with no file gives each service's own failure alert naming that path.
		social.ShareToFacebook("Look", "missing.jpg");
		Assert.True(Host.Saw("Alert: Post Failed | No image at missing.jpg"));
		social.ShareToTwitter("Look", "missing.jpg");
		Assert.True(Host.Saw("Alert: Twitter login failed | Error: No image at missing.jpg"));

		// Output is cleared first so earlier alerts don't count; once disabled, the component
		// writes no alert, yet the instance still exists.
		social.enabled = false;
		Host.Output.Clear();
		social.ShareToFacebook("Look", image);
		Assert.False(Host.Saw("Alert"));
		Assert.True(Object.FindObjectOfType<CYTATECSocialAndroid>() == social);
	}
}
