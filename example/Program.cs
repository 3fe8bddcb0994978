// The start: the game from its loader scene to a finished space level, played by the host
// as a player would, tilting the device and holding the boost at times.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	static void Tap(string path, float then = 1)
	{
		Host.Tap(Scenes.Find(path));
		Host.Run(then);
	}

	static void Main()
	{
		// The news feed comes from a loopback server, as the device would have it from the web.
		var feed = new FeedServer("[{\"guid\": \"1\", \"pubDate\": \"2026-12-01 09:00:00\", \"description\": \"New: the Space Cruiser.\"}]");
		Environment.SetEnvironmentVariable("GAME_HOSTS", "news.example=" + feed.Address);
		Scenes.Register();
		Host.LoadScene("Loader");
		Host.RunUntil(() => Scenes.Find("UI Root/Loader/Start").activeSelf);
		Tap("UI Root/Loader/Start");

		// First start: the start screen. Turn the tutorial off in the settings, then play.
		Tap("UI Root/Start/Settings");
		if (Scenes.Find("UI Root/Settings").GetComponentInChildren<UIToggle>().value) Tap("UI Root/Settings/Tutorial");
		Tap("UI Root/Settings/Close");
		Tap("UI Root/Start/Start");
		Tap("UI Root/Landing/Play");
		Tap("UI Root/Play/Play Now");
		Host.RunUntil(() => Application.loadedLevelName == Session.instance.level);

		var level = UnityEngine.Object.FindObjectOfType<ContinuousSpaceLevel>();
		var boost = Scenes.Find("UI Root/HUD/Boost");
		for (int second = 0; level.playing; second++)
		{
			Host.Tilt(new Vector3(Mathf.Sin(second * 0.7f) * 0.4f, 0, 0));
			if (second % 6 == 0) Host.Press(boost, true);
			if (second % 6 == 3) Host.Press(boost, false);
			Host.Run(1);
		}
		Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<LevelEndMenu>() != null, 10);
		Host.Run(2);

		var endMenu = UnityEngine.Object.FindObjectOfType<LevelEndMenu>();
		Console.WriteLine();
		Console.WriteLine("End menu:");
		foreach (var label in endMenu.GetComponentsInChildren<UILabel>().Where(l => l.transform.parent == endMenu.transform))
			Console.WriteLine("  {0,-16}{1}", label.name, label.text);
		var medal = new[] { "Gold", "Silver", "Bronze", "No Medal" }.First(m => endMenu.transform.Find(m).gameObject.activeSelf);
		Console.WriteLine("  {0,-16}{1}", "Medal", medal);
		feed.Dispose();
	}
}
