/*
 * The start: registers the Menu and Game scenes (Scenes.cs), loads the menu and plays it from commands
 * read on standard input, one a line (see README.md).
 */
using System;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    // The length of a frame in real seconds.
    public const float Step = 0.02f;

    /// <summary>
    /// Sets up the scenes once, then passes each line of standard input to Run until ReadLine
    /// returns null at the end of the stream.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line, Console.Out);
        }
    }

    /// <summary>
    /// Both scenes are registered before LoadScene so "Menu" has a builder. One frame of Step
    /// seconds is then played before any command is read.
    /// </summary>
    public static void Start()
    {
        SceneManager.Register("Menu", Scenes.BuildMenu);
        SceneManager.Register("Game", Scenes.BuildGame);
        SceneManager.LoadScene("Menu");
        Engine.PlayFrame(Step);
    }

    public static void Run(string line, TextWriter output)
    {
        // Empty entries are dropped, so doubled spaces still parse. next indexes the first word
        // after the command, and Point moves it past each point it reads.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int next = 1;
        Vector3 from, to;
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            // If Point fails, it has already written the reason, and matching goes on to the
            // unguarded case lower down.
            case "click" when Point(words, ref next, output, out from):
                Frame(from, true);
                Frame(from, false);
                break;
            case "hover" when Point(words, ref next, output, out from):
                Frame(from, false);
                break;
            // Trace for "drag 100 100 600 100": held frames at (100,100) and (103,103), then at
            // (200,100), (300,100), (400,100), (500,100) and (600,100), and a released frame at
            // (600,100).
            case "drag" when Point(words, ref next, output, out from) && Point(words, ref next, output, out to):
                Frame(from, true);
                Frame(from + new Vector3(3, 3, 0), true);
                for (int i = 1; i <= 5; i++)
                {
                    Frame(from + (to - from) * (i / 5f), true);
                }
                Frame(to, false);
                break;
            // The number of frames is seconds divided by Step, rounded; "wait 1" plays 50 frames
            // with the mouse left where it was and the button up.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                for (int i = 0; i < Math.Round(seconds / Step); i++)
                {
                    Frame(Input.mousePosition, false);
                }
                break;
            case "show":
                Show(output);
                break;
            // Reached only when the guarded case above failed. Point has already reported the
            // error, so these are not also called unknown.
            case "click":
            case "hover":
            case "drag":
                break;
            default:
                output.WriteLine("Unknown command: " + line);
                break;
        }
    }

    // Reads "X Y" or an object's name into a screen point.
    static bool Point(string[] words, ref int next, TextWriter output, out Vector3 point)
    {
        point = Vector3.zero;
        // Two numbers are tried first, so a numeric pair always wins over an object name; this
        // needs two words still left.
        if (next + 1 < words.Length && float.TryParse(words[next], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(words[next + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            point = new Vector3(x, y, 0);
            next += 2;
            return true;
        }
        // Otherwise one word is looked up as a GameObject name, and the object's position is used
        // as the point.
        GameObject target = next < words.Length ? GameObject.Find(words[next]) : null;
        if (target == null)
        {
            output.WriteLine(next < words.Length ? "No object named " + words[next] : "Missing point after " + words[0]);
            return false;
        }
        point = target.transform.position;
        next++;
        return true;
    }

    static void Frame(Vector3 mouse, bool held)
    {
        // The mouse is set before the frame plays, so Input reads during that frame see the new
        // position and button state.
        Input.SetMouse(mouse, held);
        Engine.PlayFrame(Step);
    }

    /// <summary>
    /// Only text and image graphics whose position lies in 0..1920 by 0..1080 are printed. This
    /// skips pop-ups parked at 5000,5000 and the drag icon at x -2045. Customers are listed
    /// wherever they are.
    /// </summary>
    static void Show(TextWriter output)
    {
        foreach (Graphic graphic in UnityEngine.Object.FindObjectsOfType<Graphic>())
        {
            Vector3 at = graphic.transform.position;
            if (at.x < 0 || at.x > 1920 || at.y < 0 || at.y > 1080)
            {
                continue;
            }
            if (graphic is TextMeshProUGUI text)
            {
                output.WriteLine(graphic.gameObject.name + ": " + text.text);
            }
            else if (graphic is Image image)
            {
                // A sprite counts as false when absent, so an image with no sprite prints as "[]".
                output.WriteLine(graphic.gameObject.name + ": [" + (image.sprite ? image.sprite.name : "") + "]");
            }
        }
        foreach (Customer customer in UnityEngine.Object.FindObjectsOfType<Customer>())
        {
            output.WriteLine("Customer " + customer.charName + " at " + customer.transform.position);
        }
    }
}
