using UnityEngine;

/// <summary>
/// The specialists hired into the squad for the next mission, the ones put aside while a mode
/// without specialists is played, and the values the bought upgrades give.
/// </summary>
public static class PlayerPurchasedStuff
{
	/// <summary>
	/// The specialists; empty is no specialist.
	/// </summary>
	public enum ItemType
	{
		empty,
		deltaForce,
		machineGunner,
		medic,
		airborne,
		grenadier,
		flamer,
		gatlingGunner
	}

	/// <summary>
	/// What an upgrade or a training improves.
	/// </summary>
	public enum UpgradeType
	{
		HitPoints,
		DamageReduction,
		RateOfFire,
		ShootingDamage,
		ShootingRange,
		Speed
	}

	/// <summary>
	/// One specialist slot: a squad takes one specialist at a time.
	/// </summary>
	private const int maxSpecialists = 1;

	// Gain of one upgrade level: flat hit points for armor, factors for the others (a negative
	// factor shortens the shooting cooldown).
	private const float armorPerLevel = 10f;
	private const float barrelPerLevel = 0.1f;
	private const float magazinePerLevel = -0.05f;
	private const float scopePerLevel = 0.05f;
	private const float bootsPerLevel = 0.04f;

	private static int[] items = new int[System.Enum.GetValues(typeof(ItemType)).Length];
	private static int[] storedItems = new int[System.Enum.GetValues(typeof(ItemType)).Length];

	public static void AddItem(ItemType type)
	{
		items[(int)type]++;
	}

	/// <summary>
	/// Takes one of the type out of the squad again.
	/// </summary>
	public static void UseItem(ItemType type)
	{
		if (items[(int)type] > 0)
		{
			items[(int)type]--;
		}
	}

	public static int GetItemCount(ItemType type)
	{
		return items[(int)type];
	}

	public static bool IsSpecialistsFull()
	{
		int count = 0;
		for (int i = 1; i < items.Length; i++)
		{
			count += items[i];
		}
		return count >= maxSpecialists;
	}

	/// <summary>
	/// The specialist may join: the squad has a free specialist slot and the shop sells him.
	/// </summary>
	public static bool isAvailable(ItemType type)
	{
		return type != ItemType.empty && !IsSpecialistsFull() && ShopInventory.CanShopSell(GetShopItem(type));
	}

	/// <summary>
	/// Puts the squad's specialists aside, for a mission that takes none (boot camp, bonus
	/// missions); clearSpendables brings them back.
	/// </summary>
	public static void PutSpecialistToStorage()
	{
		for (int i = 0; i < items.Length; i++)
		{
			storedItems[i] += items[i];
			items[i] = 0;
		}
	}

	/// <summary>
	/// After a mission: the specialists that went into it are spent, and the ones put aside come
	/// back to the squad.
	/// </summary>
	public static void clearSpendables()
	{
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = storedItems[i];
			storedItems[i] = 0;
		}
	}

	/// <summary>
	/// The rank new recruits start at: the number of rank upgrades bought.
	/// </summary>
	public static int GetRecruitLevel()
	{
		return PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Rank);
	}

	/// <summary>
	/// What the bought upgrade levels add: armor adds hit points, the others a factor, e.g. two
	/// barrel levels give 0.2 more damage. No upgrade line raises the hit points factor.
	/// </summary>
	public static float GetUpgradeValue(UpgradeType type)
	{
		switch (type)
		{
		case UpgradeType.DamageReduction: return PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor) * armorPerLevel;
		case UpgradeType.ShootingDamage: return PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Barrel) * barrelPerLevel;
		case UpgradeType.RateOfFire: return PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Magazine) * magazinePerLevel;
		case UpgradeType.ShootingRange: return PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Scope) * scopePerLevel;
		case UpgradeType.Speed: return PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Boots) * bootsPerLevel;
		default: return 0f;
		}
	}

	/// <summary>
	/// What the squad's training (GameSettings' training values) adds, as a factor; training does
	/// not touch armor or speed.
	/// </summary>
	public static float GetTrainingValue(UpgradeType type)
	{
		GameSettings.TrainingValues training = GameSettings.GetTrainingValues();
		switch (type)
		{
		case UpgradeType.HitPoints: return training.hitPoints;
		case UpgradeType.RateOfFire: return training.rateOfFire;
		case UpgradeType.ShootingDamage: return training.shootingHitDamage;
		case UpgradeType.ShootingRange: return training.shootingRange;
		default: return 0f;
		}
	}

	public static ItemBase.ItemName GetShopItem(ItemType type)
	{
		switch (type)
		{
		case ItemType.deltaForce: return ItemBase.ItemName.DeltaForceSoldier;
		case ItemType.machineGunner: return ItemBase.ItemName.MachineGunnerSoldier;
		case ItemType.medic: return ItemBase.ItemName.MedicSoldier;
		case ItemType.airborne: return ItemBase.ItemName.AirborneSoldier;
		case ItemType.grenadier: return ItemBase.ItemName.GrenadierSoldier;
		case ItemType.flamer: return ItemBase.ItemName.FlamerSoldier;
		case ItemType.gatlingGunner: return ItemBase.ItemName.GatlingGunnerSoldier;
		default: return ItemBase.ItemName.None;
		}
	}

	/// <summary>
	/// The squad's and the stored counts, one after the other, for SaveSystem.
	/// </summary>
	public static int[] Save()
	{
		int[] values = new int[items.Length * 2];
		items.CopyTo(values, 0);
		storedItems.CopyTo(values, items.Length);
		return values;
	}

	/// <summary>
	/// Takes the layout written by Save; missing entries count as zero.
	/// </summary>
	public static void Load(int[] values)
	{
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = i < values.Length ? values[i] : 0;
			storedItems[i] = i + items.Length < values.Length ? values[i + items.Length] : 0;
		}
	}

	public static void Reset()
	{
		Load(new int[0]);
	}
}
