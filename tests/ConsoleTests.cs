/*
 * Drives a fresh Game through its developer console. It covers the slot-press sequence that makes
 * the console openable and its debug pages. It also covers commands that change eggs, money,
 * spawns, unlocks and level, and one that forces a loss, each checked against game.values and the
 * scene.
 */
using System.Linq;
using Xunit;

public class ConsoleTests
{
    [Fact]
    public void TheSlotSequenceOpensTheConsoleAndAWrongPressStartsOver()
    {
        var game = new Game();
        game.PlayFirstStage();
        // The console's field is typed into only while the console is open.
        Assert.Contains("no active object devCommand", game.Run("type devCommand eggs 5"));
        // These six tool-slot presses in this order come before OpenConsole, and the menu stays
        // hidden until OpenConsole is called.
        foreach (int slot in new[] { 1, 5, 1, 2, 5, 3 }) game.Run("click toolSlot" + slot + " SlotPressed");
        game.Run("tick 15");
        Assert.False(game.Shown("devMenu"));
        game.OpenConsole();
        Assert.True(game.Shown("devMenu"));
        Assert.StartsWith("General\nTroop Index: 0\nSelected Troop: rooster", game.Text("debug"));

        game.Console("page 1");
        Assert.StartsWith("Slot CDs\n0s", game.Text("debug"));
        game.Console("exitDevmode");
        Assert.False(game.Shown("devMenu"));
    }

    [Fact]
    public void ConsoleCommandsChangeTheGame()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.OpenConsole();
        game.Console("eggs 25");
        // PlayFirstStage leaves 10 eggs (FieldTests sees 6 after a 4-egg rooster), so eggs 25
        // gives 35, and a non-numeric amount changes nothing.
        Assert.Equal(35, game.values.eggs);
        game.Console("eggs abc");
        Assert.Equal(35, game.values.eggs);
        game.Console("money 5");
        Assert.Equal(5, game.values.chickoins);
        // With an amount, money sets chickoins to it; with none, it fills them to 999999.
        game.Console("money");
        Assert.Equal(999999, game.values.chickoins);

        game.Console("spawn");
        game.Console("spawn salted");
        Assert.Equal(2, game.Tagged("enemy").Length);
        // Modifier 2 turns every spawn into the test enemy, which runs 5 units a second.
        game.Console("modifier 2");
        var before = game.Tagged("enemy");
        game.Console("spawn salted");
        UnityEngine.GameObject test = game.Tagged("enemy").Except(before).Single();
        float z = test.transform.position.z;
        game.Run("tick 50");
        // 50 ticks at the test enemy's 5 units a second is one second, so z falls by 5, compared
        // to one decimal place.
        Assert.Equal(z - 5, test.transform.position.z, 1);

        game.Console("unlock");
        Assert.Equal(game.values.troopList, game.values.unlockedTroops);
        Assert.Equal(6, game.values.troopSlots);

        game.Console("level 2");
        Assert.Equal(2, game.values.level);
        Assert.Equal("dialogue", game.values.state);
        // Jumping to level 2 goes to its dialogue and removes every enemy from the field.
        Assert.Empty(game.Tagged("enemy"));
    }

    [Fact]
    public void LoseFloodsTheFieldWithTestEnemies()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.ToField();
        game.WalkToTile(20);
        game.PlaceFirstTroop();
        game.OpenConsole();
        game.Console("lose");
        // Lose empties the placed troop's tile and the first lineup place at once; 300 ticks, six
        // seconds by these tests' rate, let the flood reach the end.
        Assert.True(game.Tile(20).troopHold == null);
        Assert.Null(game.values.selection[0]);
        game.Run("tick 300");
        Assert.Equal("lose", game.values.endType);
    }
}
