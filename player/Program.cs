// The player: does the Unity host's part. It registers the level builders, loads "Init" and runs
// frames from typed input, one step a line, printing the level and what the last frame drew.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.WriteLine(Start(args.Contains("--mouse")));
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Step(line));
    }

    public static string Start(bool mouse)
    {
        Engine.Reset();
        Levels.Register(mouse);
        Application.LoadLevel("Init");
        return Step("2");
    }

    /// <summary>
    /// A step: the keys held, optionally mouse=X,Y and a number of frames (1 if none is given).
    /// </summary>
    public static string Step(string line)
    {
        var keys = new List<string>();
        int frames = 1;
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (word.StartsWith("mouse="))
            {
                float[] xy = word.Substring(6).Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                Input.mousePosition = new Vector3(xy[0], xy[1], 0);
            }
            else if (int.TryParse(word, out int count)) frames = count;
            else keys.Add(word);
        }
        Input.held = new HashSet<string>(keys);
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            Input.down = i == 0 ? Input.held : new HashSet<string>();
            Input.inputString = i == 0 ? string.Concat(keys.Select(Typed)) : "";
            Engine.Frame();
        }
        return Application.loadedLevelName + ": " + string.Join(" | ", GUI.drawn);
    }

    private static string Typed(string key)
    {
        if (key.Length == 1 && char.IsLetter(key[0])) return key;
        return key == "return" ? "\n" : key == "backspace" ? "\b" : "";
    }
}
