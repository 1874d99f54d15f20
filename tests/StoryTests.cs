/*
 * Follows the story flow. Dialogue is typed a letter at a time and paged with Attack, and it can
 * be paused. It then leads to the first stage's tutorial pages and the troop selection with its
 * lineup slots. The game is won at the exit once the quota is sold, a level's last stage unlocks
 * the next troop, and a loss replays the stage. game.values.state names the current phase, and the
 * tests check it moving from dialogue through tutorial and selection to game and end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests
{
    [Fact]
    public void DialogueTypesOutAndAttackCompletesThenAdvances()
    {
        var game = new Game();
        game.LoadSlot();
        game.Run("click mainCenter playMainGame normal", "tick 6");
        Assert.Equal("dialogue", game.values.state);
        Assert.True(game.Shown("dialogueSkipButton"));
        // The intro's first line is a cutscene; a letter comes every other step.
        Assert.Equal("Shel", game.Text("dialogueText"));
        Assert.True(game.Shown("cutScene"));

        // Paused, the line stops typing and Attack does nothing.
        game.Run("press Pause", "tick 10", "press Attack");
        Assert.Equal("Shel", game.Text("dialogueText"));
        Assert.True(game.Shown("pauseMenu"));
        game.Run("press Pause", "tick 2");
        // Unpaused, two ticks add one letter, turning "Shel" into "Sheld".
        Assert.Equal("Sheld", game.Text("dialogueText"));

        game.Run("press Attack");
        // Attack on a line still typing completes it, and the next Attack starts the following
        // line after the speaker's bold name.
        Assert.Equal("Sheldon yawns and stretches his arms.", game.Text("dialogueText"));
        game.Run("press Attack");
        Assert.Equal("<b>SHELDON</b>\nW", game.Text("dialogueText"));
        Assert.True(game.Shown("portrait"));

        // Paged to its end, the intro gives way to the stage's own lines; skipping those, the
        // first stage goes on to its tutorial.
        PageTo(game, "<b>EGGSY</b>\nHide in here, we should be safe here!");
        Assert.Equal("dialogue", game.values.state);
        game.Run("click Dialogue SkipDialogue", "tick 2");
        // Skipping the first stage's lines opens its tutorial at page 1 of 5.
        Assert.Equal("tutorial", game.values.state);
        Assert.False(game.Shown("dialogueMenu"));
        Assert.Equal("1/5", game.Text("tutorialPage"));
    }

    [Fact]
    public void TutorialPagesLeadToSelection()
    {
        var game = new Game();
        game.LoadSlot();
        // The first skip ends only the intro, and the second tick shows the stage's own lines
        // starting to type.
        game.Run("click mainCenter playMainGame normal", "tick", "click Dialogue SkipDialogue", "tick 2");
        // The skip ends the intro and the stage's own lines follow; paged to their end, the tutorial.
        Assert.StartsWith("<b>EGGSY</b>\nH", game.Text("dialogueText"));
        PageTo(game, null);
        Assert.Equal("tutorial", game.values.state);
        // Going back on the first page does nothing, so the step forward shows 2/5.
        game.Run("tick 2", "click tutorialMenu changeeTutorialPage -1", "click tutorialMenu changeeTutorialPage 1", "tick");
        Assert.Equal("2/5", game.Text("tutorialPage"));
        // Three pages on from 2/5 land on 5/5 while still in the tutorial; one more ends it and
        // moves to selection.
        game.Run("click tutorialMenu changeeTutorialPage 3", "tick");
        Assert.Equal("tutorial", game.values.state);
        Assert.Equal("5/5", game.Text("tutorialPage"));
        game.Run("click tutorialMenu changeeTutorialPage 1", "tick");
        Assert.Equal("selection", game.values.state);
    }

    [Fact]
    public void SkipTutorialGoesToSelection()
    {
        var game = new Game();
        game.LoadSlot();
        game.Run("click mainCenter playMainGame normal", "tick", "click Dialogue SkipDialogue", "tick", "click Dialogue SkipDialogue", "tick 2",
            "click tutorialMenu changeeTutorialPage 2", "click tutorialMenu SkipTutorial", "tick");
        Assert.Equal("selection", game.values.state);
        // Skipping resets tutorialPage to 0 even after it had been moved on to the third page.
        Assert.Equal(0, Game.Find("tutorialMenu").GetComponent<tutorialScript>().tutorialPage);
    }

    [Fact]
    public void SelectionAddsAndRemovesWithinTheSlots()
    {
        var game = new Game();
        game.LoadSlot();
        game.Run("click mainCenter playMainGame endless", "tick");
        Assert.Equal("selection", game.values.state);
        // The selection slot's label shows the rooster's cost of 4.
        Assert.Equal("4", game.Text("selectionSlot1Label"));

        // A locked troop can't be added, nor one already in the lineup.
        game.Run("click selectionSlot2 SlotPressed", "click selectionSlot1 SlotPressed", "click selectionSlot1 SlotPressed", "tick");
        // Selection slot 2 is locked, and clicking slot 1 twice adds the rooster only once.
        Assert.Equal(new[] { "rooster", null, null }, game.values.selection.Take(3));
        Assert.Equal("4", game.Text("troopSlot1Label"));
        // A troop in the lineup leaves the selection's own slot empty.
        Assert.Equal("", game.Text("selectionSlot1Label"));

        game.values.unlockedTroops = game.values.troopList;
        game.Run("tick");
        foreach (int slot in new[] { 2, 3, 4, 5 }) game.Run("click selectionSlot" + slot + " SlotPressed");
        // Selection slots 2 and 3 add the hen and the chick in order, while the clicks on 4 and 5
        // leave the fourth place empty.
        Assert.Equal(new[] { "rooster", "hen", "chick", null }, game.values.selection.Take(4));

        game.Run("tick", "click troopSlot2 SlotPressed", "tick");
        // Removing the hen from troopSlot2 leaves a gap and the chick stays third, its label
        // showing its cost of 3.
        Assert.Equal(new[] { "rooster", null, "chick" }, game.values.selection.Take(3));
        Assert.Equal("3", game.Text("troopSlot3Label"));
        Assert.Equal("", game.Text("troopSlot2Label"));
    }

    [Fact]
    public void WinAtTheExitOnceTheQuotaIsMet()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.Walk("0 -1", 6);
        game.Run("press Interact", "tick");
        // Six steps down is the exit, and with the quota unmet Interact there leaves the game
        // running.
        Assert.Equal("game", game.values.state);

        game.values.eggs = 40;
        game.Walk("0 1", 2);
        game.Run("press Interact", "tick");
        // Two steps up is the deposit: the 40 eggs sell for 40 chickoins, more than the 15 asked,
        // and the quota falls to 0.
        Assert.Equal(0, game.values.quota);
        Assert.Equal(40, game.values.chickoins);
        Assert.Equal("greed", game.values.currentStateOfPlay);
        Assert.Equal("15 / 15", game.Text("quota"));

        game.Walk("0 -1", 2);
        game.Run("press Interact", "tick 2");
        Assert.Equal("end", game.values.state);
        Assert.Equal("win", game.values.endType);
        Assert.True(game.Shown("endScreen"));
        trivaiFunFacts facts = game.values.trivaiFunFacts;
        // The end screen's trivia is one of the loaded facts under the bold heading.
        Assert.Contains(game.Text("trivia"), facts.triviaFacts.Take(facts.triviaIndex).Select(f => "<b>Did you know?</b>\n" + f.fact));
        // The win saves stage 2 to slot 1 straight away.
        Assert.Equal(2, SAVING.loadData('1').stage);

        // The end screen plays on with the next stage, which has no dialogue of its own.
        game.Run("click UI endButton", "tick");
        Assert.Equal("selection", game.values.state);
        Assert.Equal(2, game.values.stage);
        // Stage 2 asks for a quota of 20.
        Assert.Equal(20, game.values.quota);
    }

    [Fact]
    public void ALevelsLastStageUnlocksTheNextTroop()
    {
        var game = new Game();
        game.PlayFirstStage();
        // Each pass zeroes the quota and calls Win directly before starting the next stage, and
        // only the third win shows the unlock menu.
        for (int stage = 1; stage <= 3; stage++)
        {
            game.values.quota = 0;
            game.values.Win();
            game.Run("tick 2");
            Assert.Equal("win", game.values.endType);
            Assert.Equal(stage == 3, game.Shown("unlockMenu"));
            if (stage < 3) game.Run("click UI endButton", "tick", "click mainCenter setState game", "tick");
        }
        Assert.Equal("Hen !", game.Text("unlockTitle"));
        Assert.Equal("2", game.Text("unlockSlotLabel"));
        Assert.Equal((2, 1), (game.values.level, game.values.stage));
        // The hen is unlocked both in memory and in save slot 1, and play moves on to level 2,
        // stage 1.
        Assert.Equal(new[] { "rooster", "hen" }, game.values.unlockedTroops);
        Assert.Equal(new[] { "rooster", "hen" }, SAVING.loadData('1').unlockedTroops);

        game.Run("click UI endButton", "tick");
        Assert.False(game.Shown("unlockMenu"));
        Assert.Equal("dialogue", game.values.state);
        // A stage without a cutscene goes from its dialogue to the selection.
        game.Run("click Dialogue SkipDialogue", "tick");
        Assert.Equal("selection", game.values.state);
    }

    [Fact]
    public void AnEnemyThroughTheGridLosesAndTheStagePlaysAgain()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.OpenConsole();
        game.Console("spawn superTest");
        // The superTest enemy crosses the grid within 300 ticks, six seconds, ending in a loss.
        game.Run("tick 300");
        Assert.Equal("end", game.values.state);
        Assert.Equal("lose", game.values.endType);
        Assert.True(game.Shown("endScreen"));
        Assert.False(game.Shown("triviaMenu"));
        Assert.Equal("lose", game.values.cameraLightsScript.actingCamera);
        game.Run("tick 100");
        // The lose camera plays and is back to none 100 ticks, two seconds, later.
        Assert.Equal("none", game.values.cameraLightsScript.actingCamera);

        game.Run("click UI endButton", "tick 2");
        // Replaying after a loss keeps stage 1, returns to dialogue and clears the enemies.
        Assert.Equal(1, game.values.stage);
        Assert.Equal("dialogue", game.values.state);
        Assert.Empty(game.Tagged("enemy"));

        // A loss between steps waits for the animator to enter the lose state on its update.
        game.values.endType = "lose";
        game.Run("click mainCenter setState end", "tick");
        Assert.Equal("lose", game.values.cameraLightsScript.actingCamera);
    }

    /// <summary>Pages with Attack, a press completing or advancing a line, until the line shows in full or the dialogue ends.</summary>
    static void PageTo(Game game, string line)
    {
        // The 200-press cap ends the loop if the line never shows.
        for (int i = 0; i < 200 && game.values.state == "dialogue" && game.Text("dialogueText") != line; i++) game.Run("press Attack");
    }
}
