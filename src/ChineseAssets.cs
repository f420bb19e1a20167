/*
 * Switches the SpriteText on this object to a Chinese, Japanese or Korean bitmap font when
 * TextManager.language names one of those languages, once, on the first LateUpdate. Each branch
 * gives the text a render camera if it has none, loads that language's font and material from
 * Resources, optionally recolors the text and sets character spacing to 1. Any other language
 * leaves the text untouched.
 */
using UnityEngine;

public class ChineseAssets : MonoBehaviour
{
    /// <summary>
    /// When true, the text also gets the fixed color set after the font swap.
    /// </summary>
    public bool gradient = false;

    private TextAsset font;
    private bool runOnce = false;
    /***********************************************************/
    // Use this for initialization
    /***********************************************************/
    void Start()
    {

    }

    /***********************************************************/
    // Update is called once per frame
    /***********************************************************/
    void LateUpdate()
    {
        // runOnce is set whatever the language, so a language change after the first frame is not
        // picked up.
        if (runOnce == false)
        {
            // Both Chinese language names share one font and material. Every branch needs a
            // SpriteText on this same object; otherwise GetComponent returns null and the first
            // access throws.
            if (TextManager.language == "Chinese" || TextManager.language == "Traditional Chinese")
            {
                 //just make sure its Ortho Camera
                if (this.transform.GetComponent<SpriteText>().RenderCamera == null)
                {
                    // Uses an object tagged UICamera; if none exists, the camera stays unset and
                    // the font is swapped anyway.
                    GameObject o_camera = GameObject.FindGameObjectWithTag("UICamera");
                    if (o_camera != null)
                        this.transform.GetComponent<SpriteText>().renderCamera = o_camera.GetComponent<Camera>();
                }
                if (gradient == true)
                {
                    // The Resources paths must hold a TextAsset and a Material, because the casts
                    // throw if another asset type is found there.
                    this.transform.GetComponent<SpriteText>().SetFont((TextAsset)Resources.Load("Chinese/ChineseFnt"), (Material)Resources.Load("Chinese/newChinesemat"));
                    this.transform.GetComponent<SpriteText>().SetColor(new Color(0.9648438f, 0.5664063f, 0.1171875f));

                }
                else
                {
                    this.transform.GetComponent<SpriteText>().SetFont((TextAsset)Resources.Load("Chinese/ChineseFnt"), (Material)Resources.Load("Chinese/newChinesemat"));
                }
                this.transform.GetComponent<SpriteText>().CharacterSpacing = 1;
            }
            else if (TextManager.language == "Japanese")
            {
                 //just make sure its Ortho Camera
                if (this.transform.GetComponent<SpriteText>().RenderCamera == null)
                {
                    GameObject o_camera = GameObject.FindGameObjectWithTag("UICamera");
                    if (o_camera != null)
                        this.transform.GetComponent<SpriteText>().renderCamera = o_camera.GetComponent<Camera>();
                }
                if (gradient == true)
                {
                    this.transform.GetComponent<SpriteText>().SetFont((TextAsset)Resources.Load("Japanese/JapaneseFnt"), (Material)Resources.Load("Japanese/Japanesemat"));
                    this.transform.GetComponent<SpriteText>().SetColor(new Color(0.9648438f, 0.5664063f, 0.1171875f));
                }
                else
                {
                    this.transform.GetComponent<SpriteText>().SetFont((TextAsset)Resources.Load("Japanese/JapaneseFnt"), (Material)Resources.Load("Japanese/Japanesemat"));
                }
                this.transform.GetComponent<SpriteText>().CharacterSpacing = 1;
            }
            else if (TextManager.language == "Korean")
            {
                 //just make sure its Ortho Camera
                if (this.transform.GetComponent<SpriteText>().RenderCamera == null)
                {
                    GameObject o_camera = GameObject.FindGameObjectWithTag("UICamera");
                    if (o_camera != null)
                        this.transform.GetComponent<SpriteText>().renderCamera = o_camera.GetComponent<Camera>();
                }
                if (gradient == true)
                {
                    this.transform.GetComponent<SpriteText>().SetFont((TextAsset)Resources.Load("Korean/KoreanFnt"), (Material)Resources.Load("Korean/Koreanmat"));
                    this.transform.GetComponent<SpriteText>().SetColor(new Color(0.9648438f, 0.5664063f, 0.1171875f));
                }
                else
                {
                    this.transform.GetComponent<SpriteText>().SetFont((TextAsset)Resources.Load("Korean/KoreanFnt"), (Material)Resources.Load("Korean/Koreanmat"));
                }
                this.transform.GetComponent<SpriteText>().CharacterSpacing = 1;
            }
            runOnce = true;
        }
    }
}
