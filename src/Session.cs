/*
 * Holds the game's choices in two static sessions. Menus edit proposed, and UpdateInstance copies
 * it into instance, so later menu edits leave the running game alone until the next copy. Load
 * starts the chosen level, passing its movie when metadata exists.
 */
using System;
using System.Linq;

public class Session : ICloneable {
	public static Session instance = new Session();
	
	public static Session proposed = new Session();
	
	public GameMode mode;
	
	public DifficultyLevel difficulty;
	
	public string level;
	
	public string vehicle = "Space_Jet";

	public static void UpdateInstance()
	{
		instance = (Session)proposed.Clone();
	}

	public void Load() 
	{
		var mds = from lm in LevelMetadatas.Instance.levelMetadatas
					where lm.level == this.level
					select lm;
		// The Single call below throws if more than one metadata entry names this level.
		if (mds.Count() > 0)
		{
			Loader.Load(this.level, mds.Single().movie);
		}
		else 
		{
			Loader.Load(this.level);
		}
	}
	
	public object Clone ()
	{
		return new Session
		{
			mode = this.mode,
			difficulty = this.difficulty,
			level = this.level,
			vehicle = this.vehicle
		};
	}
}
