/*
 * Shows one shared yes/no dialog. On first use it is loaded from Resources under the first UIRoot,
 * and it is reused after that. Continue runs the stored action and then clears it. Cancel only
 * clears it, and both disable the dialog's buttons.
 */
using UnityEngine;

public class Confirmation : Menu
{
	private static Confirmation instance;
	public UILabel label;
	private System.Action action;
	public static void ShowConfirmation(string text,System.Action action)
	{

		if(!instance)
		{
			GameObject confirmationGO=NGUITools.AddChild(UIRoot.list[0].gameObject,Resources.Load<GameObject>("Confirmation"));
			instance=confirmationGO.GetComponent<Confirmation>();
		}
		instance.Show(text,action);
	}
	
	public void Cancel()
	{
		Cleanup();
	}
	
	public void Continue()
	{
		this.action();
		Cleanup();
	}

	private void Show(string text,System.Action action)
	{
		label.text=text;
		this.action=action;
		DisableButtons();
		var play=GetComponent<UIPlayAnimation>();
		play.Play(true,false);
		GetComponent<Animation>().Sample();
	}
	
	private void Cleanup()
	{
		DisableButtons();
		action=null;
	}
}
