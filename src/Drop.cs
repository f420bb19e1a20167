using UnityEngine;

/// <summary>
/// A supply drop's item that is not an ammunition box (the boot camp's crate): whether it was
/// bought in the HQ shop, and which bonus mission drop slot it fills.
/// </summary>
public class Drop : MonoBehaviour
{
	public bool isPurchased = false;

	private int zombieAirDropIndex = -1;

	public void SetZombieAirDropIndex(int index)
	{
		zombieAirDropIndex = index;
	}
}
