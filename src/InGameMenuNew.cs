using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The HQ shop panel of the mission HUD (its pause menu). Its elements are shown by moving the
/// panel up by hidePos and hidden by moving it back down; closing it returns the HUD to its
/// buttons. It keeps the items selected for buying.
/// </summary>
public class InGameMenuNew : MonoBehaviour
{
	private readonly Vector3 hidePos = new Vector3(0.0f, -250.0f, 0.0f);

	private List<ItemBase.ItemName> selectedItems = new List<ItemBase.ItemName>();
	private ItemBase.ItemName shownItemInfo = ItemBase.ItemName.None;
	private bool isBootCampButtonsEnabled = false;
	private bool isBazookaAnimation = false;
	private bool isBuyAnimation = false;
	private bool isBackAnimation = false;

	public void HideAllElements(bool useAnimation)
	{
		transform.position += hidePos;
	}

	public void ShowAllElements(bool useAnimation)
	{
		transform.position -= hidePos;
	}

	public void CloseHqButton()
	{
		transform.parent.GetComponent<InGameButtonsNew>().ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);
	}

	public void SelectItem(ItemBase.ItemName item)
	{
		selectedItems.Add(item);
	}

	public void DeselectItem(ItemBase.ItemName item)
	{
		selectedItems.Remove(item);
	}

	public void ShowItemInfo(ItemBase.ItemName item)
	{
		shownItemInfo = item;
	}

	public void BootCampEnableButtons()
	{
		isBootCampButtonsEnabled = true;
	}

	public void StartBazookaAnimation()
	{
		isBazookaAnimation = true;
	}

	public void StopBazookaAnimation()
	{
		isBazookaAnimation = false;
	}

	public void StopBuyAnimation()
	{
		isBuyAnimation = false;
	}

	public void StopBackAnimation()
	{
		isBackAnimation = false;
	}
}
