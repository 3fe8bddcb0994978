/*
 * Runs a space flight level in which the ship stays in place while FixedUpdate slides every
 * registered object toward it at the ship's speed. The Gameplay coroutine adds up distance, spawns
 * asteroids, coin groups, powerups and super coins as distance passes set thresholds, and adds
 * distance and boost points. Awake picks the vehicle prefab and difficulty from the session.
 * StartInit wires up the menu, health and close-call events, and StartGame uses up inventory items
 * before it launches Gameplay. When distance reaches the difficulty length, Win computes medal and
 * armor bonuses, saves the score, awards challenges and saves progress, then VictoryLap circles
 * the ship around the space station; Lose runs when the ship dies.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class ContinuousSpaceLevel : LevelController {

	/// <summary>
	/// Used only as the cash threshold for the medium and hard coins challenges in CheckChallenges.
	/// </summary>
	public const int LIFE_POINTS = 5000;
	/// <summary>
	/// Points per unit of distance; Gameplay multiplies each frame's distance by this.
	/// </summary>
	public const int METER_POINTS = 1;

	[Tooltip("The player, if not set uses 'Player' tag")]
	public AnimatorSpaceship spaceship;
	public Spawner asteroidSpawner;
	public CoinSpawner coinSpawner;
	/// <summary>
	/// Coin thresholds advance by this fixed step, so batches fall on a regular grid such as 100,
	/// 200, 300.
	/// </summary>
	public float coinGroupEvery = 100;
	[Tooltip("Distance between powerups")]
	public float powerupEvery = 1000;
	/// <summary>
	/// Each powerup gap is powerupEvery plus a uniform offset in [-variance, variance]; with the
	/// defaults 1000 and 250, gaps fall between 750 and 1250.
	/// </summary>
	public float powerupVariance = 250;
	[Tooltip("Distance player needs to travel to beat the level")]
	public Spawner powerupSpawner;
	/// <summary>
	/// Each super coin gap is drawn uniformly between the min and max distances.
	/// </summary>
	public float minSuperCoinDistance = 1500f;
	public float maxSuperCoinDistance = 2000f;
	public Spawner superCoinSpawner;
	public Transform spaceStation;
	/// <summary>
	/// The station sits here at full progress; Awake places its start half the level length further
	/// along z.
	/// </summary>
	public Vector3 spaceStationTarget = new Vector3(0f, -20.5f, 267.1f);
	public GameObject endPopup;
	/// <summary>
	/// Each close call adds this amount to the score and to CloseScore.
	/// </summary>
	public int closeCallBonus = 1000;

	public float Distance { get; private set; }
	public float DistanceScore { get; private set; }
	public float BoostScore { get; private set; }
	public float CloseScore { get; private set; }
	public float CompletionPoints { get; private set; }
	/// <summary>
	/// FixedUpdate moves these objects each step, and they are removed when the Pooler reports them
	/// destroyed; the HashSet ignores a transform that is added twice.
	/// </summary>
	private HashSet<Transform> spaceObjects = new HashSet<Transform>();

	/// <summary>
	/// Registers a transform so that FixedUpdate scrolls it toward the ship.
	/// </summary>
	public void AddObject(Transform t) {
		spaceObjects.Add(t);
	}

	private SpaceMenuController spaceMenu;
	private SpecialAbility ability;
	
	/// <summary>
	/// Awake looks these up by the session's vehicle id; exactly one entry must match, or Single
	/// throws.
	/// </summary>
	public PrefabFromID[] vehicles;
	[Serializable]
	public class PrefabFromID {
		public string id;
		public GameObject prefab;
	}

	/// <summary>
	/// Time bonuses build up in bonusTime and are subtracted from elapsedTime in TotalTime, so each
	/// 2 second 'time' item lowers the reported time.
	/// </summary>
	private TimeSpan elapsedTime;
	private TimeSpan bonusTime;

	/// <summary>
	/// Distance thresholds at which Gameplay spawns the next object of each kind.
	/// </summary>
	private float nextCoinGroup;
	private float nextAsteroid;
	private float nextPowerup;
	private float nextSuperCoinDistance;
	private Vector3 spaceStationStart;
	private DifficultySetting difficulty;

	public void TimeBackwards(TimeSpan timeSpan) {
		bonusTime += timeSpan;
	}

	/// <summary>
	/// Fraction of the level covered: 0 at the start and 1 at difficulty.length. It drives the
	/// station lerp and the progress bar.
	/// </summary>
	private float ProgressValue { get { return Distance / difficulty.length; } }

	public TimeSpan TotalTime { get { return elapsedTime - bonusTime; } }

	protected override void Awake () {
		base.Awake();
		// Get Required Components
		spaceMenu = (SpaceMenuController)menu;
		
		// Get the required spaceship
		var craft = (GameObject)Instantiate(vehicles.Where(pfi => pfi.id == Session.instance.vehicle).Single().prefab, spawnLocations.Single().position, Quaternion.identity);
		spaceship = craft.GetComponent<AnimatorSpaceship>();
		ability = craft.GetComponent<SpecialAbility>();
		
		// Exactly one difficulty setting must match the session difficulty. Example: with a length
		// of 4000, the station starts 2000 units beyond its target on z.
		difficulty = DifficultySettings.Instance.settings.Where(ds => ds.level == Session.instance.difficulty).Single();
		spaceStationStart = spaceStationTarget + new Vector3(0, 0, difficulty.length / 2);

		mainCameraFollow = Camera.main.GetComponent<CameraFollow>();
	}

	private CameraFollow mainCameraFollow;
	/// <summary>
	/// CheckChallenges reads these flags. gotHurt is set on any health loss, and repulsorUsed is
	/// set on any repulse press when the ability is a Repulsor.
	/// </summary>
	private bool gotHurt = false;
	private bool repulsorUsed = false;
	
	protected override void StartInit() {
		spaceMenu.BoostPressed += spaceship.StartBoosting;
		spaceMenu.BoostReleased += spaceship.StopBoosting;
		// Forgets pooled objects once they are destroyed, so FixedUpdate stops moving them.
		GetComponent<Pooler>().Destroyed += (obj) => {
			spaceObjects.Remove(obj.transform);
		};

		// Start Menu
		var spaceshipHealth = spaceship.GetComponent<Health>();
		spaceshipHealth.HealthChanged += (int delta) => {
			// The menu is shown one less than the ship's health value, here and in the initial
			// setup below.
			menu.Health = spaceshipHealth.HealthValue - 1;
			// Only losses count as hurt, so gains such as armor items leave gotHurt unchanged.
			if (delta < 0) {
				gotHurt = true;
				mainCameraFollow.Shake();
				Handheld.Vibrate();
			}
		};
		spaceshipHealth.Died += Lose;
		spaceship.Health = difficulty.startingHealth;
		spaceMenu.Health = spaceship.Health - 1;
		spaceship.GetComponentInChildren<CloseCallDetector>().CloseCallAvoided += () => {
			AddBonusPoints(closeCallBonus);
			CloseScore += closeCallBonus;
		};

		// Set ability to be used
		spaceMenu.RepulsePressed += ability.UseAbility;
		// Only a Repulsor sets repulsorUsed, so other abilities never fail the no-repulsor
		// challenges.
		if (ability is Repulsor) {
			spaceMenu.RepulsePressed += () => {
				repulsorUsed = true;
			};
		}

		// Distance is still zero here, so the station starts at spaceStationStart.
		UpdateSpaceStationPosition();
	}

	protected override void Update () {
		base.Update();
		// Charge is clamped to 0..1 for the fill bar.
		spaceMenu.RepulsorFill = Mathf.Clamp01(ability.Charge);
		spaceMenu.RepulsorTankCount = ability.ExtraChargeCount;
		spaceMenu.BoostFuel = spaceship.BoostFuel;
		spaceMenu.BoosterTankCount = spaceship.boostTankCount;
		spaceMenu.Boosting = spaceship.Boosting;
	}

	public override void StartGame() {
		base.StartGame();
		spaceMenu.updateRings = true;
		
		// Items
		Shield shield = spaceship.GetComponentInChildren<Shield>();
		
		ability.Recharge();
		repulsorUsed = false;
		// ToArray loops over a copy, so items can be removed from the inventory during the loop;
		// each occurrence of an item is used up on its own.
		foreach(var item in UserProgress.Instance.inventory.ToArray()) {
			switch(item) {
			case "time":
				TimeBackwards (new TimeSpan (0, 0, 2));
				UserProgress.Instance.inventory.Remove (item);
				break;
			case "armor":
				spaceship.Health++;
				UserProgress.Instance.inventory.Remove (item);
				break;
			case "booster":
				spaceship.boostTankCount++;
				UserProgress.Instance.inventory.Remove (item);
				break;
			case "shield":
				// If the character doesn't have a shield we don't delete it from inventory
				if(shield) {
					// Raises the maximum by one and refills the charges to the new maximum.
					shield.Charges = shield.maxCharges += 1;
					UserProgress.Instance.inventory.Remove (item);
				}
				break;
			case "repulsor":
				// Repulsor items stay in the inventory when the vehicle's ability is not a
				// Repulsor.
				if(ability is Repulsor) {
					ability.ExtraChargeCount++;
					UserProgress.Instance.inventory.Remove (item);
				}
				break;
			}
		}
		// Waits until the end of the frame, then saves the inventory changes as a background task.
		StartCoroutine(Delay (new WaitForEndOfFrame (), () => {
			BackgroundTask.FromTask(UserProgress.Instance.Save);
		}));
		
		nextAsteroid = difficulty.spawnEvery;
		nextCoinGroup = coinGroupEvery;
		spaceship.BoostFuel = 1;
		// With the defaults, the first powerup spawns somewhere between 750 and 1250 units.
		nextPowerup = powerupEvery + UnityEngine.Random.Range(-powerupVariance, powerupVariance);
		nextSuperCoinDistance = UnityEngine.Random.Range(minSuperCoinDistance, maxSuperCoinDistance);
		StartCoroutine(Gameplay());
	}

	/// <summary>
	/// Disabling this component stops Update and FixedUpdate, and clearing playing ends both
	/// Gameplay loops at their next check.
	/// </summary>
	private void StopPlaying() {
		enabled = false;
		playing = false;
		spaceship.GetComponent<AnimatorSpaceshipControls>().enabled = false;
		ability.enabled = false;
	}

	public override void Win() {
		// This guard makes the end sequence run only once.
		if (!playing) return;
		spaceMenu.Deactivate();
		StopPlaying();
		
		var endMenu = (NGUITools.AddChild(UIRoot.list[0].gameObject, endMenuPrefab)).GetComponent<LevelEndMenu>();
		endMenu.Deactivate();
		endMenu.elapsedTime = TotalTime;
		endMenu.distance = Mathf.FloorToInt(DistanceScore);
		endMenu.boost = Mathf.FloorToInt(BoostScore);
		endMenu.closeCalls = Mathf.FloorToInt(CloseScore);
		// The armor bonus is 5% of the current score for each health point above one; health 3 and
		// score 20000 give 2 × 0.05 × 20000 = 2000.
		float armorPoints = (spaceship.Health - 1) * 0.05f * Score;
		Score += armorPoints;
		endMenu.armor = Mathf.FloorToInt(armorPoints);
		string text = "BRONZE MEDAL! +10,000";
		MedalType medal = MedalType.Bronze;
		// Exactly one time entry must match the session vehicle.
		var times = difficulty.times.Where(vt => vt.vehicle == Session.instance.vehicle).Single();
		// Gold is nested inside the silver check, so it must beat both limits; any time not under
		// silverTimeLimit keeps bronze and earns 10000.
		if (TotalTime < TimeSpan.FromSeconds(times.silverTimeLimit)) {
			medal = MedalType.Silver;
			if (TotalTime < TimeSpan.FromSeconds(times.goldTimeLimit)) {
				medal = MedalType.Gold;
				Score += 50000f;
				endMenu.completion = 50000;
				text = "GOLD MEDAL! +50,000";
			}
			else {
				Score += 25000f;
				endMenu.completion = 25000;
				text = "SILVER MEDAL! +25,000";
			}
		}
		else {
			endMenu.completion = 10000;
			Score += 10000f;
		}
		endMenu.medal = medal;
		endMenu.multiplier = Mathf.FloorToInt(MultiplierPoints);
		var popup = (NGUITools.AddChild(UIRoot.list[0].gameObject, endPopup)).GetComponentInChildren<EndPopup>();
		popup.text = text;
		endMenu.finalScore = Mathf.FloorToInt(Score);
		// Results are saved after the medal and armor bonuses, so the stored score includes them.
		SaveEndResults();
		// Cash is read before and after CheckChallenges, so the menu shows only the challenge
		// rewards.
		int prevCash = Cash;
		CheckChallenges();
		endMenu.challengeCoins = Cash - prevCash;
		
		// The end menu appears 4 seconds after the save finishes, while VictoryLap plays.
		BackgroundTask.FromTaskDone(UserProgress.Instance.Save, () => {
			StartCoroutine(Delay (new WaitForSeconds (4f), endMenu.ShowEndMenu));
		});
		StartCoroutine(VictoryLap());
	}
	
	/// <summary>
	/// Yields the given instruction and then runs the callback; used here for end-of-frame and
	/// timed calls.
	/// </summary>
	public static IEnumerator Delay(YieldInstruction delay, Action call) {
		yield return delay;
		call();
	}
	
	/// <summary>
	/// Records the score with no medal, armor or challenge rewards, and shows the end menu once
	/// saving is done.
	/// </summary>
	public override void Lose() {
		spaceMenu.Deactivate();
		StopPlaying();
		
		var endMenu = (NGUITools.AddChild(UIRoot.list[0].gameObject, endMenuPrefab)).GetComponent<LevelEndMenu>();
		endMenu.Deactivate();
		endMenu.finalScore = Mathf.FloorToInt (Score);
		endMenu.elapsedTime = TotalTime;
		endMenu.armor = 0;
		
		SaveEndResults();

		BackgroundTask.FromTaskDone(UserProgress.Instance.Save, endMenu.ShowEndMenu);
	}

	/// <summary>
	/// Awards each challenge at most once, adding its reward to cash only the first time; exactly
	/// one challenge definition must match the id.
	/// </summary>
	private void CheckGiveAchievement(string id) {
		if(!UserProgress.Instance.achievedChallenges.Contains(id)) {
			UserProgress.Instance.achievedChallenges.Add(id);
			UserProgress.Instance.cash += Challenges.Instance.challenges.Where(c => c.id == id).Single().reward;
		}
	}	

	private void CheckChallenges() {
		// Cash gained since initialCash, counted before any challenge rewards are added below.
		int cashAwarded = UserProgress.Instance.cash - initialCash;
		if(difficulty.level == DifficultyLevel.Easy) {
			if(!gotHurt) {
				CheckGiveAchievement("no-hurt-e");
			}
			// TimeSpan(0, 1, 5) is 1 minute 5 seconds, compared against TotalTime after time
			// bonuses.
			if(TotalTime <= new TimeSpan(0, 1, 5)) {
				CheckGiveAchievement("fast-e");
			}
			if(!repulsorUsed) {
				CheckGiveAchievement("no-repulsor-e");
			}
		}
		if (difficulty.level == DifficultyLevel.Medium) {
			// perfectGame stays true only if all four conditions hold in this run, even when those
			// challenges were awarded before.
			bool perfectGame = true;
			if(!gotHurt) {
				CheckGiveAchievement("no-hurt-m");
			}
			else perfectGame = false;
			if(TotalTime <= new TimeSpan(0, 1, 5)) {
				CheckGiveAchievement("fast-m");
			}
			else perfectGame = false;
			if(!repulsorUsed) {
				CheckGiveAchievement("no-repulsor-m");
			}
			else perfectGame = false;
			if(cashAwarded >= LIFE_POINTS) {
				CheckGiveAchievement("coins-m");
			}
			else perfectGame = false;
			if (perfectGame) {
				CheckGiveAchievement ("perfect-m");
			}
		}
		if (difficulty.level == DifficultyLevel.Hard) {
			bool perfectGame = true;
			if(!gotHurt) {
				CheckGiveAchievement("no-hurt-h");
			}
			else perfectGame = false;
			if(TotalTime <= new TimeSpan(0, 1, 5)) {
				CheckGiveAchievement("fast-h");
			}
			else perfectGame = false;
			if(!repulsorUsed) {
				CheckGiveAchievement("no-repulsor-h");
			}
			else perfectGame = false;
			if(cashAwarded >= LIFE_POINTS) {
				CheckGiveAchievement("coins-h");
			}
			else perfectGame = false;
			if (perfectGame) {
				CheckGiveAchievement ("perfect-h");
			}
		}
	}
	
	/// <summary>
	/// Stores the floored score with a UTC timestamp under the SpaceFlight mode.
	/// </summary>
	private void SaveEndResults() {
		UserProgress.Instance.AddSpaceScore (new DifficultyProgress {
			Difficulty = Session.instance.difficulty,
			Score = Mathf.FloorToInt(Score),
			Timestamp = DateTime.UtcNow,
			Mode = GameMode.SpaceFlight
		});
	}

	/// <summary>
	/// Moves each object backward along the ship's z by speed × deltaTime, which inside FixedUpdate
	/// is the fixed step, so the ship seems to fly forward; ToArray copies the set in case it
	/// changes.
	/// </summary>
	protected void FixedUpdate() {
		var translation = new Vector3(0, 0, -spaceship.Speed) * Time.deltaTime;
		var spaceShipTransform = spaceship.transform;
		foreach(var t in spaceObjects.ToArray()) {
			t.Translate(translation, spaceShipTransform);
		}
	}

	private IEnumerator Gameplay() {
		// The first phase runs until 2000 units before the end, so nothing new spawns in the last
		// 2000 units while scrolling and scoring go on.
		while (playing && Distance < difficulty.length - 2000) {
			yield return null;
			float distanceSinceLastFrame = spaceship.Speed * Time.deltaTime;
			Distance += distanceSinceLastFrame;

			if (Distance > nextAsteroid) {
				AddObject(asteroidSpawner.Spawn());
				// Asteroid thresholds restart from the current distance, while the other kinds add
				// to their old threshold; after a long frame those can spawn again on the frames
				// that follow.
				nextAsteroid = Distance + difficulty.spawnEvery;
			}
			if (Distance > nextCoinGroup) {
				foreach(var t in coinSpawner.SpawnBatch()) {
					AddObject(t);
				}
				nextCoinGroup += coinGroupEvery;
			}
			if (Distance > nextPowerup) {
				AddObject(powerupSpawner.Spawn());
				nextPowerup += powerupEvery + UnityEngine.Random.Range(-powerupVariance, powerupVariance);
			}
			if (Distance > nextSuperCoinDistance) {
				AddObject(superCoinSpawner.Spawn());
				nextSuperCoinDistance += UnityEngine.Random.Range(minSuperCoinDistance, maxSuperCoinDistance);
			}

			float distancePoints = distanceSinceLastFrame * METER_POINTS;
			DistanceScore += distancePoints;
			AddPoints(distancePoints);
			// Boosting triples the points per unit: 10 units boosted give 10 distance points plus
			// 20 boost points.
			float boostPoints = distancePoints * (spaceship.Boosting ? 2 : 0);
			BoostScore += boostPoints;
			AddPoints(boostPoints);

			elapsedTime += TimeSpan.FromSeconds(Time.deltaTime);
			menu.TimeDisplay = TotalTime;

			UpdateSpaceStationPosition();
			spaceMenu.LevelProgressValue = ProgressValue;
		}

		while (playing && Distance < difficulty.length) {
			elapsedTime += TimeSpan.FromSeconds(Time.deltaTime);
			menu.TimeDisplay = TotalTime;
			float distanceSinceLastFrame = spaceship.Speed * Time.deltaTime;
			Distance += distanceSinceLastFrame;
			
			float distancePoints = distanceSinceLastFrame * METER_POINTS;
			DistanceScore += distancePoints;
			AddPoints(distancePoints);
			float boostPoints = distancePoints * (spaceship.Boosting ? 2 : 0);
			BoostScore += boostPoints;
			AddPoints(boostPoints);

			UpdateSpaceStationPosition();
			spaceMenu.LevelProgressValue = ProgressValue;
			
			yield return null;
		}
		// Reached when play stopped or the full length was covered; Win runs only while the ship
		// has health and returns early if play already stopped.
		if (spaceship.Health > 0) {
			Win();
		}
	}

	private void UpdateSpaceStationPosition() {
		// Lerp clamps progress to 0..1, so the station stops at its target.
		spaceStation.position = Vector3.Lerp(spaceStationStart, spaceStationTarget, ProgressValue);
	}

	private IEnumerator VictoryLap() {
		// sign records which side of the station the ship is on; it picks an end point 200 units
		// to that side and the direction of the orbit.
		float sign = Mathf.Sign(spaceship.transform.position.x - spaceStation.transform.position.x);
		spaceship.GetComponent<AnimatorSpaceshipControls>().enabled = false;
		Camera mainCamera = Camera.main;
		mainCamera.GetComponent<CameraFollow>().enabled = false;
		// Offsets taken before the lap keep the camera at the same height and distance from the
		// ship.
		float cameraVerticalOffset = mainCamera.transform.position.y - spaceship.transform.position.y;
		float cameraHorizontalOffset = spaceship.transform.position.z - mainCamera.transform.position.z;
		int duration = 5;
		Vector3 endPosition = spaceStation.transform.position + new Vector3(sign * 200, 0f, 0f);
		float start = Time.time;
		float end = start + duration;
		Vector3 startPosition = spaceship.transform.position;
		Vector3 deltaPosition = endPosition - startPosition;
		Vector3 currentVelocity = Vector3.zero;
		while(Time.time < end) {
			// t runs from 0 to 1 over 5 seconds, moving the ship in a straight line to
			// endPosition.
			float t = (Time.time - start) / duration;
			spaceship.transform.position = startPosition + deltaPosition * t;
			Vector3 direction = spaceship.transform.position - spaceStation.transform.position;
			direction.y = 0;
			Vector3 offset = direction.normalized * cameraHorizontalOffset;
			offset.y = cameraVerticalOffset;
			Vector3 target = spaceship.transform.position + offset; 
			mainCamera.transform.position = Vector3.SmoothDamp(mainCamera.transform.position, target, ref currentVelocity, 0.1f);
			// The camera faces along -direction, looking past the ship toward the station.
			mainCamera.transform.rotation = Quaternion.LookRotation(-direction);
			yield return null;
		}
		// Orbits the station at 2 degrees per second with no exit; the coroutine runs until it is
		// stopped or its object is destroyed.
		while (true) {
			spaceship.transform.RotateAround(spaceStation.transform.position, Vector3.up, Time.deltaTime * sign * -2);
			
			Vector3 direction = spaceship.transform.position - spaceStation.transform.position;
			direction.y = 0;
			Vector3 offset = direction.normalized * cameraHorizontalOffset;
			offset.y = cameraVerticalOffset;
			Vector3 target = spaceship.transform.position + offset; 
			mainCamera.transform.position = Vector3.SmoothDamp(mainCamera.transform.position, target, ref currentVelocity, 0.1f);
			mainCamera.transform.rotation = Quaternion.LookRotation(-direction);
			
			yield return null;
		}
	}
}
