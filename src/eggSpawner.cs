/*
 * Drops eggs from a point that wanders along z during catchOrCrack play, spawning faster as the
 * score rises and mixing in shellwalkers later on.
 */
using UnityEngine;

public class eggSpawner : MonoBehaviour
{
    private float ctr;

    [SerializeField]
    private GameObject eggPrefab;

    private float offset;
    private gameVALUES gameValues;
    private void Start()
    {
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        ResetValues();
    }

    void FixedUpdate()
    {
        if (gameValues.paused == true || gameValues.mode != "catchOrCrack") return;
        // Roughly this many eggs spawn per second, capped at 5: score 50 gives 1 + 50 * 0.02 = 2,
        // and score 250 would give 6 but is held at 5.
        float interval = (1f + gameValues.score * 0.02f);
        if (interval >= 5) interval = 5;
        ctr += Time.fixedDeltaTime * interval;
        if (ctr >= 1) {
            ctr = 0;
            {
                // The offset first drifts 2 toward zero, then moves by -4, -2, 0 or 2 (the int
                // Random.Range excludes its upper bound), then is clamped to -10..10.
                if(offset > 0) offset -= 2;
                if (offset < 0) offset += 2;
                offset += Random.Range(-2, 2)*2;
                if(offset > 10) offset = 10;
                if(offset < -10) offset = -10;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, offset);
                spawnEgg();
            }
        }
    }

    private void spawnEgg()
    {
        GameObject egg = Instantiate(eggPrefab, transform.position, Quaternion.identity);
        // From score 10 onward, rolls of 75 to 99 give each egg a 25% chance to become a
        // shellwalker.
        if(gameValues.score >= 10 && Random.Range(0, 100) >= 75)
        {
            egg.GetComponent<eggBehavior>().type = "shellwalker";
        }
            
    }

    public void ResetValues()
    {
        offset = 0;
        ctr = 0;
    }
}
