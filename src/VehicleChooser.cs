/*
 * Vehicle carousel whose entries line up by index with the grid's children. When a child is
 * centred, it shows that vehicle's name and description, records its prefab in the proposed
 * session, and enables Continue or Coming Soon depending on availability.
 */
using System;
using UnityEngine;

public class VehicleChooser : Chooser
{
	public UILabel label;
	
	public UILabel description;
	
	public NameToVehicle[] vehicles;

	public UIButton continueButton;

	public UIButton comingSoonButton;

	[Serializable]
	public struct NameToVehicle
	{
		[Tooltip("Name to show to user")]
		public string name;

		public string description;
		
		public string vehiclePrefab;

		public bool available;
	}

	private bool CanContinue
	{
		set
		{
			continueButton.isEnabled = value;
			comingSoonButton.isEnabled = !value;
		}
	}
	
	protected override void UpdateChoice (GameObject centerObject)
	{
		Transform centerTransform = centerObject.transform;
		var children = grid.GetChildList();
		int num = children.IndexOf(centerTransform);
		// Objects not in the grid are ignored. A grid with more children than vehicles would index
		// past the array.
		if (num != -1) {
			label.text = vehicles[num].name.ToUpper();
			description.text = vehicles[num].description;
			Session.proposed.vehicle = vehicles[num].vehiclePrefab;
			CanContinue = vehicles[num].available;
		}
	}
}
