/*
 * Loads the Main scene and drives its menus by tapping buttons found by path: the start screen and
 * the Escape key, the news feed served by a local FeedServer, and the chooser pages that fill
 * Session.proposed before playing. Static flags are reset by reflection where a test needs a first
 * showing. The news tests point the game's host mapping at the test server through an environment
 * variable, which Dispose sets back afterwards. Each chooser test reads both the session values
 * and the labels and button states the pages show.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The start screen, the news feed and choosing a game, in the "Main" scene.
public class MenuTests : GameTest
{
	[Fact]
	public void StartScreenEnablesItsButtonsFirstThenShowsTheLandingMenu()
	{
		// startShown is reset so the Start screen appears; the second LoadMain then shows it comes
		// up only once, going straight to Landing with Play enabled.
		SetStatic(typeof(StartScreen), "startShown", false);
		LoadMain();
		Host.Step();
		Assert.True(Find<UIButton>("UI Root/Start/Start").isEnabled);
		Assert.False(Find("UI Root/Landing").activeSelf);

		Tap("Start/Start");
		Assert.True(Find("UI Root/Landing").activeSelf);
		Assert.False(Find("UI Root/Start").activeSelf);

		LoadMain();
		Host.Step();
		Assert.True(Find("UI Root/Landing").activeSelf);
		Assert.True(Find<UIButton>("UI Root/Landing/Play").isEnabled);

		// With the News flag set, the first Escape only clears it; the second Escape quits and
		// stops the analytics session.
		var animator = Find<Animator>("UI Root/Landing");
		animator.SetBool("News", true);
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.False(animator.GetBool("News"));
		Assert.False(Host.Saw("Quit"));
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.True(Host.Saw("Quit"));
		Assert.True(Host.Saw("Analytics.StopSession"));
	}
}

public class NewsTests : GameTest
{
	/// <summary>
	/// Items are given out of date order, so the test can check that the menu sorts them newest
	/// first.
	/// </summary>
	const string Feed = "[{\"guid\": \"1\", \"pubDate\": \"2026-11-01 10:00:00\", \"description\": \"Old news\"},"
		+ " {\"guid\": \"3\", \"pubDate\": \"2026-12-10 10:00:00\", \"description\": \"Newest\"},"
		+ " {\"guid\": \"2\", \"pubDate\": \"2026-12-01 10:00:00\", \"description\": \"New\"}]";

	static UILabel Counter { get { return Find<UILabel>("UI Root/Landing/Counter"); } }
	static UILabel Default { get { return Find<UILabel>("UI Root/Landing/News/Default"); } }

	/// <summary>
	/// GAME_HOSTS maps the feed's host name to the local server's address before the scene loads,
	/// so Activate downloads from the server.
	/// </summary>
	static void ShowLanding(FeedServer server)
	{
		Environment.SetEnvironmentVariable("GAME_HOSTS", "news.example=" + server.Address);
		LoadMain();
		Find<LandingMenu>("UI Root/Landing").Activate();
	}

	/// <summary>
	/// Sets GAME_HOSTS back to NoFeed so later tests don't reach this server.
	/// </summary>
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_HOSTS", NoFeed);
		base.Dispose();
	}

	[Fact]
	public void FeedIsListedNewestFirstAndReadItemsAreSaved()
	{
		using (var server = new FeedServer(Feed))
		{
			// The read mark falls between the oldest item and the other two, so the unread counter
			// must show 2.
			Progress.newsRead = new DateTime(2026, 11, 15);
			ShowLanding(server);
			// The server is disposed once the counter appears, as the feed has been downloaded by
			// then.
			Assert.True(WaitFor(() => Counter.gameObject.activeSelf));
		}
		var items = Find("UI Root/Landing/News").GetComponentsInChildren<UILabel>().Select(l => l.text);
		Assert.Equal(new[] { "Newest", "New", "Old news" }, items);
		Assert.Equal("2", Counter.text);

		Host.Step();
		// Opening the news hides the counter and saves a read mark later than the newest item.
		Host.Tap(Find("UI Root/Landing/News Button"));
		Assert.True(Find<Animator>("UI Root/Landing").GetBool("News"));
		Assert.False(Counter.gameObject.activeSelf);
		Assert.True(LoadFile(SaveFile).newsRead > new DateTime(2026, 12, 10));
	}

	[Fact]
	public void AFailedDownloadAndABodyThatIsNotJsonEachSayWhy()
	{
		// Status 500 makes the download fail; a 200 with an HTML body then fails parsing, and each
		// case shows its own message in the Default label with the counter hidden.
		using (var server = new FeedServer(Feed) { Status = 500 })
		{
			ShowLanding(server);
			Assert.True(WaitFor(() => Default.text == "There was an error downloading updates."));
			server.Status = 200;
			server.Body = "<html>Moved</html>";
			ShowLanding(server);
			Assert.True(WaitFor(() => Default.text == "There was an error reading updates."));
			Assert.True(Default.gameObject.activeSelf);
			Assert.False(Counter.gameObject.activeSelf);
		}
	}
}

public class ChooserTests : GameTest
{
	static bool Enabled(string path) { return Find<UIButton>("UI Root/" + path).isEnabled; }

	[Fact]
	public void PagingChoosesDifficultyMissionAndVehicleThenTheBriefingShowsTheirTimesAndChallenges()
	{
		// One medium challenge is marked done beforehand so the briefing can show it completed.
		Progress.achievedChallenges.Add("fast-m");
		LoadMain();
		Find<LandingMenu>("UI Root/Landing").Activate();
		Host.Step();
		Tap("Landing/Missions");
		// The difficulty chooser starts at Noob with Left disabled; three Right taps reach Hard,
		// where Right disables, and one Left goes back to Medium.
		Assert.Equal(DifficultyLevel.Noob, Session.proposed.difficulty);
		Assert.False(Enabled("Difficulty/Chooser/Left"));
		Assert.True(Enabled("Difficulty/Chooser/Right"));
		Tap("Difficulty/Chooser/Right");
		Tap("Difficulty/Chooser/Right");
		Tap("Difficulty/Chooser/Right");
		Assert.Equal(DifficultyLevel.Hard, Session.proposed.difficulty);
		Assert.False(Enabled("Difficulty/Chooser/Right"));
		Tap("Difficulty/Chooser/Left");
		Assert.Equal("Medium", Find<UILabel>("UI Root/Difficulty/Chooser/Name").text);
		Assert.True(Enabled("Difficulty/Chooser/Right"));

		Tap("Difficulty/Next");
		Assert.Equal("Space", Session.proposed.level);
		Assert.False(Find<Camera>("UI Root/Mission/AR Camera").enabled);
		// The second mission page is Your Room: it sets the level to AR Space, turns on the AR
		// camera with a playing webcam texture and disables the background panel.
		Tap("Mission/Chooser/Right");
		Assert.Equal("Your Room", Find<UILabel>("UI Root/Mission/Chooser/Name").text);
		Assert.Equal("AR Space", Session.proposed.level);
		Assert.True(Find<Camera>("UI Root/Mission/AR Camera").enabled);
		Assert.False(Find<UIPanel>("UI Root/Mission/Background").enabled);
		Assert.True(((WebCamTexture)Find<Renderer>("UI Root/Mission/AR Plane").material.mainTexture).isPlaying);

		Tap("Mission/Next");
		Assert.Equal("SPACE JET", Find<UILabel>("UI Root/Vehicle/Chooser/Name").text);
		// Two Right taps from the first vehicle reach Star_Hauler, which offers only Coming Soon;
		// one Left goes back to Space_Cruiser, which can continue.
		Tap("Vehicle/Chooser/Right");
		Tap("Vehicle/Chooser/Right");
		Assert.Equal("Star_Hauler", Session.proposed.vehicle);
		Assert.False(Enabled("Vehicle/Continue"));
		Assert.True(Enabled("Vehicle/Coming Soon"));
		Tap("Vehicle/Chooser/Left");
		Assert.Equal("Space_Cruiser", Session.proposed.vehicle);
		Assert.True(Enabled("Vehicle/Continue"));

		Tap("Vehicle/Continue");
		// The briefing lists the medium medal times and five challenges; with fast-m done only the
		// 1:05 listing shows its completed trophy, and each listing sits at half alpha.
		Assert.Equal("1:35", Find<UILabel>("UI Root/Briefing/Medals/Bronze").text);
		Assert.Equal("1:10", Find<UILabel>("UI Root/Briefing/Medals/Silver").text);
		Assert.Equal("1:00", Find<UILabel>("UI Root/Briefing/Medals/Gold").text);
		var listings = Find("UI Root/Briefing/Challenges/Grid").GetComponentsInChildren<ChallengeListing>();
		Assert.Equal(5, listings.Length);
		var done = listings.Where(l => l.completedTrophy.alpha == 1).Select(l => l.descriptionLabel.text);
		Assert.Equal(new[] { "Finish a medium flight in 1:05 or less." }, done);
		Assert.All(listings, l => Assert.Equal(0.5f, l.GetComponent<UIWidget>().alpha));
	}

	[Fact]
	public void PlayingLoadsTheChosenLevelThroughTheLoaderWithItsMovie()
	{
		LoadMain();
		Session.proposed.difficulty = DifficultyLevel.Easy;
		Session.proposed.level = "Space";
		Find<BriefingMenu>("UI Root/Briefing").Activate();
		Find<BriefingMenu>("UI Root/Briefing").EnableButtons();
		// Play copies the proposal into Session.instance and goes through the loader, which plays
		// Space.mp4.
		Host.Tap(Find("UI Root/Briefing/Play"));
		Host.Step();
		Assert.Equal("Loader", Application.loadedLevelName);
		Assert.Equal(DifficultyLevel.Easy, Session.instance.difficulty);
		Assert.True(Host.RunUntil(() => Host.Saw("Movie: Space.mp4"), 1));
	}

	[Fact]
	public void PlayNowPicksALevelThatIsNotAugmentedReality()
	{
		LoadMain();
		var play = Find<PlayMenu>("UI Root/Play");
		play.Activate();
		play.EnableButtons();
		// The level chosen must be Space rather than AR Space, loaded through the loader.
		Host.Tap(Find("UI Root/Play/Play Now"));
		Host.Step();
		Assert.Equal("Space", Session.instance.level);
		Assert.Equal("Loader", Application.loadedLevelName);
	}
}
