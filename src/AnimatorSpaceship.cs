using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[RequireComponent (typeof (Health))]
[RequireComponent (typeof (Rigidbody))]
public class AnimatorSpaceship : MonoBehaviour
{
    #region Public Properties

    public bool BoostRequested { get; private set; }

    public Shield Shield
    {
        get
        {
            return shield;
        }
    }

    public float Speed { get; private set; }

    public bool Boosting
    {
        get
        {
            return _boosting;
        }
        private set
        {
            _boosting = value;

            // play boost start
            if (value)
            {
                audioPlayer.PlayOneShot (boostStart);
            }

            _animator.SetBool ("Boost", _boosting);
        }
    }
    public float BoostFuel
    {
        get
        {
            return boosterFuel;
        }
        set
        {
            boosterFuel = Mathf.Clamp01 (value);

            if (boosterFuel == 0)
            {
                if (boostTankCount > 0)
                {
                    boosterFuel = 1;
                    boostTankCount--;
                }
                else
                {
                    // wait until fuel is complete to stop boosting
                    refilling = true;
                }
            }
            else if (boosterFuel == 1)
            {
                // done refueling
                refilling = false;

                // any time where reaching a full tank causes you to boost is cheating.
                // Also, this is how we start boosting after requesting while out of fuel
                if (BoostRequested)
                {
                    Boosting = true;
                }
            }
        }
    }

    public int Health
    {
        get
        {
            return health.HealthValue;
        }
        set
        {
            health.HealthValue = value;
        }
    }

    #endregion

    #region Public Fields

    [Tooltip("Speed to move when not boosting")]
    public float baseSpeed = 10;

    [Tooltip("Multiply the base speed by this for speed when boosting")]
    public float boostSpeedMultiplier = 1.8f;

    [Tooltip("Unit is 'Units per second per second'")]
    public float acceleration = 2;

    [Tooltip("Rate at which to consume fuel per second")]
    public float boostFuelConsumeRate = 0.1f;

    [Tooltip("Rate at which to refuel per second")]
    public float boostFuelRefuelRate = 0.5f;

    public AudioClip boostStart;

    public AudioClip hurtSound;

    public float ducking = 1;

    public int boostTankCount = 0;

    // player cannot be hurt while this is above 0, this is incremented when hurt and then decremented after a delay
    // shield can boost this to prevent crazy semantics
    public int invulnerabilityCount;

    #endregion

    #region Private Fields

    Animator _animator;

    Health health;

    bool _boosting = false;
    float boosterFuel;

    // whether or not fuel ran out and is being refilled
    bool refilling = false;

    Shield shield;

    AudioSource[] _audioSources;

    AudioPlayer audioPlayer;
    
    #endregion

    public void Injure ()
    {
        if (invulnerabilityCount == 0)
        {
            Health--;
            Speed = 0;
            StartCoroutine (InjuryInvulnerability ());
        }
    }

    IEnumerator InjuryInvulnerability ()
    {
        invulnerabilityCount += 1;

        yield return new WaitForSeconds (1.5f);

        invulnerabilityCount -= 1;
    }

    public void StartBoosting ()
    {
        BoostRequested = true;

        Boosting = true;
    }

    public void StopBoosting ()
    {
        BoostRequested = false;

        Boosting = false;
        refilling = false;
    }

    #region MonoBehaviour things

    // Use this for initialization
    protected void Awake ()
    {
        _animator = GetComponentInChildren <Animator> ();

        health = GetComponent <Health> ();

        shield = GetComponentInChildren <Shield> ();

        _audioSources = GetComponentsInChildren <AudioSource> ();
        audioPlayer = GetComponentInChildren <AudioPlayer> ();
    }

    protected void Start ()
    {
        // play stuff when damaged
        health.HealthChanged += delta =>
                                {
                                    if (delta < 0)
                                    {
                                        audioPlayer.PlayOneShot (hurtSound);

                                        _animator.SetTrigger ("Hurt");
                                    }
                                };

        // stop all logic on spaceship, stop flying forward
        health.Died += () =>
                       {
                           // deactivate colliders on child spaceship and thrusters
                           Collider[] colliders = GetComponentsInChildren <Collider> ();
                           
                           foreach (Collider c in colliders)
                           {
                               c.enabled = false;
                           }
                           
                           Boosting = false;
                           enabled = false;
                           
                           // aggh don't change the position!
                           Speed = 0;
                       };

        // initialize fuel
        BoostFuel = 1;
    }

    // Update is called once per frame
    protected void Update ()
    {
        // update fuel
        BoostFuel += ((Boosting && !refilling) ? -boostFuelConsumeRate : boostFuelRefuelRate) * Time.deltaTime;

        // stop boosting once fuel has run out
        if (refilling && Boosting)
        {
            // it would look like we were consuming fuel while doing anything else, so we do this
            Boosting = false;
        }

        // apply sound changes as well
        float volume = Settings.SoundVolume * ducking;

        foreach (AudioSource audioSource in _audioSources)
        {
            audioSource.volume = volume;
        }
    }

    protected void FixedUpdate ()
    {
        float maxAcceleration = acceleration * Time.deltaTime;
        float idealSpeed = Boosting ? baseSpeed * boostSpeedMultiplier : baseSpeed;
        float difference = idealSpeed - Speed;
        float accelerationAmount = Mathf.Clamp (difference, -maxAcceleration, maxAcceleration);
        
        Speed += accelerationAmount;
    }
    #endregion
}
