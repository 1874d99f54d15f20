/*
 * Drives the game's UI from a shared gameVALUES component. On each physics tick it copies the
 * volume, music and shadow controls into gameVALUES, shows or hides menus and HUD items by
 * comparing its state, mode, area and pause strings, and refreshes the HUD, shellmanac and debug
 * text. The shellmanac and debug panels are built line by line in one shared tempText buffer; each
 * builder clears it at its start and assigns it at its end. Button handlers switch menus, pages
 * and facts, play a click sound, show the win or lose end screen, restart the game, and parse
 * typed developer commands that change gameVALUES and the enemy spawner. Start has to run first,
 * because it looks up the objects that FixedUpdate reads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Animations;
using TMPro;

public class UIScripts : MonoBehaviour
{
    // text ui
    [SerializeField]
    private TextMeshProUGUI eggText, reserveText,coopHunger,
    quotaText, eggPSText, thirstText,
    devCommand, debugTEXT, endText, endButtonText,
    unlockTitle, unlockText, levelText, chickoinsText,
    shellmanacText, shellCoinsText, triviaText, depositLabel, shellTrivia;
    public GameObject mainMenu, gameMenu,
    devMenu, fieldMenu, shellterMenu, pauseMenu,
    selectionMenu, pauseButton, unlockMenu, shellmanacMenu, miniGameMenu,
    optionMenu, shellmanacFowlTroops, shellmanacShellwalkers, shellmanacFacts, titleScreen,
    slotMenu, tutorialSkipButton, dialogueSkipButton, tutorialMenu, triviaMenu, creditsMenu,
    endTitle, endNextButton, mainMenuShellwalker;
    public GameObject mainGameUI, cathcOrCrackUi;
    public GameObject endScreen;
    /// <summary>
    /// Line buffer filled by writeText and shared by setShellmanacText and debugMenuText; each
    /// clears it before use, so neither sees the other's lines.
    /// </summary>
    string tempText;

    gameVALUES gameVALUES;
    enemySpawner enemySpawner;
    playerMovement playerMovement;
    tutorialScript tutorialScript;
    Dialogue dialogueScript;
    // shellwalkers + shellTrivia
    [SerializeField]
    trivaiFunFacts trivaiFunFacts;
    // shellmancer things
    public float shellmanacPage;
    int devPage;
    public string selectedShellwalker;
    public string[] shellwalkerList;

    // various bullshit
    [SerializeField]
    private Scrollbar volumeSlider;
    [SerializeField]
    private Scrollbar bgmSlider;

    [SerializeField]
    private Toggle shadows;

    /// <summary>
    /// Holds the sub-menu chosen from the pause or main menu; FixedUpdate checks it for "options"
    /// and "tutorial".
    /// </summary>
    public string pauseMenuMenu;

    [SerializeField]
    Sprite[] endTitleSprites;
    [SerializeField]
    Sprite[] endButtonSprites;
    [SerializeField]
    Sprite[] endBGSprite;

    [SerializeField]
    Sprite[] mainShellwalkerSprites;

    public int factIndex;



void Start()
    {
        // The order of this array sets the indexes that returnShellwalkerIndex returns.
        shellwalkerList = new string[3] {"shellwalker", "saltwalker", "hardwalker"};
        devPage = 0;
        shellmanacPage = 1;
        playerMovement = FindAnyObjectByType<playerMovement>();
        // gameVALUES is found by the "mainCenter" tag, so an object with that tag and component
        // must exist when the scene starts.
        gameVALUES = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        enemySpawner = FindAnyObjectByType<enemySpawner>();
        tutorialScript = tutorialMenu.GetComponent<tutorialScript>();
        dialogueScript = FindAnyObjectByType<Dialogue>();
        factIndex = 0;
        selectedShellwalker = "shellwalker";
        // Hides the menus that ResetMenus covers until switchMenus turns the right ones on.
        ResetMenus();
}

    private void FixedUpdate()
    {
        // The sliders and toggle are written into gameVALUES every tick, so these controls
        // override any other change to the same values.
        gameVALUES.volume = volumeSlider.value;
        gameVALUES.bgmVolume = bgmSlider.value;
        gameVALUES.shadows = shadows.isOn;

        // pause menu
        checkToggled(pauseMenu, gameVALUES.paused && gameVALUES.pauseType == "gamePaused");

        // just for tutorial - troop unlocked menu
        bool unlockNew = checkToggled(unlockMenu, (gameVALUES.newUnlock != "x"));

        // Any newUnlock value other than "x" shows the unlock menu and fills its title and text.
        if (unlockNew)
        {
            unlockTitle.text = gameVALUES.returnTroopName(gameVALUES.newUnlock) + " !";
            unlockText.text = gameVALUES.returnDescription(gameVALUES.newUnlock);
        }

        // developer menu
        checkToggled(devMenu, gameVALUES.devMode);

        // shellmanac menu

        if (checkToggled(shellmanacMenu, gameVALUES.state == "shellmanac"))
        {
            // Runs only while the shellmanac menu is on, so its text is rebuilt every tick the
            // menu is open.
            setShellmanacText();
        }

        // text that can be read outside the menu

        if (gameVALUES.state != "mainMenu")
            menuText();

        // get game modes

        checkToggled(mainGameUI, gameVALUES.mode == "mainGame");
        // Each mode shows its own HUD; any mode other than these two hides both.
        checkToggled(cathcOrCrackUi, gameVALUES.mode == "catchOrCrack");

        // shellmanac stuff
        checkToggled(shellmanacFowlTroops, shellmanacPage == 1);
        // Only one shellmanac page panel is active at a time, and it matches the page the text
        // builder writes.
        checkToggled(shellmanacShellwalkers, shellmanacPage == 2);
        checkToggled(shellmanacFacts, shellmanacPage == 3);
        // option menu
        // for setting menu from shellter - options
        checkToggled(optionMenu, (pauseMenuMenu == "options" && (gameVALUES.mode == "menu" || pauseMenu.activeInHierarchy)));

        // tutorial
        checkToggled(tutorialMenu, (pauseMenuMenu == "tutorial" && pauseMenu.activeInHierarchy) || gameVALUES.state == "tutorial");
        // The optionMenu and tutorialMenu checks above read pauseMenu after this tick has already
        // toggled it.
        checkToggled(dialogueSkipButton, dialogueScript.doingDialogue);

        // trivia menu - only shows on end screen when you win.
        checkToggled(triviaMenu, (gameVALUES.state == "end") && (gameVALUES.endType == "win"));
        // triviaMenu is toggled after menuText runs, so menuText sees its state from the previous
        // tick.
        checkToggled(creditsMenu, gameVALUES.state == "credits");


        // hide ui if mode is on the mainmenu
        checkToggled(pauseButton, gameVALUES.mode != "menu");
        // The HUD counters hide in menu mode and show in every other mode.
        checkToggled(chickoinsText.gameObject, gameVALUES.mode != "menu");
        checkToggled(levelText.gameObject, gameVALUES.mode != "menu");
        checkToggled(reserveText.gameObject, gameVALUES.mode != "menu");
        checkToggled(coopHunger.gameObject, gameVALUES.mode != "menu");
        checkToggled(quotaText.gameObject, gameVALUES.mode != "menu");
        checkToggled(depositLabel.gameObject, gameVALUES.mode != "menu");
        checkToggled(thirstText.gameObject, gameVALUES.mode !="menu");


        // main menu's shellwalker
        setShellwalker();
    }
    void setShellwalker()
    {
        // Returns the first sprite until at least one playthrough is recorded, then the second, so
        // mainShellwalkerSprites needs at least two entries.
        int index = 0;
        if (gameVALUES.playThroughs > 0)
        {
            index = 1;
        }

        mainMenuShellwalker.GetComponent<Image>().sprite = mainShellwalkerSprites[index];
    }

    public void setPauseMenuMenu(string name)
    {
        pauseMenuMenu = name;
    }

    /// <summary>
    /// Does a linear search and returns the first matching position, or -1 when the name is not in
    /// the list, e.g. "saltwalker" gives 1.
    /// </summary>
    public int returnShellwalkerIndex(string name)
    {
        for (int i = 0; i < shellwalkerList.Length; i++)
        {
            if (shellwalkerList[i] == name)
                return i;
        }

        return -1;

    }
    public void ChangeShellmanacPage(int page)
    {
        shellmanacPage = page;
    }

    /// <summary>
    /// Steps through the loaded facts by the given amount, wrapping at either end.
    /// </summary>
    public void changeFactIndex(int step)
    {
        // For example, with 10 facts, factIndex 0 and step -1, this gives (0 - 1 + 10) % 10 = 9.
        // Adding the count keeps the sum from going negative for steps of -count or more.
        factIndex = (factIndex + step + trivaiFunFacts.triviaIndex) % trivaiFunFacts.triviaIndex;
    }

    /// <summary>
    /// Sets the object's active state to the condition and returns the condition, so a caller can
    /// toggle and branch in one call.
    /// </summary>
    private bool checkToggled(GameObject obj, bool condition)
    {
        if (condition == true)
        {
            obj.SetActive(true);
            return true;
        }
        else
        {
            obj.SetActive(false);
            return false;
        }


    }

    /// <summary>
    /// Any endType other than "win" uses index 0, so each of the three sprite arrays needs a lose
    /// sprite at 0 and a win sprite at 1.
    /// </summary>
    public void endScreenTrigger()
    {
        // indexes
        int winIndex = 0;
        endScreen.SetActive(true);
        if (gameVALUES.endType == "win")
        {
            winIndex = 1;
        }

        endNextButton.GetComponent<Image>().sprite = endButtonSprites[winIndex];
        endTitle.GetComponent<Image>().sprite = endTitleSprites[winIndex];
        endScreen.GetComponent<Image>().sprite = endBGSprite[winIndex];

    }

    public void ButtonPressed()
    {
        gameVALUES.soundManager.Play("buttonPress");
    }
    public void endButton()
    {
        gameVALUES.restartGame();
    }

    /// <summary>
    /// A parameterless entry that always runs the text typed in the dev input field.
    /// </summary>
    public void triggerCommandNormal()
    {
        triggerCommand();
    }
    /// <summary>
    /// A forceTrigger other than "none" replaces the typed text, so code can run a command without
    /// the input field.
    /// </summary>
    public void triggerCommand(string forceTrigger = "none")
    {
        string command = devCommand.text;
        if (forceTrigger != "none"){
            command = forceTrigger;
        }
        Debug.Log(command);

        // Splits on spaces and drops empty entries, so extra spaces are ignored and a blank
        // command does nothing. Only the first two words are used.
        String[] list = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);

        if (list.Length != 0)
        {
            string word1 = list[0];
            string word2 = null;

            if (list.Length > 1)
            {
                word2 = list[1];
            }
            Debug.Log("Command: " + word1 + " | Subcommand: ("+ word2+").");



            int val = 0;
            // A missing or non-numeric second word leaves val at 0; for example "eggs abc" adds
            // nothing.
            Int32.TryParse(word2 ,out val);

            switch (word1)
            {
                // With no second word the spawner gets "random"; otherwise the word is passed on
                // unchanged.
                case "spawn":
                    if (word2 == null)
                    {
                        word2 = "random";
                    }
                    Debug.Log(word2);
                    enemySpawner.spawnEnemy(word2);
                    break;
                case "eggs":
                    gameVALUES.eggs = gameVALUES.eggs + val;

                    break;
                case "page":
                    devPage = val;
                    break;

                // Without a second word the command returns before the final log; a non-numeric
                // word sets modifier 0.
                case "modifier":
                    if (word2 == null)
                    {
                        return;
                    }
                    gameVALUES.devModifiers[val] = true;

                    break;
                case "level":
                    if (word2 == null)
                    {
                        return;
                    }
                    // Sets the level first, then updates the area and starts the main game in
                    // "normal" mode, so the new level is used.
                    gameVALUES.level = val;
                    gameVALUES.setArea();
                    gameVALUES.playMainGame("normal");
                    break;

                case "unlock":
                    // Assigns the same array object, so later changes to troopList also show in
                    // unlockedTroops. troopSlots is set to 6.
                    gameVALUES.unlockedTroops = gameVALUES.troopList;
                    gameVALUES.unlockIndex = gameVALUES.troopList.Length;
                    gameVALUES.troopSlots = 6;
                    break;
                case "exitDevmode":
                    gameVALUES.devMode = false;

                    break;

                case "money":
                    // A bare "money" sets the balance to 999999 and returns early, while "money
                    // 500" adds 500.
                    if (word2 == null)
                    {
                        gameVALUES.chickoins = 999999;
                        return;

                    }
                        gameVALUES.chickoins += val;
                    break;
                case "lose":
                    // Sets modifiers 2 and 4, removes every rooster and sets the spawner counter
                    // to 200.
                    gameVALUES.devModifiers[2] = true;
                    gameVALUES.devModifiers[4] = true;
                    gameVALUES.removeAllOf("rooster");
                    enemySpawner.ctr = 200;
                    break;



            }
            // Only reached by commands that do not return early. Unknown first words change
            // nothing and just log.
            Debug.Log("Value Out: (" + val + ")");

        }
  
    }

    public void switchMenus()
    {
        // turn on new menus
        ResetMenus();
        // gameMenu is turned on for every state, before the state-specific menus.
        gameMenu.SetActive(true);
        // Each of these states shows its own menus and returns, so the area switch below only runs
        // for other states.
        switch (gameVALUES.state)
        {
            case "miniGameMenu":
                miniGameMenu.SetActive(true);
                return;
            case "mainMenu":
                mainMenu.SetActive(true);
                return;
            case "selection":
                fieldMenu.SetActive(true);
                selectionMenu.SetActive(true);
                return;
            case "title":
                titleScreen.SetActive(true);
                return;
            case "slotSelect":
                slotMenu.SetActive(true);
                return;


        }
        // Areas other than "shellter" and "field" add no menu beyond gameMenu.
        switch (gameVALUES.area)
        {
            case "shellter":
                shellterMenu.SetActive(true);
                break;

            case "field":
                fieldMenu.SetActive(true);
                break;

        }
    }
    /// <summary>
    /// pauseButton is turned off here, but FixedUpdate turns it back on by mode on the next tick.
    /// </summary>
    void ResetMenus()
    {
        // turn off menus
        mainMenu.SetActive(false);
        gameMenu.SetActive(false);
        endScreen.SetActive(false);

        fieldMenu.SetActive(false);
        shellterMenu.SetActive(false);
        selectionMenu.SetActive(false);
        pauseButton.SetActive(false);
        titleScreen.SetActive(false);
        slotMenu.SetActive(false);
        miniGameMenu.SetActive(false);
    }
    void menuText()
    {
        // eggs pg
        eggText.text = gameVALUES.eggs.ToString();

        reserveText.text = "EGGS:\n" + gameVALUES.eggReserve.ToString();
        coopHunger.text = "FULLNESS:\n" + gameVALUES.coopHunger.ToString() + "%";
        thirstText.text = "THIRST:\n" + gameVALUES.coopThirst.ToString() + "%";
        // quota 
        quotaText.text = (gameVALUES.maxQuota - gameVALUES.quota).ToString() + " / " + gameVALUES.maxQuota.ToString();
        // eggs ps
        eggPSText.text = gameVALUES.eggPS.ToString("0.00") + " eggs/s";

        // chickoins
        chickoinsText.text = "Chickoins: " + gameVALUES.chickoins.ToString();

        // level text



        if (gameVALUES.mode == "mainGame")
        {
            switch (gameVALUES.gameMode)
            {
                case "endless":
                    // Endless mode shows a minutes:seconds clock; totaltime % 60 gives the seconds
                    // part, cut to whole seconds, e.g. 125.8 gives "05".
                    levelText.text = gameVALUES.minuteTime.ToString("0") + ":" + ((int)(gameVALUES.totaltime % 60)).ToString("00");
                        break;
                default:
                    levelText.text = gameVALUES.level.ToString() + " - " + gameVALUES.stage.ToString();
                        break;
            }
            
        }
        else
        {
            // Outside the main game, levelText shows the catch-or-crack highscore and the current
            // score on two lines, each followed by "x".
            levelText.text = gameVALUES.catchOrCrackHighscore.ToString() + "x" + "\n" + gameVALUES.score.ToString() + "x";
 
        }

        if (triviaMenu.activeInHierarchy)
        {
            triviaText.text = "<b>Did you know?</b>" + "\n" +  gameVALUES.trivaiFunFacts.currentFact;
        }

        // debug text
        if (debugTEXT != null)
        {
            // Debug text is built only when a debug label is assigned.
            debugMenuText();
        }
    }



    void setShellmanacText()
    {
        // Clears the shared buffer, so the panel shows only this tick's lines.
        writeText("reset");

        // fowl troops
        if (shellmanacPage == 1)
        {
            writeText(gameVALUES.selectedTroop.ToUpper());
            writeText("");

            writeText("Type: " + gameVALUES.troopType(gameVALUES.selectedTroop));
            writeText("Cost: " + gameVALUES.checkEggs(gameVALUES.selectedTroop));
            writeText("Cooldown: " + gameVALUES.returnTroopCD(gameVALUES.selectedTroop).ToString("0.0") + "s");


            writeText(gameVALUES.returnDescription(gameVALUES.selectedTroop));
            writeText("");


            // The upgrade level is read for the selected troop and then priced by
            // CalculateUpgradeCost.
            writeText("Upgrade Cost: " + gameVALUES.CalculateUpgradeCost(gameVALUES.returnTroopUpgrade(gameVALUES.selectedTroop)));

            // Troop types other than these four add no upgrade line.
            switch (gameVALUES.troopType(gameVALUES.selectedTroop))
            {
                case "broiler":
                    writeText("Upgrade increases damage.");
                    break;
                case "layer":
                    writeText("Upgrade increases egg production.");
                    break;
                case "grower":
                    writeText("Upgrade increases health.");
                    break;
                case "dressing":
                    writeText("Upgrade decreases cooldown.");
                    break;
            }

        }
        // shellwalkers
        if (shellmanacPage == 2)
        {
            writeText(selectedShellwalker.ToUpper());
            writeText("");

            writeText(SendShellWalkerDescription(selectedShellwalker));
        }

        if (shellmanacPage == 3)
        {
            writeText("Fun Facts");
            writeText("Number: " + (factIndex+1).ToString());
            // The fact text goes to its own label, not the buffer; factIndex has to be a valid
            // index into triviaFacts.
            shellTrivia.text = trivaiFunFacts.triviaFacts[factIndex].fact;
        }

        shellmanacText.text = tempText;
        shellCoinsText.text = "Chickoins: " + gameVALUES.chickoins.ToString();
    }

    /// <summary>
    /// Names not in the switch get an empty description.
    /// </summary>
    string SendShellWalkerDescription(string shellwalker)
    {
        switch (shellwalker)
        {
            case "shellwalker":
                return "A basic shellwalker. Average in all stats.";
            case "saltwalker":
                return "A speedy shellwalker that is more fragile but can switch lanes.";
            case "hardwalker":
                return "A tanky shellwalker that is slow but becomes fast once its shell is broken.";
        }
        return "";
    }
    void debugMenuText()
    {
        writeText("reset");
        // devPage is set by the "page" command; pages other than 0 and 1 leave the debug label
        // empty.
        switch (devPage)
        {
            case 0:
                writeText("General");
                writeText("Troop Index: " + gameVALUES.troopIndex.ToString());
                writeText("Selected Troop: " + gameVALUES.selectedTroop);
                // Shows how many seconds are left before the next spawn, e.g. interval 15 and
                // counter 6 shows 9.
                writeText("Enemy Counter: " + (enemySpawner.finalSpawnInterval - enemySpawner.ctr).ToString());

                writeText("GridID:" + playerMovement.gridSelectId.ToString());
                break;
            case 1:
                writeText("Slot CDs");
                // Writes one line per slot cooldown, each followed by "s".
                foreach (var CD in gameVALUES.troopCD)
                {
                    writeText(CD + "s");
                }
                break;
        }


        debugTEXT.text = tempText;
    }

    /// <summary>
    /// The string "reset" clears the buffer, so that exact text can never be written as a line.
    /// Every other call adds its text and a newline, which leaves a trailing newline.
    /// </summary>
    void writeText(string add)
    {
        if (add == "reset")
        {
            tempText = "";
            return;
        }
        tempText = tempText + add + "\n";

    }
}
