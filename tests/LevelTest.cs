using System.Linq;
using UnityEngine;

// Starts the space level as the loader does, and puts objects in the ship's way as its spawners do.
public abstract class LevelTest : GameTest
{
	protected ContinuousSpaceLevel Level;
	protected AnimatorSpaceship Ship;
	protected Pooler Pooler;

	// With the way cleared, the spawners put what they spawn far to the side, out of the ship's reach.
	protected void StartLevel(DifficultyLevel difficulty = DifficultyLevel.Easy, string vehicle = "Space_Jet", bool tutorial = false, bool clearTheWay = true)
	{
		Settings.Initialize();
		Settings.ShowTutorial = tutorial;
		Session.instance = new Session { difficulty = difficulty, vehicle = vehicle, level = "Space" };
		Scenes.Register();
		Host.LoadScene("Space");
		Host.Step();
		Level = Object.FindObjectOfType<ContinuousSpaceLevel>();
		Ship = Level.spaceship;
		Pooler = Level.GetComponent<Pooler>();
		if (clearTheWay)
			foreach (var spawner in new Spawner[] { Level.asteroidSpawner, Level.coinSpawner, Level.powerupSpawner, Level.superCoinSpawner })
				spawner.transform.position += new Vector3(500, 0, 0);
	}

	// A pooled object put ahead of the ship, moving toward it with the rest of space.
	protected GameObject Place(string name, float x = 0, float ahead = 30)
	{
		var t = Pooler.Create(name, Ship.transform.position + new Vector3(x, 0, ahead), Quaternion.identity);
		Level.AddObject(t);
		return t.gameObject;
	}

	// Flies into an asteroid placed in the ship's lane.
	protected void HitAsteroid()
	{
		int health = Ship.Health;
		Place("Asteroid");
		Host.RunUntil(() => Ship.Health < health, 3);
	}

	protected static UIButton Hud(string name) { return Find<UIButton>("UI Root/HUD/" + name); }
}
