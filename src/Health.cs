using UnityEngine;

public class Health : MonoBehaviour {

  [SerializeField] private int health = 1;

  public event System.Action<int> HealthChanged;
  public event System.Action Died;

  public int HealthValue {
    get { return health; }
    set {
      var prevHealth = Mathf.Max(value, 0);

      var diff = prevHealth - health;

      if (diff != 0) {
        health = prevHealth;

        if (HealthChanged != null) HealthChanged(diff);

        if (prevHealth == 0 && Died != null) Died();
      }
    }
  }
}
