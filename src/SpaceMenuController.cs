using System;
using System.Collections.Generic;
using UnityEngine;

public class SpaceMenuController : PauseMenu
{
    #region Public Fields

    public UISprite repulseIndicator;
    public UIWidget[] repulseIcons;
    
    public UISprite teleportIndicator;
    public UIWidget[] teleportIcons;

    public UIProgressBar boosterFuel;

    public UISprite[] boosterTankSupportingSprites;
    public UISprite firstBoosterTank;
    public UISprite secondBoosterTank;
    
    public UISprite[] repulsorTankSupportingSprites;
    public UISprite firstRepulsorTank;
    public UISprite secondRepulsorTank;

    public UIProgressBar levelProgress;
    public UIWidget progressContainer;
    
    // whether or not the ring around an ability or the booster should animate
    public bool updateRings = false;

    #endregion

    #region Private Fields

    UISprite abilitySprite;
    
    List<UISprite> boosterTanks = new List <UISprite> ();
    List <UISprite> repulsorTanks = new List <UISprite> ();
    
    #endregion
    
    #region Public Properties

    public int BoosterTankCount
    {
        set
        {
            // deactivate or add icons
            for (int i = 0; i < value; i++)
            {
                if (i < boosterTanks.Count)
                {
                    boosterTanks [i].enabled = true;
                }
                else
                {
                    // just create a new child of the last element and link it
                    UISprite last = boosterTanks [i - 1];
                    UISprite newSprite = NGUITools.AddChild (last.transform.parent.gameObject, 
                                                             secondBoosterTank.gameObject).GetComponent <UISprite> ();
                    
                    newSprite.SetAnchor (last.transform);
                    
                    boosterTanks.Add (newSprite);
                }
            }
            for (int i = value; i < boosterTanks.Count; i++)
            {
                boosterTanks [i].enabled = false;
            }

            // enable or disable all sprites with supporting stuff for it
            bool enable = value != 0;
            foreach (UISprite uiSprite in boosterTankSupportingSprites)
            {
                uiSprite.enabled = enable;
            }
        }
    }
    
    public int RepulsorTankCount
    {
        set
        {
            // deactivate or add icons
            for (int i = 0; i < value; i++)
            {
                if (i < repulsorTanks.Count)
                {
                    repulsorTanks [i].enabled = true;
                }
                else
                {
                    // just create a new child of the last element and link it
                    UISprite last = repulsorTanks [i - 1];
                    UISprite newSprite = NGUITools.AddChild (last.transform.parent.gameObject, 
                                                             secondRepulsorTank.gameObject).GetComponent <UISprite> ();
                    
                    newSprite.SetAnchor (last.transform);
                    
                    repulsorTanks.Add (newSprite);
                }
            }
            for (int i = value; i < repulsorTanks.Count; i++)
            {
                repulsorTanks [i].enabled = false;
            }
            
            // enable or disable all sprites with supporting stuff for it
            bool enable = value != 0;
            foreach (UISprite uiSprite in repulsorTankSupportingSprites)
            {
                uiSprite.enabled = enable;
            }
        }
    }

    public float RepulsorFill
    {
        set
        {
            abilitySprite.fillAmount = value;
            
            // update advanced indicator animation
            if (updateRings)
            {
                _animator.SetBool ("Repulsor Ready", value == 1);
            }
        }
    }

    public float BoostFuel
    {
        set
        {
            boosterFuel.value = Mathf.Clamp01 (value);
            
            // update advanced indicator animation
            if (updateRings)
            {
                _animator.SetBool ("Boost Full", boosterFuel.value == 1);
            }
        }
    }

    public bool Boosting
    {
        set
        {
            // update advanced indicator animation
            _animator.SetBool ("Boosting", value);
        }
    }
    #endregion
    
    #region Event Handling

    public void OnBoost ()
    {
        if (BoostPressed != null)
        {
            BoostPressed ();
        }
    }
    
    public void OnUnboost ()
    {
        if (BoostReleased != null)
        {
            BoostReleased ();
        }
    }

    public void OnRepulse ()
    {
        if (RepulsePressed != null)
        {
            RepulsePressed ();
        }
    }
    #endregion

    // invoked when repulse is pressed
    public event Action RepulsePressed;
    // invoked when boost is pressed
    public event Action BoostPressed;
    // invoked when boost is released
    public event Action BoostReleased;

    protected override void Awake ()
    {
        base.Awake ();
        
        // add the base tanks, which represent one extra possible tank
        boosterTanks.Add (firstBoosterTank);
        boosterTanks.Add (secondBoosterTank);
        
        repulsorTanks.Add (firstRepulsorTank);
        repulsorTanks.Add (secondRepulsorTank);
        
        highScoreLabel.text = UserProgress.Instance.FindSpaceScore (Session.instance.difficulty).Score.ToString ();
        
        // see what ability the player has, and make the proper indicator show up
        var spaceshipAbility = GameObject.FindWithTag ("Player").GetComponent <SpecialAbility> ();
        
        if (spaceshipAbility is Repulsor)
        {
            abilitySprite = repulseIndicator;
            
            foreach (UIWidget teleportIcon in teleportIcons)
            {
                teleportIcon.enabled = false;
            }
        }
        else if (spaceshipAbility is Hyperdrive)
        {
            abilitySprite = teleportIndicator;
            
            foreach (UIWidget repulseIcon in repulseIcons)
            {
                repulseIcon.enabled = false;
            }
        }
    }
    
    public float LevelProgressValue
    {
        set
        {
            // affect the progress bar
            levelProgress.value = value;
        }
    }
}
