/*
 * Starts the space level through LevelTest and checks how the ship responds in flight: damage and
 * losing, tilt and swipe controls, boost fuel, the repulsor and hyperdrive abilities, pickups and
 * their recycling, close passes and inventory used at the start. Most tests keep the spawners
 * aside and place objects themselves, then run the Host until a condition holds, reading Ship,
 * Level, Progress and HUD widgets found by path.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// What happens to the ship in flight.
public class ShipTests : LevelTest
{
	/// <summary>
	/// Alpha of one life sprite in the HUD health row.
	/// </summary>
	static float Alpha(string life) { return Find<UISprite>("UI Root/HUD/Health/" + life).alpha; }

	[Fact]
	public void AsteroidHitsInjureThenProtectAndZeroHealthLoses()
	{
		// Noob starts at 5 health shown as 4 sprites; one hit takes health to 4, hides the fourth
		// sprite, keeps Life 2 visible, shakes the camera and vibrates.
		StartLevel(DifficultyLevel.Noob);
		Assert.Equal(5, Ship.Health);
		Assert.Equal(4, Find("UI Root/HUD/Health").transform.childCount);
		HitAsteroid();
		Assert.Equal(4, Ship.Health);
		Assert.Equal(0f, Find("UI Root/HUD/Health").transform.GetChild(3).GetComponent<UISprite>().alpha);
		Assert.Equal(1f, Alpha("Life 2"));
		Assert.True(Camera.main.GetComponent<CameraFollow>().shaking);
		Assert.True(Host.Saw("Vibrate"));

		// An injury right after a hit does nothing; after 1.6 s the protection and the shake have
		// ended and the next injury counts.
		Ship.Injure();
		Assert.Equal(4, Ship.Health);
		Host.Run(1.6f);
		Assert.False(Camera.main.GetComponent<CameraFollow>().shaking);
		Ship.Injure();
		Assert.Equal(3, Ship.Health);

		// Setting Health to 1 hides Life 1 at once; a later hit ends play, hides the HUD and shows
		// the end menu with no medal and no challenges.
		Ship.Health = 1;
		Assert.Equal(0f, Alpha("Life 1"));
		Host.Run(1.6f);
		HitAsteroid();
		Assert.False(Level.playing);
		Assert.False(Find("UI Root/HUD").activeSelf);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LevelEndMenu>() != null, 5));
		Assert.True(Find("UI Root/End Menu/No Medal").activeSelf);
		Assert.Equal(Mathf.FloorToInt(Level.Score).ToString("N0"), Find<UILabel>("UI Root/End Menu/Score").text);
		Assert.Empty(Progress.achievedChallenges);
	}

	[Fact]
	public void TiltMovesTheShipSidewaysWithinItsLaneAndSwipesManoeuvreOnlyWhileFlying()
	{
		StartLevel();
		// A 0.25 tilt moves the ship to x 20 after one second and to 30 after three; a -0.5 tilt
		// brings it back to 10 in half a second.
		Host.Tilt(new Vector3(0.25f, 0, 0));
		Host.Run(1);
		Assert.Equal(20, Ship.transform.position.x, 0);
		Host.Run(2);
		Assert.Equal(30, Ship.transform.position.x, 3);
		Host.Tilt(new Vector3(-0.5f, 0, 0));
		Host.Run(0.5f);
		Assert.Equal(10, Ship.transform.position.x, 0);

		// The ship's controller rolls or pitches it on a swipe while flying, then flies on.
		var animator = Ship.GetComponent<Animator>();
		// Swipe angles are measured from the centre: 0 gives a right roll, 90 a pitch up, 180 a
		// left roll, 270 a pitch down, and 355 counts as right; a 135 swipe starts no move.
		var center = new Vector2(640, 360);
		Func<string, bool> state = name => animator.GetCurrentAnimatorStateInfo(0).IsName(name);
		foreach (var (angle, move) in new[] { (180f, "BarrelRollL"), (0f, "BarrelRollR"), (90f, "PitchUp"), (270f, "PitchDown"), (355f, "BarrelRollR") })
		{
			Assert.True(state("Flying"));
			Host.Swipe(center, angle);
			Host.Step();
			Assert.True(state(move), move + " at " + angle);
			Host.Swipe(center, 90);
			Host.Run(1.1f);
			Assert.True(state("Flying"));
		}
		Host.Swipe(center, 135);
		Host.Step();
		Assert.True(state("Flying"));
	}

	[Fact]
	public void BoostUsesFuelThenAnExtraTankAndRefillsOnRelease()
	{
		// The booster item adds one extra tank. Fuel falls to 0.8 after two seconds of boost,
		// about 0.1 a second; the tank then refills it, boosting stops once fuel is spent again,
		// and releasing refills to 0.5 within a second.
		Progress.inventory.Add("booster");
		StartLevel();
		Host.Step();
		Assert.True(Find<UISprite>("UI Root/HUD/Booster Tanks/Tank 1").enabled);
		Assert.True(Find<UISprite>("UI Root/HUD/Booster Tanks/Frame").enabled);
		var boost = Find("UI Root/HUD/Boost");
		Host.Press(boost, true);
		Host.Run(2);
		Assert.True(Ship.Boosting);
		Assert.Equal(0.8f, Ship.BoostFuel, 1);
		Assert.Equal(Ship.BoostFuel, Find<UIProgressBar>("UI Root/HUD/Fuel").value, 2);
		Host.Run(8.1f);
		Assert.Equal(0, Ship.boostTankCount);
		Assert.True(Ship.BoostFuel > 0.9f);
		Assert.False(Find<UISprite>("UI Root/HUD/Booster Tanks/Frame").enabled);
		Host.Run(10);
		Assert.False(Ship.Boosting);
		Host.Press(boost, false);
		Host.Run(1);
		Assert.Equal(0.5f, Ship.BoostFuel, 1);
	}

	[Fact]
	public void RepulsorPushesAsteroidsInRangeAndRecharges()
	{
		Progress.inventory.Add("repulsor");
		StartLevel();
		Assert.False(Find<UISprite>("UI Root/HUD/Teleport Icon").enabled);
		// One asteroid 40 ahead and 10 aside, another 200 ahead and 10 the other way; the ability
		// pushes the near one above speed 250 and leaves the far one under 30. Q then empties the
		// charge and its indicator, and 5.1 s refills it.
		var near = Place("Asteroid", 10, 40).GetComponent<Rigidbody>();
		var far = Place("Asteroid", -10, 200).GetComponent<Rigidbody>();
		Host.Tap(Find("UI Root/HUD/Ability"));
		Assert.True(near.velocity.magnitude > 250);
		Assert.True(far.velocity.magnitude < 30);
		Assert.Equal(1, Ship.GetComponent<Repulsor>().Charge);
		Host.PressKey(KeyCode.Q);
		Host.Step();
		Host.Step();
		Assert.Equal(0, Ship.GetComponent<Repulsor>().Charge, 1);
		Assert.Equal(0, Find<UISprite>("UI Root/HUD/Repulse Indicator").fillAmount, 1);
		Host.Run(5.1f);
		Assert.Equal(1, Ship.GetComponent<Repulsor>().Charge);
	}

	[Fact]
	public void HyperdriveJumpsToTheLaneWithFewestObstaclesAndProtects()
	{
		// Space_Cruiser shows the teleport icon instead of the repulse one. Asteroids fill x -25
		// to 15 in steps of 5, leaving the right side open, and despite a slight left tilt the
		// jump lands past x 18.
		StartLevel(DifficultyLevel.Easy, "Space_Cruiser");
		Assert.False(Find<UISprite>("UI Root/HUD/Repulse Icon").enabled);
		Assert.True(Find<UISprite>("UI Root/HUD/Teleport Icon").enabled);
		foreach (var x in new[] { -25f, -20, -15, -10, -5, 0, 5, 10, 15 }) Place("Asteroid", x, 100);
		Host.Tilt(new Vector3(-0.01f, 0, 0));
		Host.Step();
		Host.Tap(Find("UI Root/HUD/Ability"));
		Assert.True(Ship.transform.position.x > 18, "x " + Ship.transform.position.x);
		Assert.Equal(1, Ship.invulnerabilityCount);
		// The jump leaves one invulnerability count, gone after 1.1 s, and two OneShotShuriken
		// objects.
		Assert.Equal(2, Object.FindObjectsOfType(typeof(OneShotShuriken)).Length);
		Host.Run(1.1f);
		Assert.Equal(0, Ship.invulnerabilityCount);
	}

	[Fact]
	public void PickupsPayOutAndTheSweeperRecyclesThem()
	{
		StartLevel(DifficultyLevel.Noob);
		Host.Run(0.5f);
		int cash = Progress.cash;
		// A coin adds 10 cash, shown on the HUD, and five Star objects that all go within 3 s.
		var coin = Place("Coin");
		Assert.True(Host.RunUntil(() => !coin.activeSelf, 2));
		Assert.Equal(cash + 10, Progress.cash);
		Assert.Equal((cash + 10).ToString(), Find<UILabel>("UI Root/HUD/Cash").text);
		Assert.Equal(5, Object.FindObjectsOfType(typeof(Star)).Length);
		Assert.True(Host.RunUntil(() => Object.FindObjectsOfType(typeof(Star)).Length == 0, 3));

		// The 2x pickup shows the x2 icon with a progress fill below 1, and the icon goes within
		// 11 s.
		Place("2x");
		Assert.True(Host.RunUntil(() => Find<UISprite>("UI Root/HUD/x2").enabled, 2));
		Assert.True(Find<UISprite>("UI Root/HUD/Multiplier Progress").fillAmount < 1);
		Assert.True(Host.RunUntil(() => !Find<UISprite>("UI Root/HUD/x2").enabled, 11));

		Place("Extra Life");
		Assert.True(Host.RunUntil(() => Ship.Health == 6, 2));
		// An extra life takes health to 6; two shields give two charges, each asteroid then costs
		// a charge instead of health, and the shield object hides at 0.
		foreach (var charges in new[] { 1, 2 })
		{
			Place("Shield");
			Assert.True(Host.RunUntil(() => Ship.Shield.Charges == charges, 2));
		}
		Assert.True(Ship.Shield.gameObject.activeSelf);
		foreach (var charges in new[] { 1, 0 })
		{
			var asteroid = Place("Asteroid");
			Assert.True(Host.RunUntil(() => !asteroid.activeSelf, 2));
			Host.Run(0.5f);
			Assert.Equal(6, Ship.Health);
			Assert.Equal(charges, Ship.Shield.Charges);
		}
		Assert.False(Ship.Shield.gameObject.activeSelf);

		// After 3 s of boost the fuel is under 0.8 and a recharge lifts it above 0.95. Time Warp
		// takes 2 s off the clock, so after one more second a total of 20 reads 19.
		Host.Press(Find("UI Root/HUD/Boost"), true);
		Host.Run(3);
		Place("Booster Recharge");
		Assert.True(Ship.BoostFuel < 0.8f);
		Assert.True(Host.RunUntil(() => Ship.BoostFuel > 0.95f, 2));
		Host.Tap(Find("UI Root/HUD/Ability"));
		Place("Repulsor Charge");
		Assert.True(Host.RunUntil(() => Ship.GetComponent<Repulsor>().Charge == 1, 2));
		var before = Level.TotalTime;
		Place("Time Warp");
		Host.Run(1);
		Assert.Equal(before.TotalSeconds + 1 - 2, Level.TotalTime.TotalSeconds, 0.1);

		// A coin 25 to the side is missed, pays nothing and leaves the scene, and the next Place
		// returns the same object from the pool.
		var missed = Place("Coin", 25);
		Assert.True(Host.RunUntil(() => !missed.activeSelf, 3));
		Assert.Equal(cash + 10, Progress.cash);
		Assert.Same(missed, Place("Coin", 25));
	}

	[Fact]
	public void WithoutARepulsorShieldsBecomeBoosterRecharges()
	{
		StartLevel(DifficultyLevel.Easy, "Space_Cruiser");
		// On Space_Cruiser the powerup spawner gives Shield the Booster Recharge prefab and
		// Repulsor Charge a chance of 0, so a placed Shield carries BoosterRecharge.
		var spawner = (RegionSpawner)Level.powerupSpawner;
		Assert.Same(spawner.datas.Single(d => d.name == "Booster Recharge").prefab, spawner.datas.Single(d => d.name == "Shield").prefab);
		Assert.Equal(0, spawner.datas.Single(d => d.name == "Repulsor Charge").chance);
		Assert.NotNull(Place("Shield").GetComponent<BoosterRecharge>());
	}

	[Fact]
	public void PassingCloseToAnAsteroidGivesBonusPointsWithAPopupThatGoesWhenItsClipEnds()
	{
		StartLevel(DifficultyLevel.Noob);
		// An asteroid 6 to the side passes close without a hit: 1000 points, a popup reading 1000,
		// health unchanged, and the popup removed within 1.5 s.
		Place("Asteroid", 6);
		Assert.True(Host.RunUntil(() => Level.CloseScore > 0, 3));
		Assert.Equal(1000, Level.CloseScore);
		var popups = Find("UI Root/HUD/Bonus Points").transform;
		Assert.Equal("1000", popups.GetComponentInChildren<UILabel>().text);
		Assert.Equal(5, Ship.Health);
		Assert.True(Host.RunUntil(() => popups.childCount == 0, 1.5f));
	}

	[Fact]
	public void InventoryIsUsedUpAtTheStartAndSaved()
	{
		// Every item is used at the start and the emptied inventory is saved: one boost tank, four
		// shield charges, one extra repulsor charge, 5x as the highest multiplier and a clock
		// starting below zero.
		foreach (var item in new[] { "time", "armor", "booster", "shield", "repulsor", "2x", "3x", "5x" }) Progress.inventory.Add(item);
		StartLevel(DifficultyLevel.Easy);
		Assert.Empty(Progress.inventory);
		Assert.Equal(5, Ship.Health);
		Assert.Equal(1, Ship.boostTankCount);
		Assert.Equal(4, Ship.Shield.Charges);
		Assert.Equal(1, Ship.GetComponent<Repulsor>().ExtraChargeCount);
		Assert.Equal(ScoreMultiplier.Five, Level.FindHighestMultiplier().multiplier);
		Assert.True(Level.TotalTime < TimeSpan.Zero);
		Assert.True(WaitFor(() => LoadFile(SaveFile).inventory.Count == 0));

		// On Space_Cruiser the shield is used but repulsor stays in the inventory.
		Progress.inventory.Add("shield");
		Progress.inventory.Add("repulsor");
		StartLevel(DifficultyLevel.Easy, "Space_Cruiser");
		Assert.Equal(new[] { "repulsor" }, Progress.inventory);
	}
}
