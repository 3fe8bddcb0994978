/*
 * Holds the player's persistent progress, covering cash, inventory IDs, challenges, news-read time
 * and per-difficulty high scores, as a singleton. First access to Instance reads the save file
 * from the persistent data path with BinaryFormatter, or starts empty when the file is missing;
 * Save writes back only that instance.
 */
using System;

using System.Collections.Generic;
using System.IO;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using System.Linq;

using UnityEngine;
using System.Collections;
[Serializable()]
public class UserProgress
{
	private const string FILE_NAME = "playerProgress.sav";
	
	public int cash;
	
	public ICollection<string> inventory;
	public ICollection<string> achievedChallenges;
	
	public DateTime newsRead;
	
	#region Obsolete
	[OptionalField, Obsolete()]
	public ICollection<DifficultyLevel> completedSpaceTutorials;
	#endregion
	
	// New fields need to be created using an OnDeserializing method
	#region Best scores
	
	public ICollection<DifficultyProgress> spaceHighScores;
	
	#endregion
	
	#region Defaults
	private UserProgress()
	{
		Initialize();
	}
	#endregion
	#region Progress
	private static readonly string persistentDataPath = Application.persistentDataPath;//Xcode build crashed as it wasn't able to get the path with p/Invoke 
	private static string fullPath = null;
	private static string FullPath
    {
        get
        {
			if (fullPath == null)
				fullPath = Path.Combine(persistentDataPath, FILE_NAME);
            return fullPath;
        }
    }
	private void Initialize()
	{
		inventory = new List<string>();
		spaceHighScores = new List<DifficultyProgress>();
		achievedChallenges = new List<string>();
	}
	
	/// <summary>
	/// Runs before stored field values are restored, so the lists exist even for fields absent from
	/// older save files, while fields present in the file overwrite them.
	/// </summary>
	[OnDeserializing]
	private void HandleOnDeserializing(StreamingContext sc)
	{
		Initialize();
	}
	
	public DifficultyProgress FindSpaceScore(DifficultyLevel difficulty)
	{
		// Returns the stored entry only when exactly one matches; with none or several it returns
		// a fresh entry holding just the difficulty, which is not in the collection.
		var scores = spaceHighScores.Where(dp => dp.Difficulty == difficulty);
		return (scores.Count() == 1) ? scores.Single() : new DifficultyProgress{
			Difficulty = difficulty
		};
	}
	
	public void AddSpaceScore(DifficultyProgress score)
	{
		var old = FindSpaceScore(score.Difficulty);
		// Only a strictly higher score replaces the old entry; ties and lower scores are dropped.
		if (score.Score > old.Score)
		{
			spaceHighScores.Remove(old);
			spaceHighScores.Add(score);
		}
	}
	
	public void RemoveAllOf(string id)
	{
		// Counts first, then removes one match per pass, since ICollection.Remove deletes only one
		// occurrence.
		int count = inventory.Count(item => item == id);
		for (int i = 0; i < count; i++)
		{
			inventory.Remove(id);
		}
	}
	
	#endregion
	#region Persistence
	public void Save()
	{
		if (this == Instance)
		{
			lock (fullPath)
			{
				using (FileStream fs = File.OpenWrite(FullPath))
				{
					BinaryFormatter binaryFormatter = new BinaryFormatter();
					binaryFormatter.Serialize(fs, this);
				}
			}
		}
	}
	private static UserProgress LoadProgress(string path)
	{
		if (File.Exists(path))
		{
			lock (fullPath)
			{
				using (FileStream fs = File.OpenRead(path))
				{
					BinaryFormatter binaryFormatter = new BinaryFormatter();
					// The binder accepts only primitives, enums, string, DateTime, List<> and
					// arrays of accepted types, and types from this assembly; anything else throws
					// SerializationException.
					binaryFormatter.Binder = new ProgressBinder();
					return (UserProgress)binaryFormatter.Deserialize(fs);
				}
			}
		}
		else
		{
			return new UserProgress();
		}
	}
	private static UserProgress LoadProgressFromDefault()
	{
		return LoadProgress(FullPath);
	}
	
	private sealed class ProgressBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == null || !IsAllowed(type))
				throw new SerializationException("Unexpected type in progress file: " + typeName);
			return type;
		}
		
		private static bool IsAllowed(Type type)
		{
			if (type.IsArray)
				return IsAllowed(type.GetElementType());
			if (type.IsGenericType)
				return type.GetGenericTypeDefinition() == typeof(List<>) && type.GetGenericArguments().All(IsAllowed);
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime)
				|| type.Assembly == typeof(UserProgress).Assembly;
		}
	}
	#endregion
	
	#region Singleton
	internal class PlayerProgressInstance
	{
		/// <summary>
		/// The file is loaded when this nested class initializes, so a read or deserialization
		/// failure surfaces as a TypeInitializationException from Instance.
		/// </summary>
		internal static UserProgress instance = LoadProgressFromDefault();
	}
	public static UserProgress Instance
	{
		get
		{
			return PlayerProgressInstance.instance;
		}
	}
	#endregion
}
