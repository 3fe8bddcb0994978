/*
 * End-of-level screen. Awake creates one listing per challenge at the session difficulty and
 * snapshots which ones were already achieved. OnEnable then marks each listing as previously
 * completed, just completed or incomplete by comparing that snapshot with the current achieved
 * list. ShowEndMenu activates the menu, fills the labels from fields set beforehand, turns on the
 * widgets for the medal and plays the intro animation before enabling buttons. BuyNow opens a
 * store page behind the AgeGate check, and Share posts the score through FB.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class LevelEndMenu : Menu {

  public UILabel finalScoreLabel;
  public UILabel timeLabel;
  /// <summary>
  /// Set by the caller before ShowEndMenu and shown as minutes and two-digit seconds; for example,
  /// 125 seconds shows "2:05".
  /// </summary>
  public TimeSpan elapsedTime;
  public MedalType medal;
  public UIWidget[] noMedalObjects;
  public UIWidget[] bronzeObjects;
  public UIWidget[] silverObjects;
  public UIWidget[] goldObjects;
  public int finalScore;

  public UILabel highScoreLabel;                  
  public UIGrid challengeContainer;               
  public GameObject challengePrefab;              

  public UILabel difficultyLabel;

  public UILabel challengeCoinsLabel;
  public int challengeCoins;
  public UILabel distanceLabel;
  public int distance;
  public UILabel boostedLabel;
  public int boost;
  public UILabel closeCallLabel;
  public int closeCalls;
  public UILabel completionLabel;
  public int completion;
  public UILabel multiplierLabel;
  public int multiplier;
  public UILabel armorLabel;
  public int armor;

  private ChallengeListing[] challengeListings;
  private IEnumerable<string> previousChallenges;

  [ContextMenu("Show End Menu")]
  public void ShowEndMenu() {
    // Restore the system sleep timeout now that play has ended
    Screen.sleepTimeout = SleepTimeout.SystemSetting;

    Activate();
    panel.ParentHasChanged();

    // N0 adds group separators and no decimals in the current culture; for example, 12345 shows
    // "12,345" in en-US.
    finalScoreLabel.text = finalScore.ToString("N0");
    timeLabel.text = string.Format("{0}:{1}", elapsedTime.Minutes.ToString(), elapsedTime.Seconds.ToString("D2"));
    highScoreLabel.text = UserProgress.Instance.FindSpaceScore(Session.instance.difficulty).Score.ToString("N0");
    // Single throws unless exactly one setting has the session's level.
    difficultyLabel.text = DifficultySettings.Instance.settings.Where(ds => ds.level == Session.instance.difficulty).Single().name.ToUpper();

    // Only the matching group is switched on; widgets in the other groups are not switched off
    // here.
    switch (medal) {
      case MedalType.Bronze:
        foreach (var w in bronzeObjects) {
          w.gameObject.SetActive(true);
        }
        break;
      case MedalType.Silver:
        foreach (var w in silverObjects) {
          w.gameObject.SetActive(true);
        }
        break;
      case MedalType.Gold:
        foreach (var w in goldObjects) {
          w.gameObject.SetActive(true);
        }
        break;
      default:
        foreach (var w in noMedalObjects) {
          w.gameObject.SetActive(true);
        }
        break;
    }

    challengeCoinsLabel.text = challengeCoins.ToString("N0");
    distanceLabel.text       = distance.ToString("N0");
    boostedLabel.text        = boost.ToString("N0");
    closeCallLabel.text      = closeCalls.ToString("N0");
    completionLabel.text     = completion.ToString("N0");
    multiplierLabel.text     = multiplier.ToString("N0");
    armorLabel.text          = armor.ToString("N0");

    var anim = ActiveAnimation.Play(GetComponent<Animation>(), AnimationOrTween.Direction.Forward);
    // Replaces any existing finish callbacks; EnableButtons is looked up by name on this
    // component.
    anim.onFinished = new List<EventDelegate> {
      new EventDelegate(this, "EnableButtons")
    };
  }

  protected override void OnEnable() {
    base.OnEnable();

    var achieved = UserProgress.Instance.achievedChallenges;

    foreach (var s in challengeListings) {
      // Example: a challenge achieved during this run is absent from the Awake snapshot but
      // present in the achieved list, so it shows as just completed.
      if (previousChallenges.Contains(s.ChallengeName)) {
        s.Status = ChallengeListing.CompletionState.PreviouslyCompleted;
      } else if (achieved.Contains(s.ChallengeName)) {
        s.Status = ChallengeListing.CompletionState.JustCompleted;
      } else {
        s.Status = ChallengeListing.CompletionState.Incomplete;
      }
    }
  }

  protected override void Awake() {
    base.Awake();

    if (challengeListings != null) {
      foreach (var i in challengeListings) {
        Destroy(i.gameObject);
      }
    }

    var items = new List<ChallengeListing>();

    var availableChallenges = Challenges.Instance.challenges.Where(c => c.difficulty == Session.instance.difficulty);
    // ToArray fixes the achieved set at Awake, so achievements made during play do not change it.
    previousChallenges = availableChallenges.Where(c => UserProgress.Instance.achievedChallenges.Contains(c.id)).Select(c => c.id).ToArray();
    foreach (var challenge in availableChallenges) {
      var listing = NGUITools.AddChild(challengeContainer.gameObject, challengePrefab).GetComponent<ChallengeListing>();
      // OnEnable matches on ChallengeName, so this field carries the challenge id.
      listing.ChallengeName = challenge.id;
      listing.Title = challenge.title;
      listing.Description = challenge.description;
      listing.Reward = challenge.reward;

      items.Add(listing);
    }
    challengeContainer.Reposition();

    challengeListings = items.ToArray();
  }

  public void LoadMainMenu() {
    Loader.LoadDefault();
  }

  public void PlayAgain() {
    Loader.Reload();
  }

  public void BuyNow() {
    // The store page opens only if the player completes the hold in the AgeGate dialog.
    AgeGate.ShowDialog(() => {
      Application.OpenURL("https://store.example");
    });
  }

  public void Share() {
    var text = string.Format("I just scored {0:N0} in the Pelbevik Toy Truck App!", finalScore);

    var link = "https://store.example/games.html";

    // When FB.IsLoggedIn is true the post goes out at once; otherwise it is made from the callback
    // passed to FB.Login.
    if (FB.IsLoggedIn) {
      FB.Feed(picture: "https://cdn.example/game/facebook.png", linkCaption: text,
          link: link);
    } else {
      FB.Login("", (result) => {
        FB.Feed(picture: "https://cdn.example/game/facebook.png", linkCaption: text,
          link: link);
      });
    }
  }
}
