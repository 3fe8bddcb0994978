/*
 * Runs a scripted tutorial through an Animator when Settings.ShowTutorial is on, starting from the
 * level's Started event. It steps through tilt, swipe, ability, boost and progress prompts. Each
 * step sets a trigger and waits for the player to act, seen through the ship's x position, the
 * player animator's current state or the ability's AbilityUsed event, then Correct plays a
 * confirmation sound. At the end it clears the tutorial setting and calls level.StartGame.
 */
using UnityEngine;
using System.Collections;

public class TutorialPanelController : Menu {

	public float incomingWaitDuration = 3f;
	/// <summary>
	/// The player's x must pass -tiltThreshold and then +tiltThreshold to clear the tilt steps.
	/// </summary>
	public float tiltThreshold = 15f;
	public AudioClip correct;
	
	private Animator _animator;
	private LevelController level;
	private Transform playerTransform;
	private SpecialAbility playerAbility;
	private Animator playerAnimator;
	
	/// <summary>
	/// Write-only; sets the 'Show Receiver' animator bool.
	/// </summary>
	public bool Receiver { set { _animator.SetBool("Show Receiver", value); } }

	protected override void Awake() {
		base.Awake();
		_animator = GetComponent<Animator>();
		level = GameObject.FindWithTag("GameController").GetComponent<LevelController>();
		if (Settings.ShowTutorial) {
			// Without the setting, this panel never subscribes and the tutorial never runs.
			level.Started += DoTutorial;
		}
		playerTransform = GameObject.FindWithTag("Player").transform;
		playerAnimator = playerTransform.GetComponentInChildren<Animator>();
		playerAbility = playerTransform.GetComponent<SpecialAbility>();
		panel.Refresh();
	}

	private void DoTutorial() {
		_animator.enabled = true;
		StartCoroutine(Tutorial());
	}

	private IEnumerator Tutorial() {
		// Incoming transmissions...
		_animator.SetTrigger("Incoming");
		yield return new WaitForSeconds(incomingWaitDuration); // Wait happens after transition to 'Incoming'
		_animator.Play("Off");
		Receiver = true; // Set this after animation has transitioned to 'Off'
		yield return new WaitForSeconds(1f);

		// Tilt to move
		_animator.SetTrigger("Show Tilting");
		yield return new WaitForSeconds(incomingWaitDuration);
		_animator.SetTrigger("Tilt Left");
		while (playerTransform.position.x > -tiltThreshold) {
			yield return null;
		}
		// Not awaited, so the Tilt Right prompt follows at once.
		StartCoroutine(Correct(0));
		_animator.SetTrigger("Tilt Right");
		while (playerTransform.position.x < tiltThreshold) {
			yield return null;
		}
		yield return StartCoroutine(Correct(1f));
		
		// Swiping Controls
		_animator.SetTrigger("Show Swiping");
		yield return new WaitForSeconds(incomingWaitDuration);
		// Each swipe prompt waits for the base layer to be back in Flying, so it is not shown in
		// the middle of a maneuver.
		yield return StartCoroutine(WaitForPlayerState(0, "Flying"));
		_animator.SetTrigger("Swipe Left");
		yield return StartCoroutine(WaitForPlayerState(0, "BarrelRollL"));
		yield return StartCoroutine(Correct(1));
		yield return StartCoroutine(WaitForPlayerState(0, "Flying"));
		_animator.SetTrigger("Swipe Right");
		yield return StartCoroutine(WaitForPlayerState(0, "BarrelRollR"));
		yield return StartCoroutine(Correct(1));
		yield return StartCoroutine(WaitForPlayerState(0, "Flying"));
		_animator.SetTrigger("Swipe Up");
		yield return StartCoroutine(WaitForPlayerState(0, "PitchUp"));
		yield return StartCoroutine(Correct(1));
		yield return StartCoroutine(WaitForPlayerState(0, "Flying"));
		_animator.SetTrigger("Swipe Down");
		yield return StartCoroutine(WaitForPlayerState(0, "PitchDown"));
		yield return StartCoroutine(Correct(1f));
		yield return StartCoroutine(WaitForPlayerState(0, "Flying"));

		// Ability
		playerAbility.Recharge();
		if (playerAbility is Repulsor) {
			_animator.SetTrigger("Repulse");
		}
		else if (playerAbility is Hyperdrive) {
			_animator.SetTrigger("Teleport");
		}
		// The handler is attached only for this step and removed once it has set abilityUsed.
		playerAbility.AbilityUsed += HandleAbilityUsed;
		abilityUsed = false;
		while (!abilityUsed) {
			yield return null;
		}
		playerAbility.AbilityUsed -= HandleAbilityUsed;
		yield return StartCoroutine(Correct(1f));

		// Boosters
		_animator.SetTrigger("Boost");
		// The boost step watches animator layer 1 rather than the base layer.
		yield return StartCoroutine(WaitForPlayerState(1, "Thrusters On"));
		yield return StartCoroutine(Correct(1f));

		// Progress Meter
		_animator.SetTrigger("Progress");
		yield return new WaitForSeconds(3f);

		// Completion
		_animator.Play("Off");
		yield return new WaitForSeconds(1f);
		Receiver = false;

		// Clearing the setting makes later loads skip the subscription in Awake.
		if (Settings.ShowTutorial) {
			Settings.ShowTutorial = false;
		}
		yield return new WaitForSeconds(2f);
		level.StartGame();
	}

	/// <summary>
	/// Plays the sound, turns the prompt off, then waits the given number of seconds before the
	/// caller continues.
	/// </summary>
	private IEnumerator Correct(float wait) {
		AudioSource.PlayClipAtPoint(correct, transform.position, Settings.SoundVolume);
		_animator.Play("Off");
		yield return new WaitForSeconds(wait);
	}

	/// <summary>
	/// Polls each frame until the layer's current state has the given name; it keeps waiting for as
	/// long as the name never matches.
	/// </summary>
	private IEnumerator WaitForPlayerState(int layerIndex, string state) {
		while (!playerAnimator.GetCurrentAnimatorStateInfo(layerIndex).IsName(state)) {
			yield return null;
		}
	}

	/// <summary>
	/// Reset before each subscription so an earlier use does not end the wait.
	/// </summary>
	private bool abilityUsed = false;
	private void HandleAbilityUsed() {
		print ("Ability Used");
		abilityUsed = true;
	}
}
