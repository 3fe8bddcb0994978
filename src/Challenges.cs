/*
 * Holds the challenge definitions in a ScriptableObject asset that is loaded from Resources on
 * first access and cached in a static field. Each Challenge records its id, difficulty, text and
 * reward.
 */
using UnityEngine;

[System.Serializable]
public class Challenge {

  public string id;

  public DifficultyLevel difficulty;

  public string title;

  public string description;

  public int reward;

}

public class Challenges : ScriptableObject {

  public const string FILE = "Challenges";

  private static Challenges instance;
  public static Challenges Instance {
    get {
      if (!instance) {
        instance = Resources.Load<Challenges>(FILE);
      }

      return instance;
    }
  }

  public Challenge[] challenges;
}
