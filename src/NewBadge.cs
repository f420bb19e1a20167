using UnityEngine;

public class NewBadge : MonoBehaviour
{
	public ItemBase.ItemName name = ItemBase.ItemName.None;
	public ItemBase.ItemCategory category;
	public GameObject visualObject;
	/// <summary>
	/// Starts equal to NewButtonAgent.contentVersion's initial 0, so the badge is only evaluated
	/// after the list first changes.
	/// </summary>
	private int contentVersion = 0;
	private bool lastVisible = false;
	
	void Start () 
	{
	}
	
	void Update () 
	{
		bool isVisible = false;
		if(contentVersion != NewButtonAgent.contentVersion)
		{
			// Check all the items in the list to see if this badge should be newly visible
			for(int i = 0, n = NewButtonAgent.list.Count; i < n; i++)
			{
				ItemBase.ItemName itemName = NewButtonAgent.list[i];
				// A badge with a specific name matches only that item. With None, it matches any
				// new item in its category.
				if(ItemBase.ItemName.None != this.name)
				{
					// Exact name match
					if(itemName == this.name)
					{
						isVisible = true;
					}
				}
				else if(ShopInventory.GetItem(itemName).GetItemCategory() == this.category)
				{
					// Category match
					isVisible = true;
				}
			}
			
			// And store off the results
			this.contentVersion = NewButtonAgent.contentVersion;
			this.lastVisible = isVisible;
		}
		// Applied every frame even when unchanged, so other code toggling visualObject is
		// overridden.
		this.visualObject.SetActiveRecursively(this.lastVisible);
	}
}
