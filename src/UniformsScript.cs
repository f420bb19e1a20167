using UnityEngine;

/// <summary>
/// The contents of the uniform panel (its "Logic" child): a chosen uniform is put on the squad, and
/// the contents shrink away when the panel is closed.
/// </summary>
public class UniformsScript : MonoBehaviour
{
	private readonly float animateDuration = 0.3f;
	private readonly float tileSpacing = 12f;
	private readonly int tilesInRow = 10;
	
	/// <summary>
	/// Joins each tile (a child named after its uniform) to the panel, with the uniform's number
	/// as its item id, and lays the tiles out in rows.
	/// </summary>
	void Awake()
	{
		UniformsItemButton[] tiles = GetComponentsInChildren<UniformsItemButton>();
		for(int i = 0; i < tiles.Length; i++)
		{
			tiles[i].itemId = (PlayerPurchasedStuff.ItemType)((ItemBase.ItemName)System.Enum.Parse(typeof(ItemBase.ItemName), tiles[i].name) - ItemBase.ItemName.Uniform01);
			tiles[i].logic = this;
			tiles[i].transform.localPosition = new Vector3(i % tilesInRow * tileSpacing, -(i / tilesInRow) * tileSpacing, 0);
			UIButton button = tiles[i].GetComponent<UIButton>();
			button.scriptWithMethodToInvoke = tiles[i];
			button.methodToInvoke = "Click";
		}
	}
	
	/// <summary>
	/// Puts the tile's uniform on the squad. The tiles carry the uniform's number (0 for Uniform01)
	/// in their item id. A uniform the player does not own and that has a price is bought with
	/// command points first; when they are short, the not-enough popup shows instead. Then the
	/// soldiers are dressed anew and the panel closes.
	/// </summary>
	public void SelectItem(PlayerPurchasedStuff.ItemType item)
	{
		int uniform = (int)item;
		ItemBase.ItemName uniformItem = ItemBase.ItemName.Uniform01 + uniform;
		
		if(PlayerInventory.GetAmount(uniformItem) == 0 && UseCommandPoints.getPrice(uniformItem) > 0)
		{
			if(UseCommandPoints.buyItem(uniformItem, false) == false)
			{
				PopupFactory.CreateSingleButton(PopupController.PopupImage.CommandPoint, TextManager.GetText("NOT_ENOUGH_CP_TOPIC"), TextManager.GetText("NOT_ENOUGH_CP_DESC"), TextManager.GetText("OK"));
				return;
			}
			ShopInventory.BuyItem(uniformItem);
		}
		
		Uniforms.SetUniform(uniform);
		SaveSystem.Save();
		transform.parent.GetComponent<UniformsRootScript>().squadLogic.UpdateUniforms();
	}
	
	public void AnimateOut()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", animateDuration, "easeType", "linear"));
	}
}
