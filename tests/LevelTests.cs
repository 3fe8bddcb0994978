/*
 * Drives whole scenes through the Host harness and checks what the player sees and earns: first
 * the loader's progress bar and scene hand-offs, then complete flights from start to finish. The
 * flight tests use LevelTest's StartLevel, Place and HitAsteroid to set the difficulty, put
 * objects ahead of the ship and run the simulation until a condition holds or a time limit in
 * simulated seconds runs out. Each check reads game state such as Level, Ship, Progress and
 * Session next to HUD and end-menu widgets found by path, so each scoring rule is tested in the
 * model and on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The loader scene.
public class LoaderTests : GameTest
{
	[Fact]
	public void FirstStartWaitsForTheStartButtonThenLaterLoadsGoStraightOn()
	{
		// loadedOnce is reset through reflection so this run counts as a first start, the case
		// that waits for the Start button.
		SetStatic(typeof(Loader), "loadedOnce", false);
		Scenes.Register();
		Host.LoadScene("Loader");
		// Loading the scene is expected to store the shop-help preference and to log the analytics
		// session start and the FB.Init line before any frame runs.
		Assert.True(UserPrefs.HasKey("ShowShopHelp"));
		Assert.True(Host.Saw("Analytics.StartSession"));
		Assert.True(Host.Saw("FB.Init"));
		var progress = Find<UIProgressBar>("UI Root/Loader/Progress");
		Host.Step();
		Host.Step();
		// After two frames the bar is expected at 0.3, then at 0.9 once Start appears within one
		// second; the third argument of Assert.Equal is the number of decimal places compared.
		Assert.Equal(0.3f, progress.value, 3);
		Assert.True(Host.RunUntil(() => Find("UI Root/Loader/Start").activeSelf, 1));
		Assert.Equal(0.9f, progress.value, 3);
		// A further second with no tap must leave the loader in place, so a first start does not
		// move on by itself.
		Host.Run(1);
		Assert.Equal("Loader", Application.loadedLevelName);

		Host.Tap(Find("UI Root/Loader/Start"));
		Host.Step();
		Assert.Equal("Main", Application.loadedLevelName);

		// A later load passes through the loader scene for one step, plays the named movie, then
		// reaches the target scene within a second without waiting for Start.
		Loader.Load("Space", "Intro.mp4");
		Host.Step();
		Assert.Equal("Loader", Application.loadedLevelName);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Space", 1));
		Assert.True(Host.Saw("Movie: Intro.mp4"));
		// Assert.Single shows the second pass through the loader did not initialise again.
		Assert.Single(Host.Output, line => line == "FB.Init");

		// Reload goes back through the loader before returning to the same scene, and LoadDefault
		// ends on Main.
		Loader.Reload();
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Loader", 1));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Space", 1));
		Loader.LoadDefault();
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Main", 1));
	}
}

// Playing to the finish.
public class FlightTests : LevelTest
{
	[Fact]
	public void FlyingCountsDistanceAndPointsAndSpawnsByDistance()
	{
		// clearTheWay is false so the spawners stay in place, since this test counts what they
		// produce.
		StartLevel(DifficultyLevel.Easy, clearTheWay: false);
		var returned = new Dictionary<string, int>();
		// Objects handed back to the pool are tallied by kind, because Count only sees objects
		// still in the scene; the two together give everything spawned.
		Pooler.Destroyed += go => returned[Kind(go)] = returned.TryGetValue(Kind(go), out var n) ? n + 1 : 1;
		Assert.True(Host.RunUntil(() => Level.Distance > 1000, 30));

		// Boost is held for one second; boost score must grow by twice the distance flown in that
		// second, within 0.1, so 40 units flown gives 80 points.
		float d0 = Level.Distance, b0 = Level.BoostScore;
		Host.Press(Find("UI Root/HUD/Boost"), true);
		Host.Run(1);
		Host.Press(Find("UI Root/HUD/Boost"), false);
		Assert.Equal(2 * (Level.Distance - d0), Level.BoostScore - b0, 0.1);
		Assert.True(Host.RunUntil(() => Level.Distance > 2100, 30));

		// The total is the sum of its four parts within one point, and the HUD shows it rounded
		// down, so 2345.8 reads as 2345.
		Assert.Equal(Level.DistanceScore + Level.BoostScore + Level.CloseScore + Level.MultiplierPoints, Level.Score, 1.0);
		Assert.Equal(Mathf.FloorToInt(Level.Score).ToString(), Find<UILabel>("UI Root/HUD/Score").text);
		// Progress and the station's z both scale with distance over 5000: at 2500 the bar reads
		// 0.5 and the station sits halfway from z 2767.1 to 267.1, at 1517.1.
		Assert.Equal(Level.Distance / 5000, Find<UIProgressBar>("UI Root/HUD/Level Progress").value, 2);
		Assert.Equal(Level.TotalTime.Seconds.ToString("D2"), Find<UILabel>("UI Root/HUD/Seconds").text);
		var station = Vector3.Lerp(new Vector3(0, -20.5f, 2767.1f), new Vector3(0, -20.5f, 267.1f), Level.Distance / 5000);
		Assert.Equal(station.z, Find("Space Station").transform.position.z, 1.0);

		int Spawned(string kind) { return Count(kind) + (returned.TryGetValue(kind, out var n) ? n : 0); }
		// Expected rates: one asteroid per 100 units with up to two fewer allowed, five coins per
		// 100 units, one or two pickups and one super coin; at distance 2150 asteroids must number
		// 19 to 21 and coins 105.
		Assert.InRange(Spawned("Asteroid"), (int)(Level.Distance / 100) - 2, (int)(Level.Distance / 100));
		Assert.Equal(5 * (int)(Level.Distance / 100), Spawned("Coin"));
		Assert.InRange(Spawned("Pickup"), 1, 2);
		Assert.Equal(1, Spawned("Super Coin"));
	}

	/// <summary>
	/// Tests Asteroid first, then Pickup, then Coin; a coin worth more than 10 counts as a super
	/// coin, and an object with none of these components is Other.
	/// </summary>
	static string Kind(GameObject go)
	{
		var coin = go.GetComponent<Coin>();
		return go.GetComponent<Asteroid>() ? "Asteroid" : go.GetComponent<Pickup>() ? "Pickup" : coin ? (coin.value > 10 ? "Super Coin" : "Coin") : "Other";
	}

	static int Count(string kind)
	{
		// Only root objects are counted, so children of a spawned object do not add to its kind.
		return Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Count(t => t.parent == null && Kind(t.gameObject) == kind);
	}

	[Fact]
	public void WinningGivesTheMedalByTimeTheScoreChallengesAndAVictoryLap()
	{
		StartLevel(DifficultyLevel.Easy, clearTheWay: false);
		// The large invulnerability count keeps asteroids from ending the run, so only reaching
		// the finish can stop play.
		Ship.invulnerabilityCount = 1000;
		Host.Press(Find("UI Root/HUD/Boost"), true);
		Assert.True(Host.RunUntil(() => !Level.playing, 120, 1 / 30f));
		// Cash is read once play stops; the end menu later shows 1500 challenge coins, yet
		// Progress.cash must not change after this point.
		int cash = Progress.cash;

		var seconds = Level.TotalTime.TotalSeconds;
		// Under 45 seconds on easy earns gold; the popup shows first and the end menu appears only
		// within the next ten seconds.
		Assert.True(seconds < 45, "boosting all the way wins gold on easy: " + seconds);
		Assert.Equal("GOLD MEDAL! +50,000", Object.FindObjectOfType<EndPopup>().label.text);
		Assert.Null(Object.FindObjectOfType<LevelEndMenu>());
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LevelEndMenu>() != null, 10));
		var end = Object.FindObjectOfType<LevelEndMenu>();

		Assert.True(end.transform.Find("Gold").gameObject.activeSelf);
		Assert.Equal(50000.ToString("N0"), Find<UILabel>("UI Root/End Menu/Completion").text);
		Assert.Equal(end.finalScore, Progress.FindSpaceScore(DifficultyLevel.Easy).Score);
		Assert.Equal(end.finalScore.ToString("N0"), Find<UILabel>("UI Root/End Menu/Score").text);
		// The final score may exceed the sum of its listed parts by 0 to 5.
		Assert.InRange(end.finalScore - (end.distance + end.boost + end.closeCalls + end.multiplier + end.armor + end.completion), 0, 5);
		Assert.Equal(new[] { "no-hurt-e", "fast-e", "no-repulsor-e" }, Progress.achievedChallenges);
		Assert.Equal(1500.ToString("N0"), Find<UILabel>("UI Root/End Menu/Challenge Coins").text);
		// The two trophy alphas of each listing must add up to 1.
		Assert.All(end.GetComponentsInChildren<ChallengeListing>(), l => Assert.Equal(1f, l.completedTrophy.alpha + l.trophy.alpha));
		Assert.Equal(cash, Progress.cash);
		// After the win the ship is expected more than 100 units off centre on its victory lap.
		Assert.True(Math.Abs(Ship.transform.position.x) > 100);
		// The score is read back from the save file too, showing the win was written to disk.
		Assert.Equal(end.finalScore, LoadFile(SaveFile).FindSpaceScore(DifficultyLevel.Easy).Score);
	}

	/// <summary>
	/// A lower base speed gives a slower finish: 100 still meets the fast challenge's time and
	/// earns silver, while 60 misses it and earns bronze.
	/// </summary>
	[Theory]
	[InlineData(100, "Silver", "SILVER MEDAL! +25,000", 25000, "no-hurt-e fast-e no-repulsor-e")]
	[InlineData(60, "Bronze", "BRONZE MEDAL! +10,000", 10000, "no-hurt-e no-repulsor-e")]
	public void SlowerWinsGetSilverOrBronzeAndTheFastChallengeOnlyWithinItsTime(float speed, string medal, string text, int completion, string challenges)
	{
		StartLevel(DifficultyLevel.Easy);
		Ship.baseSpeed = speed;
		Assert.True(Host.RunUntil(() => !Level.playing, 120, 1 / 30f));
		Assert.Equal(text, Object.FindObjectOfType<EndPopup>().label.text);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LevelEndMenu>() != null, 10));
		Assert.True(Find("UI Root/End Menu/" + medal).activeSelf);
		Assert.False(Find("UI Root/End Menu/Gold").activeSelf);
		Assert.Equal(completion.ToString("N0"), Find<UILabel>("UI Root/End Menu/Completion").text);
		// The expected challenges are given space-separated and compared in order.
		Assert.Equal(challenges.Split(' '), Progress.achievedChallenges);
	}

	[Fact]
	public void APerfectMediumFlightEarnsEveryMediumChallenge()
	{
		// Medium with the spawners moved aside, so nothing hits the ship and no repulsor is used.
		StartLevel(DifficultyLevel.Medium);
		int cash = Progress.cash;
		Host.Press(Find("UI Root/HUD/Boost"), true);
		// Twenty super coins placed half a second apart while boosting.
		for (int i = 0; i < 20; i++)
		{
			Place("Super Coin");
			Host.Run(0.5f);
		}
		Assert.True(Host.RunUntil(() => !Level.playing, 120, 1 / 30f));
		Assert.Equal(new[] { "no-hurt-m", "fast-m", "no-repulsor-m", "coins-m", "perfect-m" }, Progress.achievedChallenges);
		// The expected sum is 20 coins at 250 plus 4 × 1000 plus 2500, which from 0 cash is
		// 11,500.
		Assert.Equal(cash + 20 * 250 + 4 * 1000 + 2500, Progress.cash);
	}

	[Fact]
	public void AHitAndTheRepulsorCostTheirHardChallengesAndThePerfectOne()
	{
		// Hard with one asteroid hit and one use of the ability; only fast-h remains, and cash
		// must be exactly 2000 afterwards.
		StartLevel(DifficultyLevel.Hard);
		HitAsteroid();
		Host.Tap(Hud("Ability").gameObject);
		Host.Press(Find("UI Root/HUD/Boost"), true);
		Assert.True(Host.RunUntil(() => !Level.playing, 120, 1 / 30f));
		Assert.Equal(new[] { "fast-h" }, Progress.achievedChallenges);
		Assert.Equal(2000, Progress.cash);
	}
}
