/*
 * Serializable record of one result: difficulty, score, timestamp and game mode.
 */
using UnityEngine;

[System.Serializable]
public class DifficultyProgress {

  public DifficultyLevel Difficulty { get; set; }
  public int Score { get; set; }
  public System.DateTime Timestamp { get; set; }
  public GameMode Mode { get; set; }
}
