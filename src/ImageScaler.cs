/*
 * Sets this object's scale to keep its main texture's aspect ratio, driven by either scaleX or
 * scaleY, and also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class ImageScaler : MonoBehaviour
{
    public bool invertX = false;
    public bool invertY = false;
    public float scaleX = -1;
    public float scaleY = -1;
    private float width = 1;
    private float height = 1;

    /***********************************************************/
    // Use this for initialization
    /***********************************************************/
    void Start()
    {
        float texWidth = transform.renderer.sharedMaterial.GetTexture("_MainTex").width;
        float texHeight = transform.renderer.sharedMaterial.GetTexture("_MainTex").height;
        // A positive scaleX sets X to scaleX and Y to scaleX times height over width, so a 200 by
        // 100 texture with scaleX 4 gives (4, 2, 1). The invert flags only flip the sign.
        if (scaleX > 0)
        {
            float execX = scaleX;
            float execY = scaleX;
            // invert
            if (invertX)
                execX = -scaleX;
            if (invertY)
                execY = -scaleX;
            transform.localScale = new Vector3(execX, execY * (texHeight / texWidth), 1);
        }
        // Checked after scaleX, so scaleY wins when both are positive; scaleY 3 on the same
        // texture gives (6, 3, 1). With both at the default -1, the scale is left alone.
        if (scaleY > 0)
        {
            float execY = scaleY;
            float execX = scaleY;
            // invert
            if (invertY)
                execY = -scaleY;
            if (invertX)
                execX = -scaleY;
            transform.localScale = new Vector3(execX * (texWidth / texHeight), execY, 1);
        }
    }

    /***********************************************************/
    // Update is called once per frame
    /***********************************************************/
    void Update()
    {
    }
}
