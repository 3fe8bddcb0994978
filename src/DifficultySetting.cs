/*
 * Serializable plain data describing one difficulty level's settings, with no behavior of its own.
 */
using System;
[System.Serializable]
public class DifficultySetting
{
	public DifficultyLevel level;
	
	public string name;
	
	public float length;
	
	/// <summary>
	/// One entry per vehicle, each holding three medal time limits.
	/// </summary>
	public VehicleTimes[] times;
	
	public float spawnEvery;
	
	public int startingHealth;
	
	public float[] scaleFactors;
	
	[System.Serializable]
	public class VehicleTimes
	{
		public string vehicle;
		
		public float bronzeTimeLimit;
		
		public float silverTimeLimit;
		
		public float goldTimeLimit;
	}
}
