/*
 * Sets up the host from the command line, builds the scene and steps once, then hands each input
 * line to Run until input ends or the game asks to quit. Run splits a line into words, dispatches
 * on the first, and returns null when it succeeds or a message that Main prints; a first word it
 * does not know is tried as a KeyCode.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using HVRCORE;
using UnityEngine;

/// <summary>
/// The start: builds the main scene and runs the player loop on commands read from standard input,
/// one a line (see README.md). End of input, Application.Quit or the game's own quit ends it.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Host.Reset();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--editor")
            {
                Host.Platform = RuntimePlatform.WindowsEditor;
            }
            else if (args[i] == "--prop" && i + 1 < args.Length)
            {
                // A split count of 2 keeps later = signs in the value, so a.b=c=d sets a.b to c=d,
                // and a key with no = gets an empty value.
                string[] kv = args[++i].Split('=', 2);
                Host.SetSystemProperty(kv[0], kv.Length > 1 ? kv[1] : "");
            }
            else if (args[i] == "--glasses")
            {
                HVRDevice.SensorContainer = 0;
            }
            else if (args[i] == "--no-vr-mode")
            {
                Host.VRMode = false;
            }
        }
        Host.BuildScene(MainScene.Build);
        Host.Step();

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string error;
            try
            {
                error = Run(line.Trim());
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                error = "cannot read the command: " + line;
            }
            if (error != null)
            {
                Console.WriteLine(error);
            }
        }
        if (Host.QuitRequested)
        {
            // When the game quits, the screen is printed once more, ending with its -- line,
            // before the closing message.
            Run("screen");
            Console.WriteLine("the game quit");
        }
        Host.Step();
        return 0;
    }

    static float F(string s)
    {
        // InvariantCulture makes a dot the decimal point whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>The controller of that hand, or null when the word is neither left nor right.</summary>
    static DeviceController Hand(string name)
    {
        return name == "left" ? HVRDevice.Left : name == "right" ? HVRDevice.Right : null;
    }

    /// <summary>Runs one command; gives a message when the line is not understood.</summary>
    public static string Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return null;
        }
        KeyCode key;
        switch (w[0])
        {
            case "wait":
                Host.Run(F(w[1]));
                return null;
            case "click":
                int n = 1;
                // A trailing number is a repeat count only with three or more words: click Start 2
                // clicks Start twice, but click 2 clicks a button named 2.
                bool counted = w.Length > 2 && int.TryParse(w[w.Length - 1], out n);
                string name = string.Join(" ", w, 1, w.Length - (counted ? 2 : 1));
                return Host.Click(name, counted ? n : 1) ? null : "no active button named " + name;
            case "screen":
                foreach (string shown in Host.ScreenText())
                {
                    Console.WriteLine(shown);
                }
                Console.WriteLine("--");
                return null;
            case "pose":
                DeviceController hand = Hand(w[1]);
                // The word head sets the helmet pose in place of a hand.
                if (hand == null && w[1] != "head")
                {
                    return "no hand named " + w[1] + " (left, right or head)";
                }
                Vector3 position = new Vector3(F(w[2]), F(w[3]), F(w[4]));
                // A rotation needs all three Euler angles in degrees; with fewer than eight words
                // the pose is unrotated.
                Quaternion rotation = w.Length > 7 ? Quaternion.Euler(F(w[5]), F(w[6]), F(w[7])) : Quaternion.identity;
                if (hand == null)
                {
                    HVRDevice.HelmetPosition = position;
                    HVRDevice.HelmetRotation = rotation;
                }
                else
                {
                    hand.Position = position;
                    hand.Rotation = rotation;
                }
                Host.Step();
                return null;
            case "button":
                DeviceController c = Hand(w[1]);
                if (c == null)
                {
                    return "no hand named " + w[1] + " (left or right)";
                }
                // Buttons joined by + change in the same frame (back plus trigger ...).
                ButtonType[] buttons = Array.ConvertAll(w[2].Split('+'), b => (ButtonType)Enum.Parse(typeof(ButtonType), b));
                foreach (ButtonType button in buttons)
                {
                    // down and up press and release; any other word sets touching, which is true
                    // only for touch.
                    if (w[3] == "down" || w[3] == "up")
                    {
                        c.SetPressed(button, w[3] == "down");
                    }
                    else
                    {
                        c.SetTouching(button, w[3] == "touch");
                    }
                }
                Host.Step();
                return null;
            case "disconnect":
                HVRDevice.Disconnect();
                return null;
            case "dfx":
                string ask = string.Join(" ", w, 1, w.Length - 1);
                // The question runs on another task so the loop can keep stepping the player,
                // polling each millisecond, until DFX answers or the game quits.
                Task<string> answer = Task.Run(() => Host.AskDfx(ask));
                while (!answer.Wait(1) && !Host.QuitRequested)
                {
                    Host.Step();
                }
                // A finished null answer means DFX is off; if the game quit first nothing is
                // printed.
                return answer.IsCompleted ? answer.Result ?? "DFX is off (--prop hvr.unity.prop=4)" : null;
        }
        // Any other first word that names a KeyCode, such as Escape, presses that key.
        if (Enum.TryParse(w[0], out key))
        {
            Host.Press(key);
            return null;
        }
        return "unknown command: " + line;
    }
}
