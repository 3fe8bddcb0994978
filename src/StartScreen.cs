/*
 * On the first visit in the process the start menu enables its own buttons. On later visits the
 * static flag sends it straight to the landing menu.
 */
using UnityEngine;

public class StartScreen : Menu
{
	private static bool startShown = false;

	public Menu landingMenu;

	protected override void Start ()
	{
		base.Start();
		if (!startShown) {
			// first time
			startShown = true;
			EnableButtons();
		} else {
			landingMenu.Activate();
			landingMenu.EnableButtons();
		}
	}
}
