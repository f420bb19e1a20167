/*
 * Exercises the small standalone components: camera lookup, gamepad scrolling and button edges,
 * the drag strip, the audio volume scripts, the character collector and quad scaling. Each test
 * builds objects, steps the Host frame loop and checks the resulting state. The constructor resets
 * Host before every test. The engine collection keeps these tests from running in parallel with
 * the other classes that share the same static state.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Cameras, gamepad, slider, audio volumes, text and quads.</summary>
[Collection("engine")]
public class GroundTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this reset runs before every test and no
    /// scene objects carry over from the previous one.
    /// </summary>
    public GroundTests()
    {
        Host.Reset();
    }

    [Fact]
    public void CameraSelectorFindsEachKindAndNullWithoutCameras()
    {
        // With no cameras in the scene both lookups must return null rather than fail.
        Assert.Null(CameraSelector.GetOrtho());
        Assert.Null(CameraSelector.GetPerspective());
        Camera perspective = new GameObject("Main").AddComponent<Camera>();
        Camera ortho = new GameObject("UI").AddComponent<Camera>();
        ortho.orthographic = true;
        Host.Frame();
        Assert.Same(ortho, CameraSelector.GetOrtho());
        Assert.Same(perspective, CameraSelector.GetPerspective());
    }

    [Fact]
    public void HeldStickScrollsTheListAndANewPressIsToldFromAHeldButton()
    {
        GameObject list = new GameObject("List");
        UIScrollList scroll = list.AddComponent<UIScrollList>();
        list.AddComponent<ControllerScrollList>();
        Host.Frame();
        // Full downward deflection held for ten frames must move the list past zero.
        Host.SetAxis("RStickY", -1f);
        Host.Frames(10);
        float down = scroll.ScrollPosition;
        Assert.True(down > 0f);
        // A 0.1 deflection leaves the position exactly where the downward push left it.
        Host.SetAxis("RStickY", 0.1f);
        Host.Frames(10);
        Assert.Equal(down, scroll.ScrollPosition);

        // NewPress compares the current state with an earlier snapshot. It is true when A is down
        // now and was up in the snapshot taken before the press.
        GamepadState before = GamepadState.GetState();
        Host.SetButton("A", true);
        Host.Frame();
        GamepadState pressed = GamepadState.GetState();
        Assert.True(pressed.NewPress(Controls.Button.A, before));
        Host.Frame();
        // Compared with the snapshot that already had A down, the held button does not count as a
        // new press.
        Assert.False(GamepadState.GetState().NewPress(Controls.Button.A, pressed));
        // The RT trigger is an axis, and half deflection already reads as the button being down,
        // without running another frame.
        Host.SetAxis("RT", 0.5f);
        Assert.True(GamepadState.GetState()[Controls.Button.RT]);
    }

    [Fact]
    public void DragPastTheThresholdMovesTheStripAndRelabelsIt()
    {
        GameObject cameraObject = new GameObject("Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>().orthographic = true;
        cameraObject.transform.position = new Vector3(0, 0, -10);
        GameObject strip = new GameObject("Strip");
        // Five items are placed 12 units apart, at x 0, 12, 24, 36 and 48, and each has a label
        // child that the slider rewrites.
        TextMesh[] labels = new TextMesh[5];
        for (int i = 4; i >= 0; --i)
        {
            GameObject item = new GameObject("Item" + i);
            item.transform.parent = strip.transform;
            item.transform.localPosition = new Vector3(12 * i, 0, 0);
            GameObject label = new GameObject("Label");
            label.transform.parent = item.transform;
            labels[i] = label.AddComponent<TextMesh>();
        }
        strip.AddComponent<SliderSystem>();
        Host.Frame();
        // Before any input the labels read 6 7 0 1 2 and the strip sits at -24, which puts the
        // middle item (local x 24) at world x 0.
        Assert.Equal("6 7 0 1 2", Texts(labels));
        Assert.Equal(-24f, strip.transform.position.x, 3);

        // Pressing at x 600 and then moving to 560 is a 40-pixel drag to the left, and it must
        // shift the strip left while the button is held.
        Host.mousePosition = new Vector3(600, 300, 0);
        Host.SetMouseButton(0, true);
        Host.Frame();
        Host.mousePosition = new Vector3(560, 300, 0);
        Host.Frame();
        Assert.True(strip.transform.position.x < -24f);
        Host.SetMouseButton(0, false);
        // After release the strip settles back at -24, but the labels have advanced by one to 7 0
        // 1 2 3.
        Host.Seconds(5f);
        Assert.Equal("7 0 1 2 3", Texts(labels));
        Assert.Equal(-24f, strip.transform.position.x, 3);
        // A tap after the flick leaves the strip where it is.
        Host.SetMouseButton(0, true);
        Host.Frame();
        Host.SetMouseButton(0, false);
        Host.Seconds(5f);
        Assert.Equal("7 0 1 2 3", Texts(labels));
    }

    private static string Texts(TextMesh[] labels)
    {
        // Joins the label texts with single spaces, index 0 first, so they can be compared with an
        // expected string.
        return string.Join(" ", System.Array.ConvertAll(labels, l => l.text));
    }

    [Fact]
    public void VolumesFollowTheEffectSettingAndFadeIn()
    {
        GameSettings.audioEffectVolume = 0.5f;
        GameObject ambient = new GameObject("Ambient");
        AudioSource source = ambient.AddComponent<AudioSource>();
        source.volume = 0.8f;
        ambient.AddComponent<AudioEffectVolume>();
        Host.Frame();
        // The volume is the source's own 0.8 scaled by the 0.5 effect setting: 0.8 × 0.5 = 0.4.
        Assert.Equal(0.4f, source.volume, 3);
        GameSettings.audioEffectVolume = 1f;
        Host.Frame();
        // Raising the setting to 1 brings back 0.8, so the original volume is kept rather than
        // replaced by the scaled one.
        Assert.Equal(0.8f, source.volume, 3);

        GameObject button = new GameObject("Click");
        AudioSource click = button.AddComponent<AudioSource>();
        click.clip = new AudioClip { length = 0.5f };
        button.AddComponent<AudioButtonVolume>();
        // The click is already playing as soon as the component is added, before any frame runs.
        Assert.True(click.isPlaying);
        // The clip lasts 0.5 s. The object still exists at 0.9 s and has been destroyed by 1.1 s.
        Host.Seconds(0.9f);
        Assert.True(button != null);
        Host.Seconds(0.2f);
        Assert.True(button == null);

        GameObject music = new GameObject("Music");
        AudioSource song = music.AddComponent<AudioSource>();
        song.volume = 0.6f;
        // The volume fades towards the source's 0.6 over one second: it is near zero after the
        // first frame, between 0.2 and 0.4 at 0.5 s, and at 0.6 after 1.1 s.
        music.AddComponent<AudioFadeIn>().fadeTime = 1f;
        Host.Frame();
        Assert.True(song.volume < 0.1f);
        Host.Seconds(0.5f);
        Assert.InRange(song.volume, 0.2f, 0.4f);
        Host.Seconds(0.6f);
        Assert.Equal(0.6f, song.volume, 2);
        // The effect setting is static, so it is set back to 1 for later tests.
        GameSettings.audioEffectVolume = 1f;
    }

    [Fact]
    public void CharFinderWritesEachCharacterOnceAndImageScalerKeepsTheAspect()
    {
        // The finder writes chineseChars.txt into the current directory. The test therefore works
        // in a new temporary folder and restores the old directory in finally, even if an
        // assertion fails.
        string folder = Directory.CreateTempSubdirectory().FullName;
        string previous = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(folder);
        try
        {
            new GameObject("Finder").AddComponent<CharFinder>().file = new TextAsset("兵abba兵c");
            Host.Frame();
            // Each distinct character is kept once, in the order it first appears: 兵abba兵c gives
            // 兵abc.
            Assert.Equal("兵abc", File.ReadAllText(Path.Combine(folder, "chineseChars.txt")));
        }
        finally
        {
            Directory.SetCurrentDirectory(previous);
        }

        GameObject quad = new GameObject("Quad");
        Material material = new Material(Shader.Find("Diffuse"));
        material.SetTexture("_MainTex", new Texture2D(200, 100));
        quad.AddComponent<MeshRenderer>().sharedMaterial = material;
        quad.AddComponent<ImageScaler>().scaleX = 2f;
        Host.Frame();
        // The 200×100 texture has a 2:1 aspect, so with scaleX 2 the y scale becomes 2 × 100 / 200
        // = 1, and z stays 1.
        Assert.Equal(new Vector3(2f, 1f, 1f), quad.transform.localScale);
    }
}
