using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's soldiers: the living ones waiting in the barracks, the squad of the current
/// mission (activeSoldiers) and the fallen ones, who can still be revived. Ranks follow the
/// experience points.
/// </summary>
public static class SoldierStorage
{
	/// <summary>
	/// One soldier: who he is, his experience and the values his rank gives.
	/// </summary>
	public struct SoldierData
	{
		public int id;
		public string name;
		public int xp;
		public int faceId;
		public bool isDead;
		public float hp;
		public float shootingRound;
		public float shootingCooldown;
	}

	/// <summary>
	/// The ranks in order, lowest first; RankPool's words follow the same order.
	/// </summary>
	public enum SoldierRanks
	{
		Rookie,
		Private,
		Corporal,
		Sergeant,
		Lieutenant,
		Captain,
		Major,
		Colonel,
		General
	}

	/// <summary>
	/// Experience points an enemy gives, by the number in the name.
	/// </summary>
	public enum XPType
	{
		_50
	}

	/// <summary>
	/// Experience points needed for each rank, in SoldierRanks order.
	/// </summary>
	private static readonly int[] rankXP = { 0, 100, 300, 600, 1000, 1500, 2100, 2800, 3600 };

	// A rookie's values and what each rank above adds to them.
	private const float baseHp = 100f;
	private const float hpPerRank = 10f;
	private const float hpPerStar = 10f;
	private const float baseRounds = 8f;
	private const float roundsPerRank = 1f;
	private const float baseCooldown = 1f;
	private const float cooldownPerRank = -0.05f;

	public static SoldierData[] activeSoldiers = new SoldierData[0];
	private static List<SoldierData> livingSoldiers = new List<SoldierData>();
	private static List<SoldierData> fallenSoldiers = new List<SoldierData>();
	private static int recruitedSoldierCount = 0;

	public static SoldierRanks GetRank(int xp)
	{
		int rank = 0;
		while (rank + 1 < rankXP.Length && xp >= rankXP[rank + 1])
		{
			rank++;
		}
		return (SoldierRanks)rank;
	}

	/// <summary>
	/// Experience points at which the rank starts; ranks out of range are clamped.
	/// </summary>
	public static int GetRankXPValue(int rank)
	{
		return rankXP[Mathf.Clamp(rank, 0, rankXP.Length - 1)];
	}

	/// <summary>
	/// Sets hit points, rounds and shooting cooldown from the soldier's rank.
	/// </summary>
	public static void SetDataValuesRelatedToRank(ref SoldierData data)
	{
		int rank = (int)GetRank(data.xp);
		data.hp = baseHp + hpPerRank * rank;
		data.shootingRound = baseRounds + roundsPerRank * rank;
		data.shootingCooldown = baseCooldown + cooldownPerRank * rank;
	}

	/// <summary>
	/// Rounds, cooldown and hit points of a soldier of the highest rank.
	/// </summary>
	public static void GetGeneralData(ref float rounds, ref float cooldown, ref float health)
	{
		SoldierData data = new SoldierData();
		data.xp = rankXP[rankXP.Length - 1];
		SetDataValuesRelatedToRank(ref data);
		rounds = data.shootingRound;
		cooldown = data.shootingCooldown;
		health = data.hp;
	}

	/// <summary>
	/// Extra hit points a soldier of the type brought in during a mission (a paratrooper) gets for
	/// the mission's stars: hpPerStar for each star above the first.
	/// </summary>
	public static float GetHpIncreaseRelatedToStars(string soldierType, int stars)
	{
		return hpPerStar * Mathf.Max(0, stars - 1);
	}

	public static int GetLivingSoldierCount()
	{
		return livingSoldiers.Count;
	}

	/// <summary>
	/// Takes the longest-waiting living soldier out of the barracks, for the squad.
	/// </summary>
	public static SoldierData GetLivingSoldier()
	{
		SoldierData data = livingSoldiers[0];
		livingSoldiers.RemoveAt(0);
		return data;
	}

	/// <summary>
	/// How many soldiers were ever recruited: the highest id given out.
	/// </summary>
	public static int GetRectruitedSoldierCount()
	{
		return recruitedSoldierCount;
	}

	/// <summary>
	/// The soldiers alive: in the barracks and in the squad.
	/// </summary>
	public static int GetTotalSoldierCount()
	{
		int count = livingSoldiers.Count;
		foreach (SoldierData data in activeSoldiers)
		{
			if (!data.isDead)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Sends the squad back: the living to the barracks, the dead among the fallen. The squad is
	/// empty afterwards.
	/// </summary>
	public static void MoveActiveSoldiersToLiving()
	{
		foreach (SoldierData data in activeSoldiers)
		{
			if (data.isDead)
			{
				fallenSoldiers.Add(data);
			}
			else
			{
				livingSoldiers.Add(data);
			}
			recruitedSoldierCount = Mathf.Max(recruitedSoldierCount, data.id);
		}
		activeSoldiers = new SoldierData[0];
	}

	/// <summary>
	/// Brings the fallen soldier with this id back to the barracks.
	/// </summary>
	public static void ResurrectEvacuatedSoldier(int id)
	{
		for (int i = 0; i < fallenSoldiers.Count; i++)
		{
			if (fallenSoldiers[i].id == id)
			{
				SoldierData data = fallenSoldiers[i];
				data.isDead = false;
				fallenSoldiers.RemoveAt(i);
				livingSoldiers.Add(data);
				return;
			}
		}
	}

	/// <summary>
	/// All soldiers as text for SaveSystem: the recruited count, then one soldier a line. A squad
	/// still out is written with the barracks (the living) or the fallen (the dead).
	/// </summary>
	public static string Save()
	{
		StringBuilder text = new StringBuilder();
		text.Append(recruitedSoldierCount.ToString(CultureInfo.InvariantCulture));
		foreach (SoldierData data in livingSoldiers)
		{
			AppendSoldier(text, data);
		}
		foreach (SoldierData data in activeSoldiers)
		{
			AppendSoldier(text, data);
		}
		foreach (SoldierData data in fallenSoldiers)
		{
			AppendSoldier(text, data);
		}
		return text.ToString();
	}

	private static void AppendSoldier(StringBuilder text, SoldierData data)
	{
		text.Append('\n');
		text.Append(string.Join("\t", new string[] {
			data.id.ToString(CultureInfo.InvariantCulture), data.name, data.xp.ToString(CultureInfo.InvariantCulture),
			data.faceId.ToString(CultureInfo.InvariantCulture), data.isDead ? "1" : "0",
			data.hp.ToString("R", CultureInfo.InvariantCulture), data.shootingRound.ToString("R", CultureInfo.InvariantCulture),
			data.shootingCooldown.ToString("R", CultureInfo.InvariantCulture) }));
	}

	/// <summary>
	/// Takes the text written by Save; an empty text leaves no soldiers.
	/// </summary>
	public static void Load(string text)
	{
		Reset();
		string[] lines = text.Split('\n');
		if (lines[0].Length > 0)
		{
			recruitedSoldierCount = int.Parse(lines[0], CultureInfo.InvariantCulture);
		}
		for (int i = 1; i < lines.Length; i++)
		{
			string[] fields = lines[i].Split('\t');
			SoldierData data = new SoldierData();
			data.id = int.Parse(fields[0], CultureInfo.InvariantCulture);
			data.name = fields[1];
			data.xp = int.Parse(fields[2], CultureInfo.InvariantCulture);
			data.faceId = int.Parse(fields[3], CultureInfo.InvariantCulture);
			data.isDead = fields[4] == "1";
			data.hp = float.Parse(fields[5], CultureInfo.InvariantCulture);
			data.shootingRound = float.Parse(fields[6], CultureInfo.InvariantCulture);
			data.shootingCooldown = float.Parse(fields[7], CultureInfo.InvariantCulture);
			recruitedSoldierCount = Mathf.Max(recruitedSoldierCount, data.id);
			if (data.isDead)
			{
				fallenSoldiers.Add(data);
			}
			else
			{
				livingSoldiers.Add(data);
			}
		}
	}

	/// <summary>
	/// No soldiers at all; the next recruit gets id 1.
	/// </summary>
	public static void Reset()
	{
		activeSoldiers = new SoldierData[0];
		livingSoldiers.Clear();
		fallenSoldiers.Clear();
		recruitedSoldierCount = 0;
	}
}
