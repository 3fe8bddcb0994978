/*
 * Builds small scenes around the display components, runs frames through Host, and checks the
 * numbers those components produce. The components cover resolution-dependent fonts and atlases,
 * cameras that copy another camera or the device, viewport and clip rectangles, music ducking,
 * spawners and level triggers. The screen size, tilt, gyroscope attitude and support flags are set
 * on the stubbed static classes before the components that read them run. The last test also plays
 * a level to its finish trigger and checks the end menu's score against the saved high score.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The display parts.
public class DisplayTests : LevelTest
{
	[Fact]
	public void FontsDoubleOnATallScreenAndTheAtlasFitsTheScreenWidth()
	{
		// A 1280 by 1600 screen counts as tall here: the size-20 label doubles to 40, the atlas is
		// swapped for the HD one, and the frame rate is capped at 60.
		Screen.height = 1600;
		Screen.width = 1280;
		UIAtlas reference = null;
		UIFont font = null;
		Host.Build(() =>
		{
			var root = Scenes.UIRootNode();
			Scenes.Label(root, "Title").fontSize = 20;
			reference = Scenes.Add<UIAtlas>(root, "Atlas");
			font = Scenes.Add<UIFont>(root, "Font");
			font.replacement = Scenes.Add<UIFont>(root, "Big Font");
			root.AddComponent<ResolutionFontController>();
			var switcher = root.AddComponent<ResolutionSwitchController>();
			switcher.ReferenceAtlas = reference;
			switcher.clearReferencesOnDisable = true;
		});
		Assert.Equal(40, Find<UILabel>("UI Root/Title").fontSize);
		Assert.Equal("BravatecAtlasHD", reference.replacement.name);
		Assert.Equal(60, Application.targetFrameRate);

		// Because clearReferencesOnDisable is set, disabling the switcher empties both the atlas
		// and font replacements.
		Find<ResolutionSwitchController>("UI Root").enabled = false;
		Assert.Null(reference.replacement);
		Assert.Null(font.replacement);

		// At 2048 by 720 a new switcher picks the SHD atlas, but a font controller added now
		// leaves a new size-20 label unchanged.
		Screen.width = 2048;
		Screen.height = 720;
		Scenes.Label(Find("UI Root"), "Small").fontSize = 20;
		Host.Build(() => Find("UI Root").AddComponent<ResolutionSwitchController>().ReferenceAtlas = reference);
		Assert.Equal("BravatecAtlasSHD", reference.replacement.name);
		Find("UI Root").AddComponent<ResolutionFontController>();
		Assert.Equal(20, Find<UILabel>("UI Root/Small").fontSize);
	}

	[Fact]
	public void CamerasFollowTheirSourcesTheViewportAndTheDevice()
	{
		StartLevel();
		var main = Camera.main;
		main.fieldOfView = 50;
		main.transform.rotation = Quaternion.Euler(10, 20, 0);
		var background = Scenes.Node("Background").AddComponent<Camera>();
		background.gameObject.AddComponent<SpaceBackgroundCamera>();
		var sky = Scenes.Node("Sky");
		sky.AddComponent<FollowCameraRotation>();
		var depth = Scenes.Node("Depth Camera").AddComponent<Camera>();
		depth.gameObject.AddComponent<EnableCameraDepthInForward>();
		var normals = Scenes.Node("Normals Camera").AddComponent<Camera>();
		normals.depthTextureMode = DepthTextureMode.DepthNormals;
		normals.gameObject.AddComponent<EnableCameraDepthInForward>();
		var viewport = Scenes.Node("Map Camera").AddComponent<UIViewport>();
		viewport.topLeft = Scenes.Node("Top Left").transform;
		viewport.bottomRight = Scenes.Node("Bottom Right").transform;
		viewport.fullSize = 2;
		Host.Step();
		// The camera pose is set again after the first frame, so the corner points below are
		// computed from a known rotation and origin.
		main.transform.rotation = Quaternion.Euler(10, 20, 0);
		main.transform.position = Vector3.zero;
		// The corners are 10 units along rays through two screen points. On a 1280 by 720 screen
		// the expected rect follows: 128/1280 = 0.1, 144/720 = 0.2, 640/1280 = 0.5 wide and
		// 432/720 = 0.6 high.
		viewport.topLeft.position = main.ScreenPointToRay(new Vector3(128, 576)).GetPoint(10);
		viewport.bottomRight.position = main.ScreenPointToRay(new Vector3(768, 144)).GetPoint(10);
		var clip = Scenes.Add<UIWidget>(Find("UI Root"), "Window");
		clip.width = 200;
		clip.height = 100;
		clip.drawRegion = new Vector4(0.25f, 0, 0.75f, 1);
		var clipPanel = Scenes.Node("Clip", clip.gameObject).AddComponent<ClipToDrawRect>().GetComponent<UIPanel>();
		// CameraFollow is disabled so the main camera keeps this pose during the next frame.
		Camera.main.GetComponent<CameraFollow>().enabled = false;
		Host.Step();

		Assert.Equal(50, background.fieldOfView);
		Assert.Equal(main.transform.forward, background.transform.forward);
		Assert.Equal(main.transform.forward, sky.transform.forward);
		Assert.Equal(DepthTextureMode.Depth, depth.depthTextureMode);
		Assert.Equal(DepthTextureMode.DepthNormals, normals.depthTextureMode);
		var rect = viewport.GetComponent<Camera>().rect;
		Assert.Equal((0.1f, 0.2f, 0.5f, 0.6f), ((float)System.Math.Round(rect.x, 3), (float)System.Math.Round(rect.y, 3), (float)System.Math.Round(rect.width, 3), (float)System.Math.Round(rect.height, 3)));
		// The value 1.2 matches fullSize 2 times the rect height 0.6.
		Assert.Equal(1.2f, viewport.GetComponent<Camera>().orthographicSize, 3);
		// A draw region from 0.25 to 0.75 of a 200-wide widget gives a clip 100 wide, at the
		// widget's full height of 100.
		Assert.Equal(new Vector4(-50, 0, 100, 100), clipPanel.baseClipRegion);
		Assert.True(clipPanel.enabled);
		clip.drawRegion = new Vector4(0.5f, 0, 0.5f, 1);
		Host.Step();
		// A draw region with equal left and right edges has zero width, and the clip panel then
		// turns off.
		Assert.False(clipPanel.enabled);

		// The ship's controls are turned off so the tilt below only affects the facing camera.
		Ship.GetComponent<AnimatorSpaceshipControls>().enabled = false;
		Host.Tilt(new Vector3(1, 0, 0));
		var facing = Scenes.Node("Facing Camera").AddComponent<CameraFacingController>();
		Host.Step();
		Assert.Equal(Vector3.down, facing.transform.rotation * Vector3.right);
		facing.UpdateOffset();
		facing.MoveToDesiredLocation();
		Host.Step();
		Assert.Equal(Vector3.forward, facing.transform.forward);
		// After UpdateOffset and MoveToDesiredLocation, the camera sits 60 units behind the ship
		// and 15 above it.
		Assert.Equal(Ship.transform.position - Ship.transform.forward * 60 + Ship.transform.up * 15, facing.transform.position);

		SystemInfo.supportsGyroscope = true;
		Input.gyro.attitude = Quaternion.Euler(0, 30, 0);
		var gyroFacing = Scenes.Node("Gyro Facing Camera").AddComponent<CameraFacingController>();
		Host.Step();
		// With gyroscope support on, a camera added now follows the 30 degree yaw of the attitude
		// instead of the tilt.
		Assert.Equal(Quaternion.Euler(0, 30, 0) * Vector3.forward, gyroFacing.transform.forward);
		var gyro = Scenes.Node("Gyro Camera").AddComponent<Gyro>();
		Host.Step();
		Assert.True(Input.gyro.enabled);
		Assert.Equal("camParent", gyro.transform.parent.name);
		var expected = Quaternion.Euler(0, 30, 0) * new Quaternion(0, 0, 1, 0);
		// The Gyro camera turns the gyroscope on and is placed under a parent named camParent. Its
		// local rotation applies the attitude after Quaternion(0, 0, 1, 0), which is a half turn
		// about z.
		Assert.Equal(expected * Vector3.forward, gyro.transform.localRotation * Vector3.forward);

		var webcam = Scenes.Node("Room").AddComponent<MeshRenderer>().gameObject.AddComponent<StartBackgroundCamera>();
		var texture = (WebCamTexture)webcam.GetComponent<Renderer>().material.mainTexture;
		Assert.Equal((640, 480), (texture.width, texture.height));
		Assert.True(texture.isPlaying);
		Object.Destroy(webcam.gameObject);
		Host.Step();
		// The 640 by 480 webcam texture plays while its object exists and stops one frame after
		// the object is destroyed.
		Assert.False(texture.isPlaying);
	}

	[Fact]
	public void EffectsSpawnersAndTriggersDoTheirWork()
	{
		StartLevel(DifficultyLevel.Noob);
		var fps = Scenes.Node("FPS");
		fps.AddComponent<UILabel>();
		fps.AddComponent<MXTFPSmonitor>();
		var material = new Material();
		var sorter = Scenes.Node("Sorter").AddComponent<RenderQueueSorter>();
		Settings.MusicVolume = 0.5f;
		var music = Scenes.Node("Music").AddComponent<MusicPlayer>();
		music.Ducking = 2;
		var planet = Scenes.Node("Planet").AddComponent<SU_Planet>();
		planet.planetRotation = new Vector3(0, 90, 0);
		var thruster = Ship.GetComponentInChildren<Thruster>();
		thruster.GetComponent<ParticleSystem>().particleCount = 10;
		thruster.Thrusting = true;
		Host.Build(() =>
		{
			// The sorter variable is replaced by the one built here, which lists a null material
			// beside the real one.
			sorter = Scenes.Node("Sorter").AddComponent<RenderQueueSorter>();
			sorter.queueGroups = new[] { new RenderQueueSorter.QueueGroup { materials = new[] { material, null }, queue = 3100 } };
		});
		Host.Run(1);

		Assert.Equal("60.00 FPS", fps.GetComponent<UILabel>().text);
		Assert.Equal(3100, material.renderQueue);
		// A destroyed component compares equal to null through Unity's overloaded ==, so the
		// sorter has removed itself after applying queue 3100.
		Assert.True(sorter == null);
		Assert.Equal(0.5f, music.GetComponent<AudioSource>().volume);
		music.Ducking = 0.5f;
		Host.Step();
		// With MusicVolume 0.5, a Ducking of 2 left the volume at 0.5, while a Ducking of 0.5
		// gives 0.5 × 0.5 = 0.25.
		Assert.Equal(0.25f, music.GetComponent<AudioSource>().volume);
		// A planet rotation of 90 degrees about y over the one second run turns forward (0, 0, 1)
		// onto right (1, 0, 0), checked to two decimals.
		Assert.Equal(1, Vector3.Dot(planet.transform.forward, Vector3.right), 2);
		Assert.True(thruster.GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal(0.5f, thruster.GetComponent<Light>().intensity, 3);

		var rock = Host.Asset(() => Scenes.Node("Rock"));
		var field = Scenes.Node("Field");
		field.transform.position = new Vector3(0, 0, 1000);
		Host.Build(() =>
		{
			var spherical = field.AddComponent<SphericalAsteroidField>();
			spherical.datas = new[] { new Spawner.SpawnData { name = "Rock", prefab = rock } };
			spherical.asteroidCount = 20;
			spherical.radius = 50;
		});
		Host.Step();
		var rocks = Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.name == "Rock(Clone)").ToArray();
		Assert.Equal(20, rocks.Length);
		// Each of the 20 clones lies 50 units from the field centre at z 1000, within a tolerance
		// of 0.1.
		Assert.All(rocks, r => Assert.Equal(50, (r.position - field.transform.position).magnitude, 1));
		Assert.All(rocks, r => Assert.InRange(r.localScale.x, 10, 20));
		var region = field.AddComponent<RegionSpawner>();
		region.datas = new[] { new Spawner.SpawnData { name = "Rock", prefab = rock } };
		region.size = new Vector3(10, 0, 4);
		var spot = region.Spawn().position;
		Assert.InRange(spot.x, -5, 5);
		// A region of size (10, 0, 4) centred on the field gives x within ±5 and z within 1000 ±
		// 2.
		Assert.InRange(spot.z, 998, 1002);

		Find("Respawn").transform.position = new Vector3(0, 0, -10);
		var respawn = Scenes.Node("Hole");
		respawn.AddComponent<BoxCollider>().isTrigger = true;
		respawn.AddComponent<Respawn>();
		respawn.transform.position = Ship.transform.position;
		Host.Step();
		// A trigger overlapping the ship sends it to the Respawn object's position (0, 0, -10).
		Assert.Equal(new Vector3(0, 0, -10), Ship.transform.position);
		Object.Destroy(respawn);

		var finish = Scenes.Node("Finish");
		finish.AddComponent<BoxCollider>().isTrigger = true;
		finish.AddComponent<Finish>();
		finish.transform.position = Ship.transform.position + new Vector3(0, 0, 30);
		Level.AddObject(finish.transform);
		// The finish trigger 30 units ahead must end play within 3 seconds; the 6 extra seconds
		// give the end menu time to appear.
		Assert.True(Host.RunUntil(() => !Level.playing, 3));
		Host.Run(6);
		var menus = Object.FindObjectsOfType(typeof(LevelEndMenu));
		Assert.Single(menus);
		Assert.Single(Object.FindObjectsOfType(typeof(EndPopup)));
		var end = (LevelEndMenu)menus[0];
		// The final score may exceed the sum of its parts by 0 to 5, and it is stored as the Noob
		// high score.
		Assert.InRange(end.finalScore - (end.distance + end.boost + end.closeCalls + end.multiplier + end.armor + end.completion), 0, 5);
		Assert.Equal(end.finalScore, Progress.FindSpaceScore(DifficultyLevel.Noob).Score);
	}
}
