/*
 * Equips a fixed list of items once at startup: each ID in itemIDs is looked up in InvDatabase,
 * given random quality and level, and equipped on this object's InvEquipment, which is added if
 * missing.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	private void Start()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null)
			{
				equipment = gameObject.AddComponent<InvEquipment>();
			}

			// Random.Range with ints excludes the upper bound, so quality values run from 0 to 11.
			int qualityCount = 12;
			for (int i = 0, count = itemIDs.Length; i < count; i++)
			{
				int id = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(id);
				if (baseItem != null)
				{
					InvGameItem gameItem = new InvGameItem(id, baseItem);
					gameItem.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
					gameItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(gameItem);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + id);
				}
			}
		}
		// The component removes itself after one run, even when itemIDs is null or empty.
		Destroy(this);
	}
}
