// Stand-in for iTween: ValueTo, MoveTo and MoveFrom as a component on the target that eases
// over its time, calling onupdate with the value (a float) and oncomplete at the end.
// Callbacks are delegates, or method names sent to oncompletetarget (default the target).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInSine, easeOutSine }

	Hashtable args;
	float elapsed, time, delay;
	EaseType ease;
	Func<float, object> value;
	Action<object> apply;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		// With an odd number of arguments, the last one is dropped silently here; iTween instead
		// logs an error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	static float F(Hashtable h, string key, float def)
	{
		return h.Contains(key) ? Convert.ToSingle(h[key]) : def;
	}

	static iTween Launch(GameObject target, Hashtable args, Func<float, object> value, Action<object> apply)
	{
		var tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.time = F(args, "time", 1);
		tween.delay = F(args, "delay", 0);
		// Only an EaseType value is read, and anything else falls back to easeOutSine; iTween also
		// accepts the ease name as a string, and its default is easeOutExpo.
		tween.ease = args["easetype"] is EaseType e ? e : EaseType.easeOutSine;
		tween.value = value;
		tween.apply = apply;
		return tween;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		float from = F(args, "from", 0), to = F(args, "to", 0);
		Launch(target, args, t => from + (to - from) * t, v => Callback(target, args, "onupdate", v));
	}

	static Vector3 Goal(Vector3 start, Hashtable args)
	{
		return new Vector3(F(args, "x", start.x), F(args, "y", start.y), F(args, "z", start.z));
	}

	static Func<Transform, Vector3> Getter(Hashtable args)
	{
		return args["islocal"] is bool local && local ? (Func<Transform, Vector3>)(t => t.localPosition) : t => t.position;
	}

	static void Set(Transform t, Hashtable args, Vector3 p)
	{
		if (args["islocal"] is bool local && local) t.localPosition = p; else t.position = p;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		var t = target.transform;
		var start = Getter(args)(t);
		var end = Goal(start, args);
		Launch(target, args, k => Vector3.Lerp(start, end, k), v => Set(t, args, (Vector3)v));
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		var t = target.transform;
		var end = Getter(args)(t);
		var start = Goal(end, args);
		Set(t, args, start);
		Launch(target, args, k => Vector3.Lerp(start, end, k), v => Set(t, args, (Vector3)v));
	}

	static void Callback(GameObject target, Hashtable args, string key, object v)
	{
		switch (args[key])
		{
			case Action<object> action: action(v); break;
			case string method:
				var receiver = args[key + "target"] as GameObject ?? target;
				receiver.SendMessage(method, v);
				break;
		}
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
			default: return Mathf.Sin(t * Mathf.PI / 2);
		}
	}

	protected void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float k = time <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / time);
		var v = value(Ease(k));
		apply(v);
		if (k < 1) return;
		Destroy(this);
		Callback(gameObject, args, "oncomplete", v);
	}
}
