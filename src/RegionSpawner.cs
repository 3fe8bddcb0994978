/*
 * Spawner that places each spawn at a random point in a box of size centred on this transform.
 */
using UnityEngine;
public class RegionSpawner : Spawner
{
    #region Public Fields

    public Vector3 size = Vector3.zero;

    #endregion

    #region Public Methods

    public override Transform Spawn ()
    {
        Vector3 scaled = Vector3.Scale (new Vector3 (Random.value, Random.value, Random.value), size);
        Vector3 halfSize = size / 2;
        // Centring example: size 10, random 0.3 gives 3 - 5 = -2 on that axis.
        Vector3 position = scaled - halfSize + _transform.position;
        
        return Spawn (position, Quaternion.identity);
    }

    #endregion

    #region Protected Methods

    protected void OnDrawGizmos ()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube (transform.position, size);
    }

    #endregion
}
