/*
 * Checks that Progress and Settings survive a restart: progress is written with Progress.Save and
 * read back with LoadFile, and high scores keep one best entry per difficulty. A save naming an
 * unexpected type is refused while a missing file loads as a new UserProgress, and settings
 * defaults are set once and kept across Host.Reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// Progress and settings survive a restart.
public class SavingTests : GameTest
{
	/// <summary>
	/// Builds a space-flight score entry for one difficulty, stamped with the current UTC time.
	/// </summary>
	static DifficultyProgress Score(DifficultyLevel level, int score)
	{
		return new DifficultyProgress { Difficulty = level, Score = score, Timestamp = DateTime.UtcNow, Mode = GameMode.SpaceFlight };
	}

	[Fact]
	public void SavedProgressLoadsBack()
	{
		// A UTC time down to the second, so the round trip shows the exact moment comes back.
		var read = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);
		Progress.cash = 1234;
		Progress.inventory.Add("armor");
		Progress.inventory.Add("2x");
		Progress.achievedChallenges.Add("fast-e");
		Progress.newsRead = read;
		Progress.AddSpaceScore(Score(DifficultyLevel.Easy, 500));
		Progress.AddSpaceScore(Score(DifficultyLevel.Hard, 80));
		Progress.Save();

		var loaded = LoadFile(SaveFile);
		Assert.Equal(1234, loaded.cash);
		Assert.Equal(new[] { "armor", "2x" }, loaded.inventory);
		Assert.Equal(new[] { "fast-e" }, loaded.achievedChallenges);
		Assert.Equal(read, loaded.newsRead);
		Assert.Equal(500, loaded.FindSpaceScore(DifficultyLevel.Easy).Score);
		Assert.Equal(80, loaded.FindSpaceScore(DifficultyLevel.Hard).Score);
		// A difficulty with no saved entry reads back as score 0.
		Assert.Equal(0, loaded.FindSpaceScore(DifficultyLevel.Medium).Score);
	}

	[Fact]
	public void OnlyTheHigherScoreOfADifficultyIsKept()
	{
		Progress.AddSpaceScore(Score(DifficultyLevel.Easy, 500));
		Progress.AddSpaceScore(Score(DifficultyLevel.Easy, 300));
		Assert.Equal(500, Progress.FindSpaceScore(DifficultyLevel.Easy).Score);

		Progress.AddSpaceScore(Score(DifficultyLevel.Easy, 800));
		Progress.AddSpaceScore(Score(DifficultyLevel.Medium, 100));
		Assert.Equal(800, Progress.FindSpaceScore(DifficultyLevel.Easy).Score);
		// A lower score leaves the entry and a higher one replaces it; each difficulty keeps a
		// single entry, so two remain.
		Assert.Equal(2, Progress.spaceHighScores.Count);
	}

	[Fact]
	public void AFileNamingAForeignTypeIsRefused()
	{
		var path = Path.Combine(Application.persistentDataPath, "foreign.sav");
		var inventory = Progress.inventory;
		// Progress is serialized with its inventory swapped for a HashSet, which loading must
		// refuse with SerializationException; the original collection is put back right after.
		Progress.inventory = new HashSet<string> { "armor" };
		using (var fs = File.Create(path)) new BinaryFormatter().Serialize(fs, Progress);
		Progress.inventory = inventory;

		Assert.Throws<SerializationException>(() => LoadFile(path));
		// A missing file loads as a new UserProgress instead of throwing.
		Assert.IsType<UserProgress>(LoadFile(Path.Combine(Application.persistentDataPath, "missing.sav")));
	}

	[Fact]
	public void RemoveAllOfTakesEveryCopy()
	{
		// Three copies of armor are added; every one goes, leaving only 2x.
		foreach (var item in new[] { "armor", "2x", "armor", "armor" }) Progress.inventory.Add(item);
		Progress.RemoveAllOf("armor");
		Assert.Equal(new[] { "2x" }, Progress.inventory);
	}

	[Fact]
	public void SettingsGetDefaultsOnceAndSurviveARestart()
	{
		// Deleting the prefs file and resetting gives a first run with defaults; a later
		// Initialize must not overwrite changed values, and they survive the reset.
		File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"));
		Host.Reset();
		Settings.Initialize();
		Assert.Equal(1f, Settings.MusicVolume);
		Assert.True(Settings.ShowTutorial);
		Assert.True(Settings.ShowShopHelp);

		Settings.SoundVolume = 0.25f;
		Settings.ShowTutorial = false;
		Settings.Initialize();
		Host.Reset();

		Assert.Equal(0.25f, Settings.SoundVolume);
		Assert.False(Settings.ShowTutorial);
		Assert.Equal(1f, Settings.MusicVolume);
	}
}
