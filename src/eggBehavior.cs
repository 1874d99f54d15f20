/*
 * Controls one egg: on spawn it gets an upward impulse and a sound prefab is created, and each
 * physics step its material follows its type and its motion follows the game's pause flag. pause()
 * saves the velocities before making the body kinematic, then writes them back on resume. Touching
 * the floor or the player changes the score through gameVALUES, then destroys the egg.
 */
using UnityEngine;

//Eggs are hurtful kiddos

public class eggBehavior : MonoBehaviour
{
    private gameVALUES gameValues;
    private Rigidbody rb;
    public string type; //Either "regular" or "shellwalker" for type of egg
    [SerializeField] private Material shellwalker, regular;

    private Vector3 angularVelocity, linearVelocity;
    private bool  action, paused;

    [SerializeField] private GameObject sfxPrefab;

    void Start()
    {
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        rb = GetComponent<Rigidbody>();
        rb.AddRelativeForce(transform.up * 2f, ForceMode.Impulse);
        action = true;
        Instantiate(sfxPrefab,transform.position,transform.rotation);
    }

    void FixedUpdate()
    {
        if(type == "shellwalker"){
            GetComponent<MeshRenderer>().material = shellwalker;
        }
        else{
            GetComponent<MeshRenderer>().material = regular;
        }

        if(gameValues.paused){
            pause(true);
        }
        else{
            pause(false);
        }

    }

    void pause(bool check){
        // Skips repeated calls, so velocities are saved only on the first paused step and are not
        // overwritten while the body is kinematic.
        if(check == paused){return;}
        if(check){
            angularVelocity = rb.angularVelocity; 
            linearVelocity = rb.linearVelocity;
            rb.isKinematic = true;
            paused = true;
        }
        else{
            rb.isKinematic = false;
            rb.angularVelocity = angularVelocity;
            rb.linearVelocity = linearVelocity;
            paused = false;
        }
    }

    private void OnTriggerEnter(Collider other) //Determines if egg hit the floor or the player
    {
        // action is cleared on the first floor or player contact, so any later trigger before
        // destruction cannot change the score again.
        if(!action){return;}
        if(other.tag == "floor"){
            action = false;
            if(type != "shellwalker"){gameValues.increaseScore(-1f);} //Take one life from eggs hitting stream
            Destroy(gameObject);
            
        }
        if(other.tag == "Player"){
            action = false;
            // Shellwalker scoring is reversed: catching one costs a point, while its hitting the
            // floor costs nothing.
            if(type == "shellwalker"){
                gameValues.increaseScore(-1f); //Shellwalker eggs are good though :)
            }
            else{
                gameValues.increaseScore(1f);
            }
            Destroy(gameObject);
        }
    }
}
