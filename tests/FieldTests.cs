/*
 * Exercises the field grid: troops placed from the lineup with their egg cost and cooldown, and
 * troops moved with the gloves. It also covers a layer that needs feeding, and rooster, chick and
 * dressing troops against the shellwalker types. It ends with the infested and electrified tile
 * states of later levels. Tiles are addressed by id as row times ten plus column, which lets a
 * test put a troop in the row a shellwalker walks. Time passes in ticks, and the asserted numbers
 * fit 50 ticks to a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FieldTests
{
    [Fact]
    public void PlacingATroopCostsEggsAndStartsItsCooldown()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.ToField();
        Assert.Equal("field", game.values.area);
        game.WalkToTile(20);
        game.PlaceFirstTroop();
        game.Run("tick");
        Assert.True(game.Tile(20).troopHold != null);
        Assert.Equal("rooster", game.Tile(20).troopHold.GetComponent<troopBehavior>().troopName);
        // Starting from 10 eggs, a rooster at 4 leaves 6; a cooldown above 4.9 right after
        // placing, with placing allowed again 250 ticks later, fits five seconds.
        Assert.Equal(6, game.values.eggs);
        Assert.True(game.values.troopCD[0] > 4.9f);

        // The next tile over waits out the cooldown, and an occupied tile takes no second troop.
        game.Walk("1 0", 1);
        game.Run("click troopSlot1 SlotPressed", "tick");
        Assert.True(game.Tile(21).troopHold == null);
        // The first click on tile 21 falls inside the cooldown; after 250 ticks a second rooster
        // goes down, leaving 6 - 4 = 2 eggs.
        game.Run("tick 250", "click troopSlot1 SlotPressed", "tick");
        Assert.True(game.Tile(21).troopHold != null);
        Assert.Equal(2, game.values.eggs);
        // The player has not moved, so this click aims at the occupied tile 21 and the 2 eggs
        // stay.
        game.Run("tick 250", "click troopSlot1 SlotPressed", "tick");
        Assert.Equal(2, game.values.eggs);
        // Too few eggs: nothing is placed.
        game.Walk("1 0", 1);
        game.Run("click troopSlot1 SlotPressed", "tick");
        Assert.True(game.Tile(22).troopHold == null);
    }

    [Fact]
    public void GlovesPickUpAndMoveATroop()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.ToField();
        game.WalkToTile(20);
        game.PlaceFirstTroop();
        game.Run("tick");
        troopBehavior troop = game.Tile(20).troopHold.GetComponent<troopBehavior>();

        // Interact with the gloves lifts the troop, clearing its tile and deactivating it while it
        // follows the player's holdPos.
        game.Run("press Interact", "tick");
        Assert.True(game.Tile(20).troopHold == null);
        Assert.False(troop.activated);
        game.Walk("1 0", 2);
        Assert.Equal(FindPlayer().holdPos, troop.transform.position);

        game.Run("press Interact", "tick");
        // The second Interact drops it on the tile now faced, two columns on at 22, activated and
        // set at that tile's troopPlacement.
        Assert.Same(troop.gameObject, game.Tile(22).troopHold);
        Assert.True(troop.activated);
        Assert.Equal(game.Tile(22).troopPlacement, troop.transform.position);

        // A troop still held when the stage ends does not come along into the next.
        game.Run("press Interact", "tick", "click mainCenter ChangeMenu mainMenu", "click mainCenter playMainGame endless", "tick");
        Assert.True(troop == null);
    }

    [Fact]
    public void AFedLayerLaysAndAStarvedOneStops()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.Lineup("hen");
        game.ToField();
        game.WalkToTile(20);
        game.PlaceFirstTroop();
        game.Run("tick 510");
        Assert.Equal(10, game.values.eggs);

        // Energy runs out after 50 seconds, and the layer lays no more until it is fed.
        game.Hold(2500);
        int eggs = game.values.eggs;
        game.Hold(500);
        Assert.Equal(eggs, game.values.eggs);
        // Tool slot 2 is the same feed that refills the coop's hunger; once fed, 500 ticks give
        // two more eggs.
        game.Run("click toolSlot2 SlotPressed", "tick", "press Interact");
        game.Hold(500);
        Assert.Equal(eggs + 2, game.values.eggs);
    }

    [Fact]
    public void ARoosterPecksTheShellwalkerInItsRow()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.OpenConsole();
        game.Console("spawn basic");
        // The screen shows the shellwalker's row: rows lie along x, two units apart from -4.
        int row = (int)(game.Seen("enemy").Single().x + 4) / 2;
        game.ToField();
        game.WalkToTile(row * 10 + 1);
        game.PlaceFirstTroop();
        Assert.Equal(game.Tile(row * 10 + 1).troopPlacement, game.Seen("troop rooster").Single());
        // Four pecks of 25, a second apart, crack a shellwalker of 100 far up the row.
        game.Run("tick 150");
        Assert.NotEmpty(game.Tagged("enemy"));
        // At 150 ticks, three seconds, the shellwalker is still alive and beyond z 15; by 250
        // ticks the four pecks have landed and the stage is still in play.
        Assert.True(game.Tagged("enemy")[0].transform.position.z > 15);
        game.Run("tick 100");
        Assert.Empty(game.Tagged("enemy"));
        Assert.Equal("game", game.values.state);
    }

    [Fact]
    public void AShellwalkerBitesThroughATroopInItsWay()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.Lineup("chick");
        game.OpenConsole();
        game.Console("spawn basic");
        // The enemy's gridRow is read before leaving for the field, so the chick is placed at
        // column 9 of that very row.
        GameObject enemy = game.Tagged("enemy")[0];
        int row = enemy.GetComponent<enemyScript>().gridRow;
        game.ToField();
        game.WalkToTile(row * 10 + 9);
        game.PlaceFirstTroop();
        // The shellwalker stops at the chick and bites it for 15 seconds.
        game.Run("tick 500");
        float stoppedAt = enemy.transform.position.z;
        game.Run("tick 200");
        // The three waits total 1000 ticks, 20 seconds: long enough for the 15-second bite to
        // finish and the shellwalker to walk on past the emptied tile.
        Assert.Equal(stoppedAt, enemy.transform.position.z);
        game.Run("tick 300");
        Assert.True(game.Tile(row * 10 + 9).troopHold == null);
        Assert.True(enemy.transform.position.z < stoppedAt);
    }

    [Fact]
    public void ADressingBurstsAndCracksTheShellwalkersAroundIt()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.Lineup("roast");
        game.OpenConsole();
        game.Console("spawn hardboiled");
        GameObject enemy = game.Tagged("enemy")[0];
        int row = enemy.GetComponent<enemyScript>().gridRow;
        game.ToField();
        game.WalkToTile(row * 10 + 9);
        game.Run("tick 500");
        // The dressing is placed only once the hardwalker has come below z 19, so it is within the
        // burst; one tick later both the tile and the field are empty.
        Assert.True(enemy.transform.position.z < 19);
        game.PlaceFirstTroop();
        game.Run("tick");
        Assert.True(game.Tile(row * 10 + 9).troopHold == null);
        Assert.Empty(game.Tagged("enemy"));
    }

    [Fact]
    public void EnemyTypesKeepTheirRules()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.OpenConsole();
        game.Console("spawn salted");
        game.Console("spawn hardboiled");
        enemyScript salted = game.Tagged("enemy")[0].GetComponent<enemyScript>(), hard = game.Tagged("enemy")[1].GetComponent<enemyScript>();
        float saltStart = salted.transform.position.z, hardStart = hard.transform.position.z;
        int[] rows = new int[15];
        // The salted walker's row is sampled once a second for 15 seconds so that at least one
        // lane change is caught.
        for (int i = 0; i < 15; i++) { game.Run("tick 50"); rows[i] = salted.gridRow; }
        // Saltwalkers are fast and change lanes; hardwalkers are slow.
        Assert.True(saltStart - salted.transform.position.z > 3 * (hardStart - hard.transform.position.z));
        Assert.True(rows.Distinct().Count() > 1);
        // Row r lies at x = -4 + 2r, so row 2 is at x 0, the same layout the rooster test turns
        // back into a row.
        Assert.Equal(-4 + 2 * salted.gridRow, salted.transform.position.x);

        // A hardwalker whose shell breaks at half health speeds up for good.
        hard.Hurt(100);
        float before = hard.transform.position.z;
        game.Run("tick 50");
        float slow = before - hard.transform.position.z;
        hard.Hurt(60);
        before = hard.transform.position.z;
        game.Run("tick 50");
        Assert.True(before - hard.transform.position.z > 3 * slow);
        hard.Hurt(140);
        game.Run("tick");
        Assert.True(hard == null);
    }

    [Fact]
    public void FliesInfestTilesFromLevelThreeAndInsecticideClearsThem()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.OpenConsole();
        game.Console("level 3");
        // After the dialogue is skipped and play starts, 499 ticks fall just short of ten seconds
        // with no infestation; the 500th tick infests exactly one tile.
        game.Run("click Dialogue SkipDialogue", "tick", "click mainCenter setState game", "tick 499");
        Assert.DoesNotContain(Enumerable.Range(0, 50), id => game.Tile(id).gridState != "normal");
        game.Run("tick");
        gridScript infested = Enumerable.Range(0, 50).Select(game.Tile).Single(t => t.gridState != "normal");
        Assert.Equal("infested", infested.gridState);
        Assert.Contains($"tile {infested.gridID} infested at", game.Screen());

        // A troop on an infested tile loses 5 health a second: a rooster lasts 20 seconds.
        game.ToField();
        game.WalkToTile(infested.gridID);
        game.PlaceFirstTroop();
        // 950 ticks is 19 seconds, within the rooster's 20 at 5 health a second; 100 more ticks
        // pass 20 seconds and clear the tile.
        game.Run("tick 950");
        Assert.True(infested.troopHold != null);
        game.Run("tick 100");
        Assert.True(infested.troopHold == null);

        // Tool slot 3 is the insecticide, used on the faced tile to return it to normal.
        game.Run("click toolSlot3 SlotPressed", "tick", "press Interact", "tick");
        Assert.Equal("normal", infested.gridState);
    }

    [Fact]
    public void TheStormElectrifiesTilesThatFryAllButTheShockRooster()
    {
        var game = new Game();
        game.PlayFirstStage();
        game.OpenConsole();
        game.Console("level 4");
        game.Run("click Dialogue SkipDialogue", "tick", "click mainCenter setState game");
        gridScript electrified = null;
        // The storm's timing is polled in steps of 500 ticks, ten seconds, for up to 200 seconds,
        // until some tile is electrified.
        for (int i = 0; i < 20 && electrified == null; i++)
        {
            game.Run("tick 500");
            electrified = Enumerable.Range(0, 50).Select(game.Tile).FirstOrDefault(t => t.gridState == "electrified");
        }
        Assert.NotNull(electrified);

        electrified.SpawnTroop("rooster");
        game.Run("tick 250");
        Assert.True(electrified.troopHold == null);
        // Frying the rooster also sets the tile back to normal, so the shock rooster's check has
        // to electrify the tile again by hand.
        Assert.Equal("normal", electrified.gridState);

        electrified.SpawnTroop("shock");
        electrified.setState("electrified");
        game.Run("tick 250");
        Assert.True(electrified.troopHold != null);
    }

    static playerMovement FindPlayer() => GameObject.FindGameObjectWithTag("Player").GetComponent<playerMovement>();
}
