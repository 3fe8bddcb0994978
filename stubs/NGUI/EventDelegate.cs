// Stand-in for NGUI's EventDelegate: a callback, or a target and method name with parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public Parameter() { }
		public Parameter(UnityEngine.Object obj) { this.obj = obj; }
		public object value { get { return obj; } }
	}

	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	[NonSerialized] Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call)
	{
		mCallback = call;
		// A method of a behaviour is stored by name, so that a clone calls its own copy.
		if (call.Target is MonoBehaviour mb && call.Method.IsPublic) { mTarget = mb; mMethodName = call.Method.Name; mCallback = null; }
	}
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public Parameter[] parameters { get { return mParameters; } set { mParameters = value; } }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null) return false;
		var m = mTarget.GetType().GetMethods().First(x => x.Name == mMethodName && x.GetParameters().Length == (mParameters?.Length ?? 0));
		m.Invoke(mTarget, mParameters?.Select(p => p.value).ToArray());
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray()) d.Execute();
	}
}
