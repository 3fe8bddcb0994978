/*
 * Shows the briefing screen. Each time it is enabled, its listed widgets are switched off and back
 * on one frame later, and PlayGame refreshes the session and then loads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BriefingMenu : Menu {

  public UIWidget[] toggleThese;

  protected override void OnEnable() {
    base.OnEnable();
    foreach (var w in toggleThese) {
      w.enabled = false;
    }
    StartCoroutine(ToggleItems());
  }

  IEnumerator ToggleItems() {
    yield return null;
    foreach (var w in toggleThese) {
      w.enabled = true;
    }
  }

  public void PlayGame() {
    Session.UpdateInstance();
    Session.instance.Load();
  }
}
