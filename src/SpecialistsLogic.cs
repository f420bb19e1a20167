using UnityEngine;

/// <summary>
/// The contents of the specialist panel: a tile for each specialist, who is hired by clicking it;
/// the contents shrink away when the panel is closed.
/// </summary>
public class SpecialistsLogic : MonoBehaviour
{
	private readonly float animateDuration = 0.3f;
	private readonly float tileSpacing = 12f;
	
	/// <summary>
	/// Joins each tile (a child named after its specialist) to the panel and lays the tiles out in
	/// a row. The panel shows every specialist, so none of them is new any more.
	/// </summary>
	void Awake()
	{
		SpecialistsItemButton[] tiles = GetComponentsInChildren<SpecialistsItemButton>();
		for(int i = 0; i < tiles.Length; i++)
		{
			tiles[i].itemId = (PlayerPurchasedStuff.ItemType)System.Enum.Parse(typeof(PlayerPurchasedStuff.ItemType), tiles[i].name);
			tiles[i].logic = this;
			tiles[i].transform.localPosition = new Vector3(i * tileSpacing, 0, 0);
			UIButton button = tiles[i].GetComponent<UIButton>();
			button.scriptWithMethodToInvoke = tiles[i];
			button.methodToInvoke = "Click";
			NewButtonAgent.RemoveItem(PlayerPurchasedStuff.GetShopItem(tiles[i].itemId));
		}
	}
	
	/// <summary>
	/// Hires the tile's specialist through the squad screen, which takes his price in command
	/// points, puts him in the squad and closes the panel; then the squad is saved. When the
	/// points are short, the not-enough popup shows instead and nothing changes.
	/// </summary>
	public void SelectItem(PlayerPurchasedStuff.ItemType item)
	{
		if(UseCommandPoints.enougCP(PlayerPurchasedStuff.GetShopItem(item)) == false)
		{
			PopupFactory.CreateSingleButton(PopupController.PopupImage.CommandPoint, TextManager.GetText("NOT_ENOUGH_CP_TOPIC"), TextManager.GetText("NOT_ENOUGH_CP_DESC"), TextManager.GetText("OK"));
			return;
		}
		
		transform.parent.GetComponent<SpecialistsSelectionUpdater>().squadLogic.GetSpecialist(item);
		SaveSystem.Save();
	}
	
	public void AnimateOut()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", animateDuration, "easeType", "linear"));
	}
}
