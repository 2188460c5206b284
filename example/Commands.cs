// The example host's commands: frames of game time and a user's input (see README.md).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// After loading, Host.Step is called once, as each input command below also does after acting.
    /// </summary>
    public static void Load(string scene)
    {
        Host.LoadScene(scene);
        Host.Step();
    }

    public static void Run(string line)
    {
        // Runs of spaces are dropped, so "  wait   2 " gives two words, and a blank line does
        // nothing.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
            return;
        // Each command must match both its name and its exact word count; any other line falls
        // through to "Unknown command".
        if (a[0] == "wait" && a.Length == 2)
            Host.Run(F(a[1]));
        else if (a[0] == "click" && a.Length == 2)
        {
            // GameObject.Find sees only active objects. If no object has this name, the first
            // button with a child Text reading exactly this word is used.
            GameObject go = GameObject.Find(a[1]);
            // A tile with no name of its own is found by its label, as a user reads it.
            Button button = go ? go.GetComponent<Button>() : Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(),
                b => Array.Exists(b.GetComponentsInChildren<Text>(), t => t.text == a[1]));
            // A named object that has no Button gets "No button on" and is not clicked.
            if (!go && !button)
                Console.WriteLine("No active object named " + a[1]);
            if (button)
                Host.Try(button.onClick.Invoke);
            else if (go)
                Console.WriteLine("No button on " + a[1]);
            // Steps once even when nothing was clicked.
            Host.Step();
        }
        else if (a[0] == "tap" && (a.Length == 2 || a.Length == 3))
        {
            // With one word the target is an object's screen point; with two words, the words are
            // x and y in pixels.
            GameObject go = a.Length == 2 ? Find(a[1]) : null;
            if (a.Length == 3)
                Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[1]), F(a[2])), 0);
            else if (go)
                Drag(ScreenPoint(go), ScreenPoint(go), 0);
        }
        else if (a[0] == "drag" && a.Length == 5)
            Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4])), 10);
        else if (a[0] == "show" && a.Length == 1)
        {
            // Only texts that are active and enabled are printed.
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                if (text.isActiveAndEnabled)
                    Console.WriteLine(text.name + ": " + text.text);
            }
        }
        else if (a[0] == "where" && a.Length == 2)
        {
            // Passing true also searches inactive objects; the first one with the name is
            // reported.
            GameObject go = Array.Find(UnityEngine.Object.FindObjectsOfType<GameObject>(true), g => g.name == a[1]);
            if (go)
                Console.WriteLine(a[1] + " at " + go.transform.position + (go.activeInHierarchy ? ", active" : ", inactive"));
            else
                Console.WriteLine("No object named " + a[1]);
        }
        else
            Console.WriteLine("Unknown command: " + line);
    }

    static float F(string s)
    {
        // The invariant culture reads "1.5" the same under any locale. Text that is not a number
        // throws, and Run does not catch it.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (!go)
            Console.WriteLine("No active object named " + name);
        return go;
    }

    /// <summary>
    /// Where an object shows on screen: a UI object's position is in screen pixels.
    /// </summary>
    public static Vector2 ScreenPoint(GameObject go)
    {
        // A UI object's position is taken as screen pixels as it is; any other object goes through
        // the main camera.
        if (go.transform is RectTransform)
            return go.transform.position;
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    /// <summary>
    /// A touch pressed at from, moved over the given frames to to, then lifted (a tap when 0).
    /// </summary>
    public static void Drag(Vector2 from, Vector2 to, int frames)
    {
        Touch(from, TouchPhase.Began);
        // With frames 10, the moves land at fractions 0.1 through 1.0, so the last move is already
        // at "to". That makes 12 steps in all. With 0 the loop is skipped, so there is no division
        // by zero.
        for (int i = 1; i <= frames; i++)
            Touch(Vector3.Lerp(from, to, (float)i / frames), TouchPhase.Moved);
        Touch(to, TouchPhase.Ended);
    }

    static void Touch(Vector2 position, TouchPhase phase)
    {
        // The touch lasts one frame, so each phase is set and then stepped once.
        Input.SetTouch(position, phase);
        Host.Step();
    }
}
