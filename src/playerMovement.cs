/*
 * Drives the player character: each fixed step reads the Move action to turn and walk with a
 * CharacterController, keeps the held-item models and animator parameters in step with gameVALUES,
 * and raycasts forward and down to find the tile being faced. The Interact and Pause callbacks go
 * through that same lookup: DetectGrid fills grid, specialGrid and gridSelectId, and the item
 * handlers act on whichever one is set. Each action clears actionable, and FixedUpdate sets it
 * again after a quarter second of fixed steps, freezing movement meanwhile. Teleports and turns
 * switch the controller off around direct transform writes.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class playerMovement : MonoBehaviour
{
    /// <summary>
    /// Holds -99 when nothing is faced, -1 to -7 when a specialGrid is faced (see
    /// specialGrid.getID), and otherwise the faced gridScript's gridID; the test "&lt; 0 &amp;&amp;
    /// &gt; -99" picks out the special range.
    /// </summary>
    public int gridSelectId;
    private specialGrid specialGrid;
    private gridScript grid;
    [SerializeField] GameObject feedObject;
    [SerializeField] GameObject bowlObject;
    [SerializeField] GameObject insecticideObject;
    [SerializeField] GameObject broomObject;
    [SerializeField] GameObject dustpanObject;
    bool isMoving;
    Vector2 move;
    private inputManager inputManager;
    CharacterController characterController;
    gameVALUES gameValues;
    /// <summary>
    /// The troop currently carried; it stays set until placeTroop drops it on an empty grid or
    /// destroys it.
    /// </summary>
    troopBehavior troopHold;
    public Vector3 holdPos;
    [SerializeField] Animator myAnimator;
    SkinnedMeshRenderer[] skinnedMeshRenderers;
    public bool actionable;
    public float actionCtr;
    [SerializeField] GameObject waterFX;
    [SerializeField] GameObject feedFx;
    [SerializeField] GameObject gasFx;
    [SerializeField] GameObject cleanHitbox;
    public bool cleaning;
    Vector3 sfxPos;
    /// <summary>
    /// The buffer is reused by RaycastNonAlloc in DetectGrid, so at most ten hits are seen per
    /// cast.
    /// </summary>
    RaycastHit[] hits = new RaycastHit[10];

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        inputManager = FindAnyObjectByType<inputManager>();
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        characterController = GetComponent<CharacterController>();
        skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        cleanHitbox.SetActive(false);

        grid = null;
        gridSelectId = -99;
        move = new Vector2(0, 0);

        actionable = true;
    }

    private void OnEnable() {
        // Each handler added here is removed in OnDisable, so a disabled player gets no input
        // callbacks.
        InputSystem.actions.FindAction("Interact").performed += PlayerInteract_performed;
        InputSystem.actions.FindAction("Pause").performed += PlayerPause_performed;
    }

    private void OnDisable() {
        InputSystem.actions.FindAction("Interact").performed -= PlayerInteract_performed;
        InputSystem.actions.FindAction("Pause").performed -= PlayerPause_performed;
    }

    private void PlayerPause_performed(InputAction.CallbackContext obj) {
        if (gameValues.mode == "menu") {
            gameValues.ChangeMenu("title");
        } else {
            gameValues.togglePause();
        }
    }

    private void PlayerInteract_performed(InputAction.CallbackContext obj) {
        if (gameValues.paused || !actionable) {
            return;
        }
        DetectGrid();
        // Faced special tiles are fully handled by useItemOnSpecialGrid, so the item branches
        // below run only for normal grids or empty space.
        if (gridSelectId < 0 && gridSelectId > -99) {
            useItemOnSpecialGrid(specialGrid);
            return;
        }
        string selectedItem = gameValues.selectedItem;
        if (selectedItem == "gloves") {
            // The gridSelectId check comes first so grid.troopHold is read only when DetectGrid
            // found a normal grid. Otherwise, e.g. with hands full or the tile empty, the else
            // branch runs; placeTroop itself does nothing when no troop is carried.
            if (gridSelectId != -99 && troopHold == null && grid.troopHold != null) {
                if (gameValues.sendItemCd(2f)) {
                    gameValues.soundManager.Play("wings");
                    pickUpTroop();
                }
            } else {
                myAnimator.SetTrigger("Gather");
                gameValues.soundManager.Play("wings");
                placeTroop();
            }
        }

        if (selectedItem == "feed") {
            if (gridSelectId != -99 && grid.troopHold != null) {
                actionable = false;
                myAnimator.SetTrigger("Gather");
                gameValues.soundManager.Play("feed");
                Instantiate(feedFx, sfxPos, Quaternion.identity);
                feedTroop();
            }
        }

        if (selectedItem == "insecticide") {
            // The spray sound and gas effect play even when no grid is faced; only the state
            // change needs a tile.
            gameValues.soundManager.Play("spray");
            Instantiate(gasFx, sfxPos, Quaternion.identity);
            if (gridSelectId != -99) {
                if (gameValues.sendItemCd(0f)) {
                    actionable = false;
                    myAnimator.SetTrigger("Gather");
                    if (grid.gridState == "infested") {
                        grid.setState("normal");
                    }
                }
            }
        }
    }
    private void PlayerPlace_performed(InputAction.CallbackContext obj) {
        if (gameValues.paused || !gameValues.checkTutorialMechanic("troopPlace")) {
            return;
        }
        if (!inputManager.inputEnabled) {
            return;
        }
    }

    void FixedUpdate()
    {
        myAnimator.speed = 1f;
        if (!actionable) {
            // With the default 0.02 s step, 13 steps give 0.26 > 0.25, which ends the lockout.
            // Because the method returns before the reset below, cleaning and the clean hitbox set
            // by a broom sweep stay active for this whole window.
            actionCtr += Time.fixedDeltaTime;
            if (actionCtr > 0.25f) {
                actionable = true;
            }
            return;
        }
        actionCtr = 0;
        cleaning = false;
        cleanHitbox.SetActive(false);
        // This is the spot one unit below the player where feed, water and gas effects spawn. It
        // is only refreshed on actionable steps.
        sfxPos = transform.position - transform.up;
        AnimateSelf();
        setItem();

        if (gameValues.paused || gameValues.mode == "menu") {
            if (gameValues.mode != "menu") {
                // The animator freezes only for a real pause; in menu mode it keeps playing while
                // movement and grid detection are skipped.
                myAnimator.speed = 0f;
            }
            return;
        }
        
        MoveControls();
        DetectGrid();
        setValues();
    }

    void setItem() {
        myAnimator.SetInteger("ItemIndex", gameValues.itemIndex);
        // Every model is hidden first so that exactly the selected item's model shows. The broom
        // shows the dustpan too, and gloves or any unlisted item show none.
        feedObject.SetActive(false);
        bowlObject.SetActive(false);
        insecticideObject.SetActive(false);
        broomObject.SetActive(false);
        dustpanObject.SetActive(false);
        switch (gameValues.selectedItem) {
            case "feed":
                feedObject.SetActive(true);
                break;
            case "bowl":
                bowlObject.SetActive(true);
                break;
            case "insecticide":
                insecticideObject.SetActive(true);
                break;
            case "broom":
                broomObject.SetActive(true);
                dustpanObject.SetActive(true);
                break;
            default:

                break;
        }
    }

    public void useItemOnSpecialGrid(specialGrid grid) {
        switch (grid.type) {
            case "entrance":
                // The tutorial gates apply only to entrances whose modifier is "field" or "spawn";
                // any other modifier teleports freely.
                if (!gameValues.checkTutorialMechanic("exit") && grid.modifier == "field") {
                    return;
                }
                if (!gameValues.checkTutorialMechanic("entrance") && grid.modifier == "spawn") {
                    return;
                }
                // The player lands 1.25 units along the target's up vector, and area takes the
                // entrance's modifier.
                teleportTo(grid.targetPos.position + grid.targetPos.up*1.25f);
                gameValues.area = grid.modifier;
                break;
            case "deposit":
                myAnimator.SetTrigger("Gather");
                gameValues.soundManager.Play("wings");
                gameValues.depositEggs();
                break;
            case "exit":
                gameValues.Win();
                break;
            case "switch":
                gameValues.toggleShellterLight();
                break;
            default:
                // This branch covers the nest, feed and water tiles, whose actions depend on the
                // selected item and are handled in useItem.
                useItem();
                break;
        }
    }

    public void useItem() {
        if (!actionable || gameValues.paused) {
            return;
        }
        setItem();
        DetectGrid();
        // The broom sweeps whatever is faced, and this can combine with the special-tile checks
        // below.
        if (gameValues.selectedItem == "broom") {
            actionable = false;
            myAnimator.SetTrigger("Gather");
            cleanHitbox.SetActive(true);
            cleaning = true;
            gameValues.soundManager.Play("sweep");
        }
        if (gridSelectId < 0 && gridSelectId > -99) {
            if (specialGrid.type == "nest" && gameValues.selectedItem == "gloves") {
                actionable = false;
                myAnimator.SetTrigger("Gather");
                gameValues.retrieveEggs();
                gameValues.soundManager.Play("wings");
            }
            if (specialGrid.type == "water" && gameValues.selectedItem == "bowl") {
                actionable = false;
                myAnimator.SetTrigger("Gather");
                gameValues.gainThirst(50);
                gameValues.soundManager.Play("water");
                Instantiate(waterFX, sfxPos, Quaternion.identity);
            }
            if (specialGrid.type == "feed" && gameValues.selectedItem == "feed") {
                actionable = false;
                myAnimator.SetTrigger("Gather");
                gameValues.gainHunger(100);
                gameValues.soundManager.Play("feed");
                Instantiate(feedFx, sfxPos, Quaternion.identity);
            }
        }
        
    }

    public void placeTroopCheck() {
        DetectGrid();
        if (grid != null && grid.troopHold == null) {
            // A troop is placed only if the faced tile is a normal grid with no troop, the current
            // troop's cooldown is spent, and enough eggs remain; for example, 5 eggs and a cost of
            // 3 leave 2 before the cooldown starts and the troop spawns.
            if (gameValues.troopCD[gameValues.troopIndex] <= 0) {
                if (gameValues.eggs >= gameValues.checkEggs(gameValues.selectedTroop)) {
                    gameValues.eggs -= gameValues.checkEggs(gameValues.selectedTroop);
                    gameValues.setTroopCD();
                    grid.SpawnTroop(gameValues.selectedTroop);
                    myAnimator.SetTrigger("Gather");
                }
            }
        }
    }

    public void teleportTo(Vector3 pos) {
        characterController = GetComponent<CharacterController>();
        // The CharacterController is turned off while the transform is written; otherwise the
        // controller would override the new position.
        characterController.enabled = false;
        transform.position = pos;
        characterController.enabled = true;
    }

    void AnimateSelf() {
        if (troopHold != null || gameValues.mode == "catchOrCrack") {
            myAnimator.SetBool("Hold", true);
        } else {
            myAnimator.SetBool("Hold", false);
        }
        if (isMoving) {
            // The blend value is the sum of the absolute axes, so a full diagonal (0.707, 0.707)
            // gives about 1.41 while a straight push gives 1.
            myAnimator.SetFloat("Moving", Mathf.Abs(move.x)+Mathf.Abs(move.y));
        } else {
            myAnimator.SetFloat("Moving", 0);
        }
    }

    public void goToSpawn() {
        teleportTo(new Vector3(0,1,-100));
    }

    public void Look(float degrees) {
        characterController = GetComponent<CharacterController>();
        characterController.enabled = false;
        transform.rotation = Quaternion.Euler(0, degrees, 0);
        characterController.enabled = true;
    }

    void setValues() {
        holdPos = transform.position + transform.up * 2;
    }
    void pickUpTroop() {
        DetectGrid();
        if (grid.troopHold != null) {
            gameValues.soundManager.Play("wings");
            troopHold = grid.pickUpTroop();
        }
    }

    void placeTroop() {
        DetectGrid();
        if (troopHold == null) {
            return;
        }
        // With nothing faced, the carried troop is destroyed. An occupied grid returns early so
        // the troop stays in hand, and only a successful drop or destroy clears troopHold.
        if (grid == null) {
            Destroy(troopHold.gameObject);
        } else {
            if (grid.troopHold == null) {
                grid.dropTroop(troopHold);
            } else {
                return;
            }
        }
        troopHold = null;
    }

    void feedTroop() {
        DetectGrid();
        grid.feedTroop(150f);
    }

    void MoveControls()
    {
        if (!gameValues.checkTutorialMechanic("movement")) {
            return;
        }
        float degrees;
        move = InputSystem.actions.FindAction("Move").ReadValue<Vector2>();

        if (move.x != 0 || move.y != 0) {
            isMoving = true;
            // Tracing the math: input (1, 0) gives 0°, facing +Z; input (0, 1) gives -90°, facing
            // -X. Speed is always 10 units per second along forward, whatever the stick magnitude.
            degrees = Mathf.Atan2(-move.y, move.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0, degrees, 0);
            characterController.Move(transform.forward * Time.fixedDeltaTime * 10);
        } else {
            isMoving = false;
        }
    }
    void DetectGrid()
    {
        // The ray points mostly down and a little forward; Ray normalizes the direction, and the
        // cast below reaches 2 units, so only the tile just ahead is hit.
        Ray ray = new Ray(transform.position, transform.forward*0.5f-transform.up*1.5f);
        Debug.DrawRay(ray.origin, ray.direction, Color.green);

        // The results are cleared before each cast, so callers never act on a tile from an earlier
        // frame.
        grid = null;
        specialGrid = null;
        gridSelectId = -99;

        int hitCount = Physics.RaycastNonAlloc(ray, hits, 2f);

        if (hits.Length != 0) {
            for (int i = 0; i < hitCount; i++) {
                // The first hit in the buffer with the "grid" tag wins. A specialGrid component
                // takes priority over gridScript on the same collider.
                if (hits[i].collider.tag == "grid") {
                    specialGrid = hits[i].collider.GetComponent<specialGrid>();
                    if (specialGrid != null) {
                        gridSelectId = specialGrid.getID();
                        return;
                    }
                    grid = hits[i].collider.GetComponent<gridScript>();
                    gridSelectId = grid.gridID;
                    break;
                }
            }
        }

        
    }

    void OnTriggerEnter(Collider other) {
        Debug.Log("Trigger Enter: "+other.gameObject.tag);
        // Poop touched by the player's own collider during a sweep is removed here without the
        // poof effect that poopScript.destroyPoop spawns.
        if (other.gameObject.tag == "poop" && cleaning) {
            Debug.Log("Cleaned poop!");
            Destroy(other.gameObject);
        }
    }

    void toggleRenderers(bool state) {
        foreach (SkinnedMeshRenderer renderer in skinnedMeshRenderers) {
            renderer.enabled = state;
        }
    }
}
