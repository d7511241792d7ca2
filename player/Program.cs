// The game's start, doing the host's part on the engine stand-in: it builds the first scene ("Logo"),
// runs frames and feeds the input read from a script file or standard input, one command a line:
//   wait SECONDS | key NAME | hold NAME | release NAME | tap X Y | tap NAME | drag X1 Y1 X2 Y2 | type TEXT | screen | quit
// KEY names are UnityEngine.KeyCode names; X Y are GUI pixels from the top left; tap NAME taps the
// centre of the button, label or texture the last frame drew with that asset name.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int width = 1024, height = 600;
        string data = "data";
        TextReader input = Console.In;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--screen" && i + 1 < args.Length)
            {
                string[] size = args[++i].Split('x');
                width = int.Parse(size[0]);
                height = int.Parse(size[1]);
            }
            else if (args[i] == "--data" && i + 1 < args.Length)
                data = args[++i];
            else
                input = File.OpenText(args[i]);
        }
        Start(width, height, data);
        string line;
        while (Host.running && (line = input.ReadLine()) != null)
            Run(line.Trim());
        Host.Quit();
        return 0;
    }

    /// <summary>Starts the game on the saved profile in the data folder.</summary>
    public static void Start(int width, int height, string data)
    {
        Scenes.Register();
        Host.prefsFile = Path.Combine(data, "PlayerPrefs.txt");
        Host.Start("Logo", width, height);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Frame();
    }

    /// <summary>Runs one command of a script.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(new char[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "":
            case "#":
                break;
            case "wait":
                Host.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "key":
            case "hold":
            case "release":
                KeyCode key;
                if (!Enum.TryParse(rest, true, out key))
                {
                    Host.output("unknown key: " + rest);
                    break;
                }
                if (words[0] != "release")
                {
                    Host.PressKey(key);
                    Frames(1);
                }
                if (words[0] != "hold")
                {
                    Host.ReleaseKey(key);
                    Frames(1);
                }
                break;
            case "tap":
                string[] xy = rest.Split(' ');
                float x, y;
                if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    Host.Touch(x, y);
                else if (Host.Locate(rest).HasValue)
                    Host.Touch(Host.Locate(rest).Value.x, Host.Locate(rest).Value.y);
                else
                {
                    Host.output("nothing named " + rest + " on the screen");
                    break;
                }
                Frames(3);
                break;
            case "drag":
                string[] ends = rest.Split(' ');
                if (ends.Length != 4)
                {
                    Host.output("unknown command: " + line);
                    break;
                }
                float[] at = Array.ConvertAll(ends, word => float.Parse(word, CultureInfo.InvariantCulture));
                for (int step = 0; step <= 10; step++)
                {
                    Host.Drag(at[0] + (at[2] - at[0]) * step / 10, at[1] + (at[3] - at[1]) * step / 10);
                    Frames(1);
                }
                Host.Lift();
                Frames(2);
                break;
            case "touch":
                string[] point = rest.Split(' ');
                Host.Drag(float.Parse(point[0], CultureInfo.InvariantCulture), float.Parse(point[1], CultureInfo.InvariantCulture));
                Frames(1);
                break;
            case "lift":
                Host.Lift();
                Frames(2);
                break;
            case "type":
                Host.Type(rest);
                Frames(1);
                break;
            case "screen":
                Host.output("screen of scene " + Host.scene + ", " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s:");
                foreach (string shown in Host.Shown())
                    Host.output("  " + shown);
                Fighters();
                break;
            case "quit":
                Host.Quit();
                break;
            default:
                if (!words[0].StartsWith("#"))
                    Host.output("unknown command: " + line);
                break;
        }
    }

    /// <summary>In a fight, a line a fighter: where it stands on the ground, its life and its state.</summary>
    static void Fighters()
    {
        if (!GameManager.Instance() || GameManager.Instance().GetState() <= GameMainState.Loading)
            return;
        foreach (PlayerID id in new[] { PlayerID.PID_P1, PlayerID.PID_P2 })
        {
            Character fighter = GameManager.Instance().GetPlayer(id);
            Vector3 at = fighter.forcusPoint.position;
            Host.output(string.Format(CultureInfo.InvariantCulture, "  fighter {0} {1} at ({2:0.0}, {3:0.0}) life {4}/{5} {6}{7}",
                id, fighter.GetCharacterID(), at.x, at.z, fighter.GetHP(), fighter.GetMaxHP(), fighter.GetState(),
                fighter.GetState() == CharacterState.CS_Attack ? " " + fighter.GetCurAttackType() : ""));
        }
    }
}
