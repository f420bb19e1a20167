/*
 * Checks an item's command point price against the balance and deducts it on purchase.
 */
using UnityEngine;

public static class UseCommandPoints
{	
	public static int getPrice(ItemBase.ItemName itemToCheck) {
		return ShopInventory.GetItem (itemToCheck).GetPrice().cpPrice;
	}
	public static bool enougCP(ItemBase.ItemName itemToCheck) {
		// A price equal to the balance counts as affordable.
		if (getPrice (itemToCheck) <= CommandPoints.GetCommandPoints ()) {
			return true;
		} else {
			return false;
		}

	}
	public static bool buyItem (ItemBase.ItemName item, bool isInGamePurchase) {
		if (enougCP(item)) {
			// Deducts only after the affordability check passes.
			CommandPoints.ReduceCommandPoints (getPrice(item));
			return true;
		}
		return false;
				
	}
}
