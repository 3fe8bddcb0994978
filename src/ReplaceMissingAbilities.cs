using System.Linq;
using UnityEngine;

/// <summary>
/// Changes which abilities can be in a spawner based on which ability the player has 
/// </summary>
[RequireComponent (typeof (Spawner))]
public class ReplaceMissingAbilities : MonoBehaviour
{
    // Use this for initialization
    public void Start ()
    {
        var spawner = GetComponent <Spawner> ();
        var pooler = (Pooler) FindObjectOfType (typeof (Pooler));
        GameObject player = GameObject.FindWithTag ("Player");
        var repulsor = player.GetComponent <Repulsor> ();
        if (!repulsor)
        {
            // replace shields with booster recharges, and remove repulsor charge possibility
            var shieldData = spawner.datas.Single (s => s.name == "Shield");
            var boosterData = spawner.datas.Single (s => s.name == "Booster Recharge");
            shieldData.prefab = boosterData.prefab;

            if (pooler)
            {
                var shieldObject = pooler.objects.Single (o => o.name == "Shield");
                shieldObject.prefab = boosterData.prefab;
            }

            var repulsorCharge = spawner.datas.Single (s => s.name == "Repulsor Charge");
            repulsorCharge.chance = 0;
        }
    }
}
