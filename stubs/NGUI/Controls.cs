// Stand-in for NGUI's controls: buttons, toggles, sliders, event triggers, animation players.
// A tap reaches them as OnClick and OnPress, sent by Host.Tap.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] bool mIsEnabled = true;
	// As in NGUI, a disabled button's collider is off, so taps do not reach it.
	public bool isEnabled
	{
		get { return mIsEnabled && enabled; }
		set
		{
			mIsEnabled = value;
			var c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
		}
	}
	protected void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public int group;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (value == mValue || !value && group != 0 && !optionCanBeNone) return;
			mValue = value;
			if (value && group != 0)
				foreach (var other in FindObjectsOfType(typeof(UIToggle)).Cast<UIToggle>())
					if (other != this && other.group == group && other.mValue)
					{
						other.mValue = false;
						other.Changed();
					}
			Changed();
		}
	}

	void Changed()
	{
		var previous = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = previous;
	}

	// A toggle that starts on runs its onChange, as NGUI's does.
	protected void Start() { if (mValue) Changed(); }

	protected void OnClick() { if (enabled) value = !value; }
}

public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();
	public OnDragFinished onDragFinished;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1;

	public float value
	{
		get { return mValue; }
		set
		{
			value = Mathf.Clamp01(value);
			if (value == mValue) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	protected void OnPress(bool pressed) { EventDelegate.Execute(pressed ? onPress : onRelease); }
	protected void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1;
}

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	public enum EnableCondition { DoNothing, EnableThenPlay, IgnoreDisabledState }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

// Plays an Animation and, when it has run its length, runs onFinished and may deactivate it.
public class ActiveAnimation : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	Animation mAnim;
	AnimationOrTween.Direction mDirection;
	AnimationOrTween.DisableCondition mDisable;

	public static ActiveAnimation Play(Animation anim, AnimationOrTween.Direction playDirection)
	{
		return Play(anim, null, playDirection, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
	}

	public static ActiveAnimation Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection,
		AnimationOrTween.EnableCondition enableBeforePlay, AnimationOrTween.DisableCondition disableCondition)
	{
		if (!anim.gameObject.activeInHierarchy)
		{
			if (enableBeforePlay != AnimationOrTween.EnableCondition.EnableThenPlay) return null;
			anim.gameObject.SetActive(true);
		}
		var aa = anim.GetComponent<ActiveAnimation>() ?? anim.gameObject.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		aa.mDirection = playDirection;
		aa.mDisable = disableCondition;
		aa.onFinished.Clear();
		// The direction is not applied to the clip here; it only decides deactivation in Update.
		// NGUI's ActiveAnimation plays the clip backward for Reverse by giving its state a
		// negative speed.
		if (string.IsNullOrEmpty(clipName)) anim.Play(); else anim.Play(clipName);
		aa.enabled = true;
		return aa;
	}

	protected void Update()
	{
		if (mAnim == null || mAnim.isPlaying) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
		if (mDisable != AnimationOrTween.DisableCondition.DoNotDisable && (int)mDisable == (int)mDirection)
			gameObject.SetActive(false);
	}
}

public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public AnimationOrTween.EnableCondition ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
	public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public void Play(bool forward, bool onlyIfDifferent)
	{
		var anim = target ?? GetComponent<Animation>();
		var dir = forward ? playDirection : (AnimationOrTween.Direction)(-(int)playDirection);
		var aa = ActiveAnimation.Play(anim, clipName, dir, ifDisabledOnPlay, disableWhenFinished);
		if (aa != null) aa.onFinished.AddRange(onFinished);
	}

	protected void OnClick() { if (enabled) Play(true, false); }
}
