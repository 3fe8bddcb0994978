/*
 * Loads the DifficultySettings asset from Resources on first access, caches it and exposes its
 * per-difficulty settings array.
 */
using UnityEngine;

public class DifficultySettings : ScriptableObject {

  public const string fileName = "DifficultySettings";

  private static DifficultySettings instance;
  public static DifficultySettings Instance {
    get {
      if (!instance) {
        instance = Resources.Load<DifficultySettings>(fileName);
      }

      return instance;
    }
  }

  public DifficultySetting[] settings;
}
