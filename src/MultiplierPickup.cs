/*
 * Pickup that hands its configured score multiplier to the level controller on the object tagged
 * GameController.
 */
using UnityEngine;
public class MultiplierPickup : Pickup
{
    #region Public Fields
    
    public ScoreMultiplier multiplier;
    
    #endregion

    #region Private Fields

    LevelController level;

    #endregion

    #region Protected Methods

    protected override void Awake ()
    {
        base.Awake ();
        
        // Found once at wake, after the base class caches its pooler; DoEffect uses it and ignores
        // which body hit.
        level = GameObject.FindWithTag ("GameController").GetComponent <LevelController> ();
    }

    protected override void DoEffect (Rigidbody hit)
    {
        level.CollectMultiplier (multiplier);
    }

    #endregion
}
