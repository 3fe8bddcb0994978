/*
 * Base for swipeable pickers. A child UICenterOnChild reports which grid child is centered.
 * HandleChange then disables the left or right button at either end and passes that child to the
 * subclass's UpdateChoice. The arrow buttons move the centering one child either way. When the
 * parent Menu raises ButtonsEnabled, HandleChange runs again so an end arrow is switched back off
 * after the menu re-enables it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public abstract class Chooser : MonoBehaviour
{
	public UIButton left;
	public UIButton right;
	private UICenterOnChild centerOnChild;
	protected UIGrid grid;
	protected virtual void Awake()
	{
		centerOnChild=GetComponentInChildren<UICenterOnChild>();
		grid=GetComponentInChildren<UIGrid>();
		centerOnChild.onCenter=HandleChange;
		GetComponentInParent<Menu>().ButtonsEnabled+=()=>{
			HandleChange(centerOnChild.centeredObject);
		};
	}
	
	protected void Start()
	{
		// Each page is one screen wide in UI units: manual height times aspect ratio, e.g. 720 ×
		// 16/9 = 1280.
		grid.cellWidth=UIRoot.list[0].manualHeight*((float)Screen.width/Screen.height);
		grid.Reposition();
	}
	
	protected virtual void OnEnable()
	{
		StartCoroutine(RecenterNextFrame());
	}
	
	public void GoToPageLeft()
	{
		GameObject currentObject=centerOnChild.centeredObject;
		List<Transform> list=grid.GetChildList();
		int index=list.IndexOf(currentObject.transform);
		if(index>-1&&index-1>-1)
		{
			centerOnChild.CenterOn(list[index-1]);
		}
	}
	
	public void GoToPageRight()
	{
		GameObject currentObject=centerOnChild.centeredObject;
		List<Transform> list=grid.GetChildList();
		int index=list.IndexOf(currentObject.transform);
		if(index<list.Count&&index+1<list.Count)
		{
			centerOnChild.CenterOn(list[index+1]);
		}
	}
	
	private void HandleChange(GameObject centeredObject)
	{
		List<Transform> list=grid.GetChildList();
		int index=list.IndexOf(centeredObject.transform);
		left.isEnabled=index!=0;
		right.isEnabled=index!=list.Count-1;
		UpdateChoice(centeredObject);
	}
	
	private IEnumerator RecenterNextFrame()
	{
		yield return null;
		centerOnChild.Recenter();
	}
	
	protected abstract void UpdateChoice(GameObject selectedObject);
}
