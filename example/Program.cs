/*
 * The start: builds the scene, shows the screen once, then runs typed commands from standard
 * input at 30 frames a second (click PATH, wait SECONDS, show, touch X Y, release, pause, resume, quit).
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Resets the host, sets the optional data path, builds the scene, runs four steps and prints
    /// the screen, then reads one command per line until input ends or a line reads quit, and
    /// finally calls EngineHost.Quit.
    /// </summary>
    public static void Main(string[] p_args)
    {
        EngineHost.Reset();
        // The value after --data becomes the data path; without the flag DataPath is left
        // unchanged.
        int data = Array.IndexOf(p_args, "--data");
        if (data >= 0)
        {
            EngineHost.DataPath = p_args[data + 1];
        }
        Scene.Build();
        EngineHost.Step(4);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Splits at the first space only, so the rest stays one argument: "touch 100 200"
            // gives the argument "100 200".
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "":
                    break;
                case "click":
                    GameObject go = Scene.Find(arg);
                    // Find returns null for missing and for inactive objects, so neither can be
                    // clicked.
                    if (go == null)
                    {
                        Console.WriteLine("no such object");
                        break;
                    }
                    EngineHost.Click(go);
                    EngineHost.Step();
                    break;
                case "wait":
                    // Seconds become steps at 30 per second, rounded: wait 0.5 gives 15 steps,
                    // while wait 0.01 gives 0.3 and so no step.
                    EngineHost.Step((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 30));
                    break;
                case "show":
                    Show();
                    break;
                case "touch":
                    // Takes two numbers in the same screen coordinates that show prints; extra
                    // spaces are dropped and z is 0.
                    float[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    EngineHost.SetFinger(true, new Vector3(xy[0], xy[1], 0));
                    break;
                case "release":
                    // The finger lifts at the current pointer position, so release takes no
                    // coordinates.
                    EngineHost.SetFinger(false, Input.mousePosition);
                    break;
                case "pause":
                case "resume":
                    EngineHost.Pause(words[0] == "pause");
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        EngineHost.Quit();
    }

    // Each active object that shows a text or a sprite or takes clicks, by path, with what it shows.
    public static void Show()
    {
        Console.WriteLine("--- screen");
        // The scene root is not printed: its children start paths at their own names, and other
        // roots start with theirs, the form Scene.Find accepts.
        foreach (GameObject root in EngineHost.Roots)
        {
            if (root == Scene.Root)
            {
                for (int i = 0; i < root.transform.childCount; i++)
                {
                    Show(root.transform.GetChild(i).gameObject, "");
                }
            }
            else
            {
                Show(root, "");
            }
        }
        Console.WriteLine("---");
    }

    private static void Show(GameObject p_go, string p_parent)
    {
        // Returning here also skips the child loop, so an inactive object hides its whole subtree.
        if (!p_go.activeInHierarchy)
        {
            return;
        }
        string path = p_parent + p_go.name;
        Text text = p_go.GetComponent<Text>();
        TextMeshPro tmp = p_go.GetComponent<TextMeshPro>();
        Image image = p_go.GetComponent<Image>();
        Toggle toggle = p_go.GetComponent<Toggle>();
        // Text wins over TextMeshPro, which wins over an Image's sprite; an Image with no sprite
        // shows nothing.
        string what = text != null ? "\"" + text.text + "\""
            : tmp != null ? "\"" + tmp.text + "\""
            : image != null && image.sprite != null ? "sprite " + image.sprite.name
            : "";
        // A Toggle reports on or off instead of click, though toggles handle clicks too.
        string state = toggle != null ? (toggle.isOn ? "on" : "off") : p_go.GetComponent<IPointerClickHandler>() != null ? "click" : "";
        if (p_go.GetComponent<Player>() != null)
        {
            what = "plane";
        }
        Prop prop = p_go.GetComponent<Prop>();
        if (prop != null)
        {
            what = "prop " + prop.type;
        }
        // Objects in the world (planes, props, enemies, floating scores) also tell where they are on the screen.
        if ((what != "" || state != "") && !(p_go.transform is RectTransform))
        {
            Vector3 at = Camera.main.WorldToScreenPoint(p_go.transform.position);
            // Math.Round rounds halves to even, so 12.5 prints as 12; objects with a RectTransform
            // get no position.
            state = (state + " at " + Math.Round(at.x) + " " + Math.Round(at.y)).Trim();
        }
        if (what != "" || state != "")
        {
            // An object with text "Go" and a click handler prints as path: "Go" click.
            Console.WriteLine(path + ": " + (what + " " + state).Trim());
        }
        for (int i = 0; i < p_go.transform.childCount; i++)
        {
            // The slash gives the nested form that Transform.Find resolves.
            Show(p_go.transform.GetChild(i).gameObject, path + "/");
        }
    }
}
