/*
 * Shield around the spaceship whose charges are the value of its own Health component. Entering an
 * Asteroid-tagged trigger while charged destructs the asteroid and spends a charge; each charge
 * change is added to the parent ship's invulnerabilityCount, so the ship cannot be injured while
 * charges remain. Each frame the shield sets its alpha from the charge count and deactivates
 * itself at zero; health changes reactivate it and raise ChargesUpdated.
 */
using System;
using UnityEngine;
[RequireComponent (typeof (Health))]
public class Shield : MonoBehaviour
{
    #region Public Fields

    [Tooltip("Maximum number of charges allowed")]
    public int maxCharges = 3;
    
    #endregion

    #region Private Fields

    Health health;

    float stepAlpha;

    Material _material;

    AnimatorSpaceship spaceship;
    
    #endregion

    // Use this for initialization
    protected void Awake ()
    {
        health = GetComponent <Health> ();

        spaceship = GetComponentInParent <AnimatorSpaceship> ();
        
        _material = GetComponent <Renderer> ().material;
        // The material's starting alpha is the step per charge: with 0.2 and 3 charges, LateUpdate
        // sets alpha 0.6.
        stepAlpha = _material.color.a;
    }

    protected void Start ()
    {
        health.HealthChanged += delta =>
                                {
                                    // raise max charges to the current health, with a minimum of 1
                                    if (health.HealthValue > maxCharges)
                                    {
                                        maxCharges = health.HealthValue;
                                    }
                                    else
                                    {
                                        // Keeps maxCharges at least 1 so a pickup can add a charge
                                        // from zero.
                                        maxCharges = Mathf.Max (maxCharges, 1);
                                    }
                                    
                                    gameObject.SetActive (true);
                                    
                                    // let listeners know that it updated
                                    if (ChargesUpdated != null)
                                    {
                                        ChargesUpdated ();
                                    }
                                };
    }

    protected void OnTriggerEnter (Collider other)
    {
        if (Charges > 0 && other.CompareTag ("Asteroid"))
        {
            other.attachedRigidbody.GetComponentByType <IDestructible> ().Destruct ();
            Charges--;
        }
    }

    void LateUpdate ()
    {
        Color color = _material.color;
        color.a = health.HealthValue * stepAlpha;
        _material.color = color;
        
        // if the player is dead, or somehow lacks shield just kill it
        bool shieldActive = health.HealthValue > 0;
        Shielding = shieldActive;
        
        gameObject.SetActive (shieldActive);
    }
    
    // invoked when shield charges are updated
    public event Action ChargesUpdated;

    public int Charges
    {
        get
        {
            return health.HealthValue;
        }
        set
        {
            // amount it's changed before and after clamping
            int oldValue = health.HealthValue;
            // Clamps to 0..maxCharges; delta is the change actually applied, so a pickup at the
            // cap adds no invulnerability.
            health.HealthValue = Mathf.Min (Mathf.Max (0, value), maxCharges);
            int delta = health.HealthValue - oldValue;
            
            // Keeps the ship's invulnerability count in step with charges: going from 0 to 2 adds
            // 2, losing one subtracts 1.
            spaceship.invulnerabilityCount += delta;
        }
    }

    public bool Shielding { get; private set; }
}
