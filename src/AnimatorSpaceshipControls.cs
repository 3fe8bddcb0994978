/*
 * Steers the ship from device tilt and swipes. Each frame the sideways tilt, from the gyroscope's
 * gravity where the device has one or else from the accelerometer, sets SideSpeed and moves the
 * object along x within ±maxX. Each physics step passes the same tilt to the animator's Banking
 * float. Swipes from the required SwipeAsButtons set the PitchUp, PitchDown, BarrelLeft and
 * BarrelRight triggers, but only while the animator is in Flying.
 */
using System;
using UnityEngine;

[RequireComponent (typeof (SwipeAsButtons))]
public class AnimatorSpaceshipControls : MonoBehaviour
{
    #region MonoBehaviour things

    // Use this for initialization
    protected void Awake ()
    {
        _transform = transform;

        // GetComponentInChildren also checks this object itself; the Space scene's vehicles carry
        // their Animator here.
        _animator = GetComponentInChildren <Animator> ();

        // The choice is made once, in Awake, and Update reads it every frame.
        useGyro = SystemInfo.supportsGyroscope;
        if (useGyro)
        {
            Input.gyro.enabled = true;
        }
    }

    // connect methods for swiping to do actions
    protected void Start ()
    {
        var swipeAsButtons = GetComponent <SwipeAsButtons> ();

        swipeAsButtons.SwipedLeft += BarrelLeft;
        swipeAsButtons.SwipedRight += BarrelRight;
        swipeAsButtons.SwipedUp += PitchUp;
        swipeAsButtons.SwipedDown += PitchDown;
    }

    // Update is called once per frame
    protected void Update ()
    {
        // use accelerometer input
        Vector3 acceleration;

        if (useGyro)
        {
            // avoid negation
            acceleration = Input.gyro.gravity;
        }
        else
        {
            // avoid negation
            acceleration = Input.acceleration;
        }

        // left and right tilt
        banking = acceleration.x;

        // in units for a second
        SideSpeed = maxSideSpeed / maxTilt * banking;

        Vector3 pos = _transform.position;

        // Tilt is not capped at maxTilt. In the Space scene, with maxSideSpeed 40 and the default
        // maxTilt 0.5, a tilt of 0.2 gives 16 units a second, so a 0.02 s frame moves x by 0.32. A
        // tilt of 1 gives 80 units a second. The result is then clamped to ±30, the maxX set
        // there.
        pos.x = Mathf.Clamp (pos.x + SideSpeed * Time.deltaTime, -maxX, maxX);

        _transform.position = pos;
    }

    protected void FixedUpdate ()
    {
        // The value comes from the latest Update.
        _animator.SetFloat ("Banking", banking);
    }

    protected void OnDestroy ()
    {
        Input.gyro.enabled = false;
    }

    #endregion

    #region Public Fields

    [Tooltip("Maximum sideways movement speed")]
    public float maxSideSpeed = 5;

    [Tooltip("Tilt at which max speed is reached")]
    [Range(0, 1)]
    public float maxTilt = 0.5f;

    [Tooltip("Max X delta for object")]
    public float maxX = 100;

    #endregion

    #region Private Fields

    Transform _transform;

    Animator _animator;

    float banking;

    #endregion

    bool useGyro;

    // sets a value, uses a method to see what the animator's state is
    void CheckStateDoAction (Action action)
    {
        // check if we are flying and not transitioning between states
        if (enabled)
        {
            // Only layer 0 is checked. A swipe that arrives in any other state, or during a
            // transition, is dropped and not queued.
            if (_animator.GetCurrentAnimatorStateInfo (0).IsName ("Flying") &&
                !_animator.IsInTransition (0))
            {
                action.Invoke ();
            }
        }
    }

    void PitchUp ()
    {
        CheckStateDoAction (delegate
                            {
                                _animator.SetTrigger ("PitchUp");
                            });
    }

    void PitchDown ()
    {
        CheckStateDoAction (delegate
                            {
                                _animator.SetTrigger ("PitchDown");
                            });
    }

    void BarrelLeft ()
    {
        CheckStateDoAction (delegate
                            {
                                _animator.SetTrigger ("BarrelLeft");
                            });
    }

    void BarrelRight ()
    {
        CheckStateDoAction (delegate
                            {
                                _animator.SetTrigger ("BarrelRight");
                            });
    }

    /// <summary>
    /// Set each Update in units a second along x; a negative value moves the object toward negative
    /// x.
    /// </summary>
    public float SideSpeed { get; private set; }
}
