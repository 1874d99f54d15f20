/*
 * Shows what one save slot holds and passes load and delete clicks to the shared gameVALUES
 * component, which Start finds by the "mainCenter" tag. OnEnable reads the slot again from storage
 * each time it is shown and prints "level - stage" or "Empty". LoadSave plays a sound, loads the
 * slot and returns to "mainMenu".
 */
using UnityEngine;
using TMPro;

public class SaveSlotScript : MonoBehaviour
{
    public char id;
    private int level;
    private int stage;
    [SerializeField] private TextMeshProUGUI levelStageText;
    [SerializeField] private TextMeshProUGUI SlotNumber;
    private gameVALUES gameValues;

    void Start()
    {
        this.gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();
        SlotNumber.text = "#" + id;
    }

    void OnEnable()
    {
        SAVEDATA loadedData = SAVING.loadData(id);
        if (loadedData == null) {
            levelStageText.text = "Empty";
        } else {
            level = loadedData.level;
            stage = loadedData.stage;
            levelStageText.text = level.ToString() + " - " + stage.ToString();
        }
    }

    void Update()
    {
    }

    public void LoadSave()
    {
        gameValues.soundManager.Play("saveSlot");
        gameValues.LoadData(id);
        gameValues.ChangeMenu("mainMenu");
    }

    public void DeleteSave()
    {
        gameValues.DeleteData(id);
        levelStageText.text = "Empty";
    }
}
