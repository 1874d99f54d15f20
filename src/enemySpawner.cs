/*
 * Spawns enemies into one of five random grid rows on a timer during the main game, while a danger
 * value grows over time, shortening that timer and raising the chance of special enemy types. Each
 * tick runs spawning, then danger, but only when unpaused, in mainGame mode and past the
 * enemySpawn tutorial check.
 */
using UnityEngine;

public class enemySpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject enemyPrefab;
    public float ctr;
    public Vector3 startpos;
    gridSpawn gridSpawn;
    private float spawnInterval;
    public float finalSpawnInterval;
    public float danger;
    int gridRow;
    public float dangerCtr;
    int tempID, rand;
    gameVALUES gameValues;
    public int specialEnemyChance;

    // Start is called before the first frame update
    void Start()
    {
        spawnInterval = 15;

        startpos = transform.position;

        gridSpawn = GameObject.FindGameObjectWithTag("gridSpawn").GetComponent<gridSpawn>();
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        tempID = 1;

        ResetValues();
    }

    void FixedUpdate()
    {
        if (gameValues.paused == true || gameValues.checkTutorialMechanic("enemySpawn") == false  || gameValues.mode != "mainGame") return;

        enemySpawnerTick();
        dangerTick();
    }

    public void ResetValues()
    {
        danger = 0;
        dangerCtr = 0;
        // Starting at -15 adds 15 seconds of counting before the first spawn, on top of the
        // interval.
        ctr = -15;
        specialEnemyChance = 0;
    }

    private void enemySpawnerTick()
    {
        GameObject[] enemiesHere = GameObject.FindGameObjectsWithTag("enemy");
        ctr += Time.fixedDeltaTime;
        if(enemiesHere.Length <= 0)
        {
            // With no enemies present, the counter advances three times as fast.
            ctr += Time.fixedDeltaTime * 2;
        }
        
        // Each point of danger takes a second off the 15-second interval, down to a floor of 0.5
        // seconds.
        finalSpawnInterval = spawnInterval - danger;
        if (finalSpawnInterval <= 0.5f) finalSpawnInterval = 0.5f;
        if (ctr >= finalSpawnInterval || (gameValues.checkDevModifier(4) == true && ctr >= 0.50f)) {
            ctr = 0;

            spawnEnemy("random");
            tempID++;
        }
    }

    public void spawnEnemy(string specificType = "random")
    {
        string enemyType = "basic";

        if (gameValues.checkDevModifier(2) == true) {
            specificType = "superTest";
        }

        gridRow = Random.Range(0, 5);
        // The row index picks the x column from the grid's origin and tile size, keeping the
        // spawner's own y and z.
        transform.position = new Vector3(gridSpawn.startingPoint.x + gridRow * gridSpawn.scale, startpos.y, startpos.z);
        enemyScript newEnemy = Instantiate(enemyPrefab, transform.position, transform.rotation).GetComponent<enemyScript>();
        newEnemy.id = tempID;
        newEnemy.gridRow = gridRow;
        //if specific is "random", then enemySpawner determines which enemy type to use
        if (specificType != "random")
        {
            Debug.Log("Spawning specific enemy type: " + specificType);
            enemyType = specificType;
        }
        else
        {
            rand = Random.Range(0, 100);
            // A roll below specialEnemyChance from level 2 gives a special enemy; from level 4, a
            // roll divisible by 3 picks hardboiled, otherwise salted. For chance 30 and roll 12,
            // level 4 gives hardboiled and level 3 gives salted.
            if (specialEnemyChance > rand && gameValues.level >= 2) {
                if (rand%3 == 0 && gameValues.level >= 4) {
                    enemyType = "hardboiled";
                }
                else {
                    enemyType = "salted";
                }
            }
        }
        newEnemy.SetType(enemyType);
    }



    private void dangerTick()
    {
        if (gameValues.currentStateOfPlay == "greed") dangerCtr += Time.fixedDeltaTime * 12;
        else dangerCtr += Time.fixedDeltaTime;
        if (gameValues.checkDevModifier(2) == true) {
            dangerCtr = 15;
        }
        if (dangerCtr >= 6 ) {

            // Every 6 counted seconds, danger grows by 0.03 plus 0.02 per stageType above 1 plus
            // 0.01 per quotaPercent. For level 2, stage 1 and a quotaPercent of 10, that is 0.03 +
            // 0.02 + 0.1 = 0.15. In greed the counter runs 12 times faster and stageType doubles.
            float stageType = gameValues.level - 1 + gameValues.stage;
            if (gameValues.gameMode == "endless") stageType = 1;
            if (gameValues.currentStateOfPlay == "greed") stageType *= 2;
            float dangerIncreaser = 0.03f + (stageType - 1) * 0.02f + gameValues.quotaPercent * 0.01f;
            
            dangerIncrease(dangerIncreaser);
            dangerCtr = 0;
            // The special chance becomes five per whole point of danger and never drops here.
            if((int)danger * 5 >= specialEnemyChance)
            {
                specialEnemyChance = (int)danger * 5;
            }
            
        }
    }

    public void dangerIncrease(float d)
    {
        danger = danger + d;
    }



}
