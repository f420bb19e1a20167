using UnityEngine;

/// <summary>
/// One entry of the shop catalogue: its stock (the amount), the stock it refills to, its prices
/// in command points and medals, the text key of its description, and whether it is locked,
/// available or sold for real money (a DLC link).
/// </summary>
public class ShopItem : ItemBase
{
	/// <summary>
	/// The price of an item in both currencies; 0 means it is not sold for that currency.
	/// </summary>
	public class ShopPrice
	{
		public int cpPrice;
		public int medalPrice;

		public ShopPrice(int cpPrice, int medalPrice)
		{
			this.cpPrice = cpPrice;
			this.medalPrice = medalPrice;
		}
	}

	private ItemCategory category;
	/// <summary>
	/// True for the special weapons, whose rounds the player carries and piles up.
	/// </summary>
	private bool isStackable;
	private int maxAmount;
	/// <summary>
	/// The stock a new game starts with.
	/// </summary>
	private int startAmount;
	/// <summary>
	/// Text key of the description the store pages show.
	/// </summary>
	private string descriptionKey;
	private ShopPrice price;
	private bool isLocked;
	private bool isAvailable;
	private string dlcLink;

	public ShopItem(ItemName name, ItemCategory category, bool isStackable, int amount, int maxAmount, string descriptionKey, int cpPrice, int medalPrice, bool isLocked, bool isAvailable, string dlcLink)
		: base(name, amount)
	{
		this.category = category;
		this.isStackable = isStackable;
		this.maxAmount = maxAmount;
		this.startAmount = amount;
		this.descriptionKey = descriptionKey;
		this.price = new ShopPrice(cpPrice, medalPrice);
		this.isLocked = isLocked;
		this.isAvailable = isAvailable;
		this.dlcLink = dlcLink;
	}

	public ItemCategory GetItemCategory()
	{
		return category;
	}

	public string GetItemNameAsString()
	{
		return itemName.ToString();
	}

	public ShopPrice GetPrice()
	{
		return price;
	}

	/// <summary>
	/// Both prices must be covered: a price of 0 in a currency always is.
	/// </summary>
	public bool CanPlayerAfford(int cps, int medals)
	{
		return cps >= price.cpPrice && medals >= price.medalPrice;
	}

	public string GetDescriptionKey()
	{
		return descriptionKey;
	}

	public string GetDLClink()
	{
		return dlcLink;
	}

	/// <summary>
	/// Sold for real money: the entry carries a store product id.
	/// </summary>
	public bool IsDLCItem()
	{
		return !string.IsNullOrEmpty(dlcLink);
	}

	/// <summary>
	/// Upgrade tiers above the first have the tier below as their parent, e.g. Armor2 has Armor1.
	/// </summary>
	public bool HasParent()
	{
		return category == ItemCategory.Upgrades && !itemName.ToString().EndsWith("1");
	}

	public ItemName GetParent()
	{
		return HasParent() ? itemName - 1 : ItemName.None;
	}

	/// <summary>
	/// The stock never goes below zero.
	/// </summary>
	public void IncreaseAmount(int amount)
	{
		this.amount = Mathf.Max(0, this.amount + amount);
	}

	public bool IsAmountMoreThanZero()
	{
		return amount > 0;
	}

	public bool IsAvailable()
	{
		return isAvailable;
	}

	public bool IsLocked()
	{
		return isLocked;
	}

	/// <summary>
	/// Some of the stock has been sold.
	/// </summary>
	public bool IsBought()
	{
		return amount < maxAmount;
	}

	/// <summary>
	/// Refills what is spent within a mission (special weapons, mission items, specialists) to its
	/// full stock; one-time items (uniforms, upgrades, boosts, levels, unlocks) keep their amount.
	/// </summary>
	public void Restock()
	{
		if (category == ItemCategory.SpecialWeapon || category == ItemCategory.MissionItem || category == ItemCategory.Specialist)
		{
			SetAmountToMax();
		}
	}

	public void SetAmountToMax()
	{
		amount = maxAmount;
	}

	public void SetAmountToStart()
	{
		amount = startAmount;
	}

	public void SetAmountToZero()
	{
		amount = 0;
	}
}
