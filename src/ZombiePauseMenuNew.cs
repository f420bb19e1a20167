using UnityEngine;

/// <summary>
/// The pause menu of a bonus ("zombie") mission, under the HUD as ZombiPauseMenu. Its elements
/// are shown by moving the menu up by hidePos and hidden by moving it back down (sliding on real
/// time, as the game is paused under it); its back button returns the HUD to its buttons.
/// </summary>
public class ZombiePauseMenuNew : MonoBehaviour
{
	private const float elementsHideTime = 0.35f;
	private readonly Vector3 hidePos = new Vector3(0.0f, -250.0f, 0.0f);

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
	}

	/// <summary>
	/// Closes the menu: the HUD goes back to its buttons and the gamepad stops steering the menu.
	/// </summary>
	public void BackButton()
	{
		transform.parent.GetComponent<InGameButtonsNew>().ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);
		MenuAdapter adapter = GetComponent<MenuAdapter>();
		if (adapter != null)
		{
			adapter.enabled = false;
		}
	}
}
