// The host's part of the game: builds the objects that the scene files would hold (the
// scenes themselves are not written) and registers the scenes with the Host.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Pairs each scene name with its builder. "AR Space" reuses BuildSpace, and "Space" and "AR
	/// Space" are the scene names that the mission chooser uses.
	/// </summary>
	public static void Register()
	{
		Host.AddScene("Loader", BuildLoader);
		Host.AddScene("Main", BuildMain);
		Host.AddScene("Space", BuildSpace);
		Host.AddScene("AR Space", BuildSpace);
	}

	// An object by its path from a root object, active or not: "UI Root/Landing/Play".
	public static GameObject Find(string path)
	{
		// Only the first part goes through GameObject.Find, which finds active objects only.
		// Transform.Find, used for the later parts, also returns inactive children. A part that is
		// not found gives null, and the next step throws.
		var parts = path.Split('/');
		var t = GameObject.Find(parts[0]).transform;
		foreach (var part in parts.Skip(1)) t = t.Find(part);
		return t.gameObject;
	}

	#region Building helpers
	public static GameObject Node(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		// With worldPositionStays false, the new node keeps its default local position, rotation
		// and scale under the parent.
		if (parent) go.transform.SetParent(parent.transform, false);
		if (!active) go.SetActive(false);
		return go;
	}

	public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		return Node(name, parent, active).AddComponent<T>();
	}

	public static UILabel Label(GameObject parent, string name, string text = "")
	{
		var label = Add<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	/// <summary>
	/// The delegate holds the target and a method name, so the method is found by name and must
	/// keep it.
	/// </summary>
	public static EventDelegate Call(MonoBehaviour target, string method) { return new EventDelegate(target, method); }

	/// <summary>
	/// The BoxCollider gives the UI camera something to hit. onClick gets every delegate passed, or
	/// none.
	/// </summary>
	public static UIButton Button(GameObject parent, string name, params EventDelegate[] onClick)
	{
		var go = Node(name, parent);
		go.AddComponent<BoxCollider>();
		var button = go.AddComponent<UIButton>();
		button.onClick.AddRange(onClick);
		return button;
	}

	public static GameObject UIRootNode()
	{
		// Every scene builds its own UI root; Find paths start from "UI Root".
		var root = Node("UI Root");
		root.AddComponent<UIRoot>();
		root.AddComponent<UIPanel>();
		root.AddComponent<UICamera>();
		return root;
	}

	// A menu that shows and hides by its "Show" animation.
	public static T Menu<T>(GameObject parent, string name, bool active) where T : Component
	{
		var go = Node(name, parent, active);
		go.AddComponent<UIPanel>();
		// Navigate plays this "Show" clip forward to show the menu and in reverse to hide it.
		go.AddComponent<Animation>().clip = new AnimationClip { name = "Show" };
		return go.AddComponent<T>();
	}

	// The button shows a menu (whose buttons are enabled when it has shown) and may hide another.
	public static void Navigate(UIButton button, Menu to, Menu from = null)
	{
		// The first UIPlayAnimation plays the target's Show clip forward, and when it finishes,
		// calls EnableButtons on that menu.
		var show = button.gameObject.AddComponent<UIPlayAnimation>();
		show.target = to.GetComponent<Animation>();
		show.onFinished.Add(Call(to, "EnableButtons"));
		// Without a menu to hide, the button only shows one.
		if (from == null) return;
		var hide = button.gameObject.AddComponent<UIPlayAnimation>();
		hide.target = from.GetComponent<Animation>();
		// A second UIPlayAnimation on the same button plays the old menu's Show clip in reverse,
		// then disables that menu once the reverse ends.
		hide.playDirection = AnimationOrTween.Direction.Reverse;
		hide.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
	}
	#endregion

	#region Loader
	static void BuildLoader()
	{
		var root = UIRootNode();
		var go = Node("Loader", root);
		var loader = go.AddComponent<Loader>();
		// The Start button stays hidden at first. Program waits until it is active, then taps it,
		// which calls Loader.Continue.
		loader.progressBar = Add<UIProgressBar>(go, "Progress");
		loader.progressBar.value = 0;
		loader.startButton = Button(go, "Start", Call(loader, "Continue")).gameObject;
		loader.startButton.SetActive(false);
	}
	#endregion

	#region Main
	static void BuildMain()
	{
		var root = UIRootNode();
		// Only Start is active; the other menus start inactive until Navigate shows them.
		var start = Menu<StartScreen>(root, "Start", true);
		var landing = Menu<LandingMenu>(root, "Landing", false);
		var play = Menu<PlayMenu>(root, "Play", false);
		var difficulty = Menu<DifficultyMenu>(root, "Difficulty", false);
		var mission = Menu<MissionMenu>(root, "Mission", false);
		var vehicle = Menu<VehicleMenu>(root, "Vehicle", false);
		var briefing = Menu<BriefingMenu>(root, "Briefing", false);

		start.landingMenu = landing;
		Navigate(Button(start.gameObject, "Start"), landing, start);
		Button(start.gameObject, "Settings", Call(start, "ShowSettings"));
		Button(start.gameObject, "Shop", Call(start, "ShowShop"));

		var feed = Node("News", landing.gameObject).AddComponent<UITable>();
		landing.newsFeed = feed;
		landing.defaultLabel = Label(feed.gameObject, "Default", "No news yet.");
		landing.newItemsCounter = Label(landing.gameObject, "Counter");
		landing.newItemsCounter.gameObject.SetActive(false);
		Button(landing.gameObject, "News Button", Call(landing, "ToggleNews"));
		// Play shows the play menu without hiding the landing menu.
		Navigate(Button(landing.gameObject, "Play"), play);
		Navigate(Button(landing.gameObject, "Missions"), difficulty, landing);
		Button(landing.gameObject, "Reload", Call(landing, "Reload"));
		Button(landing.gameObject, "Settings", Call(landing, "ShowSettings"));
		Button(landing.gameObject, "Shop", Call(landing, "ShowShop"));

		Button(play.gameObject, "Play Now", Call(play, "PlayNow"));

		// One page per DifficultyLevel value in enum order. Each page gets a ChosenDifficulty with
		// that value, so page i always matches levels[i].
		var levels = Enum.GetValues(typeof(DifficultyLevel)).Cast<DifficultyLevel>().ToArray();
		var dc = Chooser<DifficultyChooser>(difficulty, levels.Select(l => l.ToString()).ToArray(),
			(item, i) => item.AddComponent<ChosenDifficulty>().difficulty = levels[i]);
		dc.difficultyName = Label(dc.gameObject, "Name");
		Navigate(Button(difficulty.gameObject, "Next"), mission, difficulty);

		// Mission and vehicle pages need no component, so their fill does nothing.
		var mc = Chooser<MissionChooser>(mission, new[] { "Deep Space", "Your Room" }, (item, i) => { });
		mc.label = Label(mc.gameObject, "Name");
		// Each sceneName here must be a scene added in Register.
		mc.environments = new[]
		{
			new MissionChooser.NameToScene { name = "Deep Space", sceneName = "Space" },
			new MissionChooser.NameToScene { name = "Your Room", sceneName = "AR Space" }
		};
		mc.backgroundCam = Add<Camera>(mission.gameObject, "AR Camera");
		mc.backgroundCam.enabled = false;
		mc.plane = Add<MeshRenderer>(mission.gameObject, "AR Plane");
		mc.background = Add<UIPanel>(mission.gameObject, "Background");
		Navigate(Button(mission.gameObject, "Next"), vehicle, mission);

		var vc = Chooser<VehicleChooser>(vehicle, new[] { "Jet", "Cruiser", "Hauler" }, (item, i) => { });
		vc.label = Label(vc.gameObject, "Name");
		vc.description = Label(vc.gameObject, "Description");
		// Each vehiclePrefab string is the id looked up among the space level's vehicles. The
		// Hauler is listed but marked unavailable.
		vc.vehicles = new[]
		{
			new VehicleChooser.NameToVehicle { name = "Space Jet", description = "Quick, with a repulsor.", vehiclePrefab = "Space_Jet", available = true },
			new VehicleChooser.NameToVehicle { name = "Space Cruiser", description = "Sturdy, with a hyperdrive.", vehiclePrefab = "Space_Cruiser", available = true },
			new VehicleChooser.NameToVehicle { name = "Star Hauler", description = "Coming soon.", vehiclePrefab = "Star_Hauler", available = false }
		};
		vc.continueButton = Button(vehicle.gameObject, "Continue");
		Navigate(vc.continueButton, briefing, vehicle);
		vc.comingSoonButton = Button(vehicle.gameObject, "Coming Soon");

		var medals = Node("Medals", briefing.gameObject).AddComponent<MedalList>();
		medals.bronzeTimeLabel = Label(medals.gameObject, "Bronze");
		medals.silverTimeLabel = Label(medals.gameObject, "Silver");
		medals.goldTimeLabel = Label(medals.gameObject, "Gold");
		var challenges = Node("Challenges", briefing.gameObject).AddComponent<ChallengeList>();
		challenges.challengePrefab = ChallengeListingPrefab;
		Node("Grid", challenges.gameObject).AddComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
		briefing.toggleThese = new UIWidget[] { Label(briefing.gameObject, "Title", "Briefing") };
		Button(briefing.gameObject, "Play", Call(briefing, "PlayGame"));
	}

	// A chooser: left and right buttons, and a scroll view whose grid holds one page an item.
	static T Chooser<T>(Menu menu, string[] items, Action<GameObject, int> fill) where T : Chooser
	{
		var go = Node("Chooser", menu.gameObject);
		var chooser = go.AddComponent<T>();
		chooser.left = Button(go, "Left", Call(chooser, "GoToPageLeft"));
		chooser.right = Button(go, "Right", Call(chooser, "GoToPageRight"));
		var view = Node("View", go);
		view.AddComponent<UIPanel>();
		view.AddComponent<UIScrollView>();
		var grid = Node("Grid", view);
		grid.AddComponent<UIGrid>();
		grid.AddComponent<UICenterOnChild>();
		for (int i = 0; i < items.Length; i++) fill(Node(items[i], grid), i);
		return chooser;
	}

	static GameObject challengeListing;
	public static GameObject ChallengeListingPrefab
	{
		get
		{
			// Built once through Host.Asset on the first read and kept afterwards, so the end menu
			// and the briefing share it.
			return challengeListing ?? (challengeListing = Host.Asset(() =>
			{
				var go = Node("Challenge");
				go.AddComponent<UIWidget>();
				var listing = go.AddComponent<ChallengeListing>();
				listing.titleLabel = Label(go, "Title");
				listing.descriptionLabel = Label(go, "Description");
				listing.trophy = Add<UISprite>(go, "Trophy");
				listing.completedTrophy = Add<UISprite>(go, "Completed Trophy");
				listing.completedLabel = Label(go, "Completed", "Completed");
				listing.reward = Label(go, "Reward");
				return go;
			}));
		}
	}
	#endregion
}
