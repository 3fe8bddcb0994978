/*
 * Pickup that adds one health point to the touching body's Health.
 */
using UnityEngine;
public class ExtraLife : Pickup
{
    #region Protected Methods

    protected override void DoEffect (Rigidbody hit)
    {
        hit.GetComponent<Health> ().HealthValue++;
    }

    #endregion
}
