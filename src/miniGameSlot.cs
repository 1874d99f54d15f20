using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class miniGameSlot : MonoBehaviour
{
    //references
    gameVALUES gameValues;
    [SerializeField] string miniGameName;
    [SerializeField] TextMeshProUGUI nameText;

    // Start is called before the first frame update
    void Start()
    {
        //Get the game values the game manager is referring to
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
    }

    // FixedUpdate is called at a fixed time step
    void FixedUpdate()
    {
        //change the name text to upper case of the object name
        nameText.text = miniGameName.ToUpper();
    }

    //check which game was selected and go to it
    public void selectMiniGame()
    {
        //endless game is played below
        if (miniGameName == "endless")
        {
            gameValues.playMainGame("endless");
            return;
        }

        gameValues.beginGame(miniGameName);
    }
}
