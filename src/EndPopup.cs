/*
 * Passes text assignments on to an inspector-assigned UILabel for display.
 */
using UnityEngine;

public class EndPopup : MonoBehaviour
{
	public UILabel label;

	public string text {
		set {
			label.text = value;
		}
	}
}
