/*
 * Drives UI and inventory components through a simulated game host. Each test builds its scene
 * inside Host.Build, then advances frames or seconds with Host.Step and Host.Run and simulates
 * taps before asserting on component state. Objects made in the build callback are captured into
 * locals declared outside it, so the assertions can reach them afterwards. Checks taken partway
 * through a fade use ranges or inequalities, and exact values are checked only after the motion
 * ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The scan frame, hotspots, navigation dots, panels by ID, the level fade and the
// inventory examples.
public class UiPartTests : GameTest
{
	[Fact]
	public void ScanFrameFadesInWithItsReticlesAndOut()
	{
		ScanFrameReticle reticle = null;
		Host.Build(() =>
		{
			var frame = Scenes.Add<ScanFrame>(Scenes.UIRootNode(), "Scan Frame");
			reticle = Scenes.Add<ScanFrameReticle>(frame.gameObject, "Corner");
			reticle.transform.localPosition = new Vector3(100, 50, 0);
			reticle.xMove = 300;
			reticle.yMove = 200;
		});
		var scan = ScanFrame.Instance;
		scan.Show();
		Assert.True(scan.isShowing);
		// Show jumps the reticle straight to its (xMove, yMove) offset of (300, 200), before
		// easing it back.
		Assert.Equal(new Vector3(300, 200, 0), reticle.transform.localPosition);
		// After 0.6 seconds the fade-in has finished, so the alpha is exactly 1 and the reticle is
		// back at its placed (100, 50).
		Host.Run(0.6f);
		Assert.Equal(1, scan.panel.alpha);
		Assert.Equal(new Vector3(100, 50, 0), reticle.transform.localPosition);

		scan.Hide();
		Host.Run(0.2f);
		// After 0.2 seconds of hiding, x above 150 shows the reticle has already moved from 100
		// toward its 300 offset.
		Assert.True(reticle.transform.localPosition.x > 150);
		Host.Run(0.4f);
		Assert.Equal(0, scan.panel.alpha);
		Assert.False(scan.isShowing);
		// Once the fade-out completes, the reticle is restored to its placed position.
		Assert.Equal(new Vector3(100, 50, 0), reticle.transform.localPosition);
	}

	/// <summary>
	/// Hotspots are tagged "Hotspot" and given a world position, so the camera can project them to
	/// a screen point for a tap.
	/// </summary>
	static Hotspot Hotspot(string name, Vector3 position, Hotspot.ActionType action)
	{
		var go = Scenes.Node(name);
		go.tag = "Hotspot";
		go.transform.position = position;
		var hotspot = go.AddComponent<Hotspot>();
		hotspot.action = action;
		return hotspot;
	}

	[Fact]
	public void TappingAHotspotPlaysItsAnimationOrShowsItsInfoPanels()
	{
		Camera camera = null;
		Hotspot engine = null, cockpit = null, far = null;
		UIPanelAddon page = null;
		Host.Build(() =>
		{
			camera = Scenes.Node("Main Camera").AddComponent<Camera>();
			camera.tag = "MainCamera";
			camera.gameObject.AddComponent<HotspotManager>();
			engine = Hotspot("Engine", new Vector3(-5, 0, 20), global::Hotspot.ActionType.PlayAnimation);
			engine.anim = engine.gameObject.AddComponent<Animation>();
			engine.anim.clips = new[] { new AnimationClip { name = "Spin", length = 1 } };
			engine.dString = "Spin";
			cockpit = Hotspot("Cockpit", new Vector3(5, 0, 20), global::Hotspot.ActionType.ShowInfoSlider);
			cockpit.go = Scenes.Node("Info");
			page = Scenes.Add<UIPanelAddon>(cockpit.go, "Page");
			page.alpha = 0;
			page.enabled = false;
			// This hotspot sits 6000 units out and has no animation clips. The assertion after
			// tapping it expects nothing to be playing.
			far = Hotspot("Far", new Vector3(0, 0, 6000), global::Hotspot.ActionType.PlayAnimation);
			far.anim = far.gameObject.AddComponent<Animation>();
			far.dString = "Spin";
			var rock = Scenes.Node("Rock");
			rock.transform.position = new Vector3(5, 0, 10);
			rock.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
		});
		Host.TapScreen(camera.WorldToScreenPoint(engine.transform.position));
		Host.Step();
		Assert.True(engine.anim.IsPlaying("Spin"));
		Host.TapScreen(camera.WorldToScreenPoint(far.transform.position));
		Host.Step();
		Assert.False(far.anim.isPlaying);
		// The tap lands 0.3 units to the side of the cockpit's center rather than exactly on it.
		Host.TapScreen(camera.WorldToScreenPoint(cockpit.transform.position + new Vector3(0.3f, 0, 0)));
		Host.Step();
		// The page starts disabled at alpha 0, so being enabled at alpha 1 proves the info slider
		// was shown.
		Assert.True(page.enabled);
		Assert.Equal(1, page.alpha);
	}

	[Fact]
	public void NavigationDotsFollowTheCenteredPage()
	{
		GameObject view = null;
		var dots = new UINavDot[3];
		Host.Build(() =>
		{
			var root = Scenes.UIRootNode();
			var nav = Scenes.Add<UINav>(root, "Nav");
			for (int i = 0; i < 3; i++)
			{
				dots[i] = Scenes.Add<UINavDot>(nav.gameObject, "Dot " + i);
				dots[i].checkmark = Scenes.Add<UISprite>(dots[i].gameObject, "Check");
			}
			// Only the first dot starts checked, matching page 0 being the centered page at the
			// start.
			dots[0].startChecked = true;
			view = Scenes.Node("View", root);
			view.AddComponent<UIPanel>();
			view.AddComponent<UIScrollView>();
			var pages = Scenes.Node("Pages", view);
			// The pages sit 1000 units apart on x, so page i is centered when the view's local x
			// is -1000 * i.
			for (int i = 0; i < 3; i++) Scenes.Node("Page " + i, pages).transform.localPosition = new Vector3(1000 * i, 0, 0);
			pages.AddComponent<UINavCenterOnChild>();
		});
		Host.Run(0.5f);
		Assert.Equal(new[] { true, false, false }, dots.Select(d => d.isChecked));
		Assert.Equal(new[] { 1f, 0, 0 }, dots.Select(d => d.checkmark.alpha));

		// A drag to the left: the panel moves, its clip region the other way, as NGUI's scroll view does.
		var panel = view.GetComponent<UIPanel>();
		// At -1900 the view is 100 units from page 2 and 900 from page 1. Centering therefore
		// picks page 2, and the view snaps to -2000.
		view.transform.localPosition = new Vector3(-1900, 0, 0);
		panel.baseClipRegion = new Vector4(panel.baseClipRegion.x + 1900, 0, 0, 0);
		// Calling the drag-finished callback directly stands in for releasing a real drag, which
		// is what starts the centering.
		view.GetComponent<UIScrollView>().onDragFinished();
		Host.Run(1);
		Assert.Equal(new[] { false, false, true }, dots.Select(d => d.isChecked));
		Assert.Equal(new[] { 0f, 0, 1 }, dots.Select(d => d.checkmark.alpha));
		Assert.Equal(-2000, view.transform.localPosition.x, 0);
	}

	[Fact]
	public void PanelsAreFoundByTheirID()
	{
		// The panel list is static, so it is reset first to keep panels from other tests out of
		// the lookups.
		UIPanelAddon.ResetPanelsList();
		UIPanelAddon menu = null, info = null;
		Host.Build(() =>
		{
			var root = Scenes.UIRootNode();
			menu = Scenes.Add<UIPanelAddon>(root, "Menu");
			menu.panelID = "menu";
			info = Scenes.Add<UIPanelAddon>(root, "Info");
			info.panelID = "info";
			info.alpha = 0;
		});
		Assert.Same(info, UIPanelAddon.GetPanelByID("info"));
		// A panel at alpha 0 counts as not visible and gives null. Raising it to 0.5 makes the
		// same call return the panel.
		Assert.Null(UIPanelAddon.IsPanelVisibleByID("info"));
		Assert.Same(menu, UIPanelAddon.IsPanelVisibleByID("menu"));
		info.alpha = 0.5f;
		Assert.Same(info, UIPanelAddon.IsPanelVisibleByID("info"));

		var late = Scenes.Add<UIPanelAddon>(Scenes.Node("Late"), "Late");
		late.panelID = "late";
		// "late" was created after the list was gathered, so it isn't found yet.
		Assert.Null(UIPanelAddon.GetPanelByID("late"));
		UIPanelAddon.ResetPanelsList();
		// After the reset, adding any new UIPanelAddon makes the list be gathered again, and that
		// pass now finds "late".
		Scenes.Node("Later").AddComponent<UIPanelAddon>();
		Assert.Same(late, UIPanelAddon.GetPanelByID("late"));
	}

	[Fact]
	public void LevelLoadFadeFadesOutLoadsTheLevelAndFadesBackIn()
	{
		Host.AddScene("Next", () => Scenes.Node("Next Thing"));
		UIPanelAddon fade = null;
		Host.Build(() =>
		{
			var root = Scenes.Node("Fader Root");
			fade = Scenes.Add<UIPanelAddon>(root, "Fade");
			fade.alpha = 0;
			fade.gameObject.AddComponent<LevelLoadFade>();
			Scenes.Add<UIPanelAddon>(root, "Other");
		});
		// One step lets the fade's components start up before the call.
		Host.Step();
		fade.GetComponent<LevelLoadFade>().FadeAndLoadLevel("Next", 0.5f);
		Host.Run(0.3f);
		// At 0.3 seconds into a 0.5-second fade the alpha is partway up, and the wide range
		// tolerates frame timing.
		Assert.InRange(fade.alpha, 0.4f, 0.95f);
		Host.Run(0.3f);
		// By 0.6 seconds the level has loaded. The old scene's "Other" is gone, while the fade
		// panel survives and has begun fading back in.
		Assert.Equal("Next", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Next Thing"));
		Assert.Null(GameObject.Find("Other"));
		Assert.True(fade.alpha < 1);
		Host.Run(0.6f);
		// Once the fade back in completes, the fader's root object is gone as well.
		Assert.Null(GameObject.Find("Fader Root"));
	}

	[Fact]
	public void EquippedItemsGetAQualityInRangeAndShowOnTheirAttachmentPoint()
	{
		var sword = Host.Asset(() => Scenes.Node("Sword Model"));
		GameObject knight = null, hand = null;
		InvEquipment equipment = null;
		Host.Build(() =>
		{
			var database = Scenes.Node("Database").AddComponent<InvDatabase>();
			// The sword rolls a level from 5 to 10 and carries the sword asset as its attachment
			// model. The boots have no attachment.
			database.items.Add(new InvBaseItem { id16 = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 5, maxItemLevel = 10, attachment = sword });
			database.items.Add(new InvBaseItem { id16 = 2, name = "Boots", slot = InvBaseItem.Slot.Boots, minItemLevel = 1, maxItemLevel = 3 });
			knight = Scenes.Node("Knight");
			hand = Scenes.Node("Hand", knight);
			hand.AddComponent<InvAttachmentPoint>().slot = InvBaseItem.Slot.Weapon;
			// ID 99 matches no database item, which produces the warning asserted below.
			knight.AddComponent<EquipItems>().itemIDs = new[] { 1, 2, 99 };
		});
		Host.Step();
		equipment = knight.GetComponent<InvEquipment>();
		var weapon = equipment.GetItem(InvBaseItem.Slot.Weapon);
		Assert.Equal("Sword", weapon.baseItem.name);
		Assert.InRange((int)weapon.quality, 0, 11);
		Assert.InRange(weapon.itemLevel, 5, 10);
		Assert.Equal("Boots", equipment.GetItem(InvBaseItem.Slot.Boots).baseItem.name);
		Assert.True(Host.Saw("Warning: Can't resolve the item ID of 99"));
		Assert.Equal("Sword Model(Clone)", hand.transform.GetChild(0).name);
		Assert.Equal(Vector3.zero, hand.transform.GetChild(0).localPosition);
		// The EquipItems component is gone after the first step.
		Assert.True(knight.GetComponent<EquipItems>() == null);

		var equipSlot = Scenes.Add<UIEquipmentSlot>(Scenes.UIRootNode(), "Weapon Slot");
		equipSlot.equipment = equipment;
		equipSlot.slot = InvBaseItem.Slot.Weapon;
		equipSlot.label = Scenes.Label(equipSlot.gameObject, "Label");
		var storageSlot = Scenes.Add<UIStorageSlot>(Find("UI Root"), "Bag Slot");
		storageSlot.storage = Scenes.Node("Bag").AddComponent<UIItemStorage>();
		Host.Step();
		Assert.Equal(weapon.name, equipSlot.label.text);
		// Tapping the equipment slot and then the storage slot moves the weapon into the bag. That
		// unequips it, removes its model from the hand and empties the label.
		Host.Tap(equipSlot.gameObject);
		Host.Tap(storageSlot.gameObject);
		Host.Step();
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
		Assert.Equal(0, hand.transform.childCount);
		Assert.Same(weapon, storageSlot.storage.GetItem(0));
		Assert.Equal("", equipSlot.label.text);

		var button = Scenes.Node("Random", Find("UI Root"));
		button.AddComponent<EquipRandomItem>().equipment = equipment;
		Host.Tap(button);
		// Either database item may be equipped, so whichever slot was filled is checked. The
		// assertion allows a baseItemID of 0 or 1.
		var random = equipment.GetItem(InvBaseItem.Slot.Weapon) ?? equipment.GetItem(InvBaseItem.Slot.Boots);
		Assert.InRange(random.baseItemID, 0, 1);
	}
}
