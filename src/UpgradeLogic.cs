using UnityEngine;

/// <summary>
/// The contents of the upgrade panel: the upgrade lines with the next tier of each and its price,
/// and the Buy button that buys the next tier of the current line. They grow into view when the
/// panel has arrived and shrink away when it leaves.
/// </summary>
public class UpgradeLogic : MonoBehaviour
{
	private readonly float animateDuration = 0.3f;
	private readonly float lineSpacing = 6f;
	
	private PlayerUpgrades.Type current = PlayerUpgrades.Type.Armor;
	private UpgradesItemButton[] lines;
	private UIButton buyButton;
	
	/// <summary>
	/// Joins each line (a child named after its upgrade line) and the Buy button to the panel,
	/// and itself to the panel's updater, and lays the lines out from the top.
	/// </summary>
	void Awake()
	{
		lines = GetComponentsInChildren<UpgradesItemButton>();
		for(int i = 0; i < lines.Length; i++)
		{
			lines[i].type = (PlayerUpgrades.Type)System.Enum.Parse(typeof(PlayerUpgrades.Type), lines[i].name);
			lines[i].logic = this;
			lines[i].transform.localPosition = new Vector3(0, -i * lineSpacing, 0);
			UIButton button = lines[i].GetComponent<UIButton>();
			button.scriptWithMethodToInvoke = lines[i];
			button.methodToInvoke = "Click";
		}
		buyButton = transform.Find("BuyButton").GetComponent<UIButton>();
		buyButton.scriptWithMethodToInvoke = this;
		buyButton.methodToInvoke = "BuyButton";
		transform.parent.GetComponent<UpgradesMenuAdapter>().BuyButton = buyButton;
		transform.parent.GetComponent<UpgradesSelectionUpdater>().upgradeLogic = this;
		ShowLines();
	}
	
	/// <summary>
	/// Makes the picked line the current one, whose next tier the Buy button buys.
	/// </summary>
	public void SelectItem(PlayerUpgrades.Type type)
	{
		current = type;
		ShowLines();
	}
	
	/// <summary>
	/// Buys the current line's next tier with command points; when they are short, the
	/// not-enough popup shows instead. The purchase is saved.
	/// </summary>
	void BuyButton()
	{
		ItemBase.ItemName tier = PlayerUpgrades.GetItemBase(current, PlayerUpgrades.GetLevel(current));
		if(UseCommandPoints.buyItem(tier, false) == false)
		{
			PopupFactory.CreateSingleButton(PopupController.PopupImage.CommandPoint, TextManager.GetText("NOT_ENOUGH_CP_TOPIC"), TextManager.GetText("NOT_ENOUGH_CP_DESC"), TextManager.GetText("OK"));
			return;
		}
		ShopInventory.BuyItem(tier);
		SaveSystem.Save();
		ShowLines();
	}
	
	/// <summary>
	/// Writes each line's next tier and its price (a finished line shows its last tier and no
	/// price) and lights the current line; the Buy button shows only while the current line has
	/// a tier left to buy.
	/// </summary>
	void ShowLines()
	{
		for(int i = 0; i < lines.Length; i++)
		{
			int level = PlayerUpgrades.GetLevel(lines[i].type);
			bool finished = level == PlayerUpgrades.MAXLEVEL;
			lines[i].transform.Find("Tier").GetComponent<SpriteText>().Text = (finished ? level : level + 1) + "/" + PlayerUpgrades.MAXLEVEL;
			lines[i].transform.Find("Price").GetComponent<SpriteText>().Text = finished ? "" : Functions.GetSpaceToCPAmount(UseCommandPoints.getPrice(PlayerUpgrades.GetItemBase(lines[i].type, level)).ToString());
			lines[i].GetComponent<UIButton>().SetControlState(lines[i].type == current ? UIButton.CONTROL_STATE.ACTIVE : UIButton.CONTROL_STATE.NORMAL);
		}
		buyButton.gameObject.SetActive(PlayerUpgrades.GetLevel(current) < PlayerUpgrades.MAXLEVEL);
	}
	
	public void AnimateIn()
	{
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", animateDuration, "easeType", "linear"));
	}
	
	public void AnimateOut()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", animateDuration, "easeType", "linear"));
	}
}
