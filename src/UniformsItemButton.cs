/*
 * Sends a click to the assigned UniformsScript, passing this button's itemId.
 */
using UnityEngine;

public class UniformsItemButton : MonoBehaviour {
	public PlayerPurchasedStuff.ItemType itemId;
	
	public UniformsScript logic;
	
	public void Click() {
		logic.SelectItem(itemId);
	}
}
