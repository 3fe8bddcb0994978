/*
 * Runs a configured action when Activate is called, which HotspotManager does when a tap hits this
 * collider. PlayAnimation plays the clip named dString on anim, ShowInfoSlider enables and shows
 * every UIPanelAddon under go, and None does nothing. Awake collects those panels once, so setting
 * go or action later doesn't refresh them.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Hotspot : MonoBehaviour
{
	public enum ActionType
	{
		None,
		PlayAnimation,
		ShowInfoSlider,
	}
	
	[SerializeField]
	ActionType _action = ActionType.None;
	
	[SerializeField]
	Animation _anim = null;
		
	[SerializeField]
	string _dString = null;
	
	[SerializeField]
	GameObject _go = null;
	
	UIPanelAddon[] _panels = new UIPanelAddon[0];
	
	public ActionType action
	{
		get { return _action; }
		set { _action = value; }
	}
	
	public Animation anim
	{
		get { return _anim; }
		set { _anim = value; }
	}
	
	public string dString
	{
		get { return _dString; }
		set { _dString = value; }
	}
	
	public GameObject go
	{
		get { return _go; }
		set { _go = value; }
	}
	
	void Awake () 
	{
		// Without go, _panels stays empty and DoInfoSlider shows nothing.
		if (action == ActionType.ShowInfoSlider && _go) {
			_panels = _go.GetComponentsInChildren<UIPanelAddon>();
		}
		else if (action == ActionType.ShowInfoSlider && !_go) {
			Debug.LogWarning("You need to assign a prefab!");
		}
	}

	void DoAnimation () {
		_anim.Play (_dString);
	}
	
	void DoInfoSlider () {
		foreach (UIPanelAddon panel in _panels) {
			panel.enabled = true;
			panel.alpha = 1f;
		}
	}
	
	public void Activate ()
	{
		if (action == ActionType.PlayAnimation) {
			DoAnimation ();
		}
		
		if (action == ActionType.ShowInfoSlider) {
			DoInfoSlider ();
		}
	}
}
