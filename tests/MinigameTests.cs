using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MinigameTests
{
    [Fact]
    public void EndlessRunsAClockAndKeepsTheBestTime()
    {
        var game = new Game();
        game.LoadSlot();
        game.Run("click mainCenter ChangeMenu miniGameMenu", "tick", "click endless selectMiniGame", "tick");
        Assert.Equal("selection", game.values.state);
        Assert.Equal(15, game.values.quota);
        // The clock shows whole seconds: 59.6 s is still 0:59, 60.1 s is 1:00.
        game.Run("click mainCenter setState game");
        game.Hold(2750);
        game.Run("tick 231");
        Assert.Equal("0:59", game.Text("level"));
        game.Run("tick 25");
        Assert.Equal("1:00", game.Text("level"));

        // Undefended from then on, the shellwalkers get through within the next minute.
        game.Run("tick 3000");
        Assert.Equal("lose", game.values.endType);
        float best = game.values.highestTime;
        Assert.InRange(best, 60f, 120f);
        Assert.Equal(game.values.highestTime, SAVING.loadData('1').highestTime);

        // A shorter run keeps the best time.
        game.Run("click UI endButton", "tick", "click mainCenter setState game", "tick 50");
        game.OpenConsole();
        game.Console("spawn superTest");
        game.Run("tick 300");
        Assert.Equal("end", game.values.state);
        Assert.Equal(best, game.values.highestTime);
    }

    [Fact]
    public void CatchOrCrackScoresCatchesShellwalkerEggsAndMisses()
    {
        var game = new Game();
        game.LoadSlot();
        game.Run("click mainCenter ChangeMenu miniGameMenu", "tick", "click catchOrCrack selectMiniGame", "tick");
        Assert.Equal("catchOrCrack", game.values.mode);
        Assert.True(Game.Find("miniGameCamera").activeInHierarchy);
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;

        // Standing under the lowest egg on the screen catches it.
        for (int i = 0; i < 500 && game.values.score < 3; i++)
        {
            Vector3[] eggs = game.Seen("egg").OrderBy(e => e.y).ToArray();
            float dz = eggs.Length == 0 ? 0 : eggs[0].z - player.position.z;
            game.Run(Mathf.Abs(dz) < 0.2f ? "hold Move 0 0" : dz > 0 ? "hold Move 1 0" : "hold Move -1 0", "tick");
        }
        Assert.Equal(3, game.values.score);
        Assert.Equal(3, game.values.catchOrCrackHighscore);
        game.Run("tick");
        Assert.Equal("3x\n3x", game.Text("level"));

        // Away from the eggs: a plain egg that breaks costs a point, a shellwalker egg nothing.
        game.Run("hold Move 1 0", "tick 150", "hold Move 0 0");
        game.values.score = 20;
        var types = new Dictionary<GameObject, string>();
        int plain = 0, shellwalker = 0;
        for (int i = 0; i < 600; i++)
        {
            foreach (GameObject egg in game.Tagged("egg")) types[egg] = egg.GetComponent<eggBehavior>().type;
            game.Run("tick");
            foreach (GameObject gone in types.Keys.Where(e => e == null).ToList())
            {
                if (types[gone] == "shellwalker") shellwalker++; else plain++;
                types.Remove(gone);
            }
        }
        Assert.True(shellwalker > 0);
        Assert.Equal(20 - plain, game.values.score);

        // Below zero the game is lost, and the best score is kept in the slot.
        game.Run("tick 1500");
        Assert.Equal("end", game.values.state);
        Assert.Equal("lose", game.values.endType);
        Assert.True(game.values.catchOrCrackHighscore > 3);
        Assert.Equal(game.values.catchOrCrackHighscore, SAVING.loadData('1').catchOrCrackHighscore);
        game.Run("click UI endButton", "tick");
        Assert.Equal(("game", 0f), (game.values.state, game.values.score));
        Assert.Empty(game.Tagged("egg"));
    }
}
