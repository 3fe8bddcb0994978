// Stand-in for the Unity player and the device: scenes, the frame loop, coroutines, device
// input and output. The example and the tests drive the game through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;
		internal float waitUntil;
		internal int waitFrame;
		internal bool done;
	}

	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static List<Component> deferAwake;
		internal static bool buildingAsset;
		internal static string pendingScene;
		internal static AsyncOperation pendingAsync;

		// What the device was asked to do, and what the game logged, in order.
		public static readonly List<string> Output = new List<string>();
		public static string VersionName = "1.0";
		public static string PackageName = "com.example.game";

		public static void Reset()
		{
			foreach (var g in objects.ToArray()) if (!g.isAsset) Prefabs.DestroyNow(g);
			destroyQueue.Clear();
			coroutines.Clear();
			scenes.Clear();
			pendingScene = null;
			pendingAsync = null;
			Output.Clear();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.loadedLevelName = "";
			PlayerPrefs.Load();
			FB.IsLoggedIn = false;
			SystemInfo.supportsGyroscope = false;
		}

		// Registers a scene; the first one registered is index 0.
		public static void AddScene(string name, Action build)
		{
			int i = scenes.FindIndex(s => s.name == name);
			if (i >= 0) scenes[i] = (name, build); else scenes.Add((name, build));
		}

		// Loads a scene at once, as the player does when the game starts.
		public static void LoadScene(string name)
		{
			foreach (var g in objects.Where(o => !o.isAsset && !o.dontDestroy && o.transform.parent == null).ToArray())
				Prefabs.DestroyNow(g);
			Application.loadedLevelName = name;
			Build(scenes.Single(s => s.name == name).build);
		}

		internal static string SceneName(object level)
		{
			return level is int i ? scenes[i].name : (string)level;
		}

		// Runs code that creates scene objects, then wakes them all, as a scene load does.
		public static void Build(Action build)
		{
			var outer = deferAwake;
			deferAwake = new List<Component>();
			try { build(); }
			finally
			{
				var list = deferAwake;
				deferAwake = outer;
				foreach (var c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) c.Activate();
			}
		}

		// Creates objects that are assets (prefabs): not in the scene, never woken.
		public static GameObject Asset(Func<GameObject> build)
		{
			var outer = buildingAsset;
			buildingAsset = true;
			try { return build(); }
			finally { buildingAsset = outer; }
		}

		internal static Object[] Find(Type type, Func<Component, bool> keep)
		{
			var found = components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && keep(c)).ToArray();
			var array = Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return (Object[])array;
		}

		#region Frames
		public static void Step(float dt = 1f / 60f)
		{
			Time.BeginFrame(dt);
			foreach (var b in Live<MonoBehaviour>())
				if (!b.started && b.isActiveAndEnabled) { b.started = true; Messages.Send(b, "Start"); }
			if (Time.deltaTime > 0)
			{
				Call("FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			Call("Update");
			RunCoroutines(false);
			// Animators follow their controllers, and playing clips send the events they pass.
			foreach (var a in Live<Animator>()) a.Follow();
			foreach (var a in Live<Animation>()) a.SendEvents();
			Call("LateUpdate");
			RunCoroutines(true);
			while (destroyQueue.Count > 0)
			{
				var batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in batch) Prefabs.DestroyNow(o);
			}
			// An async load climbs to 0.9, shows that for a frame at least, then activates when allowed.
			if (pendingAsync != null && pendingAsync.progress >= 0.9f && pendingAsync.allowSceneActivation)
			{
				pendingScene = pendingAsync.scene;
				pendingAsync.progress = 1;
				pendingAsync.isDone = true;
				pendingAsync = null;
			}
			else if (pendingAsync != null) pendingAsync.progress = Math.Min(0.9f, pendingAsync.progress + 0.3f);
			if (pendingScene != null)
			{
				var name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
			Time.EndFrame();
			Input.EndFrame();
		}

		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (float t = 0; t < seconds; t += dt) Step(dt);
		}

		// Steps frames until the condition holds; false if it did not within the time.
		public static bool RunUntil(Func<bool> condition, float seconds = 60, float dt = 1f / 60f)
		{
			for (float t = 0; t < seconds; t += dt)
			{
				if (condition()) return true;
				Step(dt);
			}
			return condition();
		}

		static IEnumerable<T> Live<T>() where T : Behaviour
		{
			return components.OfType<T>().Where(c => !c.destroyed && c.isActiveAndEnabled).ToArray();
		}

		static void Call(string message)
		{
			foreach (var b in Live<MonoBehaviour>())
				if (b.isActiveAndEnabled && b.started) Messages.Send(b, message);
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(Component owner)
		{
			foreach (var c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
			coroutines.RemoveAll(c => c.done);
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { c.done = true; return; }
			c.wait = c.routine.Current;
			c.waitFrame = Time.frameCount;
			if (c.wait is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			switch (c.wait)
			{
				case null: return Time.frameCount > c.waitFrame;
				case WaitForSeconds _: return Time.time >= c.waitUntil;
				case Coroutine inner: return inner.done;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				default: return Time.frameCount > c.waitFrame;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (Ready(c, endOfFrame)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}
		#endregion

		#region Device input
		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }
		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
		public static void Swipe(Vector2 start, float angle, float speed = 1000)
		{
			IT_Gesture.Raise(new SwipeInfo { startPoint = start, angle = angle, speed = speed });
		}

		// A tap on the centre of a UI object: OnPress(true), OnPress(false), then OnClick, as
		// NGUI's UICamera sends them. An object whose collider is off gets nothing.
		public static void Tap(GameObject target)
		{
			UICamera.lastWorldPosition = target.transform.position;
			Press(target, true);
			Press(target, false);
			SendUI(target, "OnClick", null);
		}
		public static void Press(GameObject target, bool pressed) { SendUI(target, "OnPress", pressed); }

		// A touch on the screen at a point, seen by Input during the next frame.
		public static void TapScreen(Vector2 point)
		{
			Input.mousePosition = point;
			Input.mouseDown = true;
		}
		static void SendUI(GameObject target, string message, object arg)
		{
			var collider = target.GetComponent<Collider>();
			if (collider != null && !collider.enabled) return;
			UICamera.currentTouchObject = target;
			foreach (var c in target.components.ToArray())
				if (c is MonoBehaviour b && b.isActiveAndEnabled) Messages.Send(b, message, arg);
		}
		#endregion

		#region Device output
		public static void Record(string what)
		{
			Output.Add(what);
			Console.WriteLine(what);
		}
		public static bool Saw(string prefix) { return Output.Any(o => o.StartsWith(prefix)); }
		#endregion

		internal static string DataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}
}
