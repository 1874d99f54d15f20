using UnityEngine;

public class gridScript : MonoBehaviour
{
    //Reference to troop
    [SerializeField] private GameObject troopPrefab;
    private troopBehavior troopBehavior;

    //Grid and player variable
    private playerMovement playerScript;
    public int gridID; //Identifying number of the grid
    private Color gridColor;
    public GameObject troopHold;
    public float baseColorDeduction;
    private float colorDeduction;
    private MeshRenderer meshRenderer;
    public Vector3 troopPlacement;
    private gameVALUES gameValues;

    //Grid condition variables
    public string gridState;
    private float gridCtr, ambiantCtr;

    //Environment objects
    [SerializeField] private GameObject poofFx, grabFx, rainFx;
    

    void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();//Get grid mesh renderer
        playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<playerMovement>();//Get player movement script
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();//Get game variables
        gridColor = meshRenderer.material.color;
        
        // Units stand 0.75 above the tile centre, and effects spawned for this tile use the same
        // point.
        troopPlacement = transform.position + Vector3.up*0.75f;

        resetGrid(); //resets the grid to normal state; empty

            
    }

    void FixedUpdate()
    {
        //Changes the grid color based on player proximity and grid ID. Highlight the tiles
        if(playerScript.gridSelectId == gridID){
            // The selected tile drops 50 more from each channel, so it draws darker than its
            // neighbours.
            colorDeduction = baseColorDeduction - 50f;
        }
        else{
            colorDeduction = baseColorDeduction;
        }
        changeColorToLevel(); //Grid color depending on level.
        // Colour is still updated while paused or in the menu, but hazard timers stop.
        if(gameValues.paused || gameValues.mode == "menu"){
            return;
        } //Check if pause; grid dont change
        gridGimmick(); //Determines the grid gimmick
    }

    void gridGimmick(){ //Processes the grid gimmick consequences
        if(gridState != "normal"){ //If gridstate is affected
            // gridCtr is cleared in setState, so every hazard starts timing from zero.
            gridCtr += Time.deltaTime;
            switch(gridState){
                case "infested":
                    if(gridCtr >= 1f){
                        gridCtr = 0f;
                        if(troopHold != null){
                            // troopBehavior is the unit last spawned or dropped here, and it is
                            // only used while troopHold is set.
                            troopBehavior.DamageTroop(5);}
                    }
                    break;
                case "electrified":
                    // Electrification fires once after 5 seconds and then returns the tile to
                    // normal through setState.
                    if(gridCtr >= 5){ //Explode the troop (Unless if troop is shock)
                        if(troopHold != null){
                            if(troopBehavior.troopName != "shock"){troopBehavior.DamageTroop(10000f);}
                        }
                        gridCtr = 0f;
                        gameValues.effectManager.spawnEffect("electricity",troopPlacement,-1f);
                        gameValues.effectManager.spawnEffect("lightningBolt",troopPlacement,0.3f);
                        gameValues.cameraLightsScript.setLightEffect("flash");
                        // Range(0,100) gives 0 to 99, so values 0 to 25 pass, a 26 in 100 chance.
                        if(Random.Range(0, 100) <= 25){
                            gameValues.shellterFizzle();
                        }
                        setState();

                    }
                    break;
            }
        }

    }

    public void resetGrid(){ //Resets the grid to normal, empty state
        setState();
        ambiantCtr = 0f;
        troopHold = null;
    }

    public void SpawnTroop(string troopName = "broiler") //Spawns troop by grid
    {
        if(troopHold == null){
            gameValues.soundManager.Play("grasPlace");
            troopHold = Instantiate(troopPrefab,troopPlacement,Quaternion.identity);
            troopBehavior = troopHold.GetComponent<troopBehavior>(); //Get troop script through query.
            troopBehavior.troopID = gridID; //Send troop to the grid as ID
            troopBehavior.setName(troopName); //Set troop to specific troop variant
            Instantiate(poofFx,troopPlacement,Quaternion.identity); //Spawn poof
            
        }
    }

    public void setState(string newState = "normal"){
        gridState = newState;
        gridCtr = 0f;
        switch(gridState){
            case "electrified":
                gameValues.effectManager.spawnEffect("electricity",troopPlacement,-1f);
                break;
        }
    }

    void changeColorToLevel(){ //Change grid color based on levels
        int currentLevel = gameValues.level;
        // The level 1 colour is set first, so levels outside 2 to 5 and endless mode keep it.
        setColor(125f,199f,141f,colorDeduction);
        if(gameValues.gameMode == "endless"){currentLevel = 1;}
        switch(currentLevel){
            case 2:
                setColor(84f,143f,137f,colorDeduction);
                break;
            case 3:
                setColor(200f,200f,200f,colorDeduction);
                break;
            case 4:
                setColor(73f,88f,92f,colorDeduction);
                break;
            case 5:
                setColor(87f,75f,72f,colorDeduction);
                break;
        }
        if(gridState != "normal"){
            switch(gridState)
            {
                case "infested":
                    setColor(179f,212f,102f,colorDeduction);
                    break;
                case "electrified":
                    // The tile darkens while the charge builds. At gridCtr 2.5 the extra deduction
                    // is 127.5 on each channel, reaching 255 at 5 seconds.
                    setColor(73f,88f,92f,colorDeduction+gridCtr/5f*-255f);
                    break;
            }
        }
    }

    public void setColor(float a, float b, float c, float deduct = 0){ //Sets grid color nor RGB
        // Channels are given from 0 to 255 and scaled to 0 to 1. With a deduction of 50, 125
        // becomes 75/255.
        meshRenderer.material.color = new Color((a-deduct)/255f,(b-deduct)/255f,(c-deduct)/255f);
    }

    public void setColor(Color color, float deduct = 0){ //Set grid color with Color variable
         meshRenderer.material.color = new Color((color.r*255-deduct)/255f,(color.g*255-deduct)/255f,(color.b*255-deduct)/255f);
    }

    public troopBehavior pickUpTroop(){ //Picks up the troop in grid
        // troopHold is read here before the null check, so this method is only called on a tile
        // that holds a unit.
        troopBehavior temp = troopHold.GetComponent<troopBehavior>();
        if(troopHold != null){
            Instantiate(grabFx,troopPlacement+transform.up*0.5f,grabFx.transform.rotation);
        }
        temp.activated = false;
        // Clearing troopHold frees the tile for SpawnTroop or dropTroop, while the returned unit
        // stays in the scene.
        troopHold = null;
        
        return temp;
        
    }

    public void dropTroop(troopBehavior troop = null){ //Drop the troop in grid
        if(troop == null){return;}
        gameValues.soundManager.Play("grasPlace");
        // An existing troopHold is replaced without a check, so callers drop only onto empty
        // tiles.
        troopHold = troop.gameObject;
        troopBehavior = troopHold.GetComponent<troopBehavior>(); //Get troop script through query.
        troopBehavior.placeSelfDown(troopPlacement);
        Instantiate(poofFx,troopPlacement,Quaternion.identity); //Spawn poof
    }

    public void feedTroop(float amount = 15f){ //How much each troop gets fed
        if(troopHold == null){return;}
        troopBehavior.addEnergy(amount);
    }
}
