using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the device afresh: empty scene, time 0, no progress, no cash.
public abstract class GameTest : IDisposable
{
	[ModuleInitializer]
	internal static void UseTemporaryDataPath()
	{
		var path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", path);
		Environment.SetEnvironmentVariable("GAME_HOSTS", NoFeed);
	}

	// The news feed's host points at a closed loopback port unless a test starts a feed server.
	protected const string NoFeed = "news.example=127.0.0.1:1";

	protected static UserProgress Progress { get { return UserProgress.Instance; } }

	protected GameTest()
	{
		Host.Reset();
		Progress.cash = 0;
		Progress.inventory.Clear();
		Progress.achievedChallenges.Clear();
		Progress.spaceHighScores.Clear();
		Progress.newsRead = default(DateTime);
		Session.instance = new Session();
		Session.proposed = new Session();
	}

	protected static string SaveFile { get { return Path.Combine(Application.persistentDataPath, "playerProgress.sav"); } }

	// The game's own loader, as it runs at start for the singleton.
	protected static UserProgress LoadFile(string path)
	{
		try { return (UserProgress)typeof(UserProgress).GetMethod("LoadProgress", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { path }); }
		catch (TargetInvocationException e) { throw e.InnerException; }
	}

	// Steps frames until the condition holds, waiting in real time for what the network does.
	protected static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
	{
		var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
		while (!condition() && DateTime.UtcNow < end)
		{
			Host.Step();
			System.Threading.Thread.Sleep(5);
		}
		return condition();
	}

	// A tap on a UI object below "UI Root", then time for what it shows.
	protected static void Tap(string path, float then = 1)
	{
		Host.Tap(Find("UI Root/" + path));
		Host.Run(then);
	}

	protected static readonly string[] Shapes = { "Square", "Triangle", "Circle" };

	// Holds the shape that the age gate asks for, as long as the gate wants.
	protected static void HoldPromptedShape(float seconds = 3.1f)
	{
		var prompt = Find<UILabel>("UI Root/Age Gate/Prompt").text;
		var shape = Shapes.Single(s => prompt.Contains(s.ToUpper()));
		Host.Press(Find("UI Root/Age Gate/" + shape), true);
		Host.Run(seconds);
		Host.Press(Find("UI Root/Age Gate/" + shape), false);
	}

	protected static void LoadMain()
	{
		Scenes.Register();
		Host.LoadScene("Main");
	}

	protected static GameObject Find(string path) { return Scenes.Find(path); }

	protected static T Find<T>(string path) { return Find(path).GetComponent<T>(); }

	// Sets a private static, as a fresh start of the app would have it.
	protected static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
	}

	public virtual void Dispose()
	{
		Assert.DoesNotContain(Host.Output, line => line.StartsWith("Exception"));
	}
}
