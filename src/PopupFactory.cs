using UnityEngine;

/// <summary>
/// Opens the message popups: one "OK" button, or two buttons with an action each. The popup is
/// the popups/PopupNew prefab, so an open one is found as "PopupNew(Clone)".
/// </summary>
public static class PopupFactory
{
	public static void CreateSingleButton(PopupController.PopupImage image, string title, string text, string buttonText)
	{
		Create().SetUp(image, title, text, buttonText, null, PopupController.ButtonActionType.Close, PopupController.ButtonActionType.Close);
	}
	
	public static void CreateTwoButton(PopupController.PopupImage image, string title, string text, string button1Text, string button2Text, PopupController.ButtonActionType action1, PopupController.ButtonActionType action2)
	{
		Create().SetUp(image, title, text, button1Text, button2Text, action1, action2);
	}
	
	private static PopupController Create()
	{
		GameObject popup = Object.Instantiate(Resources.Load("popups/PopupNew", typeof(GameObject))) as GameObject;
		return popup.GetComponent<PopupController>();
	}
}
