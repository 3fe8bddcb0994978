/*
 * Plays levels started through LevelTest and checks pausing, the tutorial's cue sequence, the end
 * menu's buttons, and how difficulty changes asteroids. Lose sets the ship's health to 1 and hits
 * an asteroid. It then waits up to 5 seconds for a LevelEndMenu and one more second for the menu
 * to settle, so the end-menu buttons can be tapped right after it. Navigation away ends when the
 * Loader level is loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Pausing, the tutorial, the end menu and the difficulty rules.
public class EndTests : LevelTest
{
	void Lose()
	{
		Ship.Health = 1;
		HitAsteroid();
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LevelEndMenu>() != null, 5));
		Host.Run(1);
	}

	[Fact]
	public void PauseStopsTheClockAndTheMainMenuIsBehindAConfirmation()
	{
		StartLevel();
		Host.Run(1);
		// While playing, the screen never sleeps; pausing hands sleep back to the system setting
		// and resuming restores NeverSleep.
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Host.Tap(Hud("Pause").gameObject);
		float distance = Level.Distance;
		Host.Run(2);
		Assert.Equal(0, Time.timeScale);
		// With timeScale 0, two seconds of frames leave Level.Distance unchanged, and the Ability
		// button is disabled.
		Assert.Equal(distance, Level.Distance);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Assert.False(Hud("Ability").isEnabled);

		Tap("Pause Panel/Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Level.Distance > distance);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

		Host.Tap(Hud("Pause").gameObject);
		Tap("Pause Panel/Main Menu");
		Assert.Equal("Are you sure your want to go to the main menu?", Find<UILabel>("UI Root/Confirmation/Label").text);
		Host.Tap(Find("UI Root/Confirmation/Continue"));
		Host.Step();
		Assert.Equal("Loader", Application.loadedLevelName);
		// Leaving through the confirmation to the Loader puts timeScale back to 1, though the game
		// was paused when Main Menu was tapped.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TutorialWaitsForEachMoveThenStartsTheGameAndTurnsItselfOff()
	{
		StartLevel(tutorial: true);
		Assert.False(Level.playing);
		var tutorial = Find<Animator>("UI Root/Tutorial");

		Assert.True(Host.RunUntil(() => tutorial.GetBool("Tilt Left"), 10));
		Host.Tilt(new Vector3(-0.5f, 0, 0));
		Assert.True(Host.RunUntil(() => tutorial.GetBool("Tilt Right"), 5));
		Host.Tilt(new Vector3(0.5f, 0, 0));
		Assert.True(Host.RunUntil(() => tutorial.GetBool("Show Swiping"), 5));
		Host.Tilt(Vector3.zero);
		// Swipe angles are in degrees from screen centre (640, 360): 180 is left, 0 is right, 90
		// is up and 270 is down.
		foreach (var (cue, angle) in new[] { ("Swipe Left", 180f), ("Swipe Right", 0f), ("Swipe Up", 90f), ("Swipe Down", 270f) })
		{
			Assert.True(Host.RunUntil(() => tutorial.GetBool(cue), 10), cue);
			Host.Swipe(new Vector2(640, 360), angle);
		}
		Assert.True(Host.RunUntil(() => tutorial.GetBool("Repulse"), 10));
		// Play has still not begun at the Repulse cue; it starts only after Ability is tapped and
		// Boost is pressed, which also turns ShowTutorial off.
		Assert.False(Level.playing);
		Host.Tap(Hud("Ability").gameObject);
		Assert.True(Host.RunUntil(() => tutorial.GetBool("Boost"), 5));
		Host.Press(Find("UI Root/HUD/Boost"), true);
		Assert.True(Host.RunUntil(() => Level.playing, 10));
		Assert.False(Settings.ShowTutorial);
	}

	[Fact]
	public void EndMenuPlaysAgainGoesToTheMainMenuSharesAndBuysBehindTheAgeGate()
	{
		StartLevel();
		Lose();
		Host.Tap(Find("UI Root/End Menu/Share"));
		Assert.True(Host.Saw("FB.Login"));
		var score = Object.FindObjectOfType<LevelEndMenu>().finalScore;
		// The caption carries the final score formatted with N0, that is, with group separators.
		Assert.Contains(Host.Output, line => line.StartsWith("FB.Feed: link=https://store.example/games.html caption=I just scored " + score.ToString("N0") + " "));
		Host.Output.Clear();
		Host.Tap(Find("UI Root/End Menu/Share"));
		// The second Share posts a feed without a new login.
		Assert.False(Host.Saw("FB.Login"));
		Assert.True(Host.Saw("FB.Feed"));

		Tap("End Menu/Buy Now");
		HoldPromptedShape();
		Assert.True(Host.Saw("OpenURL: https://store.example"));

		Host.Tap(Find("UI Root/End Menu/Play Again"));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Loader", 1));
		StartLevel();
		Lose();
		Host.Tap(Find("UI Root/End Menu/Main Menu"));
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Loader", 1));
	}

	[Fact]
	public void HardMarksDangerousAsteroidsAndNoobAsteroidsDoNotDrift()
	{
		StartLevel(DifficultyLevel.Hard);
		var ahead = Place("Asteroid", 0, 300).GetComponent<Animator>();
		var aside = Place("Asteroid", 20, 300).GetComponent<Animator>();
		Host.Run(0.3f);
		Assert.True(ahead.GetBool("Dangerous"));
		// On Hard, an asteroid placed at offset (0, 300) is marked Dangerous, while one at (20,
		// 300) is not.
		Assert.False(aside.GetBool("Dangerous"));
		var sizes = Enumerable.Range(0, 30).Select(i => Level.asteroidSpawner.Spawn().localScale.x).Distinct().OrderBy(s => s);
		// Thirty spawns are expected to produce every Hard size, 4, 6 and 8, and no other.
		Assert.Equal(new[] { 4f, 6f, 8f }, sizes);
		Assert.Contains(Object.FindObjectsOfType(typeof(Asteroid)).Cast<Asteroid>(), a => a.GetComponent<Rigidbody>().velocity != Vector3.zero);

		StartLevel(DifficultyLevel.Noob);
		var still = Place("Asteroid", 0, 300);
		Host.Run(0.3f);
		// On Noob a placed asteroid keeps zero velocity, is never Dangerous, and spawns only at
		// sizes 2 and 3.
		Assert.Equal(Vector3.zero, still.GetComponent<Rigidbody>().velocity);
		Assert.False(still.GetComponent<Animator>().GetBool("Dangerous"));
		Assert.Equal(new[] { 2f, 3f }, Enumerable.Range(0, 30).Select(i => Level.asteroidSpawner.Spawn().localScale.x).Distinct().OrderBy(s => s));
	}
}
