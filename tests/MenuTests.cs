/*
 * Checks the menus outside the field. These are the save slots written to persistentDataPath and
 * read back by a second Game, and pause with its options and tutorial pages. They also include the
 * credits after the outro, the shellmanac's troop, shellwalker and fact pages, and the material
 * copy kept by the cut-out mask. Menu actions are sent as click commands naming an object and a
 * method, followed by ticks so the UI updates before it is read.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SaveSlotsShowLoadAndDelete()
    {
        var game = new Game();
        game.Run("tick", "click mainCenter ChangeMenu slotSelect", "tick");
        Assert.Equal("Empty", game.Text("saveSlotLevel1"));

        // An empty slot starts a new game in it and opens the main menu.
        game.Run("click 1 LoadSave", "tick");
        Assert.Equal("mainMenu", game.values.state);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "savefile.welnolio1")));

        game.values.stage = 2;
        // SaveData takes the slot as a char, and the slot screen then shows the saved stage 2 as
        // the second number.
        game.values.SaveData('1');
        game.Run("click mainCenter ChangeMenu slotSelect", "tick");
        Assert.Equal("1 - 2", game.Text("saveSlotLevel1"));
        Assert.Equal("Empty", game.Text("saveSlotLevel2"));

        // A saved slot loads back in a new session.
        var next = new Game(Application.persistentDataPath);
        next.LoadSlot();
        Assert.Equal(2, next.values.stage);
        Assert.Equal(new[] { "rooster" }, next.values.unlockedTroops);

        // The lineup is not saved: another slot starts with an empty one.
        next.values.AddToSelection("rooster");
        next.Run("click mainCenter ChangeMenu slotSelect", "tick", "click 2 LoadSave");
        // Loading slot 2 clears the rooster added in memory, as the lineup comes from no file.
        Assert.All(next.values.selection, Assert.Null);

        next.Run("click mainCenter ChangeMenu slotSelect", "tick", "click 1 DeleteSave");
        Assert.Equal("Empty", next.Text("saveSlotLevel1"));
        next.Run("click mainCenter ChangeMenu title", "tick", "click mainCenter ChangeMenu slotSelect", "tick");
        // Going to the title and back re-reads the slots, so the label shows the file itself is
        // gone.
        Assert.Equal("Empty", next.Text("saveSlotLevel1"));
    }

    [Fact]
    public void PauseInAMenuGoesBackToTheTitle()
    {
        var game = new Game();
        game.LoadSlot();
        game.Run("press Pause", "tick");
        Assert.Equal("title", game.values.state);
        Assert.True(game.Shown("titleScreen"));
        Assert.False(game.Shown("mainMenu"));
    }

    [Fact]
    public void PauseResumeAndOptions()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.Run("press Pause", "tick");
        Assert.True(game.values.paused);
        Assert.True(game.Shown("pauseMenu"));
        int thirst = game.values.coopThirst;
        game.Run("tick 200");
        // While paused, 200 ticks leave coopThirst unchanged; after unpausing, the same wait
        // lowers it.
        Assert.Equal(thirst, game.values.coopThirst);

        // Options from the pause menu: the sliders reach the sounds, the toggle the lights.
        game.Run("click UI setPauseMenuMenu options", "tick", "click volumeSlider SetValueWithoutNotify 0.5",
            "click bgmSlider SetValueWithoutNotify 0.4", "click shadowsToggle SetIsOnWithoutNotify false", "tick");
        Sound[] sounds = game.values.soundManager.sounds;
        // Effect sounds take the volume slider directly: 0.5 gives the wings sound 0.5.
        Assert.Equal(0.5f, System.Array.Find(sounds, s => s.name == "wings").source.volume, 3);
        // Music plays at half its volume, and a fifth of that while the game is paused.
        Assert.Equal(0.04f, System.Array.Find(sounds, s => s.name == "intro").source.volume, 3);
        Assert.Equal(LightShadows.None, Game.Find("fieldLight").GetComponent<Light>().shadows);

        // The tutorial's pages from the pause menu; paging past the last returns to the menu.
        game.Run("click UI setPauseMenuMenu tutorial", "tick");
        Assert.True(game.Shown("tutorialMenu"));
        // Moving 5 pages on from the first steps past the last, which closes the tutorial and
        // returns to game state.
        game.Run("click tutorialMenu changeeTutorialPage 5", "tick");
        Assert.False(game.Shown("tutorialMenu"));
        Assert.Equal("game", game.values.state);

        game.Run("press Pause", "tick 200");
        Assert.False(game.values.paused);
        Assert.True(game.values.coopThirst < thirst);
    }

    [Fact]
    public void CreditsRollAfterTheOutroAndReturnToTheMainMenu()
    {
        var game = new Game();
        game.PlayFirstStage();
        // The last level's last stage leads to the outro, even on a save that has seen it.
        game.values.cutsceneValue = 2;
        (game.values.level, game.values.stage, game.values.quota) = (5, 3, 0);
        game.values.Win();
        game.Run("tick", "click UI endButton");
        Assert.Equal("dialogue", game.values.state);
        game.Run("tick 20");
        // 20 ticks type the outro's opening words into the dialogue text.
        Assert.StartsWith("As they", game.Text("dialogueText"));

        game.Run("click Dialogue SkipDialogue", "tick");
        Assert.Equal("credits", game.values.state);
        // Skipping the outro counts a playthrough and sets the level back to 1.
        Assert.Equal(1, game.values.playThroughs);
        Assert.Equal(1, game.values.level);
        game.Run("tick 100");
        Assert.True(game.Shown("credits"));

        // Jump runs them eleven times as fast: 30 seconds in under 3.
        game.Run("hold Jump 1", "tick 140");
        Assert.Equal("mainMenu", game.values.state);
        Assert.False(game.Shown("creditsMenu"));
    }

    [Fact]
    public void ShellmanacTroopPageAndUpgrade()
    {
        var game = new Game();
        game.LoadSlot();
        game.Run("click mainCenter ChangeMenu shellmanac", "tick 2");
        string page = game.Text("shellmanacText");
        Assert.Contains("ROOSTER", page);
        Assert.Contains("Type: broiler", page);
        Assert.Contains("Cost: 4", page);
        // The rooster's page shows its placing cost of 4 and a first upgrade at 25.
        Assert.Contains("Upgrade Cost: 25", page);

        // Locked troops can't be picked; without chickoins nothing is bought.
        game.Run("click shellmanacTroop2 SlotPressed", "click mainCenter buyUpgrade", "tick");
        // Shellmanac slot 2 holds a locked troop, so the rooster stays selected, and with no
        // chickoins the upgrade is refused.
        Assert.Equal("rooster", game.values.selectedTroop);
        Assert.Equal(0, game.values.returnTroopUpgrade("rooster"));

        game.values.chickoins = 30;
        game.Run("click mainCenter buyUpgrade", "tick");
        Assert.Equal(1, game.values.returnTroopUpgrade("rooster"));
        // 30 chickoins less the 25 upgrade leave 5, and the next upgrade doubles to 50.
        Assert.Equal(5, game.values.chickoins);
        Assert.Equal("Lvl. 1", game.Text("shellmanacSelectedTroopLabel"));
        Assert.Contains("Upgrade Cost: 50", game.Text("shellmanacText"));
        // The upgrade is written to save slot 1 at once, in troopUpgrade index 0 for the rooster.
        Assert.Equal(1, SAVING.loadData('1').troopUpgrade[0]);
    }

    [Fact]
    public void ShellmanacShellwalkersAndFacts()
    {
        var game = new Game();
        game.LoadSlot();
        game.Run("click mainCenter ChangeMenu shellmanac", "click UI ChangeShellmanacPage 2", "tick 2",
            "click shellmanacWalker3 SlotPressed", "tick");
        Assert.StartsWith("HARDWALKER", game.Text("shellmanacText"));
        Assert.Contains("slow but becomes fast", game.Text("shellmanacText"));

        game.Run("click UI ChangeShellmanacPage 3", "tick");
        trivaiFunFacts facts = game.values.trivaiFunFacts;
        // The fact page opens on fact 0, and changeFactIndex 1 moves to the second, labelled
        // Number: 2.
        Assert.Equal(facts.triviaFacts[0].fact, game.Text("shellTrivia"));
        game.Run("click UI changeFactIndex 1", "tick");
        Assert.Contains("Number: 2", game.Text("shellmanacText"));
        Assert.Equal(facts.triviaFacts[1].fact, game.Text("shellTrivia"));
        // Stepping back from the first fact wraps to the last one loaded.
        game.Run("click UI changeFactIndex -1", "click UI changeFactIndex -1", "tick");
        // From fact 1, one step back reaches fact 0 and the next wraps to triviaIndex - 1, so
        // triviaIndex counts the facts loaded.
        Assert.Equal(facts.triviaFacts[facts.triviaIndex - 1].fact, game.Text("shellTrivia"));
    }

    [Fact]
    public void MaskedImageCutsItsHoleThroughOneKeptCopy()
    {
        new Game();
        CutOutMaskUI mask = Game.Find("spotLight").GetComponent<CutOutMaskUI>();
        Material rendered = mask.materialForRendering;
        // The rendered copy compares the stencil with NotEqual while the mask's own material keeps
        // 0, so the hole is cut without touching the source material.
        Assert.NotSame(mask.material, rendered);
        Assert.Same(rendered, mask.materialForRendering);
        Assert.Equal((int)UnityEngine.Rendering.CompareFunction.NotEqual, rendered.GetInt("_StencilComp"));
        Assert.Equal(0, mask.material.GetInt("_StencilComp"));
    }
}
