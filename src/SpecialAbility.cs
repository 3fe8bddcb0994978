/*
 * Base for player abilities: each frame Update raises the subclass's Charge toward 1 at a rate
 * that fills it in rechargeDuration seconds, and pressing Q calls UseAbility. Subclasses supply
 * the Charge storage and call OnAbilityUsed to raise AbilityUsed.
 */
using UnityEngine;
using System;

public abstract class SpecialAbility : MonoBehaviour
{
    #region Private Fields

    float chargeRate;

    #endregion

    #region Public Fields

    [Tooltip("Seconds to recharge")]
    public float rechargeDuration = 5;

    [Tooltip("Sound for firing")]
    public AudioClip soundEffectFire;

    #endregion

    #region Protected Fields

    protected Transform _transform;

    #endregion
    
    #region Protected Methods

    protected virtual void Awake ()
    {
        _transform = transform;

        // Read once at wake: a rechargeDuration of 5 gives 0.2 per second, and later edits to
        // rechargeDuration have no effect.
        chargeRate = 1 / rechargeDuration;
    }

    protected virtual void Update ()
    {
        if (Charge < 1)
        {
            Charge = Mathf.Clamp01 (Charge + chargeRate * Time.deltaTime);
        }

        // use the ability with q
        if (Input.GetKeyDown (KeyCode.Q))
        {
            UseAbility ();
        }
    }
    #endregion

    // trigger the ability (assuming it's not recharging)
    public abstract void UseAbility ();

    public void Recharge ()
    {
        Charge = 1;
    }

    protected void OnAbilityUsed ()
    {
        if (AbilityUsed != null)
        {
            AbilityUsed ();
        }
    }

    public abstract float Charge { get; protected set; }

    public int ExtraChargeCount { get; set; }

    // invoked when the ability is triggered
    public event Action AbilityUsed;
}
