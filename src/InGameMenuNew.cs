using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The HQ shop panel of the mission HUD (its pause menu), with PauseMenu on the same object. Each
/// item has a slot under the panel: the item's button (InGameMenuItemButtonNew) puts one more of
/// it in the shopping cart and highlights the slot, its minus button (InGameMenuItemMinusButton)
/// takes one out, its info button (InGameMenuItemInfoButton) shows its description; the slot's
/// "Count" and "Price" texts show how many are in the cart and what one costs. An item is refused
/// when the shop's stock is out, when it cannot be had now (no room for a paratrooper, no air
/// support) or when the command points do not cover the whole cart. Buy pays for the cart:
/// paratroopers jump in, the intel pack shows every enemy on the map and the rest comes down in
/// one supply crate. The panel is shown by moving it up by hidePos and hidden by moving it back
/// down, which empties the cart; closing it returns the HUD to its buttons. In the boot camp its
/// buttons stay disabled until the tutorial reaches the shop, which it then leads through with
/// highlights: the bazooka, buy, back.
/// </summary>
public class InGameMenuNew : MonoBehaviour
{
	private const float elementsHideTime = 0.35f;
	private readonly Vector3 hidePos = new Vector3(0.0f, -250.0f, 0.0f);

	public Transform cpAmountText = null;
	public Transform totalPriceText = null;
	public Transform itemInfoText = null;
	public Transform buyButton = null;
	public Transform bazookaHighLight = null;
	public Transform buyHighLight = null;
	public Transform backHighLight = null;

	private Color disableColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);

	private Dictionary<ItemBase.ItemName, int> shoppingCart = new Dictionary<ItemBase.ItemName, int>();
	private bool isBootCampLevel = false;
	private bool isBootCampButtonsEnabled = false;
	private bool isTutorialBazookaBought = false;
	private bool isBazookaAnimation = false;
	private bool isBuyAnimation = false;
	private bool isBackAnimation = false;

	void Start()
	{
		isBootCampLevel = Application.loadedLevelName == GameSettings.bootCampSceneName;
		if (isBootCampLevel && !isBootCampButtonsEnabled)
		{
			SetShopButtonsState(UIButton.CONTROL_STATE.DISABLED);
		}
		UpdateTexts();
	}

	public void HideAllElements(bool useAnimation)
	{
		if (useAnimation)
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + hidePos, "time", elementsHideTime, "ignoretimescale", true));
		}
		else
		{
			transform.position += hidePos;
		}

		PauseMenu pauseMenu = GetComponent<PauseMenu>();
		if (pauseMenu != null && pauseMenu.IsMenuShowing())
		{
			pauseMenu.HidePauseMenu();
		}
		// What was not bought is put back.
		shoppingCart.Clear();
		InGameMenuItemButtonNew.ResetHighlight();
		HighlightSelectedItem();
		SetItemInfo(" ");
		UpdateTexts();
	}

	public void ShowAllElements(bool useAnimation)
	{
		if (useAnimation)
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", transform.position - hidePos, "time", elementsHideTime, "ignoretimescale", true));
		}
		else
		{
			transform.position -= hidePos;
		}

		// Finds out whether paratroopers and air support can be had now.
		PauseMenu pauseMenu = GetComponent<PauseMenu>();
		if (pauseMenu != null)
		{
			pauseMenu.ShowPauseMenu();
		}
		UpdateTexts();
	}

	/// <summary>
	/// The back button (and Escape, Start or Back while the shop is open): the HUD goes back to its
	/// buttons. In the boot camp, closing the shop after the bazookas are bought moves the tutorial
	/// on to collecting them.
	/// </summary>
	public void CloseHqButton()
	{
		if (isTutorialBazookaBought)
		{
			isTutorialBazookaBought = false;
			BootCamp bootCamp = GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<BootCamp>();
			if (bootCamp != null && bootCamp.GetTutorialTask() == BootCamp.TutorialTasks.BuyBazookas)
			{
				bootCamp.NextTask();
			}
		}
		transform.parent.GetComponent<InGameButtonsNew>().ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);
		// The gamepad stops steering the closed menu.
		MenuAdapter adapter = GetComponent<MenuAdapter>();
		if (adapter != null)
		{
			adapter.enabled = false;
		}
	}

	/// <summary>
	/// Called by an item's button (which has made it the selected item): the selected slot is
	/// highlighted, and one more of the item goes into the cart unless it is refused. Short command
	/// points open the "not enough command points" popup.
	/// </summary>
	public void SelectItem(ItemBase.ItemName item)
	{
		HighlightSelectedItem();
		if (!CanAddToCart(item))
		{
			return;
		}
		if (GetCartPrice() + UseCommandPoints.getPrice(item) > CommandPoints.GetCommandPoints())
		{
			PopupFactory.CreateSingleButton(PopupController.PopupImage.CommandPoint, TextManager.GetText("POPUP_NO_CP_TITLE"),
				TextManager.GetText("POPUP_NO_CP_BODY"), TextManager.GetText("OK"));
			return;
		}
		shoppingCart[item] = GetCartAmount(item) + 1;
		if (isBazookaAnimation && item == ItemBase.ItemName.Bazooka)
		{
			StopBazookaAnimation();
			StartBuyAnimation();
		}
		UpdateTexts();
	}

	/// <summary>
	/// Takes one of the item out of the cart; when none is left the highlight goes.
	/// </summary>
	public void DeselectItem(ItemBase.ItemName item)
	{
		int amount = GetCartAmount(item);
		if (amount == 0)
		{
			return;
		}
		if (amount == 1)
		{
			shoppingCart.Remove(item);
			InGameMenuItemButtonNew.ResetHighlight();
			HighlightSelectedItem();
		}
		else
		{
			shoppingCart[item] = amount - 1;
		}
		UpdateTexts();
	}

	public void ShowItemInfo(ItemBase.ItemName item)
	{
		SetItemInfo(TextManager.GetText(ShopInventory.GetItem(item).GetDescriptionKey()));
	}

	/// <summary>
	/// Pays for the cart one item at a time; what the stock or the points no longer cover is left
	/// out. Paratroopers jump in one above the other, the intel pack is used at once and the rest
	/// comes down together in one supply crate over the squad.
	/// </summary>
	public void BuyButton()
	{
		Dictionary<ItemBase.ItemName, int> dropCart = new Dictionary<ItemBase.ItemName, int>();
		int paratrooperCount = 0;
		bool isBought = false;
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		foreach (KeyValuePair<ItemBase.ItemName, int> pair in shoppingCart)
		{
			for (int i = 0; i < pair.Value; i++)
			{
				if (!ShopInventory.CanShopSell(pair.Key) || !UseCommandPoints.buyItem(pair.Key, true))
				{
					break;
				}
				ShopInventory.GetItem(pair.Key).IncreaseAmount(-1);
				isBought = true;
				switch (pair.Key)
				{
				case ItemBase.ItemName.Paratrooper:
					paratrooperCount++;
					features.GetComponent<Paratroopers>().CallParatrooper(paratrooperCount);
					break;
				case ItemBase.ItemName.Intelpack:
					features.GetComponent<Map>().SetShowAllEnemies();
					PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.Intelpack);
					break;
				default:
					int amount;
					dropCart.TryGetValue(pair.Key, out amount);
					dropCart[pair.Key] = amount + 1;
					break;
				}
			}
		}
		if (dropCart.Count > 0)
		{
			features.GetComponent<Airsupport>().CallCombinationDrop(dropCart);
		}
		if (isBought)
		{
			GetComponent<PauseMenu>().PlayPlaneFlyby();
		}
		if (isBootCampLevel && dropCart.ContainsKey(ItemBase.ItemName.Bazooka))
		{
			isTutorialBazookaBought = true;
			if (isBuyAnimation)
			{
				StopBuyAnimation();
				StartBackAnimation();
			}
		}

		shoppingCart.Clear();
		InGameMenuItemButtonNew.ResetHighlight();
		HighlightSelectedItem();
		UpdateTexts();
	}

	/// <summary>
	/// The boot camp lets the shop be used once the tutorial gets there.
	/// </summary>
	public void BootCampEnableButtons()
	{
		isBootCampButtonsEnabled = true;
		SetShopButtonsState(UIButton.CONTROL_STATE.NORMAL);
	}

	public void StartBazookaAnimation()
	{
		if (!isBazookaAnimation)
		{
			isBazookaAnimation = true;
			StartHighLight(bazookaHighLight);
		}
	}

	public void StopBazookaAnimation()
	{
		if (isBazookaAnimation)
		{
			isBazookaAnimation = false;
			StopHighLight(bazookaHighLight);
		}
	}

	private void StartBuyAnimation()
	{
		if (!isBuyAnimation)
		{
			isBuyAnimation = true;
			StartHighLight(buyHighLight);
		}
	}

	public void StopBuyAnimation()
	{
		if (isBuyAnimation)
		{
			isBuyAnimation = false;
			StopHighLight(buyHighLight);
		}
	}

	private void StartBackAnimation()
	{
		if (!isBackAnimation)
		{
			isBackAnimation = true;
			StartHighLight(backHighLight);
		}
	}

	public void StopBackAnimation()
	{
		if (isBackAnimation)
		{
			isBackAnimation = false;
			StopHighLight(backHighLight);
		}
	}

	/// <summary>
	/// Stock, then whether the item can be had now: a paratrooper needs room in the squad (the
	/// ones in the cart count), the crate items need air support.
	/// </summary>
	private bool CanAddToCart(ItemBase.ItemName item)
	{
		int amount = GetCartAmount(item);
		if (!ShopInventory.CanShopSell(item) || ShopInventory.GetItem(item).GetAmount() <= amount)
		{
			return false;
		}
		PauseMenu pauseMenu = GetComponent<PauseMenu>();
		if (item == ItemBase.ItemName.Paratrooper)
		{
			Paratroopers paratroopers = GameObject.FindGameObjectWithTag("Features").GetComponent<Paratroopers>();
			return pauseMenu.paratroopersUsable && paratroopers.GetSoldierCount() + amount < paratroopers.GetMaxSoldierCount();
		}
		if (item == ItemBase.ItemName.Intelpack)
		{
			return true;
		}
		return pauseMenu.airsupportUsable;
	}

	private int GetCartAmount(ItemBase.ItemName item)
	{
		int amount;
		shoppingCart.TryGetValue(item, out amount);
		return amount;
	}

	private int GetCartPrice()
	{
		int price = 0;
		foreach (KeyValuePair<ItemBase.ItemName, int> pair in shoppingCart)
		{
			price += UseCommandPoints.getPrice(pair.Key) * pair.Value;
		}
		return price;
	}

	/// <summary>
	/// Lets every item button grow its slot if it holds the selected item and shrink it back
	/// otherwise.
	/// </summary>
	private void HighlightSelectedItem()
	{
		foreach (InGameMenuItemButtonNew itemButton in GetComponentsInChildren<InGameMenuItemButtonNew>())
		{
			itemButton.gameObject.SendMessage("DoHighlight");
		}
	}

	private void UpdateTexts()
	{
		if (cpAmountText != null)
		{
			cpAmountText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(CommandPoints.GetCommandPoints().ToString());
		}
		if (totalPriceText != null)
		{
			totalPriceText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(GetCartPrice().ToString());
		}
		foreach (InGameMenuItemButtonNew itemButton in GetComponentsInChildren<InGameMenuItemButtonNew>())
		{
			Transform slot = itemButton.transform.parent;
			slot.Find("Count").GetComponent<SpriteText>().Text = GetCartAmount(itemButton.itemName).ToString();
			slot.Find("Price").GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(UseCommandPoints.getPrice(itemButton.itemName).ToString());
		}
	}

	private void SetItemInfo(string text)
	{
		if (itemInfoText != null)
		{
			itemInfoText.GetComponent<SpriteText>().Text = text;
		}
	}

	/// <summary>
	/// The buttons of every item slot and the buy button.
	/// </summary>
	private void SetShopButtonsState(UIButton.CONTROL_STATE state)
	{
		List<UIButton> buttons = new List<UIButton>();
		foreach (InGameMenuItemButtonNew itemButton in GetComponentsInChildren<InGameMenuItemButtonNew>())
		{
			buttons.AddRange(itemButton.transform.parent.GetComponentsInChildren<UIButton>());
		}
		if (buyButton != null)
		{
			buttons.Add(buyButton.GetComponent<UIButton>());
		}
		foreach (UIButton button in buttons)
		{
			button.SetControlState(state);
			button.Color = state == UIButton.CONTROL_STATE.DISABLED ? disableColor : Color.white;
		}
	}

	/// <summary>
	/// The highlight fades in and out on real time (the game is paused under the shop) until
	/// stopped.
	/// </summary>
	private void StartHighLight(Transform highLight)
	{
		if (highLight == null)
		{
			return;
		}
		highLight.renderer.enabled = true;
		highLight.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		iTween.FadeTo(highLight.gameObject, iTween.Hash("alpha", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "ignoretimescale", true, "looptype", iTween.LoopType.pingPong));
	}

	private void StopHighLight(Transform highLight)
	{
		if (highLight == null)
		{
			return;
		}
		highLight.renderer.enabled = false;
		if (highLight.GetComponent<iTween>() != null)
		{
			Destroy(highLight.GetComponent<iTween>());
		}
	}
}
