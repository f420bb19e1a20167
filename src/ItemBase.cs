using UnityEngine;

/// <summary>
/// An item and how many of it there are: the base of a shop entry (its stock) and of what the
/// player holds (his amount). The enums name every item of the game and the store pages.
/// </summary>
public class ItemBase
{
	/// <summary>
	/// Every item of the game. The values are item ids (MenuProperties.isItemNew is indexed by
	/// them), and numbered tiers follow each other, so Armor1 + level names the tier of a level.
	/// </summary>
	public enum ItemName
	{
		None,
		//SPECIAL WEAPONS
		AirStrike, Bazooka, Grenade,
		//OTHER MISSION ITEMS
		Medipack, Intelpack, Paratrooper, SpeedBoost,
		//SPECIALISTS
		DeltaForceSoldier, GrenadierSoldier, MedicSoldier, AirborneSoldier, MachineGunnerSoldier, FlamerSoldier, GatlingGunnerSoldier,
		//PERMANENT BOOSTS
		CPx2, XPx2, UnlockSpecialists,
		//UNIFORMS
		Uniform01, Uniform02, Uniform03, Uniform04, Uniform05, Uniform06, Uniform07, Uniform08, Uniform09, Uniform10,
		Uniform11, Uniform12, Uniform13, Uniform14, Uniform15, Uniform16, Uniform17, Uniform18, Uniform19, Uniform20,
		Uniform21, Uniform22, Uniform23, Uniform24, Uniform25, Uniform26, Uniform27, Uniform28, Uniform29, Uniform30,
		//UPGRADES
		Armor1, Armor2, Armor3, Armor4, Armor5,
		Barrel1, Barrel2, Barrel3, Barrel4, Barrel5,
		Magazine1, Magazine2, Magazine3, Magazine4, Magazine5,
		Muzzle1, Muzzle2, Muzzle3, Muzzle4, Muzzle5,
		Boots1, Boots2, Boots3, Boots4, Boots5,
		Rank1, Rank2, Rank3, Rank4, Rank5,
		Scope1, Scope2, Scope3, Scope4, Scope5,
		//REAL MONEY ITEMS
		CpPackage1, CpPackage2, CpPackage3, CpPackage4, CpPackage5,
		MedalsPackage1, MedalsPackage2, MedalsPackage3, MedalsPackage4, MedalsPackage5,
		RookiePack, ValuePack,
		//ZOMBIE
		ZombieUnlock, ZombieLevel1, ZombieLevel2, ZombieLevel3, ZombieLevel4,
		//LEGACY
		DeltaForceSoldierUnlock, GrenadierSoldierUnlock, MedicSoldierUnlock, AirborneSoldierUnlock,
		MachineGunnerSoldierUnlock, FlamerSoldierUnlock, GatlingGunnerSoldierUnlock
	}

	/// <summary>
	/// The store page an item is shown on.
	/// </summary>
	public enum ItemCategory
	{
		SpecialWeapon,
		MissionItem,
		Specialist,
		PermanentBoosts,
		Uniforms,
		Upgrades,
		ZombieLevel,
		SpecialistUnlock
	}

	protected ItemName itemName;
	protected int amount;

	public ItemBase(ItemName name, int amount)
	{
		this.itemName = name;
		this.amount = amount;
	}

	public ItemName GetItemName()
	{
		return itemName;
	}

	public int GetAmount()
	{
		return amount;
	}
}
