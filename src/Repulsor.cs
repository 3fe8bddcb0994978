/*
 * Special ability that, when fully charged, shoves every rigidbody on the layer in
 * OBSTACLE_LAYER_MASK within range outward from the ship with an impulse, then empties the charge.
 * An emptied charge is refilled at once from ExtraChargeCount while extra charges remain;
 * otherwise the base class regains it over time.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Repulsor : SpecialAbility
{
    #region Public Fields

    [Tooltip("Range within which asteroids are pushed")]
    public float range = 10000;

    [Tooltip("Amount of force to apply to asteroids")]
    public float force = 1000000000;

    public AudioClip fullCharge;

    #endregion

    #region Private Fields

    const int OBSTACLE_LAYER_MASK = 1 << 10;

    Animator _animator;
    
    float _charge = 1;

    #endregion
    
    #region Public Methods

    public void RepulseWithinRange (float localRange)
    {
        // find rigidbodies of asteroids
        IEnumerable <Collider> hits = Physics.OverlapSphere (transform.position, localRange, OBSTACLE_LAYER_MASK);
        // Distinct collapses an asteroid with several colliders so each rigidbody is pushed once.
        IEnumerable <Rigidbody> eject = hits.Select (c => c.attachedRigidbody).Distinct ();

        // apply a force to make it leave
        foreach (Rigidbody rb in eject)
        {
            Vector3 direction = rb.position - _transform.position;
            // Zeroing y keeps the push horizontal; a body directly above or below gets a zero
            // direction and no force.
            direction.y = 0;
            
            rb.AddForce (direction.normalized * force, ForceMode.Impulse);
        }
    }

    public void Repulse ()
    {
        // Exact comparison works because the setter and the base Update both clamp, so the charge
        // reaches exactly 1.
        if (Charge == 1)
        {
            RepulseWithinRange (range);
            
            Charge = 0;
            
            AudioSource.PlayClipAtPoint (soundEffectFire, _transform.position, Settings.SoundVolume);
            _animator.SetTrigger ("Repulse");
            OnAbilityUsed ();
        }
    }

    #endregion

    #region SpecialAbility overrides

    public override float Charge
    {
        get
        {
            return _charge;
        }
        protected set
        {
            _charge = Mathf.Clamp01 (value);
            
            if (_charge == 0 && ExtraChargeCount > 0)
            {
                // The recursive assignment stores 1, which ends the recursion because the
                // condition needs a charge of zero.
                Charge = 1;
                ExtraChargeCount--;
            }
        }
    }

    protected override void Awake ()
    {
        base.Awake ();
        _animator = GetComponent <Animator> ();
    }

    public override void UseAbility ()
    {
        Repulse ();
    }

    #endregion
}
