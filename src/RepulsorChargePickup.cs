/*
 * Pickup that fully recharges the touching ship's Repulsor ability.
 */
using UnityEngine;
public class RepulsorChargePickup : Pickup
{
    protected override void DoEffect (Rigidbody hit)
    {
        hit.GetComponent <Repulsor> ().Recharge ();
    }
}
