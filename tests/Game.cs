// Drives the game's own scene through the start's commands, as a player at the console would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game
{
    public readonly gameVALUES values;

    public Game(string saves = null)
    {
        Application.persistentDataPath = saves ?? Path.Combine(Path.GetTempPath(), "fowl-tests", Guid.NewGuid().ToString());
        UnityEngine.Random.InitState(7);
        GameScene.Load();
        values = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
    }

    /// <summary>Runs commands, one a line, and returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (string line in lines) Commands.Run(line, output);
        // Unity would log a script's exception and go on; here it fails the test.
        Assert.Empty(Engine.Errors);
        return output.ToString();
    }

    public string Screen() => Run("show");

    /// <summary>Where the screen shows the things whose line starts with what ("enemy", "egg", "troop rooster").</summary>
    public Vector3[] Seen(string what) => Screen().Split('\n').Where(l => l.StartsWith("  " + what) && l.Contains(" at ("))
        .Select(l => l.Substring(l.IndexOf(" at (") + 5).TrimEnd(')', '\r').Split(", ").Select(float.Parse).ToArray())
        .Select(p => new Vector3(p[0], p[1], p[2])).ToArray();

    public static GameObject Find(string name) => Engine.Live().First(g => g.name == name);

    public string Text(string name) => Find(name).GetComponent<TMPro.TextMeshProUGUI>().text;

    public bool Shown(string name) => Find(name).activeInHierarchy;

    /// <summary>Walks whole tiles: Move (1,0) heads +z, (-1,0) -z, (0,1) -x and (0,-1) +x.</summary>
    public void Walk(string move, int tiles) => Run("hold Move " + move, "tick " + 10 * tiles, "hold Move 0 0", "tick");

    /// <summary>From the spawn through the entrance north of it to the field's arrival point.</summary>
    public void ToField()
    {
        Walk("1 0", 1);
        Run("press Interact", "tick");
    }

    /// <summary>From the field's arrival point to face a grid tile: rows lie along x, columns along z.</summary>
    public void WalkToTile(int gridID)
    {
        int row = gridID / 10, column = gridID % 10;
        if (row != 2) Walk(row > 2 ? "0 -1" : "0 1", Math.Abs(row - 2));
        Walk("1 0", column + 1);
    }

    public gridScript Tile(int gridID) => values.fieldTiles().First(t => t.gridID == gridID);

    /// <summary>From the title into slot 1, on to its stage's dialogue.</summary>
    public void LoadSlot() => Run("tick", "click mainCenter ChangeMenu slotSelect", "tick", "click 1 LoadSave", "tick");

    /// <summary>Through the first stage's dialogue, tutorial and selection into play with the rooster.</summary>
    public void PlayFirstStage()
    {
        LoadSlot();
        Run("click mainCenter playMainGame normal", "tick", "click Dialogue SkipDialogue", "tick", "click Dialogue SkipDialogue", "tick 2",
            "click tutorialMenu SkipTutorial", "tick 2", "click selectionSlot1 SlotPressed", "click mainCenter setState game", "tick");
    }

    /// <summary>Hotkey 1: places the first troop of the lineup on the tile ahead.</summary>
    public void PlaceFirstTroop() => Run("hold SlotChange 1", "tick", "hold SlotChange 0");

    /// <summary>Unlocks every troop and makes these the lineup.</summary>
    public void Lineup(params string[] troops)
    {
        values.unlockedTroops = values.troopList;
        values.selection = new string[values.selection.Length];
        troops.CopyTo(values.selection, 0);
    }

    /// <summary>Types a command into the open console and enters it.</summary>
    public void Console(string command) => Run("type devCommand " + command, "click UI triggerCommandNormal", "tick");

    public void OpenConsole()
    {
        foreach (int slot in new[] { 1, 5, 1, 5, 3 }) Run("click toolSlot" + slot + " SlotPressed");
        // The broom's sweep holds the player still for a quarter second.
        Run("tick 15");
    }

    public GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>Plays on while something cracks every shellwalker that comes.</summary>
    public void Hold(int ticks)
    {
        for (int i = 0; i < ticks; i += 250)
        {
            Run("tick 250");
            foreach (GameObject enemy in Tagged("enemy")) enemy.GetComponent<enemyScript>().Hurt(1000);
        }
    }
}
