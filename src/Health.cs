/*
 * Holds an integer health that HealthValue clamps at zero. Setting it raises HealthChanged with
 * the signed change and Died on reaching zero; setting the current value raises nothing.
 */
using UnityEngine;

public class Health : MonoBehaviour {

  [SerializeField] private int health = 1;

  public event System.Action<int> HealthChanged;
  public event System.Action Died;

  public int HealthValue {
    get { return health; }
    set {
      // Example: from 3, setting -5 stores 0, raises HealthChanged(-3) and then Died.
      var newHealth = Mathf.Max(value, 0);

      var diff = newHealth - health;

      if (diff != 0) {
        health = newHealth;

        if (HealthChanged != null) HealthChanged(diff);

        if (newHealth == 0 && Died != null) Died();
      }
    }
  }
}
