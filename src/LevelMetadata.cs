/*
 * Maps each level name to a movie name and an ar flag. The list lives in a ScriptableObject asset
 * that is loaded from Resources on first access and cached.
 */
using UnityEngine;

[System.Serializable]
public class LevelMetadata {

  public string level;
  public string movie;
  public bool ar;
}

public class LevelMetadatas : ScriptableObject {

  public const string FILE = "LevelMetadatas";

  private static LevelMetadatas instance;
  public static LevelMetadatas Instance {
    get {
      if (!instance) {
        instance = Resources.Load<LevelMetadatas>(FILE);
      }

      return instance;
    }
  }

  public LevelMetadata[] levelMetadatas;
}
