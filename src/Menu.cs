/*
 * Base for screens. It enables or disables every child UIButton and raises ButtonsEnabled after
 * enabling them. On enable it logs the screen name outside the editor, and turns child panels off
 * for one frame before re-enabling and refreshing them. Buttons start disabled in Start and stay
 * off until EnableButtons runs.
 */
using UnityEngine;
using System.Collections;
using System;
public class Menu : MonoBehaviour
{
	public event System.Action ButtonsEnabled=null;
	protected UIPanel panel;
	public virtual void Activate()
	{
		gameObject.SetActive(true);
	}
	
	public virtual void Deactivate()
	{
		gameObject.SetActive(false);
	}
	
	public virtual void EnableButtons()
	{
		foreach(var button in GetComponentsInChildren<UIButton>())
		{
			button.isEnabled=true;
		}
		if(ButtonsEnabled!=null)
		{
			// Choosers subscribe here to switch their end arrows back off after the loop above
			// enables them.
			ButtonsEnabled();
		}
	}
	
	public void DisableButtons()
	{
		foreach(var button in GetComponentsInChildren<UIButton>())
		{
			button.isEnabled=false;
		}
	}
	
	public void Reload()
	{
		Confirmation.ShowConfirmation("Are you sure you want to?",()=>Loader.Reload());
	}
	
	public void ShowShop()
	{
		Shop.ShowShopMenu();
	}
	
	public void ShowSettings()
	{
		SettingsMenu.ShowSettingsMenu();
	}
	
	protected virtual void Awake()
	{
		panel=GetComponent<UIPanel>();
	}
	protected virtual void Start()
	{
		DisableButtons();
	}
	protected virtual void OnEnable()
	{
		if(!Application.isEditor)
		{
			GoogleAnalyticsHelper.Instance.GoogleAnalytics.LogScreen(this.name);
		}
		StartCoroutine(TogglePanels());
	}
	private IEnumerator TogglePanels()
	{
		UIPanel[] panels=GetComponentsInChildren<UIPanel>();
		foreach(var p in panels)
		{
			p.enabled=false;
		}
		yield return null;
		foreach(var p in panels)
		{
			p.enabled=true;
			p.Refresh();
		}
	}
}
