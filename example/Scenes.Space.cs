// The space level's scene: the GameController with its pooler and spawners, the camera, the
// station, the sweeper, the HUD and tutorial, and the prefabs that the level adds.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The layer given to every asteroid prefab; nothing else in these scenes is put on it.
	/// </summary>
	const int ObstacleLayer = 10;
	/// <summary>
	/// The prefabs built so far, by name. The dictionary is static, so later loads of Space or AR
	/// Space reuse the same objects.
	/// </summary>
	static Dictionary<string, GameObject> prefabs;

	/// <summary>
	/// Builds the prefab for a name through Host.Asset and BuildPrefab on its first request, then
	/// returns the cached object. The pooler, the spawners and the level fields that ask for one
	/// name therefore all share a single object.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		if (prefabs == null) prefabs = new Dictionary<string, GameObject>();
		if (!prefabs.ContainsKey(name)) prefabs[name] = Host.Asset(() => BuildPrefab(name));
		return prefabs[name];
	}

	/// <summary>
	/// With trigger true the box is a zone for pickups or detectors; with false it is a solid body.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// A pickup is a bare node with a 4-unit trigger box and the component T. Callers fill in T's
	/// settings afterwards.
	/// </summary>
	static GameObject Pickup<T>(string name) where T : Pickup
	{
		var go = Node(name);
		Box(go, Vector3.one * 4, true);
		go.AddComponent<T>();
		return go;
	}

	/// <summary>
	/// Coins differ only in value and box size: "Coin" is worth 10 in a 2-unit box, and "Super
	/// Coin" is worth 250 in a 4-unit box.
	/// </summary>
	static GameObject Coin(string name, int value, float size)
	{
		var go = Node(name);
		go.AddComponent<MeshRenderer>();
		Box(go, Vector3.one * size, true);
		var coin = go.AddComponent<Coin>();
		coin.value = value;
		coin.collectChoices = new[] { new AudioClip { name = "Chime" } };
		go.AddComponent<SparkleOnCollect>();
		return go;
	}

	static GameObject BuildPrefab(string name)
	{
		// Any name without its own case falls to default and builds the end menu. "End Menu"
		// reaches it that way.
		switch (name)
		{
			case "Asteroid":
				var asteroid = Node(name);
				asteroid.tag = "Asteroid";
				asteroid.layer = ObstacleLayer;
				// The scale multiplies the unit box below, so the asteroid collides as a 4-unit
				// cube.
				asteroid.transform.localScale = Vector3.one * 4;
				asteroid.AddComponent<MeshRenderer>();
				Box(asteroid, Vector3.one, false);
				var a = asteroid.AddComponent<Asteroid>();
				a.perpendicularDrift = 2;
				a.sharedMaterial = new Material { name = "Rock" };
				return asteroid;
			case "Coin": return Coin(name, 10, 2);
			case "Super Coin": return Coin(name, 250, 4);
			case "Star": return Node(name).AddComponent<Star>().gameObject;
			case "Shield": return Pickup<ShieldPickup>(name);
			case "Booster Recharge": return Pickup<BoosterRecharge>(name);
			case "Repulsor Charge": return Pickup<RepulsorChargePickup>(name);
			case "Extra Life": return Pickup<ExtraLife>(name);
			case "Time Warp":
				var warp = Pickup<TimeWarpPickup>(name);
				// Pickup<T> has already added the component, so GetComponent finds it here.
				warp.GetComponent<TimeWarpPickup>().time = 4;
				return warp;
			case "2x":
			case "3x":
			case "5x":
				var multiplier = Pickup<MultiplierPickup>(name);
				// The name picks the multiplier: "2x" gives Two, "3x" gives Three and "5x" gives
				// Five.
				multiplier.GetComponent<MultiplierPickup>().multiplier = name == "2x" ? ScoreMultiplier.Two : name == "3x" ? ScoreMultiplier.Three : ScoreMultiplier.Five;
				return multiplier;
			case "Wormhole From":
			case "Wormhole To":
				var wormhole = Node(name);
				wormhole.AddComponent<ParticleSystem>();
				wormhole.AddComponent<OneShotShuriken>();
				return wormhole;
			// The Jet gets a repulsor and the Cruiser a hyperdrive; the flag decides which in
			// Vehicle.
			case "Space_Jet": return Vehicle(name, true);
			case "Space_Cruiser": return Vehicle(name, false);
			case "Bonus Popup":
				var bonus = Node(name);
				bonus.AddComponent<UILabel>();
				bonus.AddComponent<BonusPopup>();
				var rise = bonus.AddComponent<Animation>();
				rise.playAutomatically = true;
				// The one-second Rise clip plays on its own and fires an event at its end that
				// calls DestroyMe.
				rise.clip = new AnimationClip { name = "Rise", length = 1, events = new[] { new AnimationEvent { functionName = "DestroyMe", time = 1 } } };
				return bonus;
			case "End Popup":
				var popup = Node(name);
				// The label is made as a child of the popup and handed to EndPopup.
				popup.AddComponent<EndPopup>().label = Label(popup, "Label");
				return popup;
			default: return EndMenu();
		}
	}

	/// <summary>
	/// Builds a ship tagged Player with controls, shield, close-call, audio and thruster parts,
	/// plus the one ability that the flag picks.
	/// </summary>
	static GameObject Vehicle(string name, bool repulsor)
	{
		var go = Node(name);
		go.tag = "Player";
		Box(go, new Vector3(4, 2, 6), false);
		var ship = go.AddComponent<AnimatorSpaceship>();
		ship.baseSpeed = 100;
		ship.acceleration = 50;
		// The controller is loaded from Resources by name. The triggers that
		// AnimatorSpaceshipControls sets, and the Flying state it checks, must exist in it.
		go.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Spaceship Controller");
		var controls = go.AddComponent<AnimatorSpaceshipControls>();
		controls.maxX = 30;
		controls.maxSideSpeed = 40;
		// SwipeAsButtons is never added here. AnimatorSpaceshipControls requires it, so Unity
		// added it along with that component, and this line must stay after that one.
		go.GetComponent<SwipeAsButtons>().screenBounds = new Rect(0, 0, 1, 1);
		go.AddComponent<ObstacleDetector>();
		Add<MeshRenderer>(go, "Model");
		var shield = Node("Shield", go);
		// The shield's 10 by 6 by 12 trigger box encloses the 4 by 2 by 6 body box.
		Box(shield, new Vector3(10, 6, 12), true);
		shield.AddComponent<MeshRenderer>().sharedMaterial = new Material { color = new Color(0.3f, 0.6f, 1, 0.3f) };
		// The shield's Health starts at 0.
		shield.AddComponent<Shield>().GetComponent<Health>().HealthValue = 0;
		var closeCall = Node("Close Call", go);
		Box(closeCall, new Vector3(16, 8, 10), true);
		// The close-call zone, 16 by 8 by 10, is wider than the body. Its tag list must match the
		// "Asteroid" tag set in BuildPrefab.
		closeCall.AddComponent<CloseCallDetector>().tags = new[] { "Asteroid" };
		Add<AudioPlayer>(go, "Audio");
		var thruster = Node("Thruster", go);
		thruster.AddComponent<ParticleSystem>();
		thruster.AddComponent<AudioSource>().clip = new AudioClip { name = "Engine" };
		thruster.AddComponent<Light>();
		thruster.AddComponent<Thruster>();
		if (repulsor)
		{
			var r = go.AddComponent<Repulsor>();
			r.range = 60;
			r.force = 300;
		}
		else
		{
			var h = go.AddComponent<Hyperdrive>();
			// These names match the two wormhole entries that BuildSpace puts in the Pooler.
			h.fromPrefabName = "Wormhole From";
			h.toPrefabName = "Wormhole To";
			h.attractor = Add<ParticleSystem>(go, "Attractor");
			h.decay = Add<ParticleSystem>(go, "Decay");
		}
		return go;
	}

	/// <summary>
	/// The end menu is a root-level, active Menu. Program prints every label that is a direct child
	/// of it. It names the medal after whichever of the four medal sprites, all made inactive, has
	/// been turned on.
	/// </summary>
	static GameObject EndMenu()
	{
		var menu = Menu<LevelEndMenu>(null, "End Menu", true);
		var go = menu.gameObject;
		menu.finalScoreLabel = Label(go, "Score");
		menu.timeLabel = Label(go, "Time");
		menu.highScoreLabel = Label(go, "High Score");
		menu.difficultyLabel = Label(go, "Difficulty");
		menu.challengeCoinsLabel = Label(go, "Challenge Coins");
		menu.distanceLabel = Label(go, "Distance");
		menu.boostedLabel = Label(go, "Boosted");
		menu.closeCallLabel = Label(go, "Close Calls");
		menu.completionLabel = Label(go, "Completion");
		menu.multiplierLabel = Label(go, "Multiplier");
		menu.armorLabel = Label(go, "Armor");
		menu.noMedalObjects = new UIWidget[] { Add<UISprite>(go, "No Medal", false) };
		menu.bronzeObjects = new UIWidget[] { Add<UISprite>(go, "Bronze", false) };
		menu.silverObjects = new UIWidget[] { Add<UISprite>(go, "Silver", false) };
		menu.goldObjects = new UIWidget[] { Add<UISprite>(go, "Gold", false) };
		menu.challengeContainer = Add<UIGrid>(go, "Challenges");
		// This is the same cached listing prefab as the briefing's ChallengeList uses.
		menu.challengePrefab = ChallengeListingPrefab;
		// The buttons reach LevelEndMenu's methods by name, so those methods must keep these
		// names.
		Button(go, "Play Again", Call(menu, "PlayAgain"));
		Button(go, "Main Menu", Call(menu, "LoadMainMenu"));
		Button(go, "Share", Call(menu, "Share"));
		Button(go, "Buy Now", Call(menu, "BuyNow"));
		return go;
	}

	/// <summary>
	/// Makes a spawner child at the given position with one SpawnData per name, each with chance 1.
	/// The count of names sets how many kinds it can spawn.
	/// </summary>
	static T Spawner<T>(GameObject parent, string name, Vector3 position, params string[] names) where T : Spawner
	{
		var spawner = Add<T>(parent, name);
		spawner.transform.position = position;
		spawner.datas = new Spawner.SpawnData[names.Length];
		for (int i = 0; i < names.Length; i++)
			spawner.datas[i] = new Spawner.SpawnData { name = names[i], prefab = Prefab(names[i]), chance = 1 };
		return spawner;
	}

	/// <summary>
	/// Register uses this for both "Space" and "AR Space", so the two scenes are built the same
	/// way.
	/// </summary>
	static void BuildSpace()
	{
		var camera = Node("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 6, -20);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraFollow>();
		Node("Respawn").tag = "Respawn";
		var station = Node("Space Station");
		var sweeper = Node("Sweeper");
		// The sweeper is a 400 by 400 trigger wall 60 units behind the origin. Unity sends trigger
		// messages only when one of the pair has a Rigidbody, and isKinematic keeps physics from
		// moving it.
		sweeper.transform.position = new Vector3(0, 0, -60);
		Box(sweeper, new Vector3(400, 400, 10), true);
		sweeper.AddComponent<Rigidbody>().isKinematic = true;
		sweeper.AddComponent<SpaceSweeper>();

		var controller = Node("GameController");
		controller.tag = "GameController";
		var pooled = new List<Pooler.ObjectByName>();
		// All fourteen prefabs the level may take from the pool are listed here. Each is built now
		// through Prefab if it has not been built already.
		foreach (var name in new[] { "Asteroid", "Coin", "Super Coin", "Star", "Shield", "Booster Recharge", "Repulsor Charge",
			"Extra Life", "Time Warp", "2x", "3x", "5x", "Wormhole From", "Wormhole To" })
			pooled.Add(new Pooler.ObjectByName { name = name, prefab = Prefab(name) });
		controller.AddComponent<Pooler>().objects = pooled.ToArray();
		var level = controller.AddComponent<ContinuousSpaceLevel>();
		// These ids match the vehiclePrefab strings that the main scene's VehicleChooser offers.
		level.vehicles = new[]
		{
			new ContinuousSpaceLevel.PrefabFromID { id = "Space_Jet", prefab = Prefab("Space_Jet") },
			new ContinuousSpaceLevel.PrefabFromID { id = "Space_Cruiser", prefab = Prefab("Space_Cruiser") }
		};
		// All spawners sit 400 units ahead along z.
		var ahead = new Vector3(0, 0, 400);
		var field = Spawner<AsteroidField>(controller, "Asteroids", ahead, "Asteroid");
		field.region = new Vector3(60, 0, 20);
		level.asteroidSpawner = field;
		level.coinSpawner = Spawner<CoinSpawner>(controller, "Coins", ahead, "Coin");
		level.coinSpawner.size = new Vector3(50, 0, 0);
		var powerups = Spawner<RegionSpawner>(controller, "Powerups", ahead, "Shield", "Booster Recharge", "Repulsor Charge",
			"Extra Life", "Time Warp", "2x", "3x", "5x");
		powerups.size = new Vector3(50, 0, 0);
		powerups.gameObject.AddComponent<ReplaceMissingAbilities>();
		level.powerupSpawner = powerups;
		level.superCoinSpawner = Spawner<RegionSpawner>(controller, "Super Coins", ahead, "Super Coin");
		level.spaceStation = station.transform;
		// "End Menu" has no case of its own, so BuildPrefab builds it in its default branch.
		level.endMenuPrefab = Prefab("End Menu");
		level.endPopup = Prefab("End Popup");

		// Program finds "UI Root/HUD/Boost", so these names and this nesting must hold.
		var root = UIRootNode();
		var hud = Menu<SpaceMenuController>(root, "HUD", true);
		level.menu = hud;
		var h = hud.gameObject;
		hud.minutesLabel = Label(h, "Minutes");
		hud.secondsLabel = Label(h, "Seconds");
		hud.centisecondsLabel = Label(h, "Centiseconds");
		hud.scoreLabel = Label(h, "Score");
		hud.cashLabel = Label(h, "Cash");
		hud.highScoreLabel = Label(h, "High Score");
		var health = Node("Health", h);
		hud.firstHealth = Add<UISprite>(health, "Life 1");
		hud.secondHealth = Add<UISprite>(health, "Life 2");
		hud.multiplierProgress = Add<UISprite>(h, "Multiplier Progress");
		hud.multi2 = Add<UISprite>(h, "x2");
		hud.multi3 = Add<UISprite>(h, "x3");
		hud.multi5 = Add<UISprite>(h, "x5");
		hud.bonusPointsPopupLocation = Node("Bonus Points", h);
		hud.bonusPointsPrefab = Prefab("Bonus Popup");
		hud.repulseIndicator = Add<UISprite>(h, "Repulse Indicator");
		hud.repulseIcons = new UIWidget[] { hud.repulseIndicator, Add<UISprite>(h, "Repulse Icon") };
		hud.teleportIndicator = Add<UISprite>(h, "Teleport Indicator");
		hud.teleportIcons = new UIWidget[] { hud.teleportIndicator, Add<UISprite>(h, "Teleport Icon") };
		hud.boosterFuel = Add<UIProgressBar>(h, "Fuel");
		var tanks = Node("Booster Tanks", h);
		hud.boosterTankSupportingSprites = new[] { Add<UISprite>(tanks, "Frame") };
		hud.firstBoosterTank = Add<UISprite>(tanks, "Tank 1");
		hud.secondBoosterTank = Add<UISprite>(tanks, "Tank 2");
		var charges = Node("Repulsor Tanks", h);
		hud.repulsorTankSupportingSprites = new[] { Add<UISprite>(charges, "Frame") };
		hud.firstRepulsorTank = Add<UISprite>(charges, "Tank 1");
		hud.secondRepulsorTank = Add<UISprite>(charges, "Tank 2");
		hud.levelProgress = Add<UIProgressBar>(h, "Level Progress");
		hud.progressContainer = Add<UIWidget>(h, "Progress Container");
		// Boost is not a UIButton. It has a collider so the UI camera can hit it, and a
		// UIEventTrigger that calls OnBoost on press and OnUnboost on release, which lets Program
		// hold it down.
		var boost = Node("Boost", h);
		Box(boost, Vector3.one, false);
		var trigger = boost.AddComponent<UIEventTrigger>();
		trigger.onPress.Add(Call(hud, "OnBoost"));
		trigger.onRelease.Add(Call(hud, "OnUnboost"));
		Button(h, "Ability", Call(hud, "OnRepulse"));
		Button(h, "Pause", Call(hud, "RequestPause"));
		// The pause panel is a plain active node under the root, not a Menu.
		var paused = Node("Pause Panel", root);
		Button(paused, "Resume", Call(hud, "UnPause"));
		Button(paused, "Main Menu", Call(hud, "LoadDefault"));

		var tutorial = Menu<TutorialPanelController>(root, "Tutorial", true);
		tutorial.gameObject.AddComponent<Animator>();
	}
}
