// Replacement for the GUI kit's sprite base (SpriteRoot): a sprite's colour, size and render camera, no drawing.
using UnityEngine;

/// <summary>
/// A flat sprite of <see cref="width"/> x <see cref="height"/> local units centred on its object.
/// Keeps its tint colour and the camera that draws it; nothing is drawn.
/// </summary>
public class SpriteRoot : MonoBehaviour
{
    /// <summary>The camera that draws the sprite; the main camera when left empty.</summary>
    public Camera renderCamera;

    /// <summary>Width of the sprite in local units.</summary>
    public float width = 1f;

    /// <summary>Height of the sprite in local units.</summary>
    public float height = 1f;

    private Color color = Color.white;

    /// <summary>The sprite's tint colour.</summary>
    public Color Color
    {
        get { return color; }
        set { SetColor(value); }
    }

    /// <summary>The top-left corner in local space.</summary>
    public Vector3 TopLeft
    {
        get { return new Vector3(-width * 0.5f, height * 0.5f, 0f); }
    }

    /// <summary>The bottom-right corner in local space.</summary>
    public Vector3 BottomRight
    {
        get { return new Vector3(width * 0.5f, -height * 0.5f, 0f); }
    }

    /// <summary>Sets the sprite's tint colour.</summary>
    public void SetColor(Color c)
    {
        color = c;
    }

    /// <summary>Falls back to the main camera when no render camera was set.</summary>
    protected virtual void Awake()
    {
        if (renderCamera == null)
        {
            renderCamera = Camera.main;
        }
    }

    /// <summary>Tries the main camera again if it did not exist yet at Awake.</summary>
    protected virtual void Start()
    {
        if (renderCamera == null)
        {
            renderCamera = Camera.main;
        }
    }
}
