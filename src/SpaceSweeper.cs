using UnityEngine;
#region Imports


#endregion
[RequireComponent (typeof (BoxCollider))]
public class SpaceSweeper : MonoBehaviour
{
    #region Private Fields

    Pooler pooler;

    #endregion

    #region Methods

    protected void Awake ()
    {
        pooler = GameObject.FindWithTag ("GameController").GetComponent <Pooler> ();
    }

    protected void OnTriggerEnter (Collider other)
    {
        // if it has a destructor, use that
        var destructor = other.GetComponentByType <IDestructible> ();
        
        if (destructor != null)
        {
            destructor.Destruct ();
        }
        else
        {
            // otherwise just destroy
            var go = other.transform.root.gameObject;
            if (pooler && pooler.ContainsObject (go))
            {
                // using a pooler to spawn this prefab; do pooler things
                pooler.DestroyObject (go);
            }
            else
            {
                Destroy (go);
            }
        }
    }

    #endregion
}
