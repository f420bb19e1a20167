/*
 * Makes an item button in the in-game menu pass the clicked item to the InGameMenuNew component on
 * the assigned menu transform. It also records that item as a selection shared by every button
 * instance. DoHighlight grows the button's parent to 1.3 times its starting scale while its item
 * is selected, and shrinks it back otherwise.
 */
using UnityEngine;

public class InGameMenuItemButtonNew : MonoBehaviour
{
    private const float buttonAnimationTime = 0.75f;
    /// <summary>
    /// Static, so one selection is shared by all buttons; UnlockSpecialists is the cleared value
    /// that ResetHighlight restores.
    /// </summary>
    static ItemBase.ItemName currentlySelectedItem = ItemBase.ItemName.UnlockSpecialists;

    public ItemBase.ItemName itemName = ItemBase.ItemName.UnlockSpecialists;
    public Transform InGameMenu = null;

    /// <summary>
    /// Remembers which way the last scale tween went, so a tween starts only once per change of
    /// selection.
    /// </summary>
    private bool goBigNext = true;
    private InGameMenuNew scriptToCall = null;
    private float parentOriginalScale;

    void Start()
    {
        scriptToCall = InGameMenu.GetComponent<InGameMenuNew>();
        // Only the x scale is stored, and it is applied to all three axes when scaling.
        parentOriginalScale = transform.parent.localScale.x;
    }

    void Update()
    {
        if (PauseGame.IsPaused())
        {
            return;
        }
    }

    public void OnClick()
    {
        currentlySelectedItem = itemName;
        scriptToCall.SelectItem(itemName);
    }

    public static void ResetHighlight()
    {
        currentlySelectedItem = ItemBase.ItemName.UnlockSpecialists;
    }

    private void DoHighlight()
    {
        if (currentlySelectedItem == itemName)
        {
            if (goBigNext)
            {
                goBigNext = false;
                // For example, a starting scale of 0.8 grows to 1.04 over 0.75 s.
                iTween.ScaleTo(transform.parent.gameObject, iTween.Hash("scale",1.3f*new Vector3(parentOriginalScale, parentOriginalScale, parentOriginalScale), "time", buttonAnimationTime,"ignoretimescale",true));
            }
        }
        else
        {
            if (!goBigNext)
            {
                goBigNext = true;
                iTween.ScaleTo(transform.parent.gameObject, iTween.Hash("scale", new Vector3(parentOriginalScale, parentOriginalScale, parentOriginalScale), "time", buttonAnimationTime, "ignoretimescale", true));
            }
        }
    }


}
