using UnityEngine;

/// <summary>
/// Shellwalker that walks down its grid row toward -z, biting the first troop in its way.
/// Getting past the last tile loses the stage.
/// </summary>
public class enemyScript : MonoBehaviour
{
    public int id;
    public int gridRow;
    private gameVALUES gameValues;
    private gridSpawn gridSpawn;

    //Enemy stats, set by SetType
    private string enemyType;
    private float health, maxHealth, speed, biteDamage;
    private float crackedSpeed; //Speed once the shell breaks; 0 means no shell
    private float laneChangeInterval; //0 means the enemy never changes lanes
    private float biteCtr, laneCtr;
    private bool dead;

    // Awake, not Start: a troop can hurt an enemy in the step it spawns.
    void Awake()
    {
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        gridSpawn = GameObject.FindGameObjectWithTag("gridSpawn").GetComponent<gridSpawn>();
        // The spawner calls SetType right after Instantiate; anything spawned without it is basic.
        if (enemyType == null) {
            SetType("basic");
        }
    }

    void FixedUpdate()
    {
        if (gameValues.paused || gameValues.mode != "mainGame" || dead) return;

        laneTick();

        GameObject troop = troopInFront();
        if (troop != null) { //Stop and bite the troop
            biteCtr += Time.fixedDeltaTime;
            if (biteCtr >= 1f) {
                biteCtr = 0f;
                troop.GetComponent<troopBehavior>().DamageTroop(biteDamage);
            }
        }
        else { //Nothing in the way; keep walking
            biteCtr = 0f;
            transform.position += Vector3.back * speed * Time.fixedDeltaTime;
        }

        // One full tile past the first row of tiles counts as getting through.
        if (transform.position.z < gridSpawn.startingPoint.z - gridSpawn.scale) {
            if (gameValues.state != "end") {
                gameValues.endType = "lose";
                gameValues.setState("end");
            }
            dead = true;
            Destroy(gameObject);
        }
    }

    public void SetType(string type) //Sets enemy stats by type
    {
        enemyType = type;
        crackedSpeed = 0f;
        laneChangeInterval = 0f;
        switch (type) {
            case "salted": //Saltwalker: fast, fragile, switches lanes
                health = 60f; speed = 1f; biteDamage = 10f;
                laneChangeInterval = 3f;
                break;
            case "hardboiled": //Hardwalker: slow and tanky until the shell breaks
                health = 300f; speed = 0.3f; biteDamage = 25f;
                crackedSpeed = 1.2f;
                break;
            case "superTest": //Developer enemy that runs through everything
                health = 100000f; speed = 5f; biteDamage = 1000f;
                break;
            default: //Basic shellwalker
                health = 100f; speed = 0.5f; biteDamage = 20f;
                break;
        }
        maxHealth = health;
    }

    public void Hurt(float damage) //Damages the enemy
    {
        if (dead) return;
        health -= damage;
        // The shell breaks at half health and the hardwalker speeds up for good.
        if (crackedSpeed > 0f && health <= maxHealth / 2f) {
            speed = crackedSpeed;
            crackedSpeed = 0f;
        }
        if (health <= 0f) {
            dead = true;
            Destroy(gameObject);
        }
    }

    void laneTick() //Every few seconds, a coin flip decides if the enemy moves to a row next to it
    {
        if (laneChangeInterval <= 0f) return;
        laneCtr += Time.fixedDeltaTime;
        if (laneCtr < laneChangeInterval) return;
        laneCtr = 0f;
        if (Random.Range(0, 2) == 0) return;

        // Edge rows can only step inward.
        if (gridRow <= 0) gridRow = 1;
        else if (gridRow >= 4) gridRow = 3;
        else gridRow += Random.Range(0, 2) * 2 - 1;
        transform.position = new Vector3(gridSpawn.startingPoint.x + gridRow * gridSpawn.scale, transform.position.y, transform.position.z);
    }

    GameObject troopInFront() //Returns the troop on the tile under the enemy, or null
    {
        float half = gridSpawn.scale / 2f;
        foreach (gridScript grid in gameValues.fieldTiles()) {
            Vector3 offset = grid.transform.position - transform.position;
            if (Mathf.Abs(offset.x) < half && Mathf.Abs(offset.z) < half && grid.troopHold != null) {
                return grid.troopHold;
            }
        }
        return null;
    }
}
