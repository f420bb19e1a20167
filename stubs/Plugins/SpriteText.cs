// Replacement for the GUI kit's text (SpriteText): keeps a label's text, colour, font and size, no drawing.
using UnityEngine;

/// <summary>
/// A text label. Keeps its text, colour, font and character size; its width is computed as a
/// fixed-pitch font: each character is characterSize * CharacterSpacing wide.
/// </summary>
public class SpriteText : MonoBehaviour
{
    /// <summary>Height of a character (and width of one at spacing 1) in local units.</summary>
    public float characterSize = 1f;

    /// <summary>The text colour.</summary>
    public Color color = Color.white;

    /// <summary>The camera that draws the text.</summary>
    public Camera renderCamera;

    /// <summary>The font description the text uses.</summary>
    public TextAsset font;

    [SerializeField]
    private string text = "";

    private float characterSpacing = 1f;

    // Line breaks shown since the count was last reset.
    private int lineBreaksCount;

    /// <summary>The displayed text.</summary>
    public string Text
    {
        get { return text; }
        set
        {
            text = value ?? "";
            lineBreaksCount += text.Split('\n').Length - 1;
        }
    }

    /// <summary>The text colour.</summary>
    public Color Color
    {
        get { return color; }
        set { SetColor(value); }
    }

    /// <summary>Space taken by each character as a multiple of characterSize (1 is normal).</summary>
    public float CharacterSpacing
    {
        get { return characterSpacing; }
        set { characterSpacing = value; }
    }

    /// <summary>The camera that draws the text.</summary>
    public Camera RenderCamera
    {
        get { return renderCamera; }
        set { renderCamera = value; }
    }

    /// <summary>Sets the text colour.</summary>
    public void SetColor(Color c)
    {
        color = c;
    }

    /// <summary>Uses another font and its material (put on the renderer when there is one).</summary>
    public void SetFont(TextAsset newFont, Material fontMaterial)
    {
        font = newFont;
        Renderer r = GetComponent<Renderer>();
        if (r != null && fontMaterial != null)
        {
            r.material = fontMaterial;
        }
    }

    /// <summary>Width of the given text's longest line in local units.</summary>
    public float GetWidth(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return 0f;
        }
        int longest = 0;
        foreach (string line in s.Split('\n'))
        {
            if (line.Length > longest)
            {
                longest = line.Length;
            }
        }
        return longest * characterSize * characterSpacing;
    }

    /// <summary>Starts counting the text's line breaks afresh.</summary>
    public void ResetLineBreaksCount()
    {
        lineBreaksCount = 0;
    }
}
