/*
 * Holds the game's mode, state, area, progress, troop tables, coop values and developer console,
 * and drives their timers from FixedUpdate. Start gathers the scene's managers before newGame and
 * resetValues, which call into them, then opens the title menu. Screens change through ChangeMenu,
 * setState, setDialogue and the play and begin methods, which all end in setArea so the menus and
 * cameras follow. In a normal stage, coopTick and hazardTick advance the coop and hazards while
 * the state is "game" and nothing is paused. Win and depositEggs move progress on, and
 * setState("end") saves it to the current slot.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's one state holder, on the object tagged "mainCenter". Every change of mode, state
/// or area is shown through setArea, which asks the menus and the cameras to follow.
/// </summary>
public class gameVALUES : MonoBehaviour
{
    //Managers of the scene
    public soundManager soundManager;
    public effectManager effectManager;
    public cameraLightsScript cameraLightsScript;
    public trivaiFunFacts trivaiFunFacts;
    private UIScripts uiScripts;
    private playerMovement playerMovement;
    private enemySpawner enemySpawner;
    private eggSpawner eggSpawner;
    private Dialogue dialogue;
    private tutorialScript tutorialScript;
    private uiEffectsScript uiEffects;
    [SerializeField] private GameObject poopPrefab;
    [SerializeField] private Transform poopArea, miniGameSpot;
    [SerializeField] private Sprite[] troopSprites;

    //Position in the game
    public string mode, state, area, pauseType, endType, gameMode, currentStateOfPlay;
    public bool paused;
    private string appliedArea;

    //Progress, kept in the save slots
    public int level, stage, chickoins, unlockIndex, cutsceneValue, troopSlots, playThroughs;
    public char currentSaveSlot = '1';
    public string newUnlock = "x";

    //Troops, in unlock order
    public string[] troopList = { "rooster", "hen", "chick", "roast", "shock" };
    private string[] troopTypes = { "broiler", "layer", "grower", "dressing", "broiler" };
    private string[] troopNames = { "Rooster", "Hen", "Chick", "Roast", "Shock Rooster" };
    private string[] troopDescriptions = {
        "Pecks the first shellwalker in its row.",
        "Lays eggs for the farm while it is fed.",
        "Too young to fight, but stands in the way.",
        "Bursts as soon as it lands, cracking every shellwalker around it.",
        "A rooster the storm cannot fry: electrified tiles leave it standing." };
    private int[] troopCosts = { 4, 2, 3, 6, 6 };
    private float[] troopCooldowns = { 5f, 8f, 15f, 25f, 10f };
    private int stagesPerLevel = 3, lastLevel = 5, startingEggs = 10, quotaBase = 15, quotaStep = 5, upgradeCost = 25;
    private float eggRate = 0.5f, hungerTime = 1.5f, thirstTime = 1f, poopTime = 20f, poopPenalty = 0.15f,
        hazardTime = 10f, dressingUpgrade = 3f;
    private int[] devSequence = { 0, 4, 0, 4, 2 };
    private string[] stageObjects = { "enemy", "poop", "egg", "troop" };

    public string[] unlockedTroops;
    public int[] troopUpgrade;
    public string[] selection = new string[6];
    public int troopIndex;
    public string selectedTroop = "rooster";
    public float[] troopCD = new float[6];

    //Tools
    public string[] items = { "gloves", "feed", "insecticide", "bowl", "broom" };
    public int itemIndex;
    public string selectedItem = "gloves";
    public float[] itemCD = new float[5];

    //The coop and the quota
    public int eggs, eggReserve, coopHunger, coopThirst, quota, maxQuota;
    public float eggPS, quotaPercent;
    public bool shellterLight;
    private float layCtr, hungerCtr, thirstCtr, poopCtr, hazardCtr;

    //Endless and the minigame
    public float totaltime, minuteTime, highestTime, score, catchOrCrackHighscore;

    //Developer console and options
    public bool devMode;
    public bool[] devModifiers = new bool[5];
    private int devCount;
    public float volume, bgmVolume;
    public bool shadows;

    void Start()
    {
        // These references are filled before newGame and resetValues run, because resetValues
        // calls the spawners and the player movement.
        soundManager = GetComponent<soundManager>();
        effectManager = GetComponent<effectManager>();
        cameraLightsScript = GetComponent<cameraLightsScript>();
        trivaiFunFacts = GetComponent<trivaiFunFacts>();
        uiScripts = FindAnyObjectByType<UIScripts>();
        playerMovement = FindAnyObjectByType<playerMovement>();
        enemySpawner = FindAnyObjectByType<enemySpawner>();
        eggSpawner = FindAnyObjectByType<eggSpawner>();
        dialogue = FindAnyObjectByType<Dialogue>();
        uiEffects = FindAnyObjectByType<uiEffectsScript>();
        tutorialScript = uiScripts.tutorialMenu.GetComponent<tutorialScript>();

        newGame();
        resetValues();
        // Runs after resetValues, so its area of "none" replaces the "shellter" that resetValues
        // sets.
        ChangeMenu("title");
    }

    void FixedUpdate()
    {
        // An entrance tile only sets area; the change is shown here behind the dark fade. Its
        // way back to the Shellter is named "spawn".
        if (state == "game" && area != appliedArea)
        {
            if (area == "spawn") area = "shellter";
            uiEffects.setDarkFade();
            setArea();
        }
        // Cooldowns below run down only in the "game" state while unpaused, in the minigame as
        // well as the main game.
        if (paused || state != "game") return;

        for (int i = 0; i < troopCD.Length; i++) troopCD[i] = Mathf.Max(troopCD[i] - Time.fixedDeltaTime, 0f);
        for (int i = 0; i < itemCD.Length; i++) itemCD[i] = Mathf.Max(itemCD[i] - Time.fixedDeltaTime, 0f);
        if (mode != "mainGame") return;

        if (gameMode == "endless")
        {
            totaltime += Time.fixedDeltaTime;
            // Whole minutes played; for example, a totaltime of 125 gives (125 - 5) / 60 = 2.
            minuteTime = Mathf.Round((totaltime - totaltime % 60) / 60);
        }
        coopTick();
        hazardTick();
    }

    #region screens and states
    public void ChangeMenu(string menu)
    {
        mode = "menu";
        state = menu;
        area = "none";
        paused = false;
        pauseType = "none";
        newUnlock = "x";
        currentStateOfPlay = "normal";
        // Every menu starts unpaused with no unlock banner and no pause type.
        setArea();
    }

    public void setState(string newState)
    {
        if (newState == "credits")
        {
            // Credits are a menu, so mode becomes "menu" and area "none" rather than only the
            // state changing.
            ChangeMenu(newState);
            return;
        }
        state = newState;
        // Any state other than "game" pauses the stage and becomes the pause type, so resuming
        // from the pause menu returns to it.
        paused = newState != "game";
        pauseType = "none";
        if (paused) pauseType = newState;
        setArea();
        if (newState != "end") return;

        if (endType == "lose")
        {
            if (gameMode == "endless") highestTime = Mathf.Max(highestTime, totaltime);
            cameraLightsScript.AnimateCamera("lose");
        }
        // The progress that Win has just changed is saved before the end screen shows.
        SaveData(currentSaveSlot);
        uiScripts.endScreenTrigger();
    }

    public void setArea()
    {
        // Recording the applied area stops FixedUpdate from fading and applying the same area
        // again.
        appliedArea = area;
        uiScripts.switchMenus();
        cameraLightsScript.checkArea();
    }

    public void togglePause()
    {
        // Any part of a stage can be paused; resuming goes back to the pause its state keeps.
        if (mode == "menu" || state == "end") return;
        if (pauseType != "gamePaused")
        {
            paused = true;
            pauseType = "gamePaused";
        }
        else
        {
            // Resuming gives back the pause the state implies; in "selection", for instance, the
            // game stays paused with pauseType "selection".
            paused = state != "game";
            pauseType = "none";
            if (paused) pauseType = state;
        }
    }

    public void setDialogue(bool on)
    {
        if (on)
        {
            // The state goes first: StartDialogue calls back here when the stage has no lines.
            state = "dialogue";
            paused = true;
            pauseType = "dialogue";
            setArea();
            dialogue.StartDialogue();
            return;
        }
        // A cutscene leaves finishedDialogue false: the stage's own lines follow it.
        if (!dialogue.finishedDialogue)
        {
            setDialogue(true);
            return;
        }
        // Only the first stage of the first level goes through the tutorial before the troop
        // selection.
        if (level == 1 && stage == 1)
        {
            setState("tutorial");
            tutorialScript.StartTutorial();
            return;
        }
        setState("selection");
    }

    public void playMainGame(string newGameMode)
    {
        gameMode = newGameMode;
        mode = "mainGame";
        endType = "none";
        // resetValues comes first, so setArea sees the fresh values and the "shellter" area.
        resetValues();
        // Endless goes straight to troop selection without any dialogue.
        if (gameMode == "endless") setState("selection");
        else setDialogue(true);
    }

    public void beginGame(string name)
    {
        gameMode = name;
        // The minigame's name becomes the mode, so the main game's troops, enemies and coop ticks
        // stay idle.
        mode = name;
        endType = "none";
        resetValues();
        // Set after resetValues, which would otherwise leave the area at "shellter".
        area = "none";
        // Follows resetValues, so it moves the player on from the spawn point that goToSpawn used.
        playerMovement.teleportTo(miniGameSpot.position);
        setState("game");
    }

    public void restartGame()
    {
        // Win has already moved the stage on, so a loss plays the same stage again.
        if (mode == "catchOrCrack") beginGame(gameMode);
        else playMainGame(gameMode);
    }

    public void Win()
    {
        // Only a normal stage that is still running wins, and only once the quota has reached
        // zero.
        if (quota > 0 || state != "game" || gameMode != "normal") return;
        endType = "win";
        // Three stages make a level: stage 3 of level 2 is followed by stage 1 of level 3.
        stage++;
        if (stage > stagesPerLevel)
        {
            stage = 1;
            level++;
            // Past the last level the outro is due, however often it was seen before.
            if (level > lastLevel) cutsceneValue = Mathf.Min(cutsceneValue, 1);
            // unlockIndex starts at 1, so finishing level 1 unlocks "hen", and no troop is added
            // once all five are unlocked.
            if (unlockIndex < troopList.Length)
            {
                newUnlock = troopList[unlockIndex];
                unlockedTroops = append(unlockedTroops, newUnlock);
                unlockIndex++;
            }
        }
        trivaiFunFacts.supplyFact();
        setState("end");
    }

    public bool checkTutorialMechanic(string name)
    {
        // The tutorial pages hold every mechanic back until they are paged through.
        return state != "tutorial";
    }

    public void resetValues()
    {
        eggs = startingEggs;
        eggReserve = 0;
        coopHunger = 100;
        coopThirst = 100;
        shellterLight = true;
        layCtr = hungerCtr = thirstCtr = poopCtr = hazardCtr = 0f;
        // The quota grows by 5 with each stage and level: level 1 stage 1 needs 15 eggs, and level
        // 2 stage 3 needs 15 + 5 * 3 = 30.
        maxQuota = quotaBase + quotaStep * (level + stage - 2);
        quota = maxQuota;
        quotaPercent = 0;
        currentStateOfPlay = "normal";
        newUnlock = "x";
        totaltime = minuteTime = score = 0;
        // Fresh arrays clear every troop and item cooldown while keeping the slot counts.
        troopCD = new float[troopCD.Length];
        itemCD = new float[itemCD.Length];
        // Enemies, poop, eggs and troops left over from the last run are removed before the next
        // one starts.
        foreach (string tag in stageObjects)
        {
            foreach (GameObject obj in GameObject.FindGameObjectsWithTag(tag)) Destroy(obj);
        }
        foreach (gridScript grid in fieldTiles()) grid.resetGrid();
        enemySpawner.ResetValues();
        eggSpawner.ResetValues();
        playerMovement.goToSpawn();
        area = "shellter";
    }

    /// <summary>The field's tiles: the Shellter's special tiles are tagged "grid" too, without a gridScript.</summary>
    public List<gridScript> fieldTiles()
    {
        List<gridScript> tiles = new List<gridScript>();
        foreach (GameObject tile in GameObject.FindGameObjectsWithTag("grid"))
        {
            gridScript grid = tile.GetComponent<gridScript>();
            if (grid != null) tiles.Add(grid);
        }
        return tiles;
    }
    #endregion

    #region saving
    public void SaveData(char slot)
    {
        SAVING.saveData(this, slot);
    }

    public void LoadData(char slot)
    {
        // The lineup is not saved: every slot starts with an empty one.
        currentSaveSlot = slot;
        // The lineup is cleared before loading, and the selected troop falls back to the first one
        // in the list.
        selection = new string[selection.Length];
        troopIndex = 0;
        selectedTroop = troopList[0];
        SAVEDATA data = SAVING.loadData(slot);
        // An empty slot starts fresh progress and saves it straight away, so the next load finds
        // data.
        if (data == null)
        {
            newGame();
            SaveData(slot);
            return;
        }
        level = data.level;
        stage = data.stage;
        chickoins = data.chickoins;
        unlockIndex = data.unlockIndex;
        cutsceneValue = data.cutsceneValue;
        troopSlots = data.troopSlots;
        playThroughs = data.playThroughs;
        catchOrCrackHighscore = data.catchOrCrackHighscore;
        highestTime = data.highestTime;
        // The saved arrays are assigned as they are and become the live unlock and upgrade lists.
        unlockedTroops = data.unlockedTroops;
        troopUpgrade = data.troopUpgrade;
    }

    public void DeleteData(char slot)
    {
        SAVING.deleteData(slot);
    }

    void newGame()
    {
        level = stage = 1;
        chickoins = cutsceneValue = playThroughs = 0;
        // Index 1, because the first troop in the list is unlocked from the start.
        unlockIndex = 1;
        troopSlots = 3;
        catchOrCrackHighscore = highestTime = 0;
        unlockedTroops = new[] { troopList[0] };
        troopUpgrade = new int[troopList.Length];
    }
    #endregion

    #region troops
    public void AddToSelection(string name)
    {
        // Only the first troopSlots slots are used, and never more than the six in selection; when
        // none is free, nothing is added.
        for (int i = 0; i < troopSlots && i < selection.Length; i++)
        {
            // A name already in an earlier slot is not added a second time.
            if (selection[i] == name) return;
            if (selection[i] == null)
            {
                selection[i] = name;
                return;
            }
        }
    }

    public void RemoveFromSelection(int slot)
    {
        selection[slot] = null;
    }

    public void setTroopSelect(int slot)
    {
        troopIndex = slot;
        selectedTroop = selection[slot];
    }

    public void setTroopCD()
    {
        // The cooldown belongs to the selected slot, so it counts down in troopCD at that slot's
        // index.
        troopCD[troopIndex] = returnTroopCD(selectedTroop);
    }

    public void removeAllOf(string name)
    {
        // Clears the troop from the lineup and also removes every copy of it already placed on the
        // field.
        for (int i = 0; i < selection.Length; i++)
            if (selection[i] == name) selection[i] = null;
        foreach (gridScript grid in fieldTiles())
        {
            if (grid.troopHold != null && grid.troopHold.GetComponent<troopBehavior>().troopName == name) Destroy(grid.troopHold);
        }
    }

    public string troopType(string name)
    {
        return troopTypes[indexOfTroop(name)];
    }

    public int checkEggs(string name)
    {
        return troopCosts[indexOfTroop(name)];
    }

    public string returnTroopName(string name)
    {
        return troopNames[indexOfTroop(name)];
    }

    public string returnDescription(string name)
    {
        return troopDescriptions[indexOfTroop(name)];
    }

    public int returnTroopUpgrade(string name)
    {
        return troopUpgrade[indexOfTroop(name)];
    }

    public int CalculateUpgradeCost(int upgradeLevel)
    {
        // Each upgrade costs 25 more than the last: level 0 costs 25 and level 2 costs 75.
        return upgradeCost * (upgradeLevel + 1);
    }

    public float returnTroopCD(string name)
    {
        // A dressing's upgrade shortens its cooldown instead of making it stronger.
        float cd = troopCooldowns[indexOfTroop(name)];
        // For example, the roast's 25-second cooldown becomes 19 at upgrade 2 and stops at 5 from
        // upgrade 7 onward.
        if (troopType(name) == "dressing") cd = Mathf.Max(cd - dressingUpgrade * returnTroopUpgrade(name), 5f);
        return cd;
    }

    public Sprite returnSpriteOfTroop(string name)
    {
        int i = indexOfTroop(name);
        // Troops without a sprite return null.
        if (i < troopSprites.Length) return troopSprites[i];
        return null;
    }

    /// <summary>The Shellmanac's button: buys the selected troop's next upgrade with chickoins.</summary>
    public void buyUpgrade()
    {
        int cost = CalculateUpgradeCost(returnTroopUpgrade(selectedTroop));
        if (chickoins < cost) return;
        chickoins -= cost;
        troopUpgrade[indexOfTroop(selectedTroop)]++;
        // The purchase is saved at once, so it survives leaving the game without finishing the
        // stage.
        SaveData(currentSaveSlot);
    }

    int indexOfTroop(string name)
    {
        // A name missing from troopList maps to index 0, so all the lookups above answer for the
        // first troop instead of throwing.
        return Mathf.Max(System.Array.IndexOf(troopList, name), 0);
    }

    static string[] append(string[] list, string name)
    {
        // Arrays cannot grow, so a new array one longer is built with the name at the end.
        string[] longer = new string[list.Length + 1];
        list.CopyTo(longer, 0);
        longer[list.Length] = name;
        return longer;
    }
    #endregion

    #region tools and the coop
    public void setItemIndex(int index)
    {
        itemIndex = index;
        selectedItem = items[index];
    }

    public bool sendItemCd(float cd)
    {
        // A tool still cooling down is refused and its timer is left alone; true means the tool
        // may be used and its cooldown has begun.
        if (itemCD[itemIndex] > 0f) return false;
        itemCD[itemIndex] = cd;
        return true;
    }

    public void gainHunger(int amount)
    {
        // Capped at 100, the same ceiling that coopTick counts down from.
        coopHunger = Mathf.Min(coopHunger + amount, 100);
    }

    public void gainThirst(int amount)
    {
        coopThirst = Mathf.Min(coopThirst + amount, 100);
    }

    public void retrieveEggs()
    {
        // Eggs laid in the nest only reach the player's hand when they are retrieved.
        eggs += eggReserve;
        eggReserve = 0;
    }

    public void depositEggs()
    {
        // Every egg in hand is sold, one chickoin each, and counts against the quota.
        chickoins += eggs;
        quota = Mathf.Max(quota - eggs, 0);
        eggs = 0;
        // As a percentage of the quota met: with a maxQuota of 20 and 5 left, it is 75.
        quotaPercent = (maxQuota - quota) * 100f / maxQuota;
        // Once the quota is met, the play state switches to "greed".
        if (quota == 0) currentStateOfPlay = "greed";
    }

    public void toggleShellterLight()
    {
        shellterLight = !shellterLight;
    }

    public void shellterFizzle()
    {
        shellterLight = false;
    }

    void coopTick()
    {
        // Fullness and thirst fall by one point at a time; the nest fills slower as they,
        // the light and the cleanliness of the Shellter drop.
        hungerCtr += Time.fixedDeltaTime;
        if (hungerCtr >= hungerTime) { hungerCtr = 0f; coopHunger = Mathf.Max(coopHunger - 1, 0); }
        thirstCtr += Time.fixedDeltaTime;
        if (thirstCtr >= thirstTime) { thirstCtr = 0f; coopThirst = Mathf.Max(coopThirst - 1, 0); }

        int poops = GameObject.FindGameObjectsWithTag("poop").Length;
        float light = 1f;
        if (!shellterLight) light = 0.5f;
        // Each factor scales the rate; with hunger 50, thirst 100, the light off and 2 poops, it
        // is 0.5 * 0.5 * 1 * 0.5 * 0.7 = 0.0875 eggs a second, and five or more poops hold the
        // last factor at 0.25.
        eggPS = eggRate * coopHunger / 100f * coopThirst / 100f * light * Mathf.Max(1f - poopPenalty * poops, 0.25f);
        layCtr += eggPS * Time.fixedDeltaTime;
        // The remainder carries over, so fractions of an egg are not lost between ticks.
        if (layCtr >= 1f) { layCtr -= 1f; eggReserve++; }

        poopCtr += Time.fixedDeltaTime;
        if (poopCtr >= poopTime)
        {
            poopCtr = 0f;
            // Poop lands at a random spot within 4 units of poopArea on x and z.
            Instantiate(poopPrefab, poopArea.position + new Vector3(Random.Range(-4f, 4f), 0f, Random.Range(-4f, 4f)), Quaternion.identity);
        }
    }

    void hazardTick()
    {
        // Flies come with level 3 and stay; the storm of level 4 also electrifies tiles.
        if (gameMode != "normal" || level < 3) return;
        hazardCtr += Time.fixedDeltaTime;
        if (hazardCtr < hazardTime) return;
        hazardCtr = 0f;
        // Only normal tiles can be hit, so a tile that already has a hazard is not hit again until
        // it is back to normal.
        List<gridScript> tiles = new List<gridScript>();
        foreach (gridScript grid in fieldTiles())
        {
            if (grid.gridState == "normal") tiles.Add(grid);
        }
        // When every tile already carries a hazard, this cycle passes without adding one.
        if (tiles.Count == 0) return;
        string hazard = "infested";
        // Only level 4 can electrify a tile, with a coin flip; levels 3 and 5 only infest.
        if (level == 4 && Random.Range(0, 2) == 0) hazard = "electrified";
        tiles[Random.Range(0, tiles.Count)].setState(hazard);
    }
    #endregion

    #region minigame and developer console
    public void increaseScore(float amount)
    {
        score += amount;
        // The high score is raised as the score grows, before any loss is checked.
        catchOrCrackHighscore = Mathf.Max(catchOrCrackHighscore, score);
        // A score below zero during play loses the minigame.
        if (score < 0 && state == "game")
        {
            endType = "lose";
            setState("end");
        }
    }

    public bool checkDevModifier(int index)
    {
        return devModifiers[index];
    }

    public void devMenuCount(int slotID)
    {
        // Slots pressed in the set order open the console; a wrong press starts the count over.
        if (slotID == devSequence[devCount]) devCount++;
        else if (slotID == devSequence[0]) devCount = 1;
        else devCount = 0;
        if (devCount < devSequence.Length) return;
        // The count resets, so the sequence must be entered in full again after the console has
        // opened.
        devCount = 0;
        devMode = true;
    }
    #endregion
}
