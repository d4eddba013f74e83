// The start: loads the main menu and plays the engine's part, one command a line from standard
// input: wait SECONDS, press KEY, send OBJECT METHOD [ARG], move OBJECT X Y Z, show OBJECT, quit.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Scenes must be registered before a scene can be loaded by name.
        Scenes.Register();
        EngineLoop.LoadScene("MainMenu");
        EngineLoop.Frame(0.1f);
        string line;
        // Reading stops at end of input, or once EngineLoop.quit is set, which the
        // Application.Quit stub does.
        while (!EngineLoop.quit && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries treats runs of spaces as one separator, so a blank line gives no
            // words and is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line);
            if (words[0] == "quit") return;
            if (words[0] == "wait") EngineLoop.Run(Number(words[1]));
            else if (words[0] == "press")
            {
                // Key names parse case-insensitively, so "press escape" gives KeyCode.Escape.
                EngineLoop.Press(Enum.Parse<KeyCode>(words[1], true));
                EngineLoop.Frame(0.1f);
            }
            else if (EngineLoop.Find(words[1]) is GameObject target)
            {
                // The argument is null when absent, an int when it parses ("send Door Open 3"
                // passes 3), and otherwise the word itself.
                if (words[0] == "send") target.SendMessage(words[2], words.Length < 4 ? null : int.TryParse(words[3], out int n) ? n : words[3]);
                if (words[0] == "move") target.transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                if (words[0] == "show") Show(target);
            }
            else Console.WriteLine("No object named " + words[1]);
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same way on every locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static string Texts(GameObject go) => go.GetComponent<Text>() is Text text ? " \"" + text.text + "\"" : "";

    /// <summary>
    /// Only direct children that are themselves active are listed, one level deep.
    /// </summary>
    static void Show(GameObject go)
    {
        Console.WriteLine(go.name + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position + Texts(go));
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            if (child.activeSelf) Console.WriteLine("  " + child.name + Texts(child));
        }
    }
}
