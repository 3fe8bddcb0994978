/*
 * Opens the link under a tap on this label, but only through the age gate dialog.
 */
using UnityEngine;

public class GatedLinks : MonoBehaviour
{
	private UILabel label;
	
	protected void Awake()
	{
		label=GetComponent<UILabel>();
	}
	
	protected void OnClick()
	{
		string url=label.GetUrlAtPosition(UICamera.lastWorldPosition);
		if(string.IsNullOrEmpty(url)) return;
		AgeGate.ShowDialog(()=>
		{
			Application.OpenURL(url);
		},null);
	}
}
