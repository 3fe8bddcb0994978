// Stand-in for Unity's rendering, sound and animation parts. Nothing is drawn or played:
// each part keeps its values, the screen reads back as black, clips keep time and send their events,
// and animators follow their controllers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue;
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; renderQueue = source.renderQueue; name = source.name; }
	}

	public class Renderer : Behaviour
	{
		public Material sharedMaterial;
		Material instance;
		// The first read gives this renderer its own copy of the shared material, as Unity does.
		public Material material
		{
			get
			{
				if (instance == null || instance != sharedMaterial) sharedMaterial = instance = new Material(sharedMaterial ?? new Material());
				return instance;
			}
			set { sharedMaterial = instance = value; }
		}
	}
	public class MeshRenderer : Renderer { }

	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public DepthTextureMode depthTextureMode;
		public static Camera main
		{
			get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled); }
		}
		float Tan { get { return Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (l.z * Tan * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * Tan) + 1) / 2 * Screen.height, l.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			var d = new Vector3((s.x / Screen.width * 2 - 1) * Tan * Aspect, (s.y / Screen.height * 2 - 1) * Tan, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public class Light : Behaviour { public float intensity = 1; }

	public class ParticleSystem : Component
	{
		public float duration = 1, startLifetime = 1;
		public bool enableEmission = true;
		public int particleCount;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object
	{
		public int samples = 44100;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public int timeSamples;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class GUIText : Behaviour { public string text; }

	public enum TextureFormat { ARGB32, RGB24, RGBA32 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		readonly bool mipmap;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			this.mipmap = mipmap;
			pixels = new Color[width * height];
		}
		// The screen reads back as black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
					pixels[(destY + y) * width + destX + x] = Color.black;
		}
		public void Apply() { }
		// One mip level down halves each side, each pixel the mean of the four above it.
		// A texture made without mipmaps has level 0 alone.
		public Color[] GetPixels(int miplevel)
		{
			if (miplevel > 0 && !mipmap) throw new ArgumentException("The texture has no mip level " + miplevel);
			Color[] p = pixels;
			int w = width, h = height;
			for (int level = 0; level < miplevel; level++)
			{
				int nw = Math.Max(1, w / 2), nh = Math.Max(1, h / 2);
				var next = new Color[nw * nh];
				for (int y = 0; y < nh; y++)
					for (int x = 0; x < nw; x++)
					{
						Color s = new Color(0, 0, 0, 0);
						for (int k = 0; k < 4; k++)
						{
							var c = p[Math.Min(h - 1, 2 * y + k / 2) * w + Math.Min(w - 1, 2 * x + k % 2)];
							s = new Color(s.r + c.r / 4, s.g + c.g / 4, s.b + c.b / 4, s.a + c.a / 4);
						}
						next[y * nw + x] = s;
					}
				p = next; w = nw; h = nh;
			}
			return (Color[])p.Clone();
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }

		// RGBA bytes, top row first, as image files store them.
		internal byte[] Bytes(int channels)
		{
			var data = new byte[width * height * channels];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					var c = pixels[(height - 1 - y) * width + x];
					var v = new[] { c.r, c.g, c.b, c.a };
					for (int k = 0; k < channels; k++) data[(y * width + x) * channels + k] = (byte)(Mathf.Clamp01(v[k]) * 255);
				}
			return data;
		}
		public byte[] EncodeToPNG()
		{
			using (var ms = new System.IO.MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(Bytes(4), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}
	}

	public struct WebCamDevice { public string name { get; internal set; } }

	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Camera 0" } }; } }
		public bool isPlaying { get; private set; }
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
		{
			width = requestedWidth;
			height = requestedHeight;
		}
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AnimationEvent { public string functionName; public float time; }

	public class AnimationClip : Object
	{
		public float length = 0.5f;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	// Plays named clips in time: a clip is playing until its length has passed, and sends each of
	// its events to its object when it passes the event's time.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		// Off unless the object sets it, so that only such clips play as the object is enabled.
		public bool playAutomatically;
		internal string playing;
		internal float startTime;
		float sent;
		public bool isPlaying { get { return playing != null && Time.realtimeSinceStartup - startTime < Length(playing); } }
		public bool IsPlaying(string name) { return playing == name && isPlaying; }
		AnimationClip Clip(string name) { return clips.Concat(new[] { clip }).FirstOrDefault(x => x != null && x.name == name); }
		float Length(string name)
		{
			var c = Clip(name);
			return c == null ? 0 : c.length;
		}
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			playing = name;
			startTime = Time.realtimeSinceStartup;
			sent = -1;
			return true;
		}
		public void Stop() { playing = null; }
		public void Sample() { }
		protected void OnEnable() { if (playAutomatically) Play(); }

		internal void SendEvents()
		{
			var c = playing == null ? null : Clip(playing);
			if (c == null) return;
			float t = Mathf.Min(Time.realtimeSinceStartup - startTime, c.length);
			foreach (var e in c.events)
				if (e.time > sent && e.time <= t) gameObject.SendMessage(e.functionName);
			sent = t;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public bool IsName(string n) { return name == n; }
	}

	// An animator controller, as data: each layer's states, the first its start, and their transitions.
	public class RuntimeAnimatorController : Object
	{
		public Layer[] layers = new Layer[0];
		public class Layer { public State[] states = new State[0]; }
		public class State { public string name; public float length; public Transition[] transitions = new Transition[0]; }
		// Taken when its trigger is set, when its bool has the wanted value, or, with neither, when the state's time is up.
		public class Transition { public string to, trigger, condition; public bool value; }
	}

	// Keeps parameters; the state of each layer is the one last set by Play, or that its controller led to.
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<int, string> states = new Dictionary<int, string>();
		readonly Dictionary<int, float> entered = new Dictionary<int, float>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
		public void SetTrigger(string name) { bools[name] = true; }
		public void ResetTrigger(string name) { bools[name] = false; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0; }
		public void Play(string state, int layer = -1)
		{
			states[Math.Max(layer, 0)] = state;
			entered[Math.Max(layer, 0)] = Time.time;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { name = states.TryGetValue(layer, out var s) ? s : null };
		}

		// Each frame, each layer of the controller takes the first transition whose condition holds.
		internal void Follow()
		{
			if (runtimeAnimatorController == null) return;
			var layers = runtimeAnimatorController.layers;
			for (int i = 0; i < layers.Length; i++)
			{
				if (!states.ContainsKey(i)) Play(layers[i].states[0].name, i);
				var state = layers[i].states.FirstOrDefault(s => s.name == states[i]);
				var next = state?.transitions.FirstOrDefault(t => t.trigger != null ? GetBool(t.trigger)
					: t.condition != null ? GetBool(t.condition) == t.value : Time.time - entered[i] >= state.length);
				if (next == null) continue;
				if (next.trigger != null) ResetTrigger(next.trigger);
				Play(next.to, i);
			}
		}
		public bool IsInTransition(int layer) { return false; }
	}
}
