/*
 * Fills a UIGrid with one listing for each challenge that matches the proposed session difficulty
 * every time it is enabled, and marks those already in the user's achieved list. Every listing is
 * destroyed when it is disabled. The challengeListings array links the two steps.
 */
using UnityEngine;
using System.Linq;

public class ChallengeList : MonoBehaviour {

  public GameObject challengePrefab;

  private UIGrid grid;

  private ChallengeListing[] challengeListings;

  protected void Awake() {
    grid = GetComponentInChildren<UIGrid>();
    // Starts empty so the array is never null.
    challengeListings = new ChallengeListing[0];
  }

  protected void OnEnable() {
    // Create one for every available difficulty of challenge
    var items = new System.Collections.Generic.List<ChallengeListing>();
    var currentChallenges = Challenges.Instance.challenges.Where(c => c.difficulty == Session.proposed.difficulty);

    // Snapshot of the ids already achieved. ToArray fixes it, while currentChallenges stays a lazy
    // query that the loop below evaluates again.
    var prevChallenges = currentChallenges.Where(c => UserProgress.Instance.achievedChallenges.Contains(c.id)).Select(c => c.id).ToArray();
    foreach (var challenge in currentChallenges) {
      var listing = NGUITools.AddChild(grid.gameObject, challengePrefab).GetComponent<ChallengeListing>();
      listing.Title = challenge.title;
      listing.Description = challenge.description;
      listing.Reward = challenge.reward;

      if (prevChallenges.Contains(challenge.id)) {
        listing.Status = ChallengeListing.CompletionState.PreviouslyCompleted;
      } else {
        listing.Status = ChallengeListing.CompletionState.Incomplete;
      }

      items.Add(listing);
    }

    // Lays out the newly added children in the grid.
    grid.Reposition();
    challengeListings = items.ToArray();
  }

  protected void OnDisable() {
    foreach (var i in challengeListings) {
      Destroy(i.gameObject);
    }
    challengeListings = new ChallengeListing[0];
  }
}
