/*
 * Plays the credits animation and switches back to the main menu once the animator leaves its
 * Credits state, while holding the Jump action speeds playback up.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class creditsScript : MonoBehaviour
{
    private gameVALUES gameValues;
    Animator myAnimator;

    private void OnEnable()
    {
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        myAnimator = GetComponentInChildren<Animator>();
    }

    private void Start()
    {
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        myAnimator = GetComponentInChildren<Animator>();
    }

    private void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            AnimatorStateInfo currentState = myAnimator.GetCurrentAnimatorStateInfo(0);

            // Any layer-0 state other than Credits ends the credits at once and skips the speed
            // update.
            if (!currentState.IsName("Credits"))
            {
                gameValues.ChangeMenu("mainMenu");
                return;
            }
        }
        float value = 1f;
        float input = InputSystem.actions.FindAction("Jump").ReadValue<float>();
        if (input > 0)
        {
            // A full press reads 1, giving a speed of 1 + 10 = 11, eleven times normal playback.
            value += input * 10;
        }
        myAnimator.speed = value;
    }


}
