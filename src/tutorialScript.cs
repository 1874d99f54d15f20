/*
 * Pages through tutorial images, showing the current image and a page counter every physics tick.
 * Stepping past the last page returns the pause menu to main and, if the game is in its tutorial
 * state, switches to selection and resets the game values.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class tutorialScript : MonoBehaviour
{
    public int tutorialState;
    public int tutorialPage;
    private int stateStack;
    private gameVALUES gameValues;
    private UIScripts uiScript;
    private bool clickable;
    [SerializeField] private uiEffectsScript uiEffects;
    [SerializeField] private TextMeshProUGUI tutorialText;
    [SerializeField] private Sprite[] tutorialImages;
    [SerializeField] private Image tutorialImage;


    void Start()
    {
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        uiScript = FindAnyObjectByType<UIScripts>();

        ResetValues();
    }

    void FixedUpdate()
    {
        switch (tutorialState)
        {
            default:
                break;
        }
        // tutorialPage must stay within 0..length-1 for this index; changeeTutorialPage keeps it
        // there.
        tutorialImage.sprite = tutorialImages[tutorialPage];
        tutorialText.text = (tutorialPage+1).ToString() + "/" + tutorialImages.Length.ToString();
    }

    public void SkipTutorial()
    {
        // Adding length minus the current page lands exactly on length; for example, page 2 of 5
        // adds 3, which triggers the wrap-around.
        changeeTutorialPage(tutorialImages.Length - tutorialPage);
    }

    public void ResetValues()
    {
        tutorialState = 0;
        uiEffects.disableEffects("spotlight");
        stateStack = 0;
    }

    public void changeeTutorialPage(int pageNumber)
    {
        // pageNumber is a relative step, such as -1 or 1, not a target page.
        tutorialPage += pageNumber;

        if(tutorialPage < 0)
        {
            tutorialPage = 0;
        }

        if(tutorialPage >= tutorialImages.Length)
        {
            tutorialPage = 0;
            uiScript.pauseMenuMenu = "main";
            if (gameValues.state == "tutorial")
            {
                gameValues.setState("selection");
                gameValues.resetValues();
            }
        }
    }

    public void StartTutorial()
    {
        tutorialState = 1;

        tutorialPage = 0;
    }

    private void CheckClick()
    {
        clickable = true;
    }

    private bool checkStateStack(string unlockMechanic = null)
    {
        stateStack++;
        // Each call counts one step and returns true only on the call whose count equals
        // tutorialState, such as the third call when the state is 3.
        if (stateStack == tutorialState) return true;
        else return false;
    }
}
