using UnityEngine;

/// <summary>
/// The pause menu of a bonus ("zombie") mission, under the HUD as ZombiPauseMenu. Its elements
/// are shown by moving the menu up by hidePos and hidden by moving it back down.
/// </summary>
public class ZombiePauseMenuNew : MonoBehaviour
{
	private readonly Vector3 hidePos = new Vector3(0.0f, -250.0f, 0.0f);

	public void HideAllElements(bool useAnimation)
	{
		transform.position += hidePos;
	}

	public void ShowAllElements(bool useAnimation)
	{
		transform.position -= hidePos;
	}

	/// <summary>
	/// Closes the menu: the HUD goes back to its buttons.
	/// </summary>
	public void BackButton()
	{
		transform.parent.GetComponent<InGameButtonsNew>().ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);
	}
}
