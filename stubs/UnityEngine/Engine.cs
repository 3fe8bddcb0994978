// Stand-in for Unity's engine services: Time, Input, Screen, Application, Debug, PlayerPrefs,
// Handheld, SystemInfo, yield instructions, AsyncOperation and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0; timeScale = 1; }
		internal static void BeginFrame(float dt) { frameCount++; unscaledDeltaTime = dt; deltaTime = dt * timeScale; }
		internal static void EndFrame() { time += deltaTime; realtimeSinceStartup += unscaledDeltaTime; }
	}

	public enum KeyCode { None, Escape, Q, Space, Return }

	// Reads nothing (zero gravity, identity attitude) until it is enabled.
	public class Gyroscope
	{
		Vector3 _gravity;
		Quaternion _attitude = Quaternion.identity;
		public bool enabled;
		public float updateInterval;
		/// <summary>
		/// Gravity and attitude can be set here; in Unity both are read-only and come from the
		/// device.
		/// </summary>
		public Vector3 gravity { get { return enabled ? _gravity : Vector3.zero; } set { _gravity = value; } }
		public Quaternion attitude { get { return enabled ? _attitude : Quaternion.identity; } set { _attitude = value; } }
	}

	public static class Input
	{
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		internal static bool mouseDown;
		public static Gyroscope gyro { get; private set; } = new Gyroscope();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Only button 0 ever reports down, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return mouseDown && button == 0; }
		internal static void EndFrame() { keysDown.Clear(); mouseDown = false; }
		internal static void Reset() { acceleration = mousePosition = Vector3.zero; gyro = new Gyroscope(); EndFrame(); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// These are fixed values; Unity's report the device's actual sensors.
		/// </summary>
		public static bool supportsGyroscope = false;
		public static bool supportsAccelerometer = true;
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>
		/// These are writable fields; in Unity, width and height are read-only and come from the
		/// display.
		/// </summary>
		public static int width = 1280, height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
		public static ScreenOrientation orientation;
		internal static void Reset() { width = 1280; height = 720; sleepTimeout = SleepTimeout.SystemSetting; }
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate;
		public static string persistentDataPath { get { return Host.DataPath; } }
		public static void OpenURL(string url) { Host.Record("OpenURL: " + url); }
		/// <summary>
		/// This does not end the program: it records the call and sends OnApplicationQuit to the
		/// active behaviours, then returns. Unity's Quit closes the application.
		/// </summary>
		public static void Quit()
		{
			Host.Record("Quit");
			foreach (var b in Host.components.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToArray())
				Messages.Send(b, "OnApplicationQuit");
		}
		public static void LoadLevel(int index) { Host.pendingScene = Host.SceneName(index); }
		public static void LoadLevel(string name) { Host.pendingScene = Host.SceneName(name); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Host.pendingAsync = new AsyncOperation { scene = Host.SceneName(name) };
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Record("Log: " + message); }
		public static void LogWarning(object message) { Host.Record("Warning: " + message); }
		/// <summary>
		/// The context is dropped here; Unity uses it only to link the message to an object in the
		/// editor.
		/// </summary>
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Host.Record("Error: " + message); }
		public static void LogException(Exception e) { Host.Record("Exception: " + e); }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Handheld
	{
		public static void Vibrate() { Host.Record("Vibrate"); }
		/// <summary>
		/// No movie is played, and the result is always true.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode)
		{
			Host.Record("Movie: " + path);
			return true;
		}
	}

	// Saved as JSON in persistentDataPath; Host.Reset reads the file again, as an app restart does.
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static PlayerPrefs() { Load(); }
		internal static void Load()
		{
			values = File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
				: new Dictionary<string, JsonElement>();
		}
		/// <summary>
		/// Only this writes the file. Unity also writes PlayerPrefs when the application quits,
		/// which Application.Quit here does not.
		/// </summary>
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(values)); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static float GetFloat(string key, float def = 0) { return values.TryGetValue(key, out var v) ? v.GetSingle() : def; }
		/// <summary>
		/// A value saved with SetFloat that has a fraction makes GetInt throw here, and a value
		/// saved with SetInt reads through GetFloat. Unity keeps the types apart and returns the
		/// default instead.
		/// </summary>
		public static int GetInt(string key, int def = 0) { return values.TryGetValue(key, out var v) ? v.GetInt32() : def; }
		public static void SetFloat(string key, float value) { values[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetInt(string key, int value) { values[key] = JsonSerializer.SerializeToElement(value); }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	// A real HTTP GET. GAME_HOSTS ("host=127.0.0.1:port,...") sends a host to a loopback server over plain HTTP.
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<HttpResponseMessage> request;
		byte[] body;
		string failure;

		public WWW(string url)
		{
			this.url = url;
			var uri = new Uri(url);
			var map = (Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "").Split(',')
				.Select(p => p.Split('=')).FirstOrDefault(p => p.Length == 2 && p[0] == uri.Host);
			if (map != null) uri = new Uri("http://" + map[1] + uri.PathAndQuery);
			request = client.GetAsync(uri);
		}

		public string url { get; private set; }
		public bool isDone
		{
			get
			{
				if (!request.IsCompleted) return false;
				if (body == null && failure == null)
				{
					if (request.IsFaulted) failure = request.Exception.GetBaseException().Message;
					else if (!request.Result.IsSuccessStatusCode) failure = (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;
					body = request.IsFaulted ? new byte[0] : request.Result.Content.ReadAsByteArrayAsync().Result;
				}
				return true;
			}
		}
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone ? body : null; } }
		public string text { get { return isDone ? System.Text.Encoding.UTF8.GetString(body) : null; } }
		/// <summary>
		/// The body is empty here; Unity's Dispose aborts the request and frees its data.
		/// </summary>
		public void Dispose() { }
	}
}
