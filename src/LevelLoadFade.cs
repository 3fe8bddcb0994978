/*
 * Fades a panel over the screen while a new level loads. FadeAndLoadLevel keeps this object and
 * its ancestors across the load and tweens alpha from 0 to 1 over fadeLength. It then destroys
 * every other panel under the parent, loads levelName and tweens back to 0 over fadeLength.
 * Finally it destroys the topmost ancestor, which takes this object with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelLoadFade : MonoBehaviour {
	
	private UIPanelAddon panel;

	void Start () {
		panel = GetComponent<UIPanelAddon>();
	}

	/// <summary>
	/// Collects ancestors nearest first, so the last entry is the hierarchy root; an object without
	/// a parent yields an empty list.
	/// </summary>
	List<GameObject> FindParents ()
	{
		// Should we also preserve any parents?
		Transform t = gameObject.transform.parent;
		List<GameObject> parents = new List<GameObject>();
		while (t != null)
		{
			GameObject thisParent = t.gameObject;
			
			if (thisParent != null)
			{
				parents.Add(thisParent);
			}
			
			t = t.transform.parent;
		}
		
		return parents;
	}
	
	/// <summary>
	/// The object needs a parent, because the panel cleanup and the final Destroy both rely on the
	/// parent chain.
	/// </summary>
	public void FadeAndLoadLevel (string levelName, float fadeLength) 
	{
		DontDestroyOnLoad(gameObject);
		
		foreach (GameObject parent in FindParents()) {
			DontDestroyOnLoad(parent);
		}
		
		panel.enabled = true;
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0,
			"to", 1, 
			"time", fadeLength,
			"onupdate", 
			new System.Action<object>((object newVal) => {
				panel.alpha = (float)newVal;
			}),
			"oncomplete",
			new System.Action<object>((object blank) => {
				// Destroy any other panels that exist, since we do not want to preserve them.
				foreach (UIPanelAddon otherPanel in gameObject.transform.parent.GetComponentsInChildren<UIPanelAddon>()) {
					if (!otherPanel.Equals(panel)) {
						Destroy (otherPanel.gameObject);
					}
				}
				
				
				Application.LoadLevel (levelName);
				
				iTween.ValueTo(gameObject, iTween.Hash(
		            "from", 1,
		            "to", 0, 
		            "time", fadeLength,
		            "onupdate", 
		            new System.Action<object>((object newVal) => {
						panel.alpha = (float)newVal;
					}),
		            "oncomplete", 
		            new System.Action<object>((object b) => {
				
						GameObject[] parents = FindParents().ToArray();
						Destroy (parents[parents.Length-1].gameObject);
					})));
			})));

	}
}
