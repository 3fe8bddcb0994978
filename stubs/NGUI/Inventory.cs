// Stand-in for NGUI's inventory example bases: item definitions, databases, equipment and
// slots that swap the item they show with the one held by the cursor.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }
	public int id16;
	public string name;
	public Slot slot;
	public int minItemLevel = 1, maxItemLevel = 50;
	public GameObject attachment;
}

[Serializable]
public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;
	public int baseItemID { get; private set; }
	public InvBaseItem baseItem { get; private set; }
	public string name { get { return baseItem == null ? null : quality + " " + baseItem.name; } }
	public InvGameItem(int id, InvBaseItem bi) { baseItemID = id; baseItem = bi; }
}

public class InvDatabase : MonoBehaviour
{
	public static List<InvDatabase> list = new List<InvDatabase>();
	public List<InvBaseItem> items = new List<InvBaseItem>();
	protected void OnEnable() { list.Add(this); }
	protected void OnDisable() { list.Remove(this); }
	public static InvBaseItem FindByID(int id) { return list.SelectMany(d => d.items).FirstOrDefault(i => i.id16 == id); }
}

// Items worn by slot; an InvAttachmentPoint of the item's slot below this object shows it.
public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		equipped.TryGetValue(slot, out var previous);
		equipped[slot] = item;
		// The game's InvAttachmentPoint, found by name, as this part is built before it.
		foreach (dynamic point in GetComponentsInChildren<MonoBehaviour>().Where(p => p.GetType().Name == "InvAttachmentPoint"))
			if (point.slot == slot) point.Attach(item == null ? null : item.baseItem.attachment);
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) { return equipped.TryGetValue(slot, out var item) ? item : null; }
}

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	readonly Dictionary<int, InvGameItem> items = new Dictionary<int, InvGameItem>();
	public InvGameItem GetItem(int slot) { return items.TryGetValue(slot, out var item) ? item : null; }
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		var previous = GetItem(slot);
		items[slot] = item;
		return previous;
	}
}

// A click swaps the slot's item with the one held by the cursor; the label names what it holds.
public abstract class UIItemSlot : MonoBehaviour
{
	public static InvGameItem held;
	public UILabel label;
	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);
	protected void OnClick() { held = Replace(held); }
	protected void Update() { if (label != null) label.text = observedItem == null ? "" : observedItem.name; }
}
