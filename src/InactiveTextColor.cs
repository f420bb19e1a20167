/*
 * Grays out the child caption of a UIActionBtn while the button is disabled and restores a fixed
 * light color otherwise, doing nothing while a level runs unpaused.
 */
using UnityEngine;

public class InactiveTextColor : MonoBehaviour
{
    private UnityEngine.Transform myTransform;

    /***********************************************************/
    // Use this for initialization
    /***********************************************************/
    void Start()
    {
    }

    /***********************************************************/
    // Update is called once per frame
    /***********************************************************/
    void Update()
    {
        // During unpaused play nothing is updated, so a button disabled then keeps its old color
        // until the game pauses or isLevelStarted goes false.
        if (LevelStatics.isLevelStarted && !PauseGame.IsPaused())
            return;
        UIActionBtn btn = GetComponent<UIActionBtn>();
        if (btn != null)
        {
            // GetComponentInChildren also searches this object itself.
            SpriteText text = GetComponentInChildren<SpriteText>();
            if (text != null)
            {
                if (btn.controlState == UIButton.CONTROL_STATE.DISABLED)
                {
                    text.SetColor(Color.grey);
                }
                else
                {
                    text.SetColor(new Color(0.97f, 0.95f, 0.905f));
                }
            }
        }
    }
}
