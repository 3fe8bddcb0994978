/*
 * Loads the Main scene and drives its dialogs by tapping paths under UI Root. Each tap goes
 * through GameTest's Tap, which also runs one second unless told otherwise. The tests then check
 * the effects on Settings, Progress, the save file and the lines the host records. The age gate is
 * passed with HoldPromptedShape, so any action behind it can be checked only after that hold.
 * ShowStartScreen clears StartScreen's private startShown flag and reinitializes Settings before
 * loading, so the start screen behaves as on a fresh launch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The dialogs loaded from Resources, reached from the "Main" scene.
public class DialogTests : GameTest
{
	static void ShowStartScreen()
	{
		// Without this reset, a start screen already marked as shown by an earlier test in the
		// same process would not appear as on a first run.
		SetStatic(typeof(StartScreen), "startShown", false);
		Settings.Initialize();
		LoadMain();
		Host.Step();
	}

	[Fact]
	public void SettingsAreSavedRestoredToDefaultsAndTheStoreIsBehindTheAgeGate()
	{
		Host.VersionName = "2.5";
		ShowStartScreen();
		Settings.ShowTutorial = true;
		Tap("Start/Settings");
		Assert.Equal("2.5", Find<UILabel>("UI Root/Settings/Version").text);
		Assert.True(Find<UIToggle>("UI Root/Settings/Tutorial").value);

		Find<UISlider>("UI Root/Settings/Sound").value = 0.4f;
		Find<UISlider>("UI Root/Settings/Music").value = 0.2f;
		// The sliders are written directly, but the Tutorial toggle is tapped, flipping
		// ShowTutorial from the true set above to false.
		Tap("Settings/Tutorial");
		Assert.Equal(0.4f, Settings.SoundVolume);
		Assert.Equal(0.2f, Settings.MusicVolume);
		Assert.False(Settings.ShowTutorial);

		// Defaults puts both volumes back to 1, yet ShowTutorial stays false as it was left.
		Tap("Settings/Defaults");
		Assert.Equal(1f, Settings.SoundVolume);
		Assert.Equal(1f, Find<UISlider>("UI Root/Settings/Music").value);
		Assert.False(Settings.ShowTutorial);

		Tap("Settings/Store");
		// The store URL is opened only after the prompted shape has been held on the age gate.
		HoldPromptedShape();
		Assert.True(Host.Saw("OpenURL: market://details?id="));
	}

	[Fact]
	public void ShopSellsUnderTheMaximumAndNotWithoutCash()
	{
		ShowStartScreen();
		Settings.ShowShopHelp = true;
		Progress.cash = 3000;
		Tap("Start/Shop");
		Assert.True(Find("UI Root/Shop/Splash").activeSelf);
		Assert.Equal("3000", Find<UILabel>("UI Root/Shop/Cash").text);
		// The shop opens on its ticked listing, ready to buy.
		Assert.Equal("Take 2 seconds off your time.", Find<UILabel>("UI Root/Shop/Description").text);
		Assert.Equal("500", Find<UILabel>("UI Root/Shop/Cost").text);
		Tap("Shop/Buy");
		// The first listing costs 500, so 3000 - 500 = 2500.
		Assert.Equal(2500, Progress.cash);

		Tap("Shop/List/Grid/armor");
		Assert.Equal("Start with an extra life.", Find<UILabel>("UI Root/Shop/Description").text);
		Assert.Equal("1000", Find<UILabel>("UI Root/Shop/Cost").text);
		Tap("Shop/Buy");
		Tap("Shop/Buy");
		// Two armor buys at 1000 each take 2500 down to 500. Delta shows the last change, and the
		// saved inventory lists items in buying order.
		Assert.Equal(500, Progress.cash);
		Assert.Equal("500", Find<UILabel>("UI Root/Shop/Cash").text);
		Assert.Equal("-1000", Find<UILabel>("UI Root/Shop/Delta").text);
		Assert.Equal("2", Find<UILabel>("UI Root/Shop/List/Grid/armor/Count").text);
		Assert.Equal(new[] { "time", "armor", "armor" }, LoadFile(SaveFile).inventory);

		Tap("Shop/Buy");
		// With 500 cash a 1000 buy is refused, and the cash stays unchanged.
		Assert.Equal(500, Progress.cash);
		Assert.True(Host.Saw("Log: Cant afford"));

		Progress.cash = 5000;
		Tap("Shop/Buy");
		Assert.Equal(4000, Progress.cash);
		Assert.False(Find<UIButton>("UI Root/Shop/Buy").isEnabled);
		// The third armor takes 5000 to 4000, after which Buy is disabled and the item's Stop
		// sprite shows.
		Assert.True(Find<UISprite>("UI Root/Shop/List/Grid/armor/Stop").enabled);

		Tap("Shop/Next");
		Assert.Equal("Start with an extra booster tank.", Find<UILabel>("UI Root/Shop/Description").text);
		Assert.True(Find<UIButton>("UI Root/Shop/Buy").isEnabled);
		Tap("Shop/Previous");
		Tap("Shop/Previous");
		// From armor, Next goes to the booster tank, and two Previous taps return to the 500-cost
		// listing the shop opened on.
		Assert.Equal("500", Find<UILabel>("UI Root/Shop/Cost").text);

		Tap("Shop/Close");
		Assert.False(Find("UI Root/Shop").activeSelf);
		Tap("Start/Shop");
		Assert.True(Find("UI Root/Shop").activeSelf);
		// Reopened in the same run, the shop comes up without its splash, even though ShowShopHelp
		// was set.
		Assert.False(Find("UI Root/Shop/Splash").activeSelf);
	}

	[Fact]
	public void AgeGateRunsItsActionOnlyAfterTheHeldShape()
	{
		LoadMain();
		int runs = 0;
		AgeGate.ShowDialog(() => runs++);
		Host.Run(1);
		var prompt = Find<UILabel>("UI Root/Age Gate/Prompt").text;
		// The other two shapes are those whose upper-case name is not in the prompt; one of them
		// is held later as a wrong answer.
		var others = Shapes.Where(s => !prompt.Contains(s.ToUpper())).ToArray();

		HoldPromptedShape(1);
		Host.Run(3);
		Host.Press(Find("UI Root/Age Gate/" + others[0]), true);
		Host.Run(3.5f);
		Host.Press(Find("UI Root/Age Gate/" + others[0]), false);
		// A one-second hold of the right shape and a 3.5-second hold of a wrong shape both leave
		// the action unrun.
		Assert.Equal(0, runs);
		HoldPromptedShape();
		Assert.Equal(1, runs);
		Host.Run(1);
		Assert.False(Find("UI Root/Age Gate").activeSelf);

		AgeGate.ShowDialog(() => runs++);
		Host.Run(1);
		Tap("Age Gate/Cancel");
		Assert.False(Find("UI Root/Age Gate").activeSelf);
		Assert.Equal(1, runs);

		// The label carries [url] markup, and GatedLinks makes tapping it open the link only after
		// the age gate is passed.
		var link = Scenes.Label(Find("UI Root"), "Links", "Read [url=https://news.example/about]about us[/url]");
		link.gameObject.AddComponent<GatedLinks>();
		Tap("Links");
		HoldPromptedShape();
		Assert.True(Host.Saw("OpenURL: https://news.example/about"));
	}

	[Fact]
	public void ConfirmationRunsItsActionOnContinueOnly()
	{
		LoadMain();
		Find<LandingMenu>("UI Root/Landing").Activate();
		Host.Step();
		Tap("Landing/Reload");
		Assert.Equal("Are you sure you want to?", Find<UILabel>("UI Root/Confirmation/Label").text);
		Tap("Confirmation/Cancel");
		Assert.False(Find("UI Root/Confirmation").activeSelf);
		Assert.Equal("Main", Application.loadedLevelName);

		Tap("Landing/Reload");
		// A wait of 0 followed by one Step is enough for the Loader level to be loaded.
		Tap("Confirmation/Continue", 0);
		Host.Step();
		Assert.Equal("Loader", Application.loadedLevelName);
	}
}
