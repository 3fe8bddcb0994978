using UnityEngine;
#region Imports

using System.Collections;
using System.Collections.Generic;
using System.Linq;

#endregion
public class ObstacleDetector : MonoBehaviour
{
    #region Private Fields

    Transform _transform;

    const int OBSTACLE_LAYER_MASK = 1 << 10;
    #endregion

    // Use this for initialization
    protected void Awake ()
    {
        _transform = transform;
    }

    protected void Start ()
    {
        // turns out that being aware of obstacles causes trouble for other parts, only on hard for now
        if (Session.instance.difficulty == DifficultyLevel.Hard)
        {
            StartCoroutine (CollisionChecks ());
        }
    }

    IEnumerator CollisionChecks ()
    {
        var dangerous = new List<Asteroid> ();

        // the amount of space we're trying to find asteroids for
        // converts from extents in a 3D box to a radius
        float radius = GetComponent<Collider> ().bounds.extents.magnitude;

        while (true)
        {
            // make asteroids not dangerous
            foreach (Asteroid a in dangerous)
            {
                a.Dangerous = false;
            }
            // we should recompute what's dangerous
            dangerous.Clear ();

            // obvious optimization is to only do this check within some actually safe distance, but unsure if
            // beneficial
            RaycastHit[] hits = Physics.SphereCastAll (_transform.position,
                                                       radius,
                                                       Vector3.forward,
                                                       1000,
                                                       OBSTACLE_LAYER_MASK);
            // extract rigidbodies
            IEnumerable<Rigidbody> rigidbodies = hits.Select (h => h.rigidbody);

            // make distinct, to remove multiple colliders of same object
            IEnumerable<Rigidbody> otherRigidbodies = rigidbodies.Distinct ();
            foreach (Rigidbody otherRigidbody in otherRigidbodies)
            {
                var a = otherRigidbody.GetComponent<Asteroid> ();
                a.Dangerous = true;
                dangerous.Add (a);
            }

            yield return new WaitForSeconds (delay);
        }
    }

    #region Public Fields

    public float delay = 0.2f;

    #endregion
}
