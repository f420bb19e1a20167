using UnityEngine;

/// <summary>
/// Forwards an upgrade line click with its upgrade line to the upgrade logic.
/// </summary>
public class UpgradesItemButton : MonoBehaviour {
	public PlayerUpgrades.Type type;
	
	public UpgradeLogic logic;
	
	public void Click() {
		logic.SelectItem(type);
	}
}
