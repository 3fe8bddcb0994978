/*
 * On click, picks a random base item from the first InvDatabase entry, rolls its quality and
 * level, and equips it on the assigned equipment; without equipment or items nothing happens.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	private void OnClick()
	{
		if (equipment == null)
		{
			return;
		}
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0)
		{
			return;
		}

		int qualityCount = 12;
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];

		InvGameItem gameItem = new InvGameItem(index, baseItem);
		gameItem.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
		gameItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(gameItem);
	}
}
