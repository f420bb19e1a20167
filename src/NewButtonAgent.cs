using UnityEngine;
using System.Collections.Generic;

// A class that knows which store menu items are newly purchaseable, and
// keeps track of which ones have been viewed
public class NewButtonAgent : MonoBehaviour 
{
	// This list must be kept up-to-date with the weapons in your game...
	public static void Init()
	{
		// Call once before badges run. Each insert bumps contentVersion, which makes badges
		// re-check the list.
		InsertItem(ItemBase.ItemName.GatlingGunnerSoldier);
	}

	public static List<ItemBase.ItemName> list = new List<ItemBase.ItemName>();
	public static List<ItemBase.ItemName> viewedList = new List<ItemBase.ItemName>();

	// Incremented whenever the list changes.
	public static int contentVersion = 0;
	
	public static void InsertItem(ItemBase.ItemName name)
	{
		if(!list.Contains(name))
		{
			list.Add(name);
			// The version only changes on a real insert, so badges skip rescanning when a
			// duplicate is ignored.
			NewButtonAgent.contentVersion++;
		}
	}

	public static void RemoveItem(ItemBase.ItemName name)
	{
		if(list.Contains(name))
		{
			// Removing an item marks it viewed, so it is saved and stays hidden after a reload.
			list.Remove(name);
			if(!viewedList.Contains(name))
			{
				viewedList.Add(name);
			}
			NewButtonAgent.contentVersion++;
		}
	}
	
	public static ItemBase.ItemName[] GetShowedItemsArray()
	{
		return viewedList.ToArray();
	}
	
	public static void SetShowedItemsViaArray(ItemBase.ItemName[] array)
	{
		// Set the list to the new array
		viewedList = new List<ItemBase.ItemName>(array);
		
		// Make sure all the "viewed" items are removed
		// Allows you to add new items to that array and have those items show up as new.
		for(int i = 0; i < viewedList.Count; i++)
		{
			// Viewed items already in the list are removed. Items missing from the saved array
			// stay new. RemoveItem adds nothing here because every item is already in viewedList.
			RemoveItem(viewedList[i]);
		}
	}
	
}
