using UnityEngine;

/// <summary>
/// The end check of a bonus ("zombie") mission, on the object tagged LevelEnd, which keeps the
/// supply drops coming while the level is on: every airDropInterval seconds a drop of a random
/// kind comes down at a drop point whose slot is free, unless maxAirDrops drops already lie in
/// the level. The drop takes that point's slot; collecting it frees the slot again.
/// </summary>
public class ZombieEndCheck : MonoBehaviour
{
	public Transform[] airDropPoints = new Transform[0];
	public float airDropInterval = 30.0f;
	public int maxAirDrops = 2;

	private bool[] isAirDropSlotTaken;
	private int activeAirDrops = 0;
	private float airDropTimer;
	private Airsupport airsupport;

	void Start()
	{
		isAirDropSlotTaken = new bool[airDropPoints.Length];
		airDropTimer = airDropInterval;
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null)
		{
			airsupport = features.GetComponent<Airsupport>();
		}
	}

	void Update()
	{
		if (!LevelStatics.isLevelGameOn || airsupport == null)
		{
			return;
		}
		airDropTimer -= Time.deltaTime;
		if (airDropTimer <= 0.0f)
		{
			airDropTimer = airDropInterval;
			CallAirDrop();
		}
	}

	/// <summary>
	/// Sends a drop of a random kind to a random free slot.
	/// </summary>
	private void CallAirDrop()
	{
		if (activeAirDrops >= maxAirDrops)
		{
			return;
		}
		int freeSlots = 0;
		for (int i = 0; i < isAirDropSlotTaken.Length; i++)
		{
			if (!isAirDropSlotTaken[i])
			{
				freeSlots++;
			}
		}
		if (freeSlots == 0)
		{
			return;
		}
		int pick = Random.Range(0, freeSlots);
		int index = 0;
		while (isAirDropSlotTaken[index] || pick > 0)
		{
			if (!isAirDropSlotTaken[index])
			{
				pick--;
			}
			index++;
		}
		isAirDropSlotTaken[index] = true;

		Vector3 position = airDropPoints[index].position;
		switch (Random.Range(0, 5))
		{
			case 0: airsupport.CallGranadeDrop(true, position, index); break;
			case 1: airsupport.CallBazookaDrop(true, position, index); break;
			case 2: airsupport.CallAirStrikeDrop(true, position, index); break;
			case 3: airsupport.CallMedpackDrop(true, position, index); break;
			default: airsupport.CallSpeedBoostDrop(true, position, index); break;
		}
	}

	/// <summary>
	/// A drop has come into the level.
	/// </summary>
	public void ActivateAirDrop()
	{
		activeAirDrops++;
	}

	/// <summary>
	/// The drop of this slot was collected: the slot takes a new drop again.
	/// </summary>
	public void SetAirDropFree(int index)
	{
		if (activeAirDrops > 0)
		{
			activeAirDrops--;
		}
		if (isAirDropSlotTaken != null && index >= 0 && index < isAirDropSlotTaken.Length)
		{
			isAirDropSlotTaken[index] = false;
		}
	}
}
