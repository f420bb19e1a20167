using UnityEngine;

/// <summary>
/// Counts the squad screen's store items the player could buy right now, for the number badges on
/// the upgrade, uniform and specialist buttons.
/// </summary>
public class AvaibleItemsCounter
{
	public int CalculateSpecialists()
	{
		return PlayerPurchasedStuff.IsSpecialistsFull() ? 0 : CalculateBuyable(ItemBase.ItemCategory.Specialist);
	}
	
	public int CalculateUniforms()
	{
		return CalculateBuyable(ItemBase.ItemCategory.Uniforms);
	}
	
	/// <summary>
	/// Only the next level of each upgrade line can be bought.
	/// </summary>
	public int CalculateUpgrades()
	{
		int count = 0;
		for(int i = 1; i < 8; i++)
		{
			PlayerUpgrades.Type type = (PlayerUpgrades.Type)i;
			if(PlayerUpgrades.GetLevel(type) < PlayerUpgrades.MAXLEVEL && IsBuyable(ShopInventory.GetItem(PlayerUpgrades.GetItemBase(type, PlayerUpgrades.GetLevel(type)))))
			{
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Items of the category that the player could buy now.
	/// </summary>
	private int CalculateBuyable(ItemBase.ItemCategory category)
	{
		int count = 0;
		ShopItem[] items = ShopInventory.GetItemsOfCategory(category);
		for(int i = 0; i < items.Length; i++)
		{
			if(IsBuyable(items[i]))
			{
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Not owned yet, not free, sold by the shop and affordable.
	/// </summary>
	private bool IsBuyable(ShopItem item)
	{
		return !PlayerInventory.DoesPlayerHave(item.GetItemName()) && item.GetPrice().cpPrice + item.GetPrice().medalPrice > 0
			&& ShopInventory.CanShopSell(item.GetItemName()) && item.CanPlayerAfford(CommandPoints.GetCommandPoints(), DogTags.GetDogTags());
	}
}
