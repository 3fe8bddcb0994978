/*
 * A checkable dot whose checkmark sprite fades in or out over a quarter second. The checked flag
 * changes at once, before the fade has run.
 */
using UnityEngine;

public class UINavDot : MonoBehaviour 
{
	public UISprite checkmark;
	
	public bool startChecked;
	
	public bool isChecked { get { return _isChecked; } }
	
	const float fadeTime = 0.25f;
	
	private bool _isChecked { get; set; }

	private void Awake()
	{
		// A dot that does not start checked runs Deactivate, so its checkmark fades to
		// transparent. A dot that does start checked only sets the flag, with no fade.
		if (!startChecked) Deactivate();
		else _isChecked = true;
	}
	
	public void Activate()
	{
		_isChecked = true;
		
		if (checkmark)
		{
			iTween.ValueTo( this.gameObject, iTween.Hash("from", 0, "to", 1, "time", fadeTime, "onupdate", (System.Action<object>)((object newVal) => { checkmark.alpha = (float)newVal; }) ) );
		}
		else Debug.Log("You need to assign a 'checkbox' sprite!");
	}
	
	public void Deactivate()
	{
		_isChecked = false;
		
		if (checkmark )
		{
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 1, "to", 0, "time", fadeTime, "onupdate", (System.Action<object>)((object newVal) => { checkmark.alpha = (float)newVal; }) ) );
		}
		else Debug.Log("You need to assign a 'checkbox' sprite!");
		
	}
}
