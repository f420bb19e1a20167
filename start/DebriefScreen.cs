// The debrief screen that comes up over a mission level when it ends, built in code as its prefab holds it.
using System;
using UnityEngine;

/// <summary>
/// Builds the debrief prefab (registered as "Prefabs/InGameDebrief"): InGameDebrief with its
/// gamepad adapter and counter sound on the root; BG with the black and the art planes; FG with
/// the forward button, the three star bullets, the solo and hardcore badges, the score rows, the
/// combat quote and a bar for each soldier (rank, name, KIA icon, revive button).
/// </summary>
public static class DebriefScreen
{
    public static Transform Prefab()
    {
        GameObject root = new GameObject("InGameDebrief");
        // Built inactive, so the template's adapter does not take the gamepad focus.
        root.SetActive(false);
        root.transform.position = new Vector3(0f, -2000f, 0f);
        InGameDebrief debrief = root.AddComponent<InGameDebrief>();
        root.AddComponent<MenuAdapter>();
        debrief.counterAudio = root.AddComponent<AudioSource>();
        debrief.bulletSound = new AudioClip { name = "bulletSound" };
        debrief.promotionEffectAudio = new AudioClip { name = "promotionEffectAudio" };
        debrief.resurrectSound = new AudioClip { name = "resurrectSound" };
        debrief.socialSound = new AudioClip { name = "socialSound" };
        debrief.promoteRankParticle = MissionLevel.Prefab("PromoteRankParticle", typeof(ParticleSystem));

        Transform bg = Child("BG", root.transform).transform;
        Child("BlackPlane", bg, typeof(MeshRenderer));
        Child("BG", bg, typeof(MeshRenderer));
        Transform fg = Child("FG", root.transform).transform;
        GameObject forward = Child("ButtonForward", fg, typeof(MeshRenderer), typeof(UIButton), typeof(ButtonAnimations));
        Button(forward, debrief, "ForwardButtonClicked");
        Child("BlueGlow", forward.transform, typeof(MeshRenderer));

        debrief.bullet1 = Shown(Child("Bullet1", fg, typeof(MeshRenderer), typeof(UIActionBtn)));
        debrief.bullet2 = Shown(Child("Bullet2", fg, typeof(MeshRenderer), typeof(UIActionBtn)));
        debrief.bullet3 = Shown(Child("Bullet3", fg, typeof(MeshRenderer), typeof(UIActionBtn)));
        debrief.soloBadgeOn = Shown(Off(Child("SoloBadgeOn", fg, typeof(MeshRenderer))));
        debrief.soloBadgeOff = Off(Child("SoloBadgeOff", fg, typeof(MeshRenderer))).transform;
        debrief.hardcoreBadgeOn = Shown(Off(Child("HardcoreBadgeOn", fg, typeof(MeshRenderer))));
        debrief.hardcoreBadgeOff = Off(Child("HardcoreBadgeOff", fg, typeof(MeshRenderer))).transform;

        debrief.missionSuccessText = Text("MissionSuccessText", fg, false);
        debrief.mainMissionText = Text("MainMissionText", fg, false);
        debrief.bonusMissionText = Text("BonusMissionText", fg, true);
        debrief.levelSuccessText = Text("LevelSuccessText", fg, false);
        debrief.camoBonusText = Text("CamoBonusText", fg, true);
        debrief.missionTotalText = Text("MissionTotalText", fg, true);
        debrief.mainMissionScoreText = Text("MainMissionScoreText", fg, false);
        debrief.bonusMissionScoreText = Text("BonusMissionScoreText", fg, false);
        debrief.levelSuccessScoreText = Text("LevelSuccessScoreText", fg, false);
        debrief.camoBonusScoreText = Text("CamoBonusScoreText", fg, false);
        debrief.missionTotalScoreText = Text("MissionTotalScoreText", fg, false);
        debrief.combatQuotesText = Text("CombatQuotesText", fg, false);
        debrief.combatActualQuote = Text("CombatActualQuote", fg, false);

        debrief.soldier1Bar = Bar("Soldier1Bar", fg, debrief, "Resurrect1");
        debrief.soldier2Bar = Bar("Soldier2Bar", fg, debrief, "Resurrect2");
        debrief.soldier3Bar = Bar("Soldier3Bar", fg, debrief, "Resurrect3");

        Host.AddResource("Prefabs/InGameDebrief", root);
        root.SetActive(true);
        return root.transform;
    }

    static Transform Bar(string name, Transform fg, InGameDebrief debrief, string resurrect)
    {
        GameObject bar = Child(name, fg);
        Child("Rank", bar.transform, typeof(MeshRenderer));
        Child("SoldierNameText", bar.transform, typeof(SpriteText));
        Child("KIAicon", bar.transform, typeof(MeshRenderer));
        Button(Child("ButtonResurrect", bar.transform, typeof(MeshRenderer), typeof(UIActionBtn)), debrief, resurrect);
        return bar.transform;
    }

    /// <summary>A label; a score row starts at "0".</summary>
    static Transform Text(string name, Transform fg, bool bluefade)
    {
        GameObject text = Child(name, fg, typeof(SpriteText));
        text.GetComponent<SpriteText>().Text = name.EndsWith("ScoreText") ? "0" : string.Empty;
        if (bluefade)
        {
            Child("Bluefade", text.transform, typeof(MeshRenderer));
        }
        return text.transform;
    }

    /// <summary>A bullet or badge that plays its ShowParticle when it is won.</summary>
    static Transform Shown(GameObject g)
    {
        Child("ShowParticle", g.transform, typeof(ParticleSystem));
        return g.transform;
    }

    static GameObject Off(GameObject g)
    {
        g.renderer.enabled = false;
        return g;
    }

    static void Button(GameObject g, MonoBehaviour script, string method)
    {
        UIButton button = g.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = script;
        button.methodToInvoke = method;
    }

    static GameObject Child(string name, Transform parent, params Type[] components)
    {
        GameObject g = new GameObject(name, components);
        g.transform.parent = parent;
        g.transform.localPosition = Vector3.zero;
        return g;
    }
}
