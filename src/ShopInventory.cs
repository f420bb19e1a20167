/*
 * Holds the shop catalogue as one static list of ShopItem rows, filled once by the static
 * constructor and then read and changed through lookups by item name. Most public methods call
 * FindItem to turn an ItemBase.ItemName into a list index and then forward to a method of that
 * ShopItem, so a name must be in the list before it is queried. BuyItem lowers the shop row's
 * amount by one and raises the player's copy through PlayerInventory. UpdateViaPlayerInventory
 * works the other way, setting shop amounts from what the player already holds. GetIAPstrings and
 * GetItemViaDLC work only on rows that report themselves as DLC items, matched by their link
 * string.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ShopInventory
{
	#region vars
	/// <summary>
	/// The single catalogue shared by every method. Its order is insertion order, which decides
	/// which row FindItem finds first and the order of every array returned below.
	/// </summary>
	private static List<ShopItem> list;
	#endregion




	#region init
	/// <summary>
	/// Runs once, before the first access to any ShopInventory member, so the catalogue exists
	/// before any lookup. It never runs again, so after ClearList the list stays empty until
	/// AddItem refills it. Each call passes an item name, its category, a description key in the
	/// sixth position and a link string in the last. Rows meant for DLC lookup give a real link
	/// there, and the others pass string.Empty.
	/// </summary>
	static ShopInventory()
	{
		list = new List<ShopItem>();

		//MISSION ITEMS
		//SPECIAL WEAPONS
		list.Add(new ShopItem(ItemBase.ItemName.AirStrike, ItemBase.ItemCategory.SpecialWeapon, true, 999, 999, "INGAME_SHOP_AIRSTRIKE_DESCRIPTION", 6000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Bazooka, ItemBase.ItemCategory.SpecialWeapon, true, 999, 999, "INGAME_SHOP_BAZOOKA_DESCRIPTION", 4000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Grenade, ItemBase.ItemCategory.SpecialWeapon, true, 999, 999, "INGAME_SHOP_GRENADE_DESCRIPTION", 1200, 0, false, true, string.Empty));
		//OTHER MISSION ITEMS
		list.Add(new ShopItem(ItemBase.ItemName.Medipack, ItemBase.ItemCategory.MissionItem, false, 999, 999, "INGAME_SHOP_MEDIPACK_DESCRIPTION", 7200, 0, false, true, string.Empty));
		// Intelpack differs from the other mission items by passing 1 instead of 999 for its
		// fourth and fifth arguments.
		list.Add(new ShopItem(ItemBase.ItemName.Intelpack, ItemBase.ItemCategory.MissionItem, false, 1, 1, "INGAME_SHOP_INTEL_PACK_DESCRIPTION", 4000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Paratrooper, ItemBase.ItemCategory.MissionItem, false, 999, 999, "INGAME_SHOP_PARATROOPER_DESCRIPTION", 8000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.SpeedBoost, ItemBase.ItemCategory.MissionItem, false, 999, 999, "INGAME_SHOP_SPEED_DESCRIPTION", 1600, 0, false, true, string.Empty));
		
		//SPECIALISTS
		list.Add(new ShopItem(ItemBase.ItemName.DeltaForceSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_DELTAFORCE", 60000, 0, false, true, string.Empty));
		// Every specialist row passes 1 for both the fourth and fifth arguments and differs only
		// in name, description key and the seventh argument.
		list.Add(new ShopItem(ItemBase.ItemName.GrenadierSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_GRENADIER", 20000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.MedicSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_MEDIC", 28000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.AirborneSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_AIRBORNE", 24000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.MachineGunnerSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_MACHINEGUNNER", 40000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.FlamerSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_FLAMER", 44000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.GatlingGunnerSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_GATLINGGUNNER", 120000, 0, false, true, string.Empty));
		
		//PERMANENT BOOSTS
		list.Add(new ShopItem(ItemBase.ItemName.CPx2, ItemBase.ItemCategory.PermanentBoosts, false, 1, 1, "REAL_MONEY_MENU_DESCRIPTION_CP_DOUBLER", 0, 0, false, true, "com.zalrizo.tinytroopers2.cpx2"));
		list.Add(new ShopItem(ItemBase.ItemName.XPx2, ItemBase.ItemCategory.PermanentBoosts, false, 1, 1, "REAL_MONEY_MENU_DESCRIPTION_EXP_DOUBLER", 0, 0, false, true, "com.zalrizo.tinytroopers2.xpx2"));
		list.Add(new ShopItem(ItemBase.ItemName.UnlockSpecialists, ItemBase.ItemCategory.PermanentBoosts, false, 1, 1, "REAL_MONEY_MENU_DESCRIPTION_UNLOCK", 0, 0, false, true, "com.zalrizo.tinytroopers2.sunlock"));
		
		//UNIFORMS
		list.Add(new ShopItem(ItemBase.ItemName.Uniform01, ItemBase.ItemCategory.Uniforms, false, 1, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM01", 0, 0, false, true, string.Empty));  
		// Uniform01 above is the only uniform with 0 as its fifth argument. It is also the only
		// uniform that UpdateViaPlayerInventory does not sync. Uniform27 to Uniform30 pass 0 as
		// their seventh argument.
		list.Add(new ShopItem(ItemBase.ItemName.Uniform02, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM02", 8000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform03, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM03", 40000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform04, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM04", 80000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform05, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM05", 200000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform06, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM06", 400000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform07, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM07", 200000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform08, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM08", 80000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform09, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM09", 200000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform10, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM10", 20000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform11, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM11", 40000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform12, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM12", 200000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform13, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM13", 20000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform14, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM14", 80000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform15, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM15", 400000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform16, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM16", 40000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform17, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM17", 40000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform18, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM18", 80000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform19, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM19", 600000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform20, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM20", 32000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform21, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM21", 60000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform22, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM22", 16000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform23, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM23", 16000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform24, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM24", 20000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform25, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM25", 20000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform26, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM26", 20000, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform27, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM27", 0, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform28, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM28", 0, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform29, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM29", 0, 0, false, true, string.Empty));  
		list.Add(new ShopItem(ItemBase.ItemName.Uniform30, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM30", 0, 0, false, true, string.Empty));  
		
		//UPGRADES
		list.Add(new ShopItem(ItemBase.ItemName.Armor1, ItemBase.ItemCategory.Upgrades, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 60000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Armor2, ItemBase.ItemCategory.Upgrades, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 120000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Armor3, ItemBase.ItemCategory.Upgrades, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 240000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Armor4, ItemBase.ItemCategory.Upgrades, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 480000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Armor5, ItemBase.ItemCategory.Upgrades, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 800000, 0, false, true, string.Empty));
		
		// From Barrel onward each upgrade family of five passes 5 as the fourth argument, where
		// Armor passes 1. Barrel and Magazine also pass 5 as the fifth argument, while Muzzle,
		// Boots, Rank and Scope pass 0 there.
		list.Add(new ShopItem(ItemBase.ItemName.Barrel1, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 40000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Barrel2, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 80000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Barrel3, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 200000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Barrel4, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 400000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Barrel5, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 600000, 0, false, true, string.Empty));
		
		list.Add(new ShopItem(ItemBase.ItemName.Magazine1, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 60000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Magazine2, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 120000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Magazine3, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 240000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Magazine4, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 480000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Magazine5, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 800000, 0, false, true, string.Empty));
		
		list.Add(new ShopItem(ItemBase.ItemName.Muzzle1, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 40000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Muzzle2, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 80000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Muzzle3, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 200000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Muzzle4, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 400000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Muzzle5, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 600000, 0, false, true, string.Empty));
		
		list.Add(new ShopItem(ItemBase.ItemName.Boots1, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 20000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Boots2, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 40000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Boots3, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 80000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Boots4, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 200000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Boots5, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 400000, 0, false, true, string.Empty));
		
		list.Add(new ShopItem(ItemBase.ItemName.Rank1, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 40000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Rank2, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 80000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Rank3, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 200000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Rank4, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 400000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Rank5, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 600000, 0, false, true, string.Empty));
		
		list.Add(new ShopItem(ItemBase.ItemName.Scope1, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 20000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Scope2, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 40000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Scope3, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 80000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Scope4, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 200000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.Scope5, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 400000, 0, false, true, string.Empty));
		
		//REAL MONEY ITEMS
		list.Add(new ShopItem(ItemBase.ItemName.CpPackage1, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_CP1", GameSettings.realMoneyMenuCommandPoints1, 0, false, true, "com.zalrizo.tinytroopers2.cp1"));
		list.Add(new ShopItem(ItemBase.ItemName.CpPackage2, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_CP2", GameSettings.realMoneyMenuCommandPoints2, 0, false, true, "com.zalrizo.tinytroopers2.cp2"));
		list.Add(new ShopItem(ItemBase.ItemName.CpPackage3, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_CP3", GameSettings.realMoneyMenuCommandPoints3, 0, false, true, "com.zalrizo.tinytroopers2.cp3"));
		list.Add(new ShopItem(ItemBase.ItemName.CpPackage4, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_CP4", GameSettings.realMoneyMenuCommandPoints4, 0, false, true, "com.zalrizo.tinytroopers2.cp4"));
		list.Add(new ShopItem(ItemBase.ItemName.CpPackage5, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_CP5", GameSettings.realMoneyMenuCommandPoints5, 0, false, true, "com.zalrizo.tinytroopers2.cp5"));
		
		// Medal packs put their GameSettings value in the eighth position and 0 in the seventh,
		// the mirror of the command-point packs just above.
		list.Add(new ShopItem(ItemBase.ItemName.MedalsPackage1, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_MEDAL1", 0, GameSettings.realMoneyMenuMedals1, false, true, "com.zalrizo.tinytroopers2.medal1"));
		list.Add(new ShopItem(ItemBase.ItemName.MedalsPackage2, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_MEDAL2", 0, GameSettings.realMoneyMenuMedals2, false, true, "com.zalrizo.tinytroopers2.medal2"));
		list.Add(new ShopItem(ItemBase.ItemName.MedalsPackage3, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_MEDAL3", 0, GameSettings.realMoneyMenuMedals3, false, true, "com.zalrizo.tinytroopers2.medal3"));
		list.Add(new ShopItem(ItemBase.ItemName.MedalsPackage4, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_MEDAL4", 0, GameSettings.realMoneyMenuMedals4, false, true, "com.zalrizo.tinytroopers2.medal4"));
		list.Add(new ShopItem(ItemBase.ItemName.MedalsPackage5, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_MEDAL5", 0, GameSettings.realMoneyMenuMedals5, false, true, "com.zalrizo.tinytroopers2.medal5"));
		
		// Unlike the other packs, RookiePack passes the literal 5 as its eighth argument.
		// ValuePack combines the CommandPoints4 and Medals2 settings in one row.
		list.Add(new ShopItem(ItemBase.ItemName.RookiePack, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_ROOKIE", GameSettings.realMoneyMenuCommandPoints2, 5, false, true, "com.zalrizo.tinytroopers2.rookie"));
		list.Add(new ShopItem(ItemBase.ItemName.ValuePack, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_VALUE", GameSettings.realMoneyMenuCommandPoints4, GameSettings.realMoneyMenuMedals2, false, true, "com.zalrizo.tinytroopers2.value"));
		
		//ZOMBIE
		list.Add(new ShopItem(ItemBase.ItemName.ZombieUnlock, ItemBase.ItemCategory.PermanentBoosts, false, 1, 1, "REAL_MONEY_ZUNLOCK", 0, 0, false, true, "com.zalrizo.tinytroopers2.zunlock"));
		
		// These four rows are the only ZombieLevel entries the constructor adds, so
		// GetItemsOfCategory(ZombieLevel) returns exactly them in this order unless AddItem adds
		// more.
		list.Add(new ShopItem(ItemBase.ItemName.ZombieLevel1, ItemBase.ItemCategory.ZombieLevel, false, 1, 1, "ZOMBIE_LEVEL_1", 150000, 0, false, true, string.Empty));  //150k
		list.Add(new ShopItem(ItemBase.ItemName.ZombieLevel2, ItemBase.ItemCategory.ZombieLevel, false, 1, 1, "ZOMBIE_LEVEL_2", 150000, 0, false, true, string.Empty));  //150k
		list.Add(new ShopItem(ItemBase.ItemName.ZombieLevel3, ItemBase.ItemCategory.ZombieLevel, false, 1, 1, "ZOMBIE_LEVEL_3", 150000, 0, false, true, string.Empty));  //150k
		list.Add(new ShopItem(ItemBase.ItemName.ZombieLevel4, ItemBase.ItemCategory.ZombieLevel,  false, 1, 1, "ZOMBIE_LEVEL_4", 150000, 0, false, true, string.Empty));  //150k
		
		//LEGACY
		list.Add(new ShopItem(ItemBase.ItemName.DeltaForceSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 180000, 0, false, true, string.Empty));
		// The rows under the last heading use the SpecialistUnlock category, separate from the
		// Specialist rows above, so category queries keep the two groups apart.
		// GrenadierSoldierUnlock alone passes 0 as both its fifth and seventh arguments.
		list.Add(new ShopItem(ItemBase.ItemName.GrenadierSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.MedicSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 60000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.AirborneSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 30000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.MachineGunnerSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 90000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.FlamerSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 120000, 0, false, true, string.Empty));
		list.Add(new ShopItem(ItemBase.ItemName.GatlingGunnerSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 150000, 0, false, true, string.Empty));
	}
	#endregion
	
	
	
	#region adding
	/// <summary>
	/// Appends at the end with no duplicate check. If the name is already present, FindItem keeps
	/// returning the earlier row, so the new row can then be reached only through the
	/// array-returning methods.
	/// </summary>
	public static void AddItem(ShopItem addItem)
	{
		list.Add(addItem);
	}
	
	
	
	/// <summary>
	/// Empties the catalogue without rerunning the static constructor. Every name lookup afterwards
	/// gets -1 from FindItem until rows are added again.
	/// </summary>
	public static void ClearList()
	{
		list.Clear();
	}
	#endregion
	
	
	
	#region getting info via function
	/// <summary>
	/// Reports whether at least one row is present. For example, it is false right after ClearList
	/// and becomes true after a single AddItem.
	/// </summary>
	public static bool HasItems()
	{	
		if (list.Count > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	
	
	/// <summary>
	/// Linear scan that stops at the first row whose GetItemName equals searchItem and returns that
	/// index, or -1 when no row matches. Callers index the list with the result directly, so a
	/// missing name makes the List indexer throw ArgumentOutOfRangeException. Every name passed to
	/// the public lookups must therefore be in the list.
	/// </summary>
	private static int FindItem(ItemBase.ItemName searchItem)
	{
		int returnValue = -1;
		
		for (int i=0; i<list.Count; i++)
		{
			if (list[i].GetItemName() == searchItem)
			{
				returnValue = i;
				break;
			}
		}
		
		return returnValue;
	}
	
	
	
	/// <summary>
	/// Same scan keyed on the link string, but a row counts only if IsDLCItem is also true. A row
	/// with a matching link that is not a DLC item is skipped. The comparison is ordinary,
	/// case-sensitive string equality.
	/// </summary>
	private static int FindItemViaDLC(string DLClink)
	{
		int returnValue = -1;
		
		for (int i=0; i<list.Count; i++)
		{
			if (list[i].IsDLCItem() == true && list[i].GetDLClink() == DLClink)
			{
				returnValue = i;
				break;
			}
		}
		
		return returnValue;
	}
	
	
	
	/// <summary>
	/// All three conditions must hold: the row is available, not locked and has a positive amount.
	/// For example, an amount of 0 gives false even for an available, unlocked row. The &amp;&amp;
	/// chain stops at the first check that fails.
	/// </summary>
	public static bool IsItemBuyable(ItemBase.ItemName checkItem)
	{
		int item = FindItem(checkItem);
		
		if (list[item].IsAvailable() == true &&
			list[item].IsLocked() == false &&
			list[item].GetAmount() > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	
	
	/// <summary>
	/// Forwards straight to the row's own bought flag and adds no checks of its own.
	/// </summary>
	public static bool IsItemBought(ItemBase.ItemName checkItem)
	{
		int item = FindItem(checkItem);
		return list[item].IsBought();
	}
	
	
	
	/// <summary>
	/// Reads only this row's lock state. The parent's state is handled separately by
	/// IsParentLocked.
	/// </summary>
	public static bool IsItemLocked(ItemBase.ItemName checkItem)
	{
		int item = FindItem(checkItem);
		return list[item].IsLocked();
	}
	
	
	
	/// <summary>
	/// Reads only this row's availability. It does not look at lock state or amount the way
	/// IsItemBuyable does.
	/// </summary>
	public static bool IsItemAvailable(ItemBase.ItemName checkItem)
	{
		int item = FindItem(checkItem);
		return list[item].IsAvailable();
	}
	
	
	
	/// <summary>
	/// Looks the item up, then looks its parent up by name and returns the parent's lock state. The
	/// parent name must also be in the list. A parentless item returns false, the same answer as an
	/// unlocked parent, so the result alone cannot tell those cases apart.
	/// </summary>
	public static bool IsParentLocked(ItemBase.ItemName checkItem)
	{
		int item = FindItem(checkItem);
		
		if (list[item].HasParent() == true)
		{
			item = FindItem(list[item].GetParent());
			return list[item].IsLocked();
		}
		else
		{
			return false;
		}
	}
	
	
	
	/// <summary>
	/// Mirrors IsParentLocked but returns the parent's availability. The no-parent case again
	/// returns false, so a parentless item reads as "parent not available" here but "parent not
	/// locked" in IsParentLocked.
	/// </summary>
	public static bool IsParentAvailable(ItemBase.ItemName checkItem)
	{
		int item = FindItem(checkItem);
		
		if (list[item].HasParent() == true)
		{
			item = FindItem(list[item].GetParent());
			return list[item].IsAvailable();
		}
		else
		{
			return false;
		}
	}
	
	
	
	/// <summary>
	/// Passes both balances to the row, which makes the decision. This method only adds the
	/// name-to-index step.
	/// </summary>
	public static bool CanPlayerAfford(ItemBase.ItemName checkItem, int cps, int medals)
	{
		int item = FindItem(checkItem);
		return list[item].CanPlayerAfford(cps, medals);
	}
	
	
	
	/// <summary>
	/// Checks availability, lock state and amount in the same order as IsItemBuyable, returning
	/// false at the first that fails. Unlike IsItemBuyable, it tests the amount through
	/// IsAmountMoreThanZero rather than GetAmount() &gt; 0.
	/// </summary>
	public static bool CanShopSell(ItemBase.ItemName checkItem)
	{
		int item = FindItem(checkItem);
		
		//CHECK AVAILIBILITY
		if (list[item].IsAvailable() == false)
		{
			return false;
		}
		
		//CHECK IF LOCKED
		if (list[item].IsLocked() == true)
		{
			return false;
		}
		
		//CHECK IF AMOUNT MORE THAN 0
		if (list[item].IsAmountMoreThanZero() == false)
		{
			return false;
		}
		
		return true;
	}
	#endregion
	
	
	
	#region setting shop specifics
	/// <summary>
	/// Lowers the shop row's amount by one and then adds one to the player's inventory. Nothing
	/// here checks CanShopSell or CanPlayerAfford, so callers must check first. For a row already
	/// at amount 0, it still calls IncreaseAmount(-1) and still gives the player one.
	/// </summary>
	public static void BuyItem(ItemBase.ItemName buyItem)
	{
		int item = FindItem(buyItem);
		
		list[item].IncreaseAmount(-1);
		PlayerInventory.IncreaseAmountByOne(buyItem);
	}
	
	
	
	/// <summary>
	/// Zeroes the row's amount through ShopItem. Unlike BuyItem, it leaves the player inventory
	/// alone.
	/// </summary>
	public static void SetToSoldOut(ItemBase.ItemName checkItem)
	{
		int item = FindItem(checkItem);
		list[item].SetAmountToZero();
	}
	#endregion
	
	
	
	#region getting info via list
	/// <summary>
	/// Calls Restock on every row in list order without consulting the player inventory. Rows the
	/// player owns are restocked too unless UpdateViaPlayerInventory is applied again afterwards.
	/// </summary>
	public static void Restock()
	{
		for (int i=0; i<list.Count; i++)
		{
			list[i].Restock();
		}
	}
	
	
	
	/// <summary>
	/// Returns a new array, so later adding to or clearing the list does not change its length or
	/// order.
	/// </summary>
	public static ShopItem[] GetAllItems()
	{
		return list.ToArray();
	}
	
	
	
	/// <summary>
	/// Uses the same name lookup as the other queries, so the name must be present. When duplicates
	/// exist, the first row is returned.
	/// </summary>
	public static ShopItem GetItem(ItemBase.ItemName checkItem)
	{
		int item = FindItem(checkItem);
		
		return list[item];
	}
	
	
	
	/// <summary>
	/// Relies on FindItemViaDLC. A link not found among the DLC rows gives -1 and the indexer
	/// throws, so pass only strings that GetIAPstrings can return.
	/// </summary>
	public static ShopItem GetItemViaDLC(string DLClink)
	{
		int item = FindItemViaDLC(DLClink);
		
		return list[item];
	}
	
	
	
	/// <summary>
	/// Keeps list order and returns an empty array when nothing matches. With the catalogue as the
	/// static constructor builds it, PermanentBoosts yields 16 rows, with CPx2 first and
	/// ZombieUnlock last.
	/// </summary>
	public static ShopItem[] GetItemsOfCategory(ItemBase.ItemCategory itemCategory)
	{
		List<ShopItem> returnList = new List<ShopItem>();
		
		for (int i=0; i<list.Count; i++)
		{
			if (list[i].GetItemCategory() == itemCategory)
			{
				returnList.Add(list[i]);
			}
		}
			
		return returnList.ToArray();
	}
	
	
	
	/// <summary>
	/// Applies the same filter as GetItemsOfCategory and returns each match's GetItemNameAsString
	/// in the same order. While the list is unchanged, index k of both arrays refers to the same
	/// row.
	/// </summary>
	public static string[] GetItemNamesOfCategory(ItemBase.ItemCategory itemCategory)
	{
		List<string> returnList = new List<string>();
		
		for (int i=0; i<list.Count; i++)
		{
			if (list[i].GetItemCategory() == itemCategory)
			{
				returnList.Add( list[i].GetItemNameAsString() );
			}
		}

		return returnList.ToArray();
	}
	#endregion
	
	
	
	#region other stuff
	
	/// <summary>
	/// Syncs one shop row with one player item. If the player item has the given name and a
	/// positive amount, the shop row is set to zero; if it has the name and amount 0, the shop row
	/// is set back to its maximum. Any other name, or a negative amount, leaves the shop untouched.
	/// For example, a player Uniform05 with amount 1 zeroes the shop's Uniform05 row.
	/// </summary>
	private static void CheckIfItemIsBought(ItemBase i, ItemBase.ItemName name)
	{
		if( i.GetItemName() == name && i.GetAmount() > 0 )
		{
			int item = FindItem(name);
	
			list[item].SetAmountToZero();
		}
		else 
			if(i.GetItemName() == name && i.GetAmount() == 0)
		{
			int item = FindItem(name);
			list[item].SetAmountToMax();
		}
		
	}
	
	/// <summary>
	/// Each player item is tested against all 33 names below, and only the call whose name matches
	/// acts. If the player array holds the same name twice, the later entry decides the shop row,
	/// because each match overwrites the previous result. Names not listed, such as Uniform01 or
	/// any upgrade, are never synced here.
	/// </summary>
	public static void UpdateViaPlayerInventory(ItemBase[] playerInventory)
	{
		foreach(ItemBase i in playerInventory)
		{
			CheckIfItemIsBought( i, ItemBase.ItemName.CPx2);
			CheckIfItemIsBought( i, ItemBase.ItemName.XPx2);
			CheckIfItemIsBought( i, ItemBase.ItemName.UnlockSpecialists);
			CheckIfItemIsBought( i, ItemBase.ItemName.ZombieUnlock);
			
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform02);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform03);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform04);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform05);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform06);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform07);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform08);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform09);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform10);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform11);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform12);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform13);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform14);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform15);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform16);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform17);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform18);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform19);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform20);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform21);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform22);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform23);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform24);

			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform25);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform26);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform27);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform28);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform29);
			CheckIfItemIsBought( i, ItemBase.ItemName.Uniform30);
		}
	}
	#endregion
	
	
	
	#region get iap stuff
	/// <summary>
	/// Collects the link of every row that reports itself as a DLC item, in list order and without
	/// removing repeats. A row with a string.Empty link is included whenever its IsDLCItem returns
	/// true.
	/// </summary>
	public static string[] GetIAPstrings()
	{
		List<string> returnList = new List<string> ();
		
		for (int i=0; i<list.Count; i++)
		{
			if (list[i].IsDLCItem() == true)
			{
				returnList.Add( list[i].GetDLClink() );
			}
		}
		
		return returnList.ToArray();
	}
	#endregion
	
	
	
	#region debug
	public static void DebugPrint()
	{
	}
	#endregion
}
