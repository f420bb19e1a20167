using UnityEngine;

/// <summary>
/// Forwards a specialist tile click with its specialist to the specialists logic.
/// </summary>
public class SpecialistsItemButton : MonoBehaviour {
	public PlayerPurchasedStuff.ItemType itemId;
	
	public SpecialistsLogic logic;
	
	public void Click() {
		logic.SelectItem(itemId);
	}
}
