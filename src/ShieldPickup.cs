/*
 * Pickup that adds one shield charge to the touching spaceship.
 */
using UnityEngine;
public class ShieldPickup : Pickup
{
    protected override void DoEffect (Rigidbody hit)
    {
        hit.GetComponent <AnimatorSpaceship> ().Shield.Charges++;
    }
}
