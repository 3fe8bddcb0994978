/*
 * Carousel of shop toggles that steps the selection forward or back and centres the grid on the
 * newly selected child. The toggles are collected once in Awake, so children added later are not
 * included.
 */
using UnityEngine;
using System;
using System.Linq;

[RequireComponent(typeof(UIGrid))]
[RequireComponent(typeof(UICenterOnChild))]
public class ShopList : MonoBehaviour
{
	private UIGrid grid;

	private UICenterOnChild center;
	
	private UIToggle[] toggles;

	private int CurrentIndex {
		get {
			// Single throws unless exactly one toggle is on.
			UIToggle toggle = toggles.Where(t => t.value).Single();
			return grid.GetIndex(toggle.transform);
		}
	}

	public void SelectNext()
	{
		SelectIndex(CurrentIndex + 1);
	}

	public void SelectPrevious()
	{
		SelectIndex(CurrentIndex - 1);
	}

	protected void Awake()
	{
		grid = GetComponent<UIGrid>();
		center = GetComponent<UICenterOnChild>();
		toggles = grid.GetComponentsInChildren<UIToggle>();
	}

	protected void Start()
	{
		grid.Reposition();
	}

	private void SelectIndex(int newIndex)
	{
		// Steps past either end are ignored; the selection does not wrap.
		if (0 <= newIndex && newIndex < toggles.Length)
		{
			toggles[newIndex].value = true;
			center.CenterOn(toggles[newIndex].transform);
		}
	}
}
