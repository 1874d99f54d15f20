using UnityEngine;

public class specialGrid : MonoBehaviour
{
    public string type;
    public string modifier;
    public Transform targetPos;
    public Vector3 sentTarget;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The IDs run from -1 to -7. Unknown types return -99, which playerMovement treats as no tile.
    /// New IDs must stay between -99 and 0 for playerMovement to route them as special tiles.
    /// </summary>
    public int getID() {
        int id = -99;
        switch (type) {
            case "entrance":
                id = -1;
                break;
            case "nest":
                id = -2;
                break;
            case "deposit":
                id = -3;
                break;
            case "exit":
                id = -4;
                break;
            case "switch":
                id = -5;
                break;
            case "feed":
                id = -6;
                break;
            case "water":
                id = -7;
                break;
            default:

                break;
        }
        return id;
    }
}
