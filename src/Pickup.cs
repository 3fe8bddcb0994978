/*
 * Base for collectible items: a trigger entry by a rigidbody tagged Player plays the collect sound
 * at the item's position, runs the subclass's DoEffect with that rigidbody, then removes the item.
 * Removal hands the object back to the pooler on the GameController object when that pooler holds
 * it, and otherwise destroys it.
 */
using UnityEngine;
using System;
 
public abstract class Pickup : MonoBehaviour, IDestructible
{
    #region Public Fields

    public AudioClip collect;

    #endregion

    #region Private Fields

    Pooler pooler;

    #endregion

    #region Protected Methods

    protected virtual void Awake ()
    {
        pooler = GameObject.FindWithTag ("GameController").GetComponent <Pooler> ();
    }

    protected virtual void Collect (Rigidbody hit)
    {
        AudioSource.PlayClipAtPoint (collect, transform.position, Settings.SoundVolume);
        
        DoEffect (hit);
        
        Destruct ();
    }

    protected abstract void DoEffect (Rigidbody hit);

    protected void OnTriggerEnter (Collider other)
    {
        if (other.attachedRigidbody)
        {
            Rigidbody rigidBody = other.attachedRigidbody;

            if (rigidBody.CompareTag ("Player"))
            {
                Collect (rigidBody);
            }
        }
    }

    #endregion

    #region IDestructible implementation

    public void Destruct ()
    {
        // Pooled objects are returned rather than destroyed; Destructed is raised only on the
        // destroy branch, so pooled pickups never raise it.
        if (pooler && pooler.ContainsObject (gameObject))
        {
            // using a pooler to spawn this prefab; do pooler things
            pooler.DestroyObject (gameObject);
        }
        else
        {
            Destroy (gameObject);
            
            if (Destructed != null)
            {
                Destructed ();
            }
        }
    }

    // invoked when the object is destroyed
    public event Action Destructed;

    #endregion
}
