using UnityEngine;

/// <summary>
/// Ties a soldier in the level to his record in SoldierStorage.activeSoldiers: his id is his place
/// in the squad, the record's index (-1 for a paratrooper, who has none and is a rookie).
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
		return id < SoldierStorage.activeSoldiers.Length ? id : -1;
	}
}
