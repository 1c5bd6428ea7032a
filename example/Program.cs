// Plays the engine's part for the game: starts the stand-in time server, loads scene 0 through the
// game's own start, runs frames, and reads typed commands from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Printed once at start and again whenever a command is unknown, is missing an argument or has
    /// a number that won't parse. It lists every word that Run handles.
    /// </summary>
    private const string Help =
        "commands: wait S | tap NAME | press X Y | drag X Y | release | back | type NAME TEXT | background | foreground | offline | online | show | quit";

    /// <summary>
    /// The time server is started before Host.Start and stopped after Host.Quit, so it runs for the
    /// whole session. The loop ends on end of input, on "quit", or once Host.QuitRequested turns
    /// true.
    /// </summary>
    public static void Main()
    {
        Stubs.TimeServer.Start();
        Host.Start(typeof(Coin).Assembly);
        Console.WriteLine(Help);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Splits into at most three pieces: the command, the first argument and the rest,
            // which keeps its inner spaces. For example, "type Name hi there" gives "type", "Name"
            // and "hi there".
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines that start with # are skipped without being echoed, so a
            // script of commands can carry notes.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            // Echoes the trimmed command, so the output that follows can be matched to the line
            // that caused it.
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (!Run(words))
                {
                    break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // A missing argument (IndexOutOfRangeException) or a bad number (FormatException)
                // only prints the help and the loop goes on; other exceptions are not caught here.
                Console.WriteLine(Help);
            }
        }
        // Reached on "quit", on end of input and when the host asks to quit.
        Host.Quit();
        Stubs.TimeServer.Stop();
    }

    /// <summary>
    /// Returns false only for "quit". Every command that changes input or state is followed by
    /// exactly one Host.Frame, so its effect is processed before the next line is read. "wait",
    /// "show" and unknown words add no frame.
    /// </summary>
    private static bool Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                Host.Run(Number(words[1]));
                break;
            case "tap":
                // The name is every word after "tap", joined with single spaces, so names that
                // contain a space can be tapped. A frame still runs when nothing matched.
                if (!Host.Click(string.Join(" ", words.Skip(1))))
                {
                    Console.WriteLine("nothing to tap named " + string.Join(" ", words.Skip(1)));
                }
                Host.Frame();
                break;
            case "press":
                Host.PointerDown(Position(words));
                Host.Frame();
                break;
            case "drag":
                Host.PointerMove(Position(words));
                Host.Frame();
                break;
            case "release":
                Host.PointerUp();
                Host.Frame();
                break;
            case "back":
                Host.KeyDown(KeyCode.Escape);
                Host.Frame();
                break;
            case "type":
                Type(words[1], words.Length > 2 ? words[2] : "");
                Host.Frame();
                break;
            case "background":
            case "foreground":
                // "background" passes true and "foreground" passes false.
                Host.Pause(words[0] == "background");
                Host.Frame();
                break;
            case "offline":
            case "online":
                // "online" sets reachability to true and "offline" sets it to false.
                Host.InternetReachable = words[0] == "online";
                Host.Frame();
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine(Help);
                break;
        }
        return true;
    }

    private static float Number(string word)
    {
        // Uses the invariant culture so "0.5" parses the same under any machine locale. Bad text
        // throws a FormatException, which Main catches.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static Vector2 Position(string[] words)
    {
        // The split leaves Y, plus anything after it, in words[2], so the two pieces are rejoined
        // and split again. "press 10 20" gives (10, 20), and any extra words are ignored. "press
        // 10" leaves a single piece, so xy[1] throws and the help is printed.
        string[] xy = (words[1] + " " + (words.Length > 2 ? words[2] : "")).Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return new Vector2(Number(xy[0]), Number(xy[1]));
    }

    /// <summary>
    /// A depth-first walk that yields a parent before its children. An inactive object ends the
    /// walk for its whole subtree, since none of its descendants can be active in the hierarchy.
    /// </summary>
    private static IEnumerable<GameObject> Active(GameObject root)
    {
        if (!root.activeInHierarchy)
        {
            yield break;
        }
        yield return root;
        foreach (Transform child in root.transform)
        {
            foreach (GameObject g in Active(child.gameObject))
            {
                yield return g;
            }
        }
    }

    private static void Type(string name, string text)
    {
        // Walks every root of the scene, takes only active objects, and uses the first InputField
        // whose name matches exactly. Inactive fields can't be typed into.
        InputField field = Host.SceneObjects().SelectMany(Active).Select(g => g.GetComponent<InputField>())
            .FirstOrDefault(f => f != null && f.name == name);
        if (field == null)
        {
            Console.WriteLine("no input field named " + name);
            return;
        }
        // Sets the whole text at once rather than entering it character by character.
        field.text = text;
    }

    // The active screens (top-level UI objects) with their texts and what can be tapped on them.
    private static void Show()
    {
        // Canvas roots themselves are excluded by IsScreen; only their direct UI children and UI
        // roots are listed.
        foreach (GameObject screen in Host.SceneObjects().SelectMany(Active).Where(IsScreen))
        {
            Console.WriteLine("[" + screen.name + "]");
            // Skip(1) leaves the screen itself out of its own listing; inactive children and their
            // subtrees are left out as well.
            foreach (GameObject g in Active(screen).Skip(1))
            {
                // Legacy Text is tried first, then TextMeshProUGUI. Newlines become spaces so each
                // entry stays on one output line.
                string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMeshProUGUI>()?.text;
                if (!string.IsNullOrEmpty(text))
                {
                    Console.WriteLine("  " + g.name + ": " + text.Replace("\n", " "));
                }
                // Buttons and Toggles get a hint carrying the exact name that the "tap" command
                // expects.
                if (g.GetComponent<Button>() != null || g.GetComponent<Toggle>() != null)
                {
                    Console.WriteLine("  (tap " + g.name + ")");
                }
            }
        }
    }

    // A screen is a top-level UI object: a root, or a child of a root canvas.
    private static bool IsScreen(GameObject g)
    {
        Transform parent = g.transform.parent;
        // For example, StartRunMenu under the root "Canvas" has a RectTransform and a canvas
        // parent, so it is a screen. The Canvas itself fails !IsCanvas, and a root such as Coin,
        // with a plain Transform, fails the first test.
        return g.transform is RectTransform && !IsCanvas(g) && (parent == null || IsCanvas(parent.gameObject));
    }

    private static bool IsCanvas(GameObject g)
    {
        // Only a root object whose name ends in "Canvas" counts as a canvas; nested or differently
        // named canvases don't.
        return g.transform.parent == null && g.name.EndsWith("Canvas");
    }
}
