/*
 * Shop screen created once from the Shop resource and reused. Showing it refreshes the cash label
 * and plays the open animation; when that finishes, buttons are enabled and the selected listing
 * is re-read. Selecting a listing fills in the description and price, and disables Buy once the
 * owned count reaches the listing's limit. Buy delegates to the listing, then refreshes the labels
 * and flashes the change in cash. A stored flag makes the help splash appear only on the first
 * visit.
 */
using UnityEngine;
using System;
using System.Linq;

public class Shop : Menu
{
	private static Shop instance;

	public UILabel description;
	
	public UILabel cash;
	
	public UILabel cost;
	
	public UIButton buy;

	public UILabel deltaLabel;

	public Animation deltaAnimation;

	public UIWidget splash;
	
	private ShopListing selectedListing;

	private Animation _animation;

	public static void ShowShopMenu()
	{
		if (!instance)
		{
			GameObject gameObject = NGUITools.AddChild(UIRoot.list[0].gameObject, Resources.Load<GameObject>("Shop"));
			instance = gameObject.GetComponent<Shop>();
		}
		instance.Show();
	}
	
	private void Show() 
	{
		UpdateCash();
		ActiveAnimation.Play(_animation, _animation.clip.name, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable).onFinished = new System.Collections.Generic.List<EventDelegate>
		{
			new EventDelegate(EnableButtons),
			new EventDelegate(UpdateSelection)
		};
		// The first show clears the flag and leaves the splash visible; later shows hide it.
		if (Settings.ShowShopHelp) {
			Settings.ShowShopHelp = false;
		} else {
			this.splash.gameObject.SetActive(false);
		}
	}

	public void Hide()
	{
		DisableButtons();
		ActiveAnimation.Play(_animation, _animation.clip.name, AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterReverse);
	}
	
	public void Select(ShopListing listing)
	{
		// Select is also called for toggles turning off, so only an active toggle changes the
		// selection.
		if ( listing.GetComponent<UIToggle>().value )
		{
			selectedListing = listing;
			description.text = selectedListing.description;
			int numOwned = UserProgress.Instance.inventory.Where(i => selectedListing.itemName == i).Count();
			cost.text = selectedListing.price.ToString();
			// A maxCount of 0 means unlimited. With maxCount 3 and 3 owned, buying is disabled.
			bool disableBuying = selectedListing.maxCount != 0 && !(numOwned < selectedListing.maxCount);
			buy.isEnabled = !disableBuying;
		}
	}

	public void Buy()
	{
		// Cash is read before buying so the change can be shown. A refused purchase leaves cash
		// equal, and nothing is shown.
		int oldCash = UserProgress.Instance.cash;
		if (selectedListing)
		{
			selectedListing.Buy();
		}
		// update the UI
		UpdateSelection();
		UpdateCash();
		if (UserProgress.Instance.cash != oldCash)
		{
			// A 1000 purchase from 2500 cash shows -1000.
			deltaLabel.text = (UserProgress.Instance.cash - oldCash).ToString();
			deltaAnimation.Play();
		}
	}
	
	public void UpdateSelection ()
	{
		// this triggers an update of the buy and 
		// cost display
		if (selectedListing)
		{
			Select(selectedListing);
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		_animation = GetComponent<Animation>();
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		deltaLabel.alpha = 0;
		// The Buy click sound takes its volume from settings each time the shop is enabled.
		buy.GetComponent<UIPlaySound>().volume = Settings.SoundVolume;
	}
	
	private void UpdateCash()
	{
		cash.text = UserProgress.Instance.cash.ToString();
	}
}
