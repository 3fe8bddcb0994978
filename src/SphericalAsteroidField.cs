/*
 * Spawner that at start places asteroids at random points on the surface of a sphere of radius
 * around this transform, each with random rotation and uniform random scale.
 */
using UnityEngine;

public class SphericalAsteroidField : Spawner
{
    #region Public Fields

    [Tooltip("Maximum number of asteroids in the field")]
    public int asteroidCount = 100;

    [Tooltip("Region in world space to spawn things")]
    public float radius = 1;

    [Tooltip("Minimum scale of asteroids")]
    public float minScale = 10;

    [Tooltip("Maximum scale of asteroids")]
    public float maxScale = 20;

    #endregion

    public override Transform Spawn ()
    {
        Vector3 rand = Random.onUnitSphere * radius;

        Transform go = Spawn (rand + _transform.position, Random.rotation);

        // Float Random.Range includes both ends, so scale lies in minScale..maxScale.
        float scale = Random.Range (minScale, maxScale);

        go.localScale = new Vector3 (scale, scale, scale);

        return go;
    }

    protected void Start ()
    {
        // Spawns asteroidCount objects once; zero or negative counts spawn none.
        for (int i = asteroidCount; i > 0; i--)
        {
            Spawn ();
        }
    }

    protected void OnDrawGizmos ()
    {
        Gizmos.color = Color.yellow;

        Gizmos.DrawWireSphere (transform.position, radius);
    }
}
