/*
 * Shows a bonus amount on its UILabel; DestroyMe removes the whole GameObject.
 */
using UnityEngine;

public class BonusPopup : MonoBehaviour {

	private UILabel label;

	protected void Awake() {
		label = GetComponent<UILabel>();
	}

	public int Amount {
		set { label.text = value.ToString(); }
	}

	// Event Function
	public void DestroyMe() {
		Destroy(gameObject);
	}
}
