using UnityEngine;

/// <summary>
/// Extends the base UIPanel with a few extra options.
/// </summary>

[ExecuteInEditMode]
public class UIPanelAddon : UIPanel
{
	
	//Pausing options
	[SerializeField] public bool restrictTracking = false;
	[SerializeField] public bool pauseTimeScale = false;
	[SerializeField] public bool pauseAudioSources = false;
	[SerializeField] public bool pauseAnimations = false;
	
	//Required conditions
	[SerializeField] public bool canBeInvisible = true;
	[SerializeField] public bool canShowScanFrame = true;
	
	//Restrictions
	[SerializeField] public bool applyRestrictions = true;
	
	//Panel ID
	[SerializeField] public string panelID = string.Empty;

	private static UIPanelAddon[] panels { get; set; }

	protected override void Awake()
	{
		base.Awake();
		// The first panel to wake builds one shared list. Panels created later are left out until
		// ResetPanelsList clears it and another Awake rebuilds it.
		if (panels == null) panels = FindObjectsOfType(typeof(UIPanelAddon)) as UIPanelAddon[];
	}
	
	/// <summary>
	/// Looks through all of our UI Panels to see if any of them are currently visible, and have a specified ID - if so, return that panel.
	/// </summary>
	public static UIPanelAddon IsPanelVisibleByID(string id)
	{
		// Needs the list built by some Awake first, since panels starts as null.
		foreach(UIPanelAddon panel in panels)
		{
			// When IDs repeat, the first panel in list order wins. Any alpha above zero counts as
			// visible.
			if (panel.panelID == id && panel.alpha > 0f) return panel;
		}
		return null;
	}
	
	/// <summary>
	/// Looks through all of our UI Panels to find one with a specified ID - if so, return that panel.
	/// </summary>
	public static UIPanelAddon GetPanelByID(string id)
	{
		foreach(UIPanelAddon panel in panels)
		{
			if (panel.panelID == id) return panel;
		}
		return null;
	}
	
	public static void ResetPanelsList()
	{
		panels = null;
	}
	
}
