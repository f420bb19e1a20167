using UnityEngine;

/// <summary>
/// The end check of a bonus ("zombie") mission, which also counts the supply drops lying in the
/// level: one comes down, one is collected and its slot freed.
/// </summary>
public class ZombieEndCheck : MonoBehaviour
{
	private int activeAirDrops = 0;

	public void ActivateAirDrop()
	{
		activeAirDrops++;
	}

	public void SetAirDropFree(int index)
	{
		if(activeAirDrops > 0)
		{
			activeAirDrops--;
		}
	}
}
