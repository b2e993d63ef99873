// The start: loads a scene and runs it at 60 frames a second of game time, reading commands from standard input
// (hold S, wait S, click NAME [N], key K, show NAME) and printing the screen's texts after each one.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Prefs are read from this file in the working directory at start and written back when input
    /// ends or the game quits.
    /// </summary>
    const string PrefsFile = "PlayerPrefs.txt";
    /// <summary>
    /// One step of game time; every run advances in whole steps of this size, whatever the wall
    /// clock does.
    /// </summary>
    const float Frame = 1f / 60;

    public static int Main(string[] args)
    {
        Scenes.Register();
        // Loaded before the scene is built, so scripts see saved values in their Awake and Start.
        PlayerPrefs.Load(PrefsFile);
        string scene = args.Length > 0 ? args[0] : "Menu";
        if (!Scenes.Names.Contains(scene))
        {
            Console.WriteLine("Unknown scene " + scene + "; the scenes are " + string.Join(", ", Scenes.Names));
            return 2;
        }
        Host.LoadScene(scene);
        // One frame before the first print runs every Start, so the screen shows what the scripts
        // set up.
        Run(Frame);
        Print();
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            try { Execute(words); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { Console.WriteLine("? " + e.Message); }
            Print();
        }
        PlayerPrefs.Save(PrefsFile);
        return 0;
    }

    static void Execute(string[] words)
    {
        switch (words[0])
        {
            case "hold":
                Host.Press();
                Run(Seconds(words));
                // The release gets a frame of its own, so scripts see the mouse-up once before it
                // is cleared.
                Host.Release();
                Run(Frame);
                break;
            case "wait":
                Run(Seconds(words));
                break;
            case "click":
                // N picks among the matching scripts in the order FindObjectsOfType returns them,
                // with 0 being the first.
                int n = words.Length > 2 ? int.Parse(words[2]) : 0;
                // A script matches when its type has a public parameterless method of that name,
                // whether declared there or inherited.
                var scripts = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(m => m.GetType().GetMethod(words[1], Type.EmptyTypes) != null).ToList();
                if (n >= scripts.Count) throw new ArgumentException("no active script has " + words[1] + (n > 0 ? " #" + n : ""));
                scripts[n].GetType().GetMethod(words[1], Type.EmptyTypes).Invoke(scripts[n], null);
                // A second frame lets a scene that the press loads run its Start.
                Run(2 * Frame);
                break;
            case "key":
                // Key names are matched without regard to case, so "key escape" works.
                Host.Key(Enum.Parse<KeyCode>(words[1], true));
                Run(Frame);
                break;
            case "show":
                var name = string.Join(" ", words.Skip(1));
                var target = Host.Objects.FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object named " + name);
                target.SetActive(true);
                Run(Frame);
                break;
            default:
                throw new ArgumentException("commands: hold S, wait S, click NAME [N], key K, show NAME");
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" reads the same under any locale.
    /// </summary>
    static float Seconds(string[] words) => float.Parse(words[1], CultureInfo.InvariantCulture);

    static void Run(float seconds)
    {
        // Seconds round to whole frames, never fewer than one: 0.5 s is 30 frames, and 0.001 s is
        // still one. A quit stops the run early.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Frame)) && !Host.Quit; i++) Host.Frame(Frame);
    }

    static void Print()
    {
        Console.WriteLine($"[{Host.Scene} t={Time.time:F2}s]");
        // Only enabled Text and TextMeshPro components on active objects are shown, so labels
        // under hidden panels stay out.
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled && (b is Text || b is TextMeshPro)))
            Console.WriteLine("  " + text.name + ": " + (text is Text t ? t.text : ((TextMeshPro)text).text).Replace("\n", "\\n"));
    }
}
