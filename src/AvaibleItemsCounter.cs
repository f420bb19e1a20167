using UnityEngine;

/// <summary>
/// Counts the squad screen's store items the player could buy right now, for the number badges on
/// the upgrade, uniform and specialist buttons.
/// </summary>
public class AvaibleItemsCounter
{
	public int CalculateSpecialists()
	{
		return CalculateBuyable(ItemBase.ItemCategory.Specialist);
	}
	
	public int CalculateUniforms()
	{
		return CalculateBuyable(ItemBase.ItemCategory.Uniforms);
	}
	
	public int CalculateUpgrades()
	{
		return CalculateBuyable(ItemBase.ItemCategory.Upgrades);
	}
	
	/// <summary>
	/// Items of the category that the shop sells and the player can afford.
	/// </summary>
	private int CalculateBuyable(ItemBase.ItemCategory category)
	{
		int count = 0;
		ShopItem[] items = ShopInventory.GetItemsOfCategory(category);
		for(int i = 0; i < items.Length; i++)
		{
			if(ShopInventory.CanShopSell(items[i].GetItemName()) && items[i].CanPlayerAfford(CommandPoints.GetCommandPoints(), DogTags.GetDogTags()))
			{
				count++;
			}
		}
		return count;
	}
}
