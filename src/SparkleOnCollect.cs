/*
 * Spawns starCount pooled "Star" objects at the coin's position each time its Coin raises
 * Collected. The handler is attached in OnEnable and detached in OnDisable, so disabled coins
 * spawn nothing.
 */
using UnityEngine;

[RequireComponent(typeof(Coin))]
public class SparkleOnCollect : MonoBehaviour {

  private Transform _transform;
  private Pooler pooler;
  private Coin coin;

  public int starCount = 5;

  protected void Awake() {
    _transform = transform;

    pooler = GameObject.FindWithTag("GameController").GetComponent<Pooler>();
    coin = GetComponent<Coin>();
  }

  protected void OnEnable() {
    coin.Collected += StarBurst;
  }

  protected void OnDisable() {
    coin.Collected -= StarBurst;
  }

  private void StarBurst() {
    for (int i = 0; i < starCount; i++) {
      pooler.Create("Star", _transform.position, Quaternion.identity);
    }
  }
}
