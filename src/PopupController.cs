using UnityEngine;
using System.Collections;

/// <summary>
/// A message popup with a picture, a title, a text and one or two buttons (made by PopupFactory).
/// A button does its action, then the popup shrinks away and is removed. Its MenuAdapter takes the
/// gamepad focus while it is open.
/// </summary>
public class PopupController : MonoBehaviour
{
	public enum PopupImage { Medal, CommandPoint, IntelPack, Revive }
	
	/// <summary>
	/// What a button does before the popup closes: nothing more, or revive the soldier the debrief
	/// asked about.
	/// </summary>
	public enum ButtonActionType { Close, ResurrectSoldier }
	
	private const float hideTime = 0.2f;
	/// <summary>
	/// Half the distance between the two buttons of a yes/no popup.
	/// </summary>
	private const float buttonOffset = 6f;
	
	private UIButton button1;
	private UIButton button2;
	private ButtonActionType button1Action = ButtonActionType.Close;
	private ButtonActionType button2Action = ButtonActionType.Close;
	private bool isClosing = false;
	
	void Awake()
	{
		button1 = transform.Find("Button1").GetComponent<UIButton>();
		button2 = transform.Find("Button2").GetComponent<UIButton>();
		button1.scriptWithMethodToInvoke = this;
		button1.methodToInvoke = "Button1Pressed";
		button2.scriptWithMethodToInvoke = this;
		button2.methodToInvoke = "Button2Pressed";
	}
	
	/// <summary>
	/// Fills the popup in. A null button2Text makes a single-button popup; otherwise button 1 sits
	/// left of button 2.
	/// </summary>
	public void SetUp(PopupImage image, string title, string text, string button1Text, string button2Text, ButtonActionType action1, ButtonActionType action2)
	{
		foreach(Transform picture in transform.Find("Images"))
		{
			picture.gameObject.SetActive(picture.name == image.ToString());
		}
		transform.Find("Title").GetComponent<SpriteText>().Text = title;
		transform.Find("Text").GetComponent<SpriteText>().Text = text;
		button1.transform.Find("Text").GetComponent<SpriteText>().Text = button1Text;
		button1Action = action1;
		button2Action = action2;
		
		if(button2Text == null)
		{
			button2.gameObject.SetActive(false);
			button1.transform.localPosition = Vector3.zero;
		}
		else
		{
			button2.transform.Find("Text").GetComponent<SpriteText>().Text = button2Text;
			button1.transform.localPosition = new Vector3(-buttonOffset, 0, 0);
			button2.transform.localPosition = new Vector3(buttonOffset, 0, 0);
		}
		
		// The adapter came on before the buttons were laid out, so it selects again.
		GetComponent<MenuAdapter>().ReAutoSelect();
	}
	
	void Button1Pressed()
	{
		ButtonPressed(button1Action);
	}
	
	void Button2Pressed()
	{
		ButtonPressed(button2Action);
	}
	
	private void ButtonPressed(ButtonActionType action)
	{
		// One answer per popup: a second click while it shrinks does nothing.
		if(isClosing == true)
		{
			return;
		}
		isClosing = true;
		
		if(action == ButtonActionType.ResurrectSoldier)
		{
			// The debrief that asked is the screen with the soldier to revive.
			InGameDebrief debrief = FindObjectOfType<InGameDebrief>();
			if(debrief != null)
			{
				debrief.ResurrectSelectedSoldier();
			}
		}
		
		HideAllElements(true);
		StartCoroutine(RemoveAfterHide());
	}
	
	/// <summary>
	/// Shrinks the popup away (animated in real time, as it also shows while paused) or hides it at
	/// once.
	/// </summary>
	public void HideAllElements(bool useAnimation)
	{
		if(useAnimation == true)
		{
			iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", hideTime, "easeType", "linear", "ignoretimescale", true));
		}
		else
		{
			transform.localScale = Vector3.zero;
		}
	}
	
	private IEnumerator RemoveAfterHide()
	{
		float endTime = Time.realtimeSinceStartup + hideTime;
		while(Time.realtimeSinceStartup < endTime)
		{
			yield return null;
		}
		Remove();
	}
	
	/// <summary>
	/// Takes the popup away; its adapter gives the focus back as it goes.
	/// </summary>
	public void Remove()
	{
		GetComponent<MenuAdapter>().enabled = false;
		Destroy(gameObject);
	}
}
