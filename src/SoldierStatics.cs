using UnityEngine;

/// <summary>
/// Ties a soldier in the level to his record in SoldierStorage.activeSoldiers by id (-1 for a
/// paratrooper, who has none and is a rookie).
/// </summary>
public class SoldierStatics : MonoBehaviour
{
	private int id = -1;

	public void SetID(int id)
	{
		this.id = id;
	}

	public SoldierStorage.SoldierRanks GetRank()
	{
		int index = GetSquadIndex();
		if(index < 0)
		{
			return (SoldierStorage.SoldierRanks)0;
		}
		return SoldierStorage.GetRank(SoldierStorage.activeSoldiers[index].xp);
	}

	/// <summary>
	/// Records that the soldier fell in this mission, for the debrief.
	/// </summary>
	public void MarkDead()
	{
		int index = GetSquadIndex();
		if(index >= 0)
		{
			SoldierStorage.activeSoldiers[index].isDead = true;
		}
	}

	/// <summary>
	/// Adds experience points to the soldier's record, for the debrief's ranks (a paratrooper has
	/// no record).
	/// </summary>
	public void AddXP(int xp)
	{
		int index = GetSquadIndex();
		if(index >= 0)
		{
			SoldierStorage.activeSoldiers[index].xp += xp;
		}
	}

	private int GetSquadIndex()
	{
		SoldierStorage.SoldierData[] soldiers = SoldierStorage.activeSoldiers;
		for(int i = 0; id >= 0 && i < soldiers.Length; i++)
		{
			if(soldiers[i].id == id)
			{
				return i;
			}
		}
		return -1;
	}
}
