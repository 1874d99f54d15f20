// What a player does, one command a line: ticks of the engine loop, input actions, UI clicks and
// a look at the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityStub;

public static class Commands
{
    public const string Help = "commands: tick [N] | press ACTION | hold ACTION X [Y] | click OBJECT METHOD [ARG] | type OBJECT TEXT | show";

    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try { Run(words, output); }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidCastException || e is OverflowException)
        {
            output.WriteLine(Help);
        }
    }

    static void Run(string[] words, TextWriter output)
    {
        switch (words[0])
        {
            case "tick":
                int steps = words.Length > 1 ? int.Parse(words[1]) : 1;
                for (int i = 0; i < steps; i++) Engine.Step();
                break;
            case "press":
                InputSystem.actions.FindAction(words[1]).Perform();
                break;
            case "hold":
                InputSystem.actions.FindAction(words[1]).SetValue(new Vector2(Number(words[2]), words.Length > 3 ? Number(words[3]) : 0));
                break;
            case "click":
                output.WriteLine(Click(words[1], words[2], words.Length > 3 ? words[3] : null));
                break;
            case "type":
                output.WriteLine(Type(words[1], string.Join(" ", words.Skip(2))));
                break;
            case "show":
                Show(output);
                break;
            default:
                output.WriteLine(Help);
                break;
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>What a UI button does: calls the method on the named active object's component that has it.</summary>
    static string Click(string objectName, string method, string arg)
    {
        GameObject target = Active(objectName);
        if (target == null) return "no active object " + objectName;
        foreach (Component c in target.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1))
                ?? c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1 && x.GetParameters()[0].IsOptional);
            if (m == null) continue;
            object[] args = m.GetParameters().Select(p => arg == null ? p.DefaultValue : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            // What was just shown has started before a player can click it.
            Engine.RunStarts();
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e)
            {
                // As a button's listener in Unity: the exception is logged and the game goes on.
                Engine.Errors.Add(e.InnerException);
                Debug.LogError(e.InnerException);
                return objectName + " " + method + " failed: " + e.InnerException.Message;
            }
            return "clicked " + objectName + " " + method;
        }
        return objectName + " has no " + method;
    }

    static GameObject Active(string objectName) => Engine.Live().FirstOrDefault(g => g.name == objectName && g.activeInHierarchy);

    /// <summary>What a player types into a field: the named active object's text.</summary>
    static string Type(string objectName, string line)
    {
        TextMeshProUGUI text = Active(objectName)?.GetComponent<TextMeshProUGUI>();
        if (text == null) return "no active object " + objectName + " with a text";
        text.text = line;
        return "typed into " + objectName;
    }

    static void Show(TextWriter output)
    {
        gameVALUES game = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        output.WriteLine($"mode: {game.mode} | state: {game.state} | area: {game.area} | level {game.level} - {game.stage}" +
            (game.paused ? " | paused" : ""));
        foreach (GameObject g in Engine.Live().Where(g => g.activeInHierarchy))
            foreach (TextMeshProUGUI text in g.GetComponents<TextMeshProUGUI>().Where(t => t.text != ""))
                output.WriteLine($"  {g.name}: {text.text.Replace("\n", " / ")}");
        // What the camera would show, in place of rendering: the player, a troop by its name, an
        // egg by its type, shellwalkers and poop, and the tiles that are not normal.
        foreach (string tag in new[] { "Player", "troop", "enemy", "egg", "poop" })
            foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag))
            {
                string name = g.GetComponent<troopBehavior>()?.troopName ?? g.GetComponent<eggBehavior>()?.type;
                output.WriteLine($"  {tag.ToLower()}{(name == null ? "" : " " + name)} at {g.transform.position}");
            }
        foreach (gridScript tile in game.fieldTiles().Where(t => t.gridState != "normal"))
            output.WriteLine($"  tile {tile.gridID} {tile.gridState} at {tile.transform.position}");
    }
}
