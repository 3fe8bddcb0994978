/*
 * Pickup that sets the touching ship's boost fuel to a full tank.
 */
using UnityEngine;
public class BoosterRecharge : Pickup
{
    protected override void DoEffect (Rigidbody hit)
    {
        hit.GetComponent<AnimatorSpaceship> ().BoostFuel = 1;
    }
}
