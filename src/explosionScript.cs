using UnityEngine;

public class explosionScript : MonoBehaviour
{
    private gameVALUES gameValues;
    // Start is called before the first frame update
    void Start()
    {
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        gameValues.soundManager.Play("explosion");
        // The explosion only damages enemies that enter its trigger within this half second.
        Destroy(gameObject,0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other){
        if(other.gameObject.tag == "enemy"){
            // One entry deals 1500 damage, and an enemy is hit again each time it re-enters the
            // trigger.
            other.gameObject.GetComponent<enemyScript>().Hurt(1500f);
        }
    }
    private void OnCollisionEnter(Collision collision)
    {

    }
}
