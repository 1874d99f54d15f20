/*
 * Runs the game's text dialogue: StartDialogue clears the previous run, lets addDialogue pick one
 * script block for the current level, stage and cutscene progress, and then shows its lines one at
 * a time. Each line is typed out letter by letter from FixedUpdate on a textSpeed timer, while the
 * Attack input action either completes the current line at once or moves to the next one. Lines
 * can switch on effect objects, cutscene pictures, sounds and voicelines through Effect, and every
 * line change clears those effects first. When the last line is passed or SkipDialogue is called,
 * control goes back to gameplay through gameVALUES, or, for the ending block, the playthrough
 * counter is saved and the credits state is entered. The index, letterIndex, dialogueSize and
 * fullDialogue fields carry the shared state, which nextLine sets up before nextLetter reads it.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

//Handles everything related to the dialogue (start, progress, end, etc.)
public class Dialogue : MonoBehaviour
{
    //references
    [Header("References")]
    gameVALUES gameValues;
    /// <summary>
    /// Panel shown while a dialogue runs; StartDialogue activates it and finishDialogue hides it.
    /// </summary>
    public GameObject dialogueMenu;
    /// <summary>
    /// Receives the typed text, including the TextMeshPro bold tags of the speaker header, so its
    /// string can be compared with fullDialogue to tell whether typing is done.
    /// </summary>
    public TextMeshProUGUI textUI;
    /// <summary>
    /// Portrait image; it is hidden at each new line and shown again only when the speaker matches
    /// an entry of characterNames.
    /// </summary>
    public UnityEngine.UI.Image dialogueSprite;

    //variables
    [Header("Variables")]
    public GameObject dialogueBg;
    /// <summary>
    /// Seconds between letters, compared against ctr in FixedUpdate. Because letters are only added
    /// on fixed steps, a fixedDeltaTime of 0.02 and a textSpeed of 0.05 make ctr reach 0.06 on the
    /// third step, so one letter appears every 0.06 seconds.
    /// </summary>
    public float textSpeed;
    /// <summary>
    /// Position of the current line in dialogueLines; StartDialogue sets it to -1 so the first
    /// nextLine call moves it to 0.
    /// </summary>
    private int index;
    /// <summary>
    /// Next character of the current line to type; 9999 is used as a value beyond any line length
    /// so the line counts as finished.
    /// </summary>
    private int letterIndex;
    /// <summary>
    /// Number of lines added while addDialogue fills the array, then lowered by one in
    /// StartDialogue so that during playback it holds the index of the last line.
    /// </summary>
    private int dialogueSize;
    /// <summary>
    /// Bold, upper-cased speaker name plus a newline, or empty for narration; it is put in the text
    /// box before the line itself starts typing.
    /// </summary>
    string beginnningDialogue;
    /// <summary>
    /// Header plus the whole line text: the exact string the text box should hold once typing has
    /// finished.
    /// </summary>
    string fullDialogue;
    /// <summary>
    /// Time collected since the last letter was added, in seconds.
    /// </summary>
    float ctr;
    /// <summary>
    /// Set by the first checkDialogue call that matches, so at most one script block is added per
    /// addDialogue run.
    /// </summary>
    bool dialogueSelected;

    //data
    [Header("Dialogue variables")]
    public Sprite[] characterSprites;
    /// <summary>
    /// Matched against each line's speaker with an exact, case-sensitive comparison; the sprite at
    /// the same position in characterSprites is shown for that speaker.
    /// </summary>
    public string[] characterNames;
    /// <summary>
    /// True while a dialogue is running; the input handler ignores presses and nextLine stops early
    /// when it is false.
    /// </summary>
    public bool doingDialogue;
    /// <summary>
    /// Named effect objects that a line can switch on by name; all of them are switched off before
    /// each line.
    /// </summary>
    public Effects[] effects;
    /// <summary>
    /// Cutscene pictures for lines with the intro effect, chosen by the line's effectModifier
    /// counting from 1.
    /// </summary>
    public Sprite[] introScenes;
    /// <summary>
    /// Same as introScenes, for lines with the outro effect.
    /// </summary>
    public Sprite[] outroScenes;
    /// <summary>
    /// Set to true at the start of addDialogue and to false when a cutscene block is picked.
    /// </summary>
    public bool finishedDialogue;
    /// <summary>
    /// Set by the ending block; when that dialogue ends it sends play to finishPlaythrough instead
    /// of back to gameplay. addDialogue clears it on each run, finishDialogue does not.
    /// </summary>
    bool exit;

    /// <summary>
    /// Serializable so the name and object pairs can be filled in from the Unity inspector.
    /// </summary>
    [System.Serializable]
    public struct Effects
    {
        public string name;
        public GameObject GameObject;
        public Effects(string name, GameObject GameObject)
        {
            this.name = name;
            this.GameObject = GameObject;
        }
    }

    /// <summary>
    /// One scripted line. effect names an entry of effects or the word intro or outro,
    /// effectModifier picks the cutscene picture, and audioEffect and voiceline are sound names
    /// handed to the sound manager.
    /// </summary>
    public struct DialogueLine
    {
        public string speaker;
        public string line;
        public string effect;
        public int effectModifier;
        public string audioEffect;
        public string voiceline;
        public DialogueLine(string speaker, string line, string effect = "", int effectModifier = 0, string audioEffect = "", string voiceline = "")
        {
            this.speaker = speaker;
            this.line = line;
            this.effect = effect;
            this.effectModifier = effectModifier;
            this.audioEffect = audioEffect;
            this.voiceline = voiceline;
        }
    }
    /// <summary>
    /// Filled at runtime by dialogue(); finishDialogue replaces it with a fresh array of 100
    /// entries.
    /// </summary>
    public DialogueLine[] dialogueLines;

    // Start is called before the first frame update
    void Start()
    {
        //Get the game values script from the game manager thats handling everything
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();

        ctr = 0;

        // Called here so the panel starts hidden, the line array exists and the component starts
        // outside a dialogue before any StartDialogue call.
        finishDialogue();
    }

    // FixedUpdate is called at a fixed time step
    void FixedUpdate()
    {
        //Check that the game isnt acting buggy
        if (gameValues.state != "dialogue" && doingDialogue)
        {
            //Finish the dialogue properly if it is
            finishDialogue();
        }

        //Check that the game is in a dialogue
        if (gameValues.pauseType != "dialogue") { return; }

        //Handles letter render speed
        ctr += Time.fixedDeltaTime;
        // When the timer passes textSpeed it is reset to zero rather than reduced, so any
        // overshoot is dropped and at most one letter is added per fixed step.
        if (ctr >= textSpeed)
        {
            ctr = 0;
            nextLetter();
        }
    }

    /// <summary>
    /// Subscribes to the project-wide Attack action; OnDisable removes the same handler, so
    /// enabling the object again does not stack a second handler.
    /// </summary>
    private void OnEnable()
    {
        //Enable the action to play player dialogue when attack button is activated
        InputSystem.actions.FindAction("Attack").performed += PlayerDialogue_performed;
    }

    private void OnDisable()
    {
        //Disable the action to play player dialogue when attack button is activated
        InputSystem.actions.FindAction("Attack").performed -= PlayerDialogue_performed;
    }

    //Handles the continuing or skipping to render the full text
    private void PlayerDialogue_performed(InputAction.CallbackContext obj)
    {
        //Check the game isnt paused or not in dialogue
        if (!doingDialogue || gameValues.pauseType == "gamePaused") { return; }

        //check the dialogue is done rendering, from clicking the button when the dialogue is still rendering
        if (textUI.text != fullDialogue)
        {
            //skip rendering and show full text
            letterIndex = 9999;
            // With letterIndex already past the end, later nextLetter calls from FixedUpdate only
            // reassign this full text, so the line stays complete until the next press.
            textUI.text = fullDialogue;
            return;
        }

        //move to the next dialogue line
        nextLine();

        //check dialogue has finished
        if (index > dialogueSize)
        {
            //finish the dialogue and set back to gameplay or quit to main menu
            finishDialogue();
            // exit was set by the ending block in addDialogue and is left alone by finishDialogue,
            // so it still tells where to go after the last line.
            if (exit)
            {
                finishPlaythrough();
            }
            else
            {
                // For ordinary blocks, control goes back to gameplay through the game manager.
                gameValues.setDialogue(false);
            }
            return;
        }


    }

    //Everything related to playing through every level and stage again
    void finishPlaythrough()
    {
        //increment the playthrough
        gameValues.level = 1;
        // Level and stage are reset before saving, so the saved slot starts the next playthrough
        // from the first stage with the raised counter.
        gameValues.stage = 1;
        gameValues.playThroughs += 1;

        //save the increment, so it doesnt set back on quitting
        gameValues.SaveData(gameValues.currentSaveSlot);

        //go to the credits
        gameValues.setState("credits");
    }

    /// <summary>
    /// Types one character of the current line per call. When the line is null or every character
    /// is already shown, it writes fullDialogue instead, so calls after the end leave the text
    /// complete. A typing sound plays for each character except spaces.
    /// </summary>
    void nextLetter()
    {
        //Get next character of level dialogue
        char[] letters = null;
        // A null line, meaning a slot never written by dialogue(), skips the character array; the
        // same null check guards the indexing below.
        if(dialogueLines[index].line != null)
        {
            letters = dialogueLines[index].line.ToCharArray();
        }

        //Check the dialogue is not over
        if (dialogueLines[index].line != null && letterIndex < letters.Length)
        {
            //print the character
            textUI.text += letters[letterIndex];

            //play type sound
            if (letters[letterIndex] != ' ')
                gameValues.soundManager.Play("dialogue");

            //move to next letter
            letterIndex++;
        }
        else
        {
            //finish the line dialogue by showing all the text
            textUI.text = fullDialogue;
        }
    }

    /// <summary>
    /// Ends the dialogue at once from outside the input handler, stopping any voice, then goes to
    /// the credits path or back to gameplay just as reaching the last line would.
    /// </summary>
    public void SkipDialogue()
    {
        //Finish the dialogue
        finishDialogue();

        //remove any voice that is playing
        gameValues.soundManager.Stop("voice", "allType");

        //go to the menu stage if thats what the dialogue was setup for
        if(exit)
        {
            finishPlaythrough();
        }
        //back to gameplay if thats what the dialogue was setup for
        else
        {
            gameValues.setDialogue(false);
        }
    }

    /// <summary>
    /// Moves to the next line: clears effects and text, advances index, then builds the speaker
    /// header, portrait, full text and effects before typing the first letter. StartDialogue calls
    /// it once for the first line, and the input handler calls it on each press after a line is
    /// fully shown.
    /// </summary>
    void nextLine()
    {
        //reset the effects involved with dialogue
        ResetEffects();

        //store the dialogue sprite
        Sprite characterSprite = null;

        //reset the dialogue
        resetLine();
        // Once index passes dialogueSize the caller ends the dialogue; this method only returns.
        index++;

        //Reset dialogue character sprite
        dialogueSprite.gameObject.SetActive(false);

        //Check if dialogue is out of bounds, if so then stop the function
        if (index > dialogueSize || !doingDialogue) { return; }

        //start the speaking dialogue as name one line above then following full dialogue under it
        if (dialogueLines[index].speaker == "")
        {
            // Narration lines have no speaker, so no header is shown.
            beginnningDialogue = string.Empty;
        }
        else
        {
            // ToUpper is applied only to the shown header, which puts the name in bold on its own
            // line; the portrait lookup below still compares the original speaker string.
            beginnningDialogue = "<b>" + dialogueLines[index].speaker.ToUpper() + "</b>\n";
        }

        //get the correct dialogue sprite for the character that is speaking
        for (int i = 0; i < characterNames.Length; i++)
        {
            // The first matching name wins; if none matches, characterSprite stays null and the
            // portrait stays hidden.
            if (characterNames[i] == dialogueLines[index].speaker)
            {
                // characterSprites must have an entry at every position where characterNames has a
                // name.
                characterSprite = characterSprites[i];
                break;
            }
        }

        //Check a character is selected
        if (characterSprite != null)
        {
            //set the sprite to the selected characters
            dialogueSprite.gameObject.SetActive(true);
            dialogueSprite.sprite = characterSprite;
        }

        //Get the full dialogue
        fullDialogue = beginnningDialogue + dialogueLines[index].line;

        //set the dialogue ui to the speaker part of the dialogue only
        textUI.text = beginnningDialogue;

        //add the effects, audio, and voiceline
        Effect(dialogueLines[index].effect, dialogueLines[index].effectModifier, dialogueLines[index].audioEffect, dialogueLines[index].voiceline);

        //show the first letter of the dialogue
        nextLetter();
    }

    /// <summary>
    /// Ends any dialogue: hides the panel, drops all lines by replacing the array, and clears the
    /// text. It leaves exit unchanged so callers can still read it afterwards.
    /// </summary>
    public void finishDialogue()
    {
        doingDialogue = false;
        dialogueMenu.SetActive(false);

        // Fixed capacity of 100 lines; dialogue() writes at dialogueSize without its own bounds
        // check, so a block with more lines would throw an IndexOutOfRangeException.
        dialogueLines = new DialogueLine[100];
        dialogueSize = 0;

        resetLine();
    }

    /// <summary>
    /// Clears the typing state for a new line: letter position, text box, header and active
    /// effects.
    /// </summary>
    void resetLine()
    {
        letterIndex = 0;
        textUI.text = string.Empty;
        beginnningDialogue = string.Empty;
        ResetEffects();
    }

    /// <summary>
    /// Entry point for a dialogue run. The order finishDialogue, addDialogue, size adjustment, then
    /// nextLine with index at -1 is what makes the first nextLine land on the first line.
    /// </summary>
    public void StartDialogue()
    {
        //Finish the last dialogue instance
        finishDialogue();

        //Start a new dialogue
        doingDialogue = true;
        dialogueMenu.SetActive(true);

        //Add dialogue datas for the checkpoint or enemy
        addDialogue();

        //A workaround due to the nextLine() logic
        dialogueSize -= 1;

        //End the dialogue if there isnt something to print
        if (dialogueSize < 0)
        {
            // If no block matched, dialogueSize went from 0 to -1, so the dialogue is closed and
            // gameplay resumes. The nextLine call below then returns early because doingDialogue
            // is now false.
            finishDialogue();
            gameValues.setDialogue(false);
        }

        //Set up the first line
        index = -1;
        // index is -1 here, so nextLine moves it to 0. For example, a block of 19 lines leaves
        // dialogueSize at 18, and the dialogue ends on the press that moves index to 19.
        resetLine();
        nextLine();
        return;
    }


    //dialogue
    void dialogue(string speaker, string dialogue, string effect = "", int effectModifier = 0, string audioPlay = "", string voiceline = "")
    {
        // Appends a line at the next free slot; addDialogue calls this in script order, so lines
        // play in the order they are written.
        dialogueLines[dialogueSize] = new DialogueLine(speaker, dialogue, effect, effectModifier, audioPlay, voiceline);
        dialogueSize += 1;
    }

    /// <summary>
    /// Switches off every effect object; each entry needs a GameObject assigned.
    /// </summary>
    void ResetEffects()
    {
        //Disable effect objects
        for(int i = 0; i < effects.Length; i++)
        {
            effects[i].GameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies a line's presentation. Defaults are set first, top-left black text on the dialogue
    /// background, so a previous cutscene's layout does not carry over; intro and outro then switch
    /// to the cutScene entry with a picture, bottom-aligned white text and no background.
    /// </summary>
    void Effect(string effect, int effectModifier, string audioEffect = "", string voiceline = "")
    {
        //Reset voice sound
        gameValues.soundManager.Stop("voice", "allType");

        //effect name and character name split
        string effectName = effect;
        string characterName = "";

        //Text formatting settings
        textUI.alignment = TextAlignmentOptions.TopLeft;

        //Set the black background of dialogue
        dialogueBg.SetActive(true);

        textUI.color = Color.black;

        //cutscenes
        
        //get intro or outro text
        if (effectName == "intro" || effectName == "outro")
        {
            // The intro or outro word is kept in characterName to pick the picture array, while
            // effectName becomes cutScene to find the shared effect object.
            characterName = effectName;
            effectName = "cutScene";
        }

        //set effect gameobject for each effect that isnt nothing
        GameObject effectObject = null;
        // Only the first effect entry with the matching name is switched on; an empty effect
        // string matches only an entry whose name is empty.
        for (int i = 0; i < effects.Length; i++)
        {
            if (effects[i].name == effectName)
            {
                effectObject = effects[i].GameObject;
                effectObject.SetActive(true);
                break;
            }
        }

        //handles cutscene stuff seperately
        if (effectName == "cutScene")
        {
            if (characterName == "intro")
            {
                // effectModifier counts from 1, so modifier 3 shows introScenes[2]; effects needs
                // a cutScene entry whose object has an Image component.
                effectObject.GetComponent<Image>().sprite = introScenes[effectModifier - 1];
            }
            else if (characterName == "outro")
            {
                effectObject.GetComponent<Image>().sprite = outroScenes[effectModifier - 1];
            }
            
            //text formatting for cutscenes
            textUI.alignment = TextAlignmentOptions.Bottom;
            // Hiding the background lets the cutscene picture show behind the white text.
            dialogueBg.SetActive(false);

            //Set color to white for cutscenes
            textUI.color = Color.white;
        }

        //Set the audio effect of the Dialogue
        gameValues.soundManager.Play(audioEffect);
        // Sound and voice names go straight to the sound manager, including the empty defaults of
        // lines that set neither.
        gameValues.soundManager.Play(voiceline);
    }

    /// <summary>
    /// Builds the script for the current progress. Blocks are tested top to bottom and the first
    /// one whose checkDialogue passes is added; dialogueSelected then makes every later check fail.
    /// Because the intro block is tested before the plain block with the same arguments, the intro
    /// plays the first time and the plain block on later runs.
    /// </summary>
    void addDialogue()
    {
        //Reset dialogue values
        dialogueSelected = false;
        // Stays true unless a cutscene block is chosen, in which case checkDialogue sets it to
        // false.
        finishedDialogue = true;
        // Cleared so that only the ending block below can make this run end in the credits.
        exit = false;

        /////INTRO/////

        //Intro cutscene
        if (checkDialogue(1, 1, 1))
        {
            // First intro line: intro with modifier 1 shows the first introScenes picture and
            // plays the intro sound; later lines pass an empty audio name and only a voiceline.
            dialogue("", "Sheldon yawns and stretches his arms.", "intro", 1, "intro", "introNarrator1");
            dialogue("sheldon", "Wow, beautiful day out today. Perfect for tending to the farm!", "intro", 1, "", "introShelldon1");

            dialogue("", "Sheldon puts his farmer hat on and leaves his bedroom, stepping out into the farm.", "intro", 2, "", "introNarrator2");
            dialogue("", "Sheldon looks around, observing his poultry farm for anything wrong. He then sees that the chicken coop has no more feed and goes to restock it.", "intro", 3, "", "introNarrator3");
            dialogue("sheldon", "Hmm… The hens and the roosters look healthy today which is good, let’s check on their eggs.", "intro", 3, "", "introShelldon2");
            dialogue("", "Shelldon walks towards the egg storage of the chicken coop, he inspects the eggs for their quality.", "intro", 3, "", "introNarrator4");
            
            dialogue("sheldon", "The eggs look great too. Nice firm shell, good weight, although...", "intro", 3, "", "introShelldon3");
            dialogue("", "Sheldon notices something amiss from his peripheral vision. He notices a strange looking egg.", "intro", 4, "", "introNarrator5");
            dialogue("", "It was coated with an ominous purple color and had a purple ankh symbol. He approaches this egg, gulping with a cold sweat.", "intro", 4, "", "introNarrator6");
            dialogue("sheldon", "This is… certainly not normal. What on Earth is up with this egg? It looks… cursed.", "intro", 4, "", "introShelldon4");
            dialogue("", "Sheldon takes a deep breath, sighs and musters up the courage to inspect the egg.", "intro", 4, "", "introNarrator7");
            dialogue("", "He picks it up and starts inspecting it. Moments later, the egg starts emitting a scary purple aura.", "intro", 4, "", "introNarrator8");
            dialogue("sheldon", "Uh oh… why did it suddenly start—", "intro", 4, "", "introShelldon5");
            dialogue("", "Suddenly, the cursed egg opened a portal from under Sheldon, sending him to somewhere unknown.", "intro", 5, "", "introNarrator9");
            dialogue("sheldon", "Wo-woah!!!", "intro", 5, "", "introShelldon6");
            // blackScreen names an effect entry; its modifier is not read, because pictures are
            // only chosen for cutscene lines.
            dialogue("", "Sheldon gets sent falling down, going into freefall, falling deeper and deeper into the abyss of the unknown.", "blackScreen", 5, "", "introNarrator10");
            dialogue("sheldon", "Waaahhh!!! AEUUGGHH! Ow..", "blackScreen", 5, "", "introShelldon7");

            dialogue("shelldon", "Ugh… where am I…?", "intro", 6, "", "introShelldon8");
            dialogue("", "Shelldon grasps his aching head and slowly gets up, but he notices that his entire body has changed.", "intro", 6, "", "introNarrator11");
            dialogue("shelldon", "AAAHHH!! What… w-what has happened to me?!", "intro", 6, "", "introShelldon9");
            dialogue("", "Shelldon starts freaking out, inspecting his now egg-shaped body.", "intro", 6, "", "introNarrator12");

            dialogue("", "Somebody sneakily approaches Shelldon, but he accidentally steps on a twig and it snaps.", "intro", 7, "shellWalkerHit", "introNarrator13");
            dialogue("shelldon", "U-uwaahh!! W-who’s there?!?!", "intro", 7, "", "introShelldon10");
            dialogue("???", "S-shhh!! Calm down! I’m here to help you. Quickly! We have to hide before they spot us!", "intro", 8, "", "introEggsy1");
            dialogue("shelldon", "E-eehh?! Before who spots us?!", "intro", 8, "", "introShelldon11");
            dialogue("???", "We don’t have time! I’ll explain it later!!", "intro", 8, "", "introEggsy2");
            dialogue("", "Shelldon hesitates, but sees scary looking Egg People and reluctantly agrees.", "intro", 8, "", "introNarrator14");
            dialogue("shelldon", "A-alright fine!!", "intro", 8, "", "introShelldon12");
            dialogue("???", "Great, let’s go!", "intro", 9, "", "introEggsy3");
            dialogue("", "??? starts running towards a Poultry farm and Shelldon starts following him.", "intro", 9, "", "introNarrator15");
        }


        /////LEVEL 1/////

        //LEVEL 1 STAGE 1
        if (checkDialogue(1, 1, 0))
        {
            // Each stage block passes an audioEffect name on its first line only; its other lines
            // use the defaults and play no effect or voice.
            dialogue("eggsy","Hide in here, we should be safe here!", "", 0, "dialogue1&2");
            dialogue("shelldon","O-okay, but why are we hiding? And what is this place?");
            dialogue("eggsy","We're hiding from the Shellwalkers!");
            dialogue("eggsy", "They're Egg People just like us, but they've gone insane from the lack of food, and now they're trying to eat us!");
            dialogue("shelldon","What could've caused the food shortage? Shouldn't there be restaurants and stores?");
            dialogue("eggsy","It was the rich and powerful who caused the food shortage.");
            dialogue("eggsy", "They hoarded all the food for themselves, and now the rest of us are starving. The Shellwalkers are just...");
            dialogue("eggsy", "those who resorted to eating other Egg People...");
            dialogue("eggsy", "Anyways, I'm Eggsy! And this is the Shellter, my very own poultry farm here in the world of Eggtopia!");
            dialogue("shelldon", "I-i'm Shelldon, nice to meet you Eggsy.");
            dialogue("shelldon", "And wait, you said poultry farm right?");
            dialogue("eggsy","That's right!");
            dialogue("shelldon", "Then we should be able to sell the eggs off and help the other Egg People with a new food source!");
            dialogue("eggsy", "You're right!--");
            dialogue("shellwalker", "Graaagghhh..!!");
            dialogue("shelldon","Woah! W-what was that?!");
            dialogue("eggsy", "Uh oh, they're here! Quick Shelldon, to our battlestations!");
            dialogue("shelldon", "Battlestations?!");
            dialogue("eggsy", "Don't worry, I'll teach you the ropes as we go!");
        }

        //LEVEL 1 STAGE 2
        if (checkDialogue(2, 1, 0))
        {
            dialogue("shelldon","Phew! Alright, we were able to fend them off.", "", 0, "dialogue1&2");
            dialogue("eggsy","Well done Shelldon! You did so well in fact, it's like you've had previous experience managing a poultry farm...");
            dialogue("shelldon", "Well actually--");
            dialogue("eggsy", "Anyways! My friend Eggward should be on his way back now.");
            dialogue("eggsy", "He went on an expedition to find and gather more materials for the Shellter.");
            dialogue("eggsy", "In the meantime, we should go sell our eggs off at the nearby village of Yolk Town.");
            dialogue("shelldon", "Yeah! That way, we could both make money and provide the Egg People with a new food source!");
            dialogue("eggsy", "Exactly! Let's go!");
            // A blackScreen line with no voice or modifier, used here for the time-skip narration.
            dialogue("", "A few hours later...", "blackScreen");
            dialogue("eggsy","Alright! We made a decent bit of money, and they have more food!");
            dialogue("shelldon","Yeah!");

            dialogue("eggward", "Hello, I'm back. What did I miss?");
            dialogue("eggsy", "Eggward! You're back!");
            dialogue("eggward", "Yeah, I brought a bunch of materials like wood and metal for the Shellter.");
            dialogue("eggward", "Looks like we have a new face around here too.");
            dialogue("eggsy", "Yeah! Shelldon, this is Eggward! He's a good friend of mine and he's been helping me out with the Shellter for a while now.");
            dialogue("eggsy", "Eggward, this is Shelldon! He just recently entered Eggtopia, but he's getting the hang of it pretty quickly!");
            dialogue("shelldon", "H-hi! I'm Shelldon. It's nice to meet you Eggward!");
            dialogue("eggward", "Likewise Shelldon. So you're from the human world too huh? How did you end up here?");
            dialogue("shelldon", "I touched a purple, cursed egg in my poultry farm, and a portal suddenly appeared under me. I fell through, and here I am.");
            dialogue("eggward", "That darn cursed egg strikes again huh? Well, we should--");
            dialogue("saltwalker", "Grraaahh...");
            dialogue("shellwalker", "Food..!");
            dialogue("eggsy", "Uh oh, they're back!");
            dialogue("eggward", "Everyone, to your stations!");
        }
        
        //LEVEL 1 STAGE 3
        if(checkDialogue(3, 1, 0))
        {
            dialogue("shelldon", "huff puff", "", 0, "dialogue3&4");
            dialogue("shelldon", "...I feel like there were more of them this time");

            dialogue("eggwin", "Hello? Hellooo??");
            dialogue("eggward", "Oh, it looks like someone's at the front door.");
            dialogue("eggsy", "Let's go check it out!");
            dialogue("", "The three open the Shellter door", "blackScreen");
            dialogue("eggwin", "Oh thank goodness there's Egg People here!");
            dialogue("eggwin", "P-please, you have to help me! I'm being chased! I know it!");
            dialogue("eggward", "I think he has a few screws loos--");
            dialogue("eggsy", "We'd be happy to help! Come on in!");
            dialogue("eggwin", "T-thank you so much!");
            dialogue("eggward", "Hey wait--");
            dialogue("shelldon", "There's no stopping him, haha.");

            dialogue("eggsy", "Welcome to the Shellter! I'm Eggsy! The one with the headband is Eggward, and the one with the straw hat is Shelldon!");
            dialogue("shelldon", "H-hi!");
            dialogue("eggward", "Hello.");
            dialogue("eggwin", "U-uhm.. hi! I'm Eggwin..! I-i live in the nearby village of Yolk Town.");
            dialogue("shelldon", "Hey, isn't that where we sold our eggs off?");
            dialogue("eggsy", "Yeah!");
            dialogue("eggwin", "I saw you guys deliver the eggs there, it really helped us out!");
            dialogue("eggward", "Speaking of, don't we have more eggs to sell off today?");
            dialogue("shelldon", "Yeah, Eggwin arrived right after we were defending the Shellter from the Shellwalkers");
            dialogue("eggsy", "Perfect! Why don't you come along with us!");
            dialogue("eggwin", "O-oh, uhm, s-sure!!");
            dialogue("eggsy", "Let's gooo!!");

            dialogue("", "A few hours later...", "blackScreen");
            dialogue("shelldon", "That went great!");
            dialogue("eggwin", "Yeah! The village is doing much better now thanks to you guys.");
            dialogue("eggwin", "But I still can't shake off the feeling that we were being followe--");
            dialogue("shellwalker", "Hrnghh...");
            dialogue("saltwalker", "Grarghh..");
            dialogue("eggward", "Well it looks like you're paranoia wasn't unfounded.");
            dialogue("eggsy", "Positions everyone!");
        }

        //LEVEL 1 STAGE 4
        if(checkDialogue(4, 1, 0))
        {
            dialogue("shelldon", "Phew! Those flies were really annoying!", "", 0, "dialogue3&4");
            dialogue("eggward", "Didn't know the Shellwalkers could bring an infestation along with 'em ");
            dialogue("eggsy", "Yeah! Thankfully our insecticide was plenty capable of wiping them out!");
            dialogue("eggwin", "Looks like there's a storm a-brewing as well. This isn't looking good...");

            dialogue("megg", "Hello?? Is anybody homee?");
            dialogue("eggwin", "S-somebody's at the door!");
            dialogue("eggsy", "I'll get it!");
            dialogue("", "Eggsy goes and opens the Shellter door", "blackScreen");
            dialogue("megg", "Woah! Uhm, h-hi! I'm looking for shelter for the coming storm. Can I stay here for a bit?");
            dialogue("eggsy", "Sure, come on in!");
            dialogue("megg", "Thank you so much! I'm Megg.");
            dialogue("megg", "I'm a researcher from New Yolk city, but due to the Shellwalkers I'm currently conducting my research in Yolk Town");
            dialogue("eggsy", "Hi Megg, nice to meet you! I'm Eggsy, the owner of this poultry farm!");
            dialogue("eggward", "I'm Eggward, nice to meet you.");
            dialogue("eggwin", "I'm Eggwin..!");
            dialogue("shelldon", "I'm Shelldon! Nice to meet you.");
            dialogue("megg", "It's nice to meet you all. Though, I noticed that you have a stockpile of eggs here.");
            dialogue("megg", "Are you going to be selling them?");
            dialogue("eggward", "Good eye Megg, indeed.");
            dialogue("eggsy", "Yeah! Why don't you come with us?");
            dialogue("eggsy", "It'll be great to have more helping hands, maybe we could even come back before the storm hits!");
            dialogue("megg", "Haha, alright then. Let's go!");

            dialogue("", "A few hours later...", "blackScreen");
            dialogue("megg", "Phew!");
            dialogue("eggwin", "Just in time before the storm hit..");
            dialogue("megg", "Honestly, I didn't think we'd make it in time.");
            dialogue("shelldon", "I just hope we won't have to deal with any Shellwalkers this time.");
            dialogue("shelldon", "Surely the storm would drive them away right?");
            dialogue("", "pzzzt CRAASSHH");
            dialogue("hardwalker", "Hrrrnghh..");
            dialogue("eggward", "Well?");
            dialogue("shelldon", "Nevermind. Get ready everyone!");
        }

        //LEVEL 1 STAGE 5
        if(checkDialogue(5, 1, 0))
        {
            dialogue("shelldon", "Jeez, they're getting tougher and tougher!", "", 0, "dialogue5");
            dialogue("megg", "There's even that new armored type that I've never seen before in all my years of researching..");
            dialogue("eggwin", "But at least we fended them off... right?");
            dialogue("eggward", "Yeah, and we have to. If we can't sell our eggs off, everyone will be toast.");
            dialogue("eggwin", "D-don't say that!");

            dialogue("", "The sounds of Shellwalkers being destroyed can be heard outside");
            dialogue("eggsy", "Hey everyone, do you hear that?");
            dialogue("shelldon", "Wait, haven't we already retreated the Fowl Troops? What else could be destroying the Shellwalkers?");
            dialogue("", "They open the Shellter door to see a girl in a black jacket and sunglasses pummeling Shellwalkers with a baseball bat");

            dialogue("megg", "Woah... she's so cool!!");
            dialogue("", "She finishes off the last Shellwalker and notices the others inside the Shellter.");
            dialogue("eggatha", "Oh dear, I'm sorry. I didn't notice that there were people here.");
            dialogue("", "She approaches the Shellter");
            dialogue("eggatha", "Hello everyone, my name is Eggatha. Sorry for the rather unsightly view earlier.");
            dialogue("eggatha", "I'm a 'researcher', I collect the shells of these pesky Shellwalkers for my reasearch.");
            dialogue("eggsy", "Hello Eggatha! I'm Eggsy, the owner of this poultry farm. This is Eggward, Shelldon, Eggwin, and Megg.");
            dialogue("", "The other four introduce themselves");
            dialogue("eggatha", "Oh, so you lot are the ones selling eggs off at Yolk Town. You've done very good work.");
            dialogue("eggatha", "The village has even started shipping eggs to New Yolk City too. The food shortage is coming to an end thanks to you guys.");
            dialogue("eggward", "That's great to hear.");
            dialogue("megg", "Yeah! But wait, you're a researcher too?!");
            dialogue("eggatha", "Yes my dear, the same as you.");
            dialogue("", "Megg is starstruck by Eggatha");
            dialogue("shelldon", "Anyways! Won't we have to sell our eggs off soon?");
            dialogue("eggsy", "Yeah! You should come with us Eggatha--");
            dialogue("", "Before Eggsy could finish his sentence, a volcano erupts");
            dialogue("eggwin", "What the?!");
            dialogue("eggatha", "Well, volcano or not, I would love to go with you all.");
            dialogue("eggward", "We should probably get going now before the ashfall gets worse.");
            dialogue("shelldon", "Right, let's go everyone!");
            dialogue("", "An hour and a half later...", "blackScreen");

            dialogue("eggwin", "Okay, we got back before the ashfall got worse!");
            dialogue("hardwalker", "Grr..");
            dialogue("saltwalker", "Hnrghh..");
            dialogue("shellwalker", "Blerrghh...");
            dialogue("eggatha", "Though it looks like a volcano isn't stopping them.");
            dialogue("shelldon", "Protect the Shellter everyone!");
        }

        //LEVEL 1 STAGE 6
        if(checkDialogue(6, 1, 2))
        {
            // Set before the lines are added; it makes the end of this block run
            // finishPlaythrough.
            exit = true;
            dialogue("", "As they finish off this last wave of Shellwalkers, the volcano erupts once more.", "outro", 1, "outro", "outroNarrator1");
            dialogue("eggwin", "What's happening now?!.", "outro", 1, "", "outroEggwin1");
            dialogue("", "BOOM!!", "outro", 2, "explosion");
            dialogue("megg", "Woah!!!", "outro", 2, "", "outroMegg1");
            dialogue("eggatha", "Don't be afraid darling.", "outro", 2, "", "outroEggatha1");

            dialogue("", "The cursed egg comes out bursting from the volcano.", "outro", 3, "", "outroNarrator2");
            dialogue("shelldon", "Wait, isn't that--", "outro", 3, "", "outroShelldon1");
            dialogue("eggward", "Yes, our ticket home.", "outro", 3, "", "outroEggward1");
            dialogue("", "It heads straight for the Shellter", "outro", 4, "", "outroNarrator3");
            dialogue("eggsy", "To the Shellter everyone!", "outro", 4, "", "outroEggsy1");
            dialogue("", "and lands in one of the nests", "outro", 5, "", "outroNarrator4");

            dialogue("shelldon", "Why did it choose to appear now?", "outro", 6, "", "outroShelldon2");
            dialogue("eggatha", "Remember what I told you all dear? Selling all those eggs has greatly helped the food supply.", "outro", 6, "", "outroEggatha2");
            dialogue("eggatha", "And with that, people are no longer turning into Shellwalkers from feasting on eachother.", "outro", 6, "", "outroEggatha3");
            dialogue("megg", "So Eggtopia was pleased and will let us go home now?", "outro", 6, "", "outroMegg2");
            dialogue("eggwin", "I-i suppose so..", "outro", 6, "", "outroEggwin2");
            dialogue("eggward", "After everything we went through we finally get to go home.", "outro", 6, "", "outroEggward2");
            dialogue("eggsy", "I know I should be happy but... I can't help but be sad that we're all saying goodbye now.", "outro", 6, "", "outroEggsy2");
            dialogue("eggward", "Hey, don't be sad. It'll all be okay. Who knows? We all might see eachother in the human world.", "outro", 6, "", "outroEggward3");
            dialogue("eggsy", "I guess you're right, haha.", "outro", 6, "", "outroEggsy3");
            dialogue("shelldon", "Yeah! I'm sure we'll all meet each other again!", "outro", 6, "", "outroShelldon3");
            dialogue("eggatha", "Well, it's time to go home now my dearies.", "outro", 6, "", "outroEggatha4");
            dialogue("shelldon", "Mhm.", "outro", 6, "", "outroShelldon4");

            dialogue("", "Everyone bids eachother goodbye, some teary eyed, and some optimistic.", "outro", 6, "", "outroNarrator5");
            dialogue("", "Shelldon touches the cursed egg", "outro", 7, "", "outroNarrator6");
            // Modifier 0 is not read here, because blackScreen lines do not pick a picture.
            dialogue("", "and everyone in Eggtopia is sent home.", "blackScreen", 0, "", "outroNarrator7");

            dialogue("sheldon", "GASP Where am I?! Wait, I'm... home.", "outro", 8, "", "outroShelldon5");
            dialogue("", "Sheldon gets up and inspects everything around the farm.", "outro", 8, "", "outroNarrator8");
            dialogue("sheldon", "Everything seems to be okay. And that cursed egg is... gone.", "outro", 8, "", "outroShelldon6");
            dialogue("sheldon", "Perhaps it was all a dream...", "outro", 9, "", "outroShelldon7");
            dialogue("", "Sheldon goes to sit on his couch and turns the TV on.", "outro", 9, "", "outroNarrator9");
            // Uses the defaults for audioEffect and voiceline, so only outro picture 9 is shown,
            // with no voice.
            dialogue("News Reporter","Breaking news! Many people from different walks of life who disappeared months ago have reappeared all at once!", "outro", 9);
            dialogue("", "One by one, people appeared on the screen, with Sheldon recognizing some of them.", "outro", 10, "", "outroNarrator10");
            dialogue("sheldon","Huh, perhaps it wasn't a dream.", "outro", 10, "", "outroShelldon8");
            // Last line of the ending; the next press moves index past dialogueSize and leads to
            // finishPlaythrough.
            dialogue("", "END.", "blackScreen");
        }

        checkDialogue(6, 1);
    }

    //Check if there is dialogue set for that stage, and if it isnt part of a cutscene then play it anyways
    bool checkDialogue(int level, int stage, int cutsceneNum = 0)
    {
        //check if it part of a cutscene
        // A cutsceneNum of 0 means the block is ordinary stage dialogue and can be picked every
        // time.
        bool isCutscene = cutsceneNum != 0;

        //check all valid conditions
        if (level == gameValues.level && stage == gameValues.stage && !dialogueSelected && (!isCutscene || gameValues.cutsceneValue < cutsceneNum))
        {
            //set the cutscene number if its part of a cutscene
            if (isCutscene)
            {
                // Storing the number makes this cutscene fail the cutsceneValue test afterwards,
                // so it plays once. For example, with cutsceneValue 0 the intro (1) passes and
                // stores 1; the outro (2) later passes since 1 is less than 2 and stores 2.
                gameValues.cutsceneValue = cutsceneNum;
                finishedDialogue = false;
            }

            //dialogue has been selected, doesnt need to be set again
            dialogueSelected = true;

            // Callers add their block's lines only on true. The first argument is matched against
            // gameValues.level and the second against gameValues.stage.
            return true;
        }

        // Returned when level or stage do not match, a block was already chosen in this run, or
        // the cutscene number is not above the stored cutsceneValue.
        return false;
    }
}
