/*
 * Settings screen created on demand from the Settings resource under the first UI root and reused
 * afterwards. The slider and toggle handlers write straight through to Settings. UpdateUI copies
 * stored values back into the widgets on show and after defaults are restored. Buttons are enabled
 * only once the show animation finishes.
 */
using UnityEngine;
using System;

public class SettingsMenu : Menu
{
	private static SettingsMenu instance;

	public UISlider soundVolumeSlider;

	public UISlider musicVolumeSlider;

	public UIToggle tutorialToggle;

	public UILabel versionLabel;

	public string reviewGatePrompt = "If you are not over 13 years old, you will need permission from your parents before you can leave the app.";
	
	private Animation _animation;

	public float MusicVolume
	{
		get
		{
			return Settings.MusicVolume;
		}
		set
		{
			Settings.MusicVolume = value;
		}
	}

	public float SoundVolume
	{
		get
		{
			return Settings.SoundVolume;
		}
		set
		{
			Settings.SoundVolume = value;
		}
	}

	public bool ShowTutorial
	{
		get
		{
			return Settings.ShowTutorial;
		}
		set
		{
			Settings.ShowTutorial = value;
		}
	}

	/// <summary>
	/// The static instance keeps a single menu. Once that object is destroyed, the Unity null check
	/// fails and a new one is created.
	/// </summary>
	public static void ShowSettingsMenu()
	{
		if (!instance)
		{
			GameObject gameObject = NGUITools.AddChild(UIRoot.list[0].gameObject, Resources.Load<GameObject>("Settings"));
			instance = gameObject.GetComponent<SettingsMenu>();
		}
		instance.Show();
	}
	
	protected override void Awake()
	{
		base.Awake();
		_animation = GetComponent<Animation>();
		versionLabel.text = MobileVersionUtility.Version;
	}
	
	private void Show()
	{
		// Widgets are filled before the animation plays, so they already show stored values as the
		// menu appears.
		UpdateUI();
		// The finish callback is bound by method name, so EnableButtons must keep that name.
		ActiveAnimation.Play(_animation, _animation.clip.name, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable).onFinished = new System.Collections.Generic.List<EventDelegate>
		{
			new EventDelegate(this, "EnableButtons")
		};
	}
	
	public void UpdateMusicSetting ()
	{
		MusicVolume = musicVolumeSlider.value;
	}
	
	public void UpdateSoundSettings () 
	{
		SoundVolume = soundVolumeSlider.value;
	}
	
	public void UpdateTutorialSetting ()
	{
		ShowTutorial = tutorialToggle.value;
	}
	
	public void RestoreDefaults ()
	{
		Settings.Defaults();
		// Only the volumes are reset, but the whole UI is refreshed so the sliders match the
		// stored values.
		UpdateUI();
	}

	public void ShowStore()
	{
		// The store page opens only through the age-gate dialog, which is given the prompt text.
		AgeGate.ShowDialog(delegate
		{
			Application.OpenURL("market://details?id=com.pelbevik.hesstoytruckgame");
		}, reviewGatePrompt);
	}
	
	private void UpdateUI()
	{
		musicVolumeSlider.value = this.MusicVolume;
		soundVolumeSlider.value = this.SoundVolume;
		tutorialToggle.value = ShowTutorial;
	}
}
