/*
 * Base for the in-game HUD and pause screen. Its setters push time, score, cash, health and
 * multiplier state into labels and sprites. The health row grows by cloning the second sprite when
 * needed. RequestPause saves and zeroes the time scale and lets the screen sleep again. UnPause
 * restores both, and OnDestroy returns sleep to the system setting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(Animator))]
public abstract class PauseMenu : Menu
{
	[Tooltip("Label containing minutes")]
	public UILabel minutesLabel;
	[Tooltip("Label containing seconds")]
	public UILabel secondsLabel;
	[Tooltip("Label containing milliseconds")]
	public UILabel centisecondsLabel;
	[Tooltip("Label containing score")]
	public UILabel scoreLabel;
	[Tooltip("Label containing cash amount")]
	public UILabel cashLabel;
	[Tooltip("First sprite for health")]
	public UISprite firstHealth;
	[Tooltip("Second sprite for health")]
	public UISprite secondHealth;
	[Tooltip("Progress meter for score multiplier")]
	public UISprite multiplierProgress;
	public UISprite multi2;
	public UISprite multi3;
	public UISprite multi5;
	public UILabel highScoreLabel;

	public GameObject bonusPointsPopupLocation;
	public GameObject bonusPointsPrefab;
	
	protected float previousTimeScale;
	protected Animator _animator;
	protected List<UISprite> healthSprites=new List<UISprite>();
	
	public virtual float MultiplierProgress
	{
		set
		{
			multiplierProgress.fillAmount=value;
		}
	}
	
	public virtual ScoreMultiplier FieldMultiplier{
		set
		{
			multi2.enabled=false;
			multi3.enabled=false;
			multi5.enabled=false;
			// Only Two, Three and Five show a badge and the progress meter; any other value hides
			// the meter.
			switch(value)
			{
			case ScoreMultiplier.Five:
				multi5.enabled=true;
				multiplierProgress.enabled=true;
				break;
			case ScoreMultiplier.Three:
				multi3.enabled=true;
				multiplierProgress.enabled=true;
				break;
			case ScoreMultiplier.Two:
				multi2.enabled=true;
				multiplierProgress.enabled=true;
				break;
			default:
				multiplierProgress.enabled=false;
				break;
			}
		}
	}
	
	public virtual int Health
	{
		set
		{
			// Example with value 4 and two sprites: indices 0 and 1 are shown, then 2 and 3 are
			// cloned from secondHealth, anchored to the previous sprite and appended.
			for(int i=0;i<value;i++){
				if(i<healthSprites.Count)
				{
					healthSprites[i].alpha=1;
				}else{
					UISprite newSprite=((GameObject)Instantiate(secondHealth.gameObject)).GetComponent<UISprite>();
					// The list grows only in index order and starts with two sprites from Awake,
					// so index i-1 always exists here.
					UISprite last=healthSprites[i-1];
					newSprite.transform.parent=last.transform.parent;
					newSprite.transform.localScale=Vector3.one;
					newSprite.ParentHasChanged();
					newSprite.SetAnchor(last.transform);
					healthSprites.Add(newSprite);
				}
			}
			// Hides every sprite from index value onward, so value 1 hides all but the first. A
			// negative value hides nothing.
			for(int i=value;-1<i&&i<healthSprites.Count;i++)
			{
				healthSprites[i].alpha=0;
			}
		}
	}
	
	public virtual int Cash
	{
		set
		{
			cashLabel.text=value.ToString();
		}
	}
	
	public virtual TimeSpan TimeDisplay
	{
		set
		{
			minutesLabel.text=value.Minutes.ToString("D2");
			secondsLabel.text=value.Seconds.ToString("D2");
			// Shows hundredths: a milliseconds part of 234 gives 23. The minutes label leaves out
			// whole hours.
			centisecondsLabel.text=(value.Milliseconds/10).ToString("D2");
		}
	}
	
	public int Score
	{
		set
		{
			scoreLabel.text=value.ToString();
		}
	}
	
	public void PopupBonusPoints(int amount)
	{
		var popup=NGUITools.AddChild(bonusPointsPopupLocation,bonusPointsPrefab).GetComponent<BonusPopup>();
		popup.Amount=amount;
	}
	
	protected override void Awake()
	{
		base.Awake();
		_animator=GetComponent<Animator>();
		healthSprites.Add(firstHealth);
		healthSprites.Add(secondHealth);
	}
	
	protected override void Start()
	{
		base.Start();
		EnableButtons();
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
	}
	
	public virtual void RequestPause()
	{
		DisableButtons();
		// UnPause restores this saved value, so it expects RequestPause to have run first; the
		// field starts at 0.
		previousTimeScale=Time.timeScale;
		Time.timeScale=0;
		Screen.sleepTimeout=SleepTimeout.SystemSetting;
	}
	
	public virtual void UnPause()
	{
		EnableButtons();
		Time.timeScale=previousTimeScale;
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
	}
	
	protected virtual void OnDestroy()
	{
		Screen.sleepTimeout=SleepTimeout.SystemSetting;
	}
	
	public void LoadDefault()
	{
		Confirmation.ShowConfirmation("Are you sure your want to go to the main menu?",()=>Loader.LoadDefault());
	}
}
