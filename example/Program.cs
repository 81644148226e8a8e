// The start: it does the Unity player's part. It launches the scene that the editor would hold
// (Scene.Build), then reads commands from standard input, one a line, each followed by one frame.
using System;
using System.Globalization;
using CnControls;
using UnityEngine;

public static class Game
{
    public static void Main()
    {
        Launch();
        string line;
        // All the work is in the condition: each line runs with its frame, and the loop ends at
        // end of input or when Run returns false after `quit`.
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
        // A null line means the input ran out. After `quit`, Run has already called Host.Quit, so
        // OnApplicationQuit is sent once either way.
        if (line == null)
        {
            Host.Quit();
        }
    }

    public static void Launch()
    {
        Host.Launch(Scene.Build);
    }

    /// <summary>
    /// Runs one command and its frame; false after `quit`.
    /// </summary>
    public static bool Run(string line)
    {
        // Runs of spaces count as one separator, so a blank line gives no words and falls to the
        // empty case, which runs no frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture lets `0.5` parse on any locale. A missing word throws
        // IndexOutOfRangeException.
        float Number(int i) { return float.Parse(words[i], CultureInfo.InvariantCulture); }

        switch (words.Length == 0 ? "" : words[0])
        {
            case "mouse":
                // `mouse up` only releases the button. `mouse down 10 20` moves and then presses,
                // and any other second word only moves.
                if (words[1] == "up")
                {
                    Input.SetMouseButton(false);
                    break;
                }
                Input.SetMousePosition(new Vector3(Number(2), Number(3), 0));
                if (words[1] == "down")
                {
                    Input.SetMouseButton(true);
                }
                break;
            case "touch":
                Input.SetTouch(Enum.Parse<TouchPhase>(words[1], true), new Vector2(Number(2), Number(3)));
                break;
            case "axis":
                Input.SetAxis(words[1], Number(2));
                break;
            case "press":
            case "release":
                Input.SetHeld(words[1], words[0] == "press");
                break;
            case "joystick":
                CnInputManager.SetAxis(words[1], Number(2));
                break;
            case "click":
                if (!Host.Click(words[1]))
                {
                    Console.WriteLine(words[1] + ": no such active object");
                }
                break;
            case "wait":
                // `wait` runs its own frames instead of the usual one: `wait 1` gives 1 / 0.02 =
                // 50 frames.
                Host.Run(Number(1));
                return true;
            case "show":
                Console.WriteLine(Host.Show(words.Length > 1 ? words[1] : null));
                break;
            case "quit":
                Host.Quit();
                return false;
            case "":
                return true;
            default:
                Console.WriteLine("unknown command: " + line);
                return true;
        }
        // One frame per command lets button-down and begun-touch states, which hold for a single
        // frame, reach Update.
        Host.Frame();
        return true;
    }
}
