/*
 * Pickup that moves the ContinuousSpaceLevel clock back by half of time seconds.
 */
using UnityEngine;
using System;
public class TimeWarpPickup : Pickup
{
    #region Public Fields

    [Tooltip("Amount of time by which to change clock, clock will count backwards for half this amount")]
    public float time = 0;

    #endregion

    #region Protected Methods

    protected override void DoEffect (Rigidbody hit)
    {
        var game = GameObject.FindWithTag ("GameController").GetComponent <ContinuousSpaceLevel> ();
        // A time of 10 winds the clock back 5 seconds, matching the tooltip's half.
        game.TimeBackwards (TimeSpan.FromSeconds (time / 2));
    }

    #endregion
}
