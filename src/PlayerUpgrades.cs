using UnityEngine;

/// <summary>
/// The upgrade lines of the store, five tiers each, bought one after the other. The level of a
/// line is how many of its tiers the player owns.
/// </summary>
public static class PlayerUpgrades
{
	/// <summary>
	/// The upgrade lines; None is no line.
	/// </summary>
	public enum Type
	{
		None,
		Armor,
		Barrel,
		Magazine,
		Muzzle,
		Boots,
		Rank,
		Scope
	}

	public const int MAXLEVEL = 5;

	private static ItemBase.ItemName FirstTier(Type type)
	{
		switch (type)
		{
		case Type.Armor: return ItemBase.ItemName.Armor1;
		case Type.Barrel: return ItemBase.ItemName.Barrel1;
		case Type.Magazine: return ItemBase.ItemName.Magazine1;
		case Type.Muzzle: return ItemBase.ItemName.Muzzle1;
		case Type.Boots: return ItemBase.ItemName.Boots1;
		case Type.Rank: return ItemBase.ItemName.Rank1;
		case Type.Scope: return ItemBase.ItemName.Scope1;
		default: return ItemBase.ItemName.None;
		}
	}

	/// <summary>
	/// Tiers owned in a row from the first, 0 to 5.
	/// </summary>
	public static int GetLevel(Type type)
	{
		if (type == Type.None)
		{
			return 0;
		}

		int level = 0;
		while (level < MAXLEVEL && PlayerInventory.DoesPlayerHave(FirstTier(type) + level))
		{
			level++;
		}
		return level;
	}

	/// <summary>
	/// The store item that takes the line from the given level to the next: level 0 gives tier 1.
	/// </summary>
	public static ItemBase.ItemName GetItemBase(Type type, int level)
	{
		return FirstTier(type) + Mathf.Clamp(level, 0, MAXLEVEL - 1);
	}
}
