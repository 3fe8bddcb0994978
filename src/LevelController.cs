/*
 * Base controller for a level: it tracks score, cash and timed score multipliers, and subclasses
 * supply Win, Lose and StartInit. Start pushes cash and score to the pause menu, runs StartInit
 * and then either raises Started or calls StartGame. StartGame sets playing and turns inventory
 * items into multipliers. While playing, collected cash is written to UserProgress and saved on a
 * BackgroundTask. Points pass through AddPoints, which applies the highest active multiplier, and
 * Update counts down only that multiplier's time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public abstract class LevelController : MonoBehaviour {

  [Tooltip("Yes for playing, no for done")]
  public bool playing;
  [Tooltip("Pause menu controller")]
  public PauseMenu menu;
  [Tooltip("End Menu Prefab")]
  public GameObject endMenuPrefab;

  [Tooltip("Current score")]
  [SerializeField]
  private float score;

  public event System.Action Started;

  protected int initialCash;
  protected Transform[] spawnLocations;
  /// <summary>
  /// Running total of the extra points that came from multipliers alone.
  /// </summary>
  public float MultiplierPoints { get; private set; }

  private List<ScoreMultiplierProgress> activeMultipliers = new List<ScoreMultiplierProgress>();
  public int Cash {
    get {
      return UserProgress.Instance.cash;
    }
    private set {
      if (playing) {
        var prevCash = UserProgress.Instance.cash;
        // Clamped at zero. A save runs on a worker thread, and the menu is updated only when the
        // stored value actually changed.
        UserProgress.Instance.cash = Mathf.Max(value, 0);
        if (prevCash != UserProgress.Instance.cash) {
          BackgroundTask.FromTask(UserProgress.Instance.Save);
          menu.Cash = UserProgress.Instance.cash;
        }
      }
    }
  }
  public float Score {
    get {
      return score;
    }
    protected set {
      var prevScore = score;
      score = Mathf.Max(value, 0);
      // The menu shows the floored score, and only when it changed.
      if (prevScore != score) menu.Score = Mathf.FloorToInt(score);
    }
  }

  public virtual void StartGame() {
    playing = true;
    // Apply inventory
    var inventory  = UserProgress.Instance.inventory.ToArray();
    foreach (var value in inventory) {
      switch (value) {
      case "2x":
        CollectMultiplier(ScoreMultiplier.Two);
        UserProgress.Instance.inventory.Remove(value);
        break;
      case "3x":
        CollectMultiplier(ScoreMultiplier.Three);
        UserProgress.Instance.inventory.Remove(value);
        break;
      case "5x":
        CollectMultiplier(ScoreMultiplier.Five);
        UserProgress.Instance.inventory.Remove(value);
        break;
      }
    }
  }

  /// <summary>
  /// Evaluates the multiplier and returns the points applied
  /// </summary>
  /// <returns>The total points applied</returns>
  /// <param name="points">Points to award</param>
  public float AddPoints(float points) {
    var actualMultiplier = 1;
    var highestMultiplier = FindHighestMultiplier();
    if (highestMultiplier != null) {
      switch (highestMultiplier.multiplier) {
      case ScoreMultiplier.Two:
        actualMultiplier *= 2;
        break;
      case ScoreMultiplier.Three:
        actualMultiplier *= 3;
        break;
      case ScoreMultiplier.Five:
        actualMultiplier *= 5;
        break;
      }
    }

    // Example: 10 points under the Three multiplier give 30, adding 20 to MultiplierPoints and 30
    // to Score.
    var newPoints = points * actualMultiplier;
    var multPoints = newPoints - points;
    MultiplierPoints += multPoints;
    Score += newPoints;
    return newPoints;
  }

  /// <summary>
  /// Adds points and shows a multiplier popup
  /// </summary>
  /// <param name="points">Points.</param>
  public void AddBonusPoints(float points) {
    var newPoints = AddPoints(points);
    menu.PopupBonusPoints(Mathf.FloorToInt(newPoints));
  }

  public ScoreMultiplierProgress FindHighestMultiplier() {
    ScoreMultiplierProgress highestMultiplier = null;
    foreach (var active in activeMultipliers) {
      // CompareTo orders by the ScoreMultiplier enum's underlying values, so the entry with the
      // largest value wins; on a tie the first one found is kept.
      if (highestMultiplier == null || active.CompareTo(highestMultiplier) > 0) {
        highestMultiplier = active;
      }
    }
    return highestMultiplier;
  }

  public void CollectMultiplier(ScoreMultiplier mult) {
    // Find a progress with the same multiplier
    ScoreMultiplierProgress match = null;
    foreach (var multiplierProgress in activeMultipliers) {
      if (multiplierProgress.multiplier == mult) {
        match = multiplierProgress;
        break;
      }
    }

    if (match != null) {
      // Collecting a held multiplier extends its timer. At 4 seconds into 10, another pickup makes
      // the duration 20 and the progress 1 - 4/20 = 0.8.
      match.duration += 10.0f;
    } else {
      activeMultipliers.Add(new ScoreMultiplierProgress {
        duration = 10.0f,
        multiplier = mult
      });
    }
  }

  public void Quit() {
    Loader.LoadDefault();
  }

  public void CollectCash(int amount) {
    Cash += amount;
  }

  protected virtual void Awake() {
    // Cash before play begins; it is protected so subclasses can read it.
    initialCash = Cash;

    if (!menu) {
      menu = (PauseMenu)FindObjectOfType(typeof(PauseMenu));
    }

    spawnLocations = GameObject.FindGameObjectsWithTag("Respawn").Select(go => go.transform).ToArray();
  }

  protected void Start() {
    menu.Cash = UserProgress.Instance.cash;
    Score = 0;

    StartInit();

    if (Started != null) {
      Started();
    } else {
      StartGame();
    }
  }

  protected virtual void Update() {
    var highestMultiplier = FindHighestMultiplier();
    if (highestMultiplier != null) {
      menu.FieldMultiplier = highestMultiplier.multiplier;

      // Only the highest multiplier's time advances; lower ones wait until it expires.
      highestMultiplier.elapsedTime += Time.deltaTime;
      var progress = 1.0f - highestMultiplier.elapsedTime / highestMultiplier.duration;
      menu.MultiplierProgress = progress;
      // Example: 5 seconds into 10 gives 0.5. Past the duration the progress turns negative, the
      // menu gets that value for this frame and the entry is removed.
      if (progress < 0f) {
        activeMultipliers.Remove(highestMultiplier);
      }
    } else {
      menu.FieldMultiplier = ScoreMultiplier.None;
    }
  }

  public abstract void Win();

  public abstract void Lose();

  protected abstract void StartInit();

  public class ScoreMultiplierProgress : System.IComparable<ScoreMultiplierProgress> {
    public ScoreMultiplier multiplier;
    public float duration;
    public float elapsedTime;

    public int CompareTo(ScoreMultiplierProgress p) {
      return multiplier.CompareTo(p.multiplier);
    }
  }
}
