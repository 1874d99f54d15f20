using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives one inventory-style slot; slotType picks where the content comes from, and the visuals
/// are rebuilt from game state every physics tick.
/// </summary>
public class slotScript : MonoBehaviour
{
    private gameVALUES gameValues;
    private UIScripts uiScripts;
    // My Object.
    [SerializeField] private GameObject slot;
    [SerializeField] private GameObject cd;
    [SerializeField] private GameObject select;
    [SerializeField] private GameObject label;
    [SerializeField] private GameObject imageSlot;
    [SerializeField] private GameObject slotNumbering;
    private TextMeshProUGUI labelText;
    private TextMeshProUGUI slotNumberingText;
    private RectTransform cdRect;
    
    // My Color : "0-255, 0-255, 0-255"
    
    // Empty : 171, 134, 96
    // Selection : 208, 186, 150
    // Troop : 242, 216, 189
    // CD : 84, 67, 49
    
    // My Values.
    public int slotID;
    public string slotType;
    private float cdMaxSize; // returns size from selected game object.
    private float myCD;
    private float myCDMaxSize;
    private string slotShowDesignation;
    private Image myImage;
    private Image SpriteImage;
    private bool selected;
    private string myName; // name of the troop/item in image slot.
    private RectTransform myRectTransform;
    private Vector2 myPosition;
    [SerializeField] private Sprite[] shellwalkerSprites;
    [SerializeField] private Sprite[] itemSprites;
    private playerMovement playerScript;
    private bool hotkeyActivated;
    private bool selectable;
    private bool pressCheck;
    private bool hidden;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        this.gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        this.uiScripts = FindAnyObjectByType<UIScripts>();
        playerScript = FindAnyObjectByType<playerMovement>();
        myImage = slot.GetComponent<Image>();
        labelText = label.GetComponent<TextMeshProUGUI>();
        slotNumberingText = slotNumbering.GetComponent<TextMeshProUGUI>();
        myRectTransform = slot.GetComponent<RectTransform>();
        cdRect = cd.GetComponent<RectTransform>();
        myPosition = cdRect.position;
        
        // set cd max size to current size of sizes.
        this.cdMaxSize = cdRect.sizeDelta.y;

        SpriteImage = imageSlot.GetComponent<Image>();
    }

    /// <summary>
    /// Runs each fixed step: CheckType resets and refills the state first, then the looks,
    /// selection box, cooldown bar and hotkey are derived from it.
    /// </summary>
    void FixedUpdate()
    {

        // check type, which will check if there is something in this slot to show.
        CheckType();
        // if we have "empty", disable the select, cd, and sprite.

        if (this.myName == "empty")
        {
            // if we have empty, disable misc.
            this.select.SetActive(false);
            this.cd.SetActive(false); // would have been canceled out when setting to empty. safeguard.
            this.setMySpriteImage(null); // disable sprite.

            this.slotNumbering.SetActive(false);
            return; // no necessary code.
        }

        // check what we have, and set sprite to show.
        Sprite thisSprite = null;
        switch (slotShowDesignation)
        {
            // case fowl
            case "fowltroop":
                thisSprite = gameValues.returnSpriteOfTroop(this.myName);
                break;

            case "shellwalker":
                // Throws if returnShellwalkerIndex gives an index outside the shellwalkerSprites
                // array set in the inspector.
                thisSprite = shellwalkerSprites[uiScripts.returnShellwalkerIndex(this.myName)];
                break;

            case "items":
                // A negative slotID marks the slot that mirrors the currently chosen item, so it
                // follows itemIndex instead of its own position.
                if (slotID <= -1) { 
                    thisSprite = itemSprites[gameValues.itemIndex];
                } else {
                    thisSprite = itemSprites[slotID];
                }
                break;
        }
        // repeat step for cooldown. This cooldown will modulate the ratio to make it go up. rect transform.
        // example, slot size is 10. We then multiple the ratio by 10, giving us a 0 -> 10, contracting
        // going up when the cd is increased.
        
        // step: check if we have 0 cd, and disable if we do.
        
        // then set color to slot, for now it will just be the color of the select thing.
        Color slotColor = new Color(171f/255f, 134f/255f, 96f/255f);
        if (hidden == true)
        {
            slotColor = new Color(64f/255f, 64f/255f, 64f/255f);
        }
        if (slotType == "tool")
        {
            // a tool slot keeps the item colour CheckType gave it.
            slotColor = myImage.color;
        }
        setMyLooks(slotColor, thisSprite);

        // check state of play. if in selection, automatically disable select.
        if (this.gameValues.state == "selection" || this.gameValues.state == "unlock" || this.gameValues.state == "shellmanac")
        {
            select.SetActive(false);
            cd.SetActive(false);
        }
        else
        {
            // if we have something in our slot, and we are selected, and its unlocked. then add the select object.
            if (selected == true && selectable == true)
            {
                select.SetActive(true);
            } else
            {
                select.SetActive(false);
            }

            // check if we have a y greater than 0 in our cdbox ratio, if we do, then turn on.
            if (myCD > 0f)
            {
                cd.SetActive(true);
                // The bar height scales with the remaining fraction; with cdMaxSize 100, myCD 3
                // and myCDMaxSize 10 it is 30 tall, shrinking as the cooldown drops.
                cdRect.sizeDelta = new Vector2(cdRect.sizeDelta.x, this.cdMaxSize * (myCD / this.myCDMaxSize));
            }
            else
            {
                cd.SetActive(false);
            }
        }

        if (hotkeyActivated)
        {
            slotNumbering.SetActive(true);
            slotNumberingText.text = (this.slotID + 1).ToString();
            if (gameValues.paused)
            {
                return;
            }
            // The action value is cast to int and compared with the one-based slot number, so a
            // value of 2 triggers slotID 1.
            int currentKeyValue = (int)UnityEngine.InputSystem.InputSystem.actions.FindAction("SlotChange").ReadValue<float>();
            if (this.slotID + 1 == currentKeyValue)
            {
                // pressCheck fires once per press; it is only cleared when the key value stops
                // matching this slot.
                if (pressCheck==false)
                {
                    SlotPressed();
                    pressCheck = true;
                }
            } else
            {
                pressCheck = false;
            }
        } else
        {
            slotNumbering.SetActive(false);
        }
    }

    /// <summary>
    /// Clears hotkey, selectable, label and hidden first so that no case inherits flags from the
    /// previous tick's type.
    /// </summary>
    void CheckType()
    {
        hotkeyActivated = false;
        selectable = false;
        labelText.text = "";
        hidden = false;
        switch (slotType)
        {
            case "unlock":  // given unlockable slot: only active if "newUnlock" is not set to "empty", which in this can that means there is a troop to pick.
                myName = gameValues.newUnlock;
                SetShowDesignation("fowltroop");
                labelText.text = gameValues.checkEggs(myName).ToString();
                break;

            case "selection":  // given selction: is the troop slot for the selection screen, we only show what we can choose.
                bool same = false;
                // my troop is the troops slot index given. Get the troop name from the list we get from game values.
                myName = gameValues.troopList[this.slotID];
                SetShowDesignation("fowltroop");
                // make sure the troop is unlocked. if not, the troop is hidden.
                
                if (!checkIfUnlocked(myName)) { 
                    hidden = true;
                    break;
                }
                else
                {
                    // set my color to match the basic slot "171, 134, 96".
                    setMyColor(171f, 134f, 96f);
                }
                
                // check if troop is already in selection, if it is, then set off, it cannot be added.
                for(int i = 0; i < gameValues.selection.Length; i++)
                {
                    if (gameValues.selection[i] == myName)
                    {
                        same = true;
                        break;
                    }
                }

                // if we dont find a duplicate selection. then we show the troop chosen.
                if (!same)
                {
                    labelText.text = gameValues.checkEggs(myName).ToString();
                    break;
                }

                // else, if already in selection, empty slot.
                setToEmpty();
                break;
            case "shellmanac":
                // if this is set to shellmanac, then we do something like this.
                switch (uiScripts.shellmanacPage)
                {
                    case 1:  // if shellmanac page is 1 and slot type is shellmanac, it means we show a shellwalker on this page.
                        SetShowDesignation("fowltroop");

                        // if we have an index of less than 0, use the global, else go through list.
                        if (slotID <= -1)
                        {
                            myName = gameValues.selectedTroop;
                        } else {
                            myName = gameValues.troopList[slotID];
                            if (!checkIfUnlocked(myName))
                            {
                                hidden = true;
                                break;
                            }
                        }
                        labelText.text = "Lvl. " + gameValues.returnTroopUpgrade(myName).ToString();
                        
                        break;
                    
                    case 2:  // if shellmanac page is 2, and slot type is shellmanac, show shellwalker.
                        SetShowDesignation("shellwalker");

                        // Slot ids outside -1 and 0 to 2 keep the previous myName on this page.
                        if (slotID <= -1)
                        {
                            myName = uiScripts.selectedShellwalker;
                        }
                        else if (slotID == 0)
                        {
                            myName = "shellwalker";
                        }
                        else if (slotID == 1)
                        {
                            myName = "saltwalker";
                        }
                        else if (slotID == 2)
                        {
                            myName = "hardwalker";
                        }
                        labelText.text = "";
                        break;
                }
                
                break;

            case "troop":  // is for if a slot is a troop slot, in game. Set this one up if troopSlots from gameValues is re-adjusted when slots are unlocked.
                // if we are above the amount of slots, or if we are at an empty selection slot
                if (slotID >= gameValues.selection.Length || gameValues.selection[slotID] == null) {
                    if (slotID + 1 > gameValues.troopSlots)
                    {
                        hidden = true;
                    }
                    this.setToEmpty(); // we dont have anything to show.
                    break;
                }
                
                // get current troop selected, for troop slot index.
                myName = gameValues.selection[slotID];
                SetShowDesignation("fowltroop");
                // set cooldown, for the cooldown bar.
                myCD = gameValues.troopCD[slotID];
                // The full cooldown of this troop is the divisor for the bar ratio, so it must be
                // nonzero when myCD is above zero.
                myCDMaxSize = gameValues.returnTroopCD(myName);
                hotkeyActivated = true;

                // check if slotindex is gameValues's troop index, if it is, we are selected. else, we don't.
                selected = false; // sets as false, except when we find it.
                if (slotID == gameValues.troopIndex)
                {
                    selected = true;
                }

                labelText.text = gameValues.checkEggs(myName).ToString();
                break;

            case "tool":  // this is the troop slot for ingame. get items from gameValues, and go from there.
                // Items use a fixed full cooldown of 10 for the bar ratio.
                myCDMaxSize = 10f;
                SetShowDesignation("items");

                // main game.
                if (slotID <= -1)
                {
                    // get item index.
                    myCD = gameValues.itemCD[gameValues.itemIndex];
                    myName = gameValues.items[gameValues.itemIndex];
                    if (myCD > 0f)
                    {
                        // Only the mirroring slot shows the remaining cooldown as a rounded
                        // number.
                        labelText.text = Mathf.Round(myCD).ToString();
                    }
                }
                else // item slot
                {
                    myCD = gameValues.itemCD[slotID];
                    myName = gameValues.items[slotID];
                    hotkeyActivated = true;
                    selectable = true;
                }


                // check if slot index is gameValues's items index, if it is, then we are selected. else, we arent.
                selected = false; // sets as false, except when we find it.
                if (slotID == gameValues.itemIndex)
                {
                    selected = true;
                }

                switch (myName)
                {
                    case "feed":
                        setMyColor(242, 216, 189);
                        break;
                    case "gloves":
                        setMyColor(84, 67, 49);
                        break;
                    case "bowl":
                        setMyColor(242, 216, 189);
                        break;
                    case "insecticide":
                        setMyColor(179, 212, 102);
                        break;
                    default:
                        setMyColor(171, 134, 96);
                        break;
                }
                break;
        }
    }

    public void SlotPressed()
    {
        // debug only.
        gameValues.devMenuCount(slotID);


        // Empty or locked slots ignore presses from both clicks and hotkeys.
        if (myName == "empty" || hidden == true) // no point in pressing if we have nothing.
        {
            return;
        }

        switch (slotType) 
        {
            // if we are a selction forwltroop/troop slot, then choose to add this to the selection ingame. to do that, add to selection :)
            case "selection":
                gameValues.AddToSelection(myName);
                gameValues.soundManager.Play("paper");
                break;

            // if we are a troop slot
            case "troop":
                // During selection, pressing a troop slot removes that troop from the lineup
                // instead of choosing it to place.
                if (gameValues.state == "selection") { 
                    gameValues.RemoveFromSelection(slotID);
                }
                else
                {
                    gameValues.setTroopSelect(slotID);
                    playerScript.placeTroopCheck();
                }
                break;

            // if shellmanac
            case "shellmanac":
                // The slotID check stops the mirroring slot on page one from reassigning the
                // selected troop to itself.
                if (uiScripts.shellmanacPage == 1 && slotID >= 0) // fowltroop shellmanac
                {
                    gameValues.selectedTroop = myName;
                }
                else if (uiScripts.shellmanacPage == 2) // shellwalker shellmanac
                {
                    uiScripts.selectedShellwalker = myName;
                }
                gameValues.soundManager.Play("paper");
                break;

            // if we are a tool slot.
            case "tool":
                if (gameValues.selectedItem != myName) { 
                    gameValues.soundManager.Play("paper");
                }
                
                // The mirroring slot, id -1, keeps the current item index and only triggers its
                // use.
                if (slotID != -1)
                {
                    gameValues.setItemIndex(this.slotID);
                }
                playerScript.useItem();
                break;
        }
    }

    void SetShowDesignation(string newDesignation)
    {
        slotShowDesignation = newDesignation;
    }

    void setMyLooks(Color newColor, Sprite newSprite)
    {
        myImage.color = newColor;
        this.setMySpriteImage(newSprite);
    }

    /// <summary>
    /// Hidden content keeps its sprite but is drawn black as a silhouette.
    /// </summary>
    void setMySpriteImage(Sprite sprite)
    {
        if (myName == "empty" || sprite == null)  // if empty, no sprite, absolute bollox we dont have one.
        {
            // disable sprite.
            imageSlot.SetActive(false);
            return;
        }
        imageSlot.SetActive(true);
        SpriteImage.sprite = sprite; // set image
        if (hidden == true)
        {
            SpriteImage.color = Color.black;
        }
        else
        {
            SpriteImage.color = Color.white;
        }
    }

    /// <summary>
    /// A cooldown max of 1 keeps the bar ratio free of division by zero while the slot is empty.
    /// </summary>
    void setToEmpty()
    {
        myName = "empty";
        myCD = 0f;
        myCDMaxSize = 1f;
        this.setMySpriteImage(null);
        label.GetComponent<TextMeshProUGUI>().text = "";
        if (hidden == true)
        {
            setMyColor(0, 0, 0);
        }
        else
        {
            setMyColor(171f, 134f, 96f);
        }
    }

    void setMyColor(float r, float g, float b)
    {
        // Inputs are 0 to 255 and Unity colours are 0 to 1, so 171 becomes about 0.67.
        Color slotColor = new Color(r/255, g/255, b/255, 1);
        if (this.selected == true)
        {
            // Multiplying brightens by 10 percent, and alpha is set back to 1 on the next line
            // since the multiply also scales it.
            slotColor = slotColor * 1.1f;
        }
        slotColor.a = 1f;
        myImage.color = slotColor;  // note: above code is very necessary, unity colors are 0-1 in their RGB values, so in the future, I will just work with those weird percentages.
        // The selection box uses the same colour at half strength, alpha included.
        select.GetComponent<Image>().color = slotColor * 0.5f;
    }

    bool checkIfUnlocked(string troop)
    {
        bool returnValue = false;
        foreach (string unlock in gameValues.unlockedTroops)
        {
            if (unlock == troop)
            {
                returnValue = true;
                break;
            }
        }
        return returnValue;
    }
}
