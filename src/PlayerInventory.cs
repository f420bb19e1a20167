using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the player holds, by item: ammunition for the special weapons, mission items, bought
/// uniforms, upgrades, boosts and unlocks.
/// </summary>
public static class PlayerInventory
{
	private static Dictionary<ItemBase.ItemName, int> amounts = new Dictionary<ItemBase.ItemName, int>();

	public static int GetAmount(ItemBase.ItemName item)
	{
		int amount;
		amounts.TryGetValue(item, out amount);
		return amount;
	}

	public static bool DoesPlayerHave(ItemBase.ItemName item)
	{
		return GetAmount(item) > 0;
	}

	public static void AddAmount(ItemBase.ItemName item, int amount)
	{
		amounts[item] = Mathf.Max(0, GetAmount(item) + amount);
	}

	public static void IncreaseAmountByOne(ItemBase.ItemName item)
	{
		AddAmount(item, 1);
	}

	public static void DecreaseAmountByOne(ItemBase.ItemName item)
	{
		AddAmount(item, -1);
	}

	/// <summary>
	/// Empties what lasts only one mission: the special weapons' ammunition and the mission items
	/// (intel pack and the like). Everything else is kept.
	/// </summary>
	public static void ResetMissionItemsToDefault()
	{
		foreach (ShopItem item in ShopInventory.GetItemsOfCategory(ItemBase.ItemCategory.SpecialWeapon))
		{
			amounts.Remove(item.GetItemName());
		}
		foreach (ShopItem item in ShopInventory.GetItemsOfCategory(ItemBase.ItemCategory.MissionItem))
		{
			amounts.Remove(item.GetItemName());
		}
	}

	/// <summary>
	/// Every item with the amount the player holds, zero included, in item order: what
	/// ShopInventory.UpdateViaPlayerInventory and SaveSystem read.
	/// </summary>
	public static ItemBase[] GetItems()
	{
		List<ItemBase> items = new List<ItemBase>();
		foreach (ItemBase.ItemName name in Enum.GetValues(typeof(ItemBase.ItemName)))
		{
			items.Add(new ItemBase(name, GetAmount(name)));
		}
		return items.ToArray();
	}

	/// <summary>
	/// Replaces the whole inventory with the given items, as loaded by SaveSystem.
	/// </summary>
	public static void SetItems(ItemBase[] items)
	{
		amounts.Clear();
		foreach (ItemBase item in items)
		{
			AddAmount(item.GetItemName(), item.GetAmount());
		}
	}
}
