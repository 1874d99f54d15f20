using UnityEngine;

/// <summary>
/// A fowl troop on a grid tile. Broilers peck enemies in their row, layers lay eggs, growers
/// block and dressings explode. Energy runs down while placed; at zero the troop only blocks.
/// </summary>
public class troopBehavior : MonoBehaviour
{
    public int troopID;
    public string troopName;
    public bool activated = true; //Spawned troops start placed; picked up troops follow the player
    private gameVALUES gameValues;
    private playerMovement playerMovement;
    private gridSpawn gridSpawn;

    //Troop stats
    private string type;
    private int upgrade;
    private float health;
    private float energy = 100f;
    private float actionCtr;
    private bool dead;

    // Awake, not Start: gridScript names the troop right after Instantiate.
    void Awake()
    {
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        playerMovement = FindAnyObjectByType<playerMovement>();
        gridSpawn = GameObject.FindGameObjectWithTag("gridSpawn").GetComponent<gridSpawn>();
    }

    void FixedUpdate()
    {
        if (gameValues.paused || gameValues.mode != "mainGame" || dead) return;
        if (!activated) { //Held by the player
            transform.position = playerMovement.holdPos;
            return;
        }

        if (type == "dressing") { //Bursts as soon as it is out
            dead = true;
            gameValues.effectManager.spawnEffect("explosion", transform.position, 0.5f);
            Destroy(gameObject);
            return;
        }

        energy -= 2f * Time.fixedDeltaTime;
        if (energy <= 0f) { //Hungry troops only block
            energy = 0f;
            return;
        }

        actionCtr += Time.fixedDeltaTime;
        switch (type) {
            case "broiler":
                if (actionCtr >= 1f) {
                    enemyScript target = nearestEnemyAhead();
                    if (target != null) {
                        actionCtr = 0f;
                        target.Hurt(25f + upgrade * 10f);
                    }
                }
                break;
            case "layer":
                if (actionCtr >= 5f) {
                    actionCtr = 0f;
                    gameValues.eggs += 1 + upgrade;
                }
                break;
        }
    }

    public void setName(string name) //Sets the troop variant and its starting health
    {
        troopName = name;
        type = gameValues.troopType(name);
        upgrade = gameValues.returnTroopUpgrade(name);
        switch (type) {
            case "grower":
                health = 300f + upgrade * 150f;
                break;
            case "layer":
                health = 80f;
                break;
            case "dressing":
                health = 50f;
                break;
            default:
                health = 100f;
                break;
        }
    }

    public void DamageTroop(float damage) //Damages the troop
    {
        if (dead) return;
        health -= damage;
        if (health <= 0f) {
            dead = true;
            Destroy(gameObject);
        }
    }

    public void placeSelfDown(Vector3 position) //Puts the troop on the tile at position
    {
        transform.position = position;
        activated = true;
    }

    public void addEnergy(float amount) //Feeds the troop, up to 100
    {
        energy = Mathf.Min(energy + amount, 100f);
    }

    enemyScript nearestEnemyAhead() //Closest enemy in this troop's row at or past its z
    {
        enemyScript nearest = null;
        float nearestDist = Mathf.Infinity;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy")) {
            enemyScript script = enemy.GetComponent<enemyScript>();
            if (script == null) continue;
            Vector3 offset = enemy.transform.position - transform.position;
            if (Mathf.Abs(offset.x) < gridSpawn.scale / 2f && offset.z >= 0f && offset.z < nearestDist) {
                nearest = script;
                nearestDist = offset.z;
            }
        }
        return nearest;
    }
}
