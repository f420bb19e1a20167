// The start: runs a mission level on the engine stand-in, holding the keys given on the command line.
using System;
using UnityEngine;

/// <summary>
/// Builds a mission (level 1: kill all enemies) with a squad of three, 2 grenades, a bazooka and
/// an air strike, then takes each argument in turn for one second: a key name (W, A, S, D, Space,
/// Alpha1, Alpha2, Alpha3, Escape, Tab ...) is held, "Click" clicks the enemy (the squad fires at
/// it), "Fire" right-clicks it (the selected special weapon), "Wait" does nothing. Then it plays
/// on until the level ends (at most 20 seconds more). Every second it prints the HUD's state, the
/// lead soldier's position, the ammunition, the command points and the enemy's hit points, and
/// how the level ended; then the debrief's count of command points.
/// </summary>
public static class Program
{
    static MissionLevel level;

    public static int Main(string[] args)
    {
        Host.Reset();
        PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 2);
        PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, 1);
        PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, 1);
        level = MissionLevel.Build(1);
        Host.Frames(10);
        Console.WriteLine("mission: level 1, squad of " + level.soldiers.Length + ", enemy at " + level.enemy.transform.position);

        foreach (string arg in args)
        {
            Console.WriteLine("> " + arg);
            KeyCode key;
            if (arg == "Click" || arg == "Fire")
            {
                int button = arg == "Click" ? 0 : 1;
                Host.mousePosition = level.cameraFollow.camera.WorldToScreenPoint(level.enemy.transform.position + Vector3.up * 1.5f);
                Host.SetMouseButton(button, true);
                Host.Frame();
                Host.SetMouseButton(button, false);
                Second();
            }
            else if (Enum.TryParse(arg, true, out key))
            {
                Host.SetKey(key, true);
                Second();
                Host.SetKey(key, false);
            }
            else
            {
                Second();
            }
        }
        for (int i = 0; i < 20 && !DebriefShown(); i++)
        {
            Second();
        }
        if (DebriefShown())
        {
            Host.Seconds(8f);
            Console.WriteLine("debrief: mission total " + GameObject.Find("MissionTotalScoreText").GetComponent<SpriteText>().Text
                + " CP, command points " + CommandPoints.GetCommandPoints());
        }
        if (Host.lastException != null)
        {
            Console.WriteLine("error: " + Host.lastException.Message);
            return 1;
        }
        return 0;
    }

    /// <summary>Runs one second of frames and prints the state; tells when the level ends.</summary>
    static void Second()
    {
        bool wasOn = LevelStatics.isLevelGameOn;
        Host.Seconds(1f);
        Vector3 lead = level.soldiers[0] != null ? level.soldiers[0].transform.position : Vector3.zero;
        Console.WriteLine(string.Format("t={0:0.0}s HUD {7} lead {1} grenades {2} bazookas {3} air strikes {4} CP {5} enemy hp {6}",
            Time.time, lead,
            PlayerInventory.GetAmount(ItemBase.ItemName.Grenade),
            PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka),
            PlayerInventory.GetAmount(ItemBase.ItemName.AirStrike),
            CommandPoints.GetCommandPoints(),
            level.enemy != null ? level.enemy.hitPoints : 0f,
            level.buttons != null ? level.buttons.GetCurrentState().ToString() : "gone"));
        if (wasOn && !LevelStatics.isLevelGameOn)
        {
            Console.WriteLine("level ended: " + (LevelStatics.isMissionPlayedSuccessfully ? "mission accomplished" : "mission failed"));
        }
        if (DebriefShown())
        {
            Console.WriteLine("debrief shown");
        }
    }

    static bool DebriefShown()
    {
        return UnityEngine.Object.FindObjectOfType<InGameDebrief>() != null;
    }
}
