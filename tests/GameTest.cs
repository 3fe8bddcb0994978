using System;
using System.IO;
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
	}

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

	public virtual void Dispose()
	{
		Assert.DoesNotContain(Host.Output, line => line.StartsWith("Exception"));
	}
}
