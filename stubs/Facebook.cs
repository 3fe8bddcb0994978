// Stand-in for the Facebook SDK, plain: each call is recorded in the device output.
using System;
using UnityEngine;

public class FBResult
{
	public string Text { get; private set; }
	public FBResult(string text) { Text = text; }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public static class FB
{
	public static bool IsLoggedIn { get; internal set; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		Host.Record("FB.Init");
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Host.Record("FB.Login: " + scope);
		// In this stub Login always succeeds at once with an empty result and sets IsLoggedIn. The
		// real SDK asks the user first, and the login can fail or be cancelled.
		IsLoggedIn = true;
		if (callback != null) callback(new FBResult(""));
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
		string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
		string actionLink = "", string reference = "", FacebookDelegate callback = null)
	{
		Host.Record("FB.Feed: link=" + link + " caption=" + linkCaption + " picture=" + picture);
		if (callback != null) callback(new FBResult(""));
	}
}
