/*
 * Keeps at most one child navigation dot checked. The dots are collected once on wake, and one is
 * then activated by reference or by index while every other checked dot is deactivated.
 */
using UnityEngine;

public class UINav : MonoBehaviour 
{
	private UINavDot[] navDots = new UINavDot[0];
	
	public int childCount { get; set; }
	
	private void Awake()
	{
		navDots = GetComponentsInChildren<UINavDot>();
		childCount = navDots.Length;
	}
	
	public void SetDotActive(UINavDot dot)
	{
		foreach (UINavDot child in navDots)
		{
			if (child != dot && child.isChecked)
			{
				child.Deactivate();
			}
		}
		
		dot.Activate();
	}
	
	public void SetDotActive(int index)
	{
		// An index outside 0 to childCount minus one matches no dot, so every checked dot is
		// turned off and none is turned on.
		for (int i = 0; i < childCount; i++)
		{
			if (i == index)
			{
				if (!navDots[i].isChecked) navDots[i].Activate();
			}
			else if (navDots[i].isChecked)
			{
				navDots[i].Deactivate();
			}
		}
	}
	
}
