using UnityEngine;

/// <summary>
/// The start: loads the main menu, then reads one step a line from standard input,
/// "frames [W] [A] [S] [D] [LeftShift] [mouse x y] [button]", holds that input for its frames, and
/// prints what a player would see.
/// </summary>
static class Program
{
    /// <summary>
    /// Quitting only sets a flag; the loop checks it before each line and each frame, so nothing
    /// runs after a quit, and the last printed state says so.
    /// </summary>
    static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Screen.SetResolution(1280, 720, false);
        Scenes.Load("mainMenu");

        string line;
        while (!quit && (line = System.Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (!Hold(line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries), out int frames))
            {
                System.Console.Error.WriteLine("cannot read: " + line);
                continue;
            }
            for (int i = 0; i < frames && !quit; i++) Scenes.Frame();
            Print(line, quit);
        }
    }

    /// <summary>
    /// The whole line is parsed before Input is touched, so a rejected line changes nothing. An
    /// accepted line replaces the held keys. It releases the button unless the line names it, and
    /// keeps the last pointer unless mouse is given.
    /// </summary>
    static bool Hold(string[] words, out int frames)
    {
        var keys = new System.Collections.Generic.List<KeyCode>();
        bool button = false;
        var pointer = Input.mousePosition;
        if (words.Length == 0 || !int.TryParse(words[0], out frames) || frames < 0)
        {
            frames = 0;
            return false;
        }
        // Enum.TryParse takes any number as a KeyCode of that value, so plain numbers are refused
        // as keys.
        for (int i = 1; i < words.Length; i++)
        {
            if (words[i] == "button") button = true;
            else if (words[i] == "mouse" && i + 2 < words.Length && float.TryParse(words[i + 1], out float x) && float.TryParse(words[i + 2], out float y))
            {
                pointer = new Vector3(x, y, 0);
                i += 2;
            }
            else if (System.Enum.TryParse(words[i], out KeyCode key) && !int.TryParse(words[i], out _)) keys.Add(key);
            else return false;
        }
        Input.heldKeys.Clear();
        Input.heldKeys.UnionWith(keys);
        Input.mouseButton0Held = button;
        Input.mousePosition = pointer;
        return true;
    }

    static void Print(string line, bool quit)
    {
        System.Console.WriteLine($"> {line}");
        System.Console.WriteLine($"level {Application.loadedLevelName}, time scale {Time.timeScale}{(quit ? ", quit" : "")}");
        if (Application.loadedLevelName == "final")
            foreach (var character in Environment.Instance.GetBehaviours<Character>())
                System.Console.WriteLine($"  {character.name} {character.Team} x {character.Position.x:0.0} z {character.Position.y:0.0} health {character.Health:0}");
        foreach (var (kind, rect, text) in GUI.drawn)
            System.Console.WriteLine($"  {kind} {rect} {text?.Replace("\n", " ")}");
    }
}
