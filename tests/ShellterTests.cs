/*
 * Covers the shellter, where the first stage starts. Hunger and thirst fall and slow the nest's
 * egg rate. Eggs are collected, the coop is fed and watered, and eggs are sold at the deposit
 * against the quota. The light switch is tested after a fizzle, poop is swept with the broom, and
 * the entrances lead to the field. Stations are reached by walking from the start and pressing
 * Interact, with ticks after each so the action completes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShellterTests
{
    [Fact]
    public void TheCoopIsFedWateredCollectedAndSold()
    {
        var game = new Game();
        game.PlayFirstStage();
        // Fullness and thirst fall over time and the nest fills slower with them.
        game.Run("tick 1010");
        // 1010 ticks, about 20 seconds, bring hunger to 86 to 87 and thirst to 80 to 81.
        Assert.InRange(game.values.coopHunger, 86, 87);
        Assert.InRange(game.values.coopThirst, 80, 81);
        float rate = game.values.eggPS;
        // The rate is held to 0.5 scaled by fullness 0.87 and thirst 0.8, plus a small tolerance.
        Assert.True(rate < 0.5f * 0.87f * 0.8f + 0.001f);
        int reserve = game.values.eggReserve;
        Assert.True(reserve > 0);

        game.Walk("0 -1", 1);
        game.Run("press Interact", "tick 15");
        // Collecting adds the whole reserve to the 10 eggs in hand and empties the nest.
        Assert.Equal(10 + reserve, game.values.eggs);
        Assert.Equal(0, game.values.eggReserve);

        game.Run("click toolSlot2 SlotPressed", "tick");
        game.Walk("0 -1", 1);
        game.Run("press Interact", "tick 15");
        // Tool 2 refills hunger and tool 4 thirst, one step further down each time, after which
        // the egg rate climbs above what it was.
        Assert.InRange(game.values.coopHunger, 99, 100);
        game.Run("click toolSlot4 SlotPressed", "tick");
        game.Walk("0 -1", 1);
        game.Run("press Interact", "tick 15");
        Assert.InRange(game.values.coopThirst, 99, 100);
        Assert.True(game.values.eggPS > rate);

        // The deposit sells every egg in hand, a chickoin each, against the quota: the 18 eggs
        // of this seed meet the 15 asked, and the shellwalkers turn greedy.
        game.Walk("0 -1", 1);
        game.Run("press Interact", "tick 15");
        // A reserve of 8 plus the 10 held makes 18 eggs, sold at a chickoin each; 18 covers the 15
        // asked, so the quota reaches 0 and the label caps at 15 / 15.
        Assert.Equal(8, reserve);
        Assert.Equal(0, game.values.eggs);
        Assert.Equal(18, game.values.chickoins);
        Assert.Equal(0, game.values.quota);
        Assert.Equal("greed", game.values.currentStateOfPlay);
        Assert.Equal("15 / 15", game.Text("quota"));
    }

    [Fact]
    public void TheLightSwitchBringsTheLightBackAfterAFizzle()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.Run("tick 10");
        float lit = game.values.eggPS;
        game.values.shellterFizzle();
        game.Run("tick 10");
        // A fizzle halves the egg rate and puts the shellter light out; the switch five steps down
        // brings it back at intensity 4.
        Assert.Equal(lit / 2, game.values.eggPS, 3);
        Assert.Equal(0, Game.Find("shellterLight").GetComponent<Light>().intensity);

        game.Walk("0 -1", 5);
        game.Run("press Interact", "tick 15");
        Assert.True(game.values.shellterLight);
        Assert.Equal(4, Game.Find("shellterLight").GetComponent<Light>().intensity);
    }

    [Fact]
    public void PoopSlowsTheCoopUntilTheBroomSweepsIt()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.Run("tick 990");
        Assert.Empty(game.Tagged("poop"));
        game.Run("tick 20");
        // The poop appears between 990 and 1010 ticks, about 20 seconds in, and lowers the rate.
        GameObject poop = game.Tagged("poop").Single();
        game.Run("tick");
        float dirty = game.values.eggPS;

        playerMovement player = GameObject.FindGameObjectWithTag("Player").GetComponent<playerMovement>();
        // The player is placed one unit behind and 0.75 above the poop, looking at angle 0, so the
        // broom on tool slot 5 reaches it.
        player.teleportTo(poop.transform.position + new Vector3(0, 0.75f, -1));
        player.Look(0);
        game.Run("click toolSlot5 SlotPressed", "tick 2");
        Assert.Empty(game.Tagged("poop"));
        Assert.True(game.values.eggPS > dirty);
    }

    [Fact]
    public void TheEntrancesLeadToTheFieldAndBack()
    {
        var game = new Game();
        game.PlayFirstStage();
        Assert.True(Game.Find("shellterCamera").activeInHierarchy);
        game.ToField();
        Assert.Equal("field", game.values.area);
        // Entering the field puts the player at (0, 1, -2), swaps the cameras and fades in from
        // dark within 30 ticks.
        Assert.Equal(new Vector3(0, 1, -2), GameObject.FindGameObjectWithTag("Player").transform.position);
        Assert.True(Game.Find("fieldCamera").activeInHierarchy);
        Assert.False(Game.Find("shellterCamera").activeInHierarchy);
        Assert.True(game.Shown("fieldMenu"));
        Assert.True(game.Shown("darkFade"));
        game.Run("tick 30");
        Assert.False(game.Shown("darkFade"));

        game.Walk("-1 0", 1);
        // One step left of the field start is the entrance back to the shellter.
        game.Run("press Interact", "tick 15");
        Assert.Equal("shellter", game.values.area);
        Assert.True(Game.Find("shellterCamera").activeInHierarchy);
        Assert.True(game.Shown("shellterMenu"));
    }
}
