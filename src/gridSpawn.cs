/*
 * Lays out a 5 by 10 grid of tile objects from this object's starting position, spaced by its x
 * scale, and gives each tile an id and a shade offset. The enemy spawner reads startingPoint and
 * scale to place its rows.
 */
using UnityEngine;

public class gridSpawn : MonoBehaviour
{
    [SerializeField]
    private GameObject gridPrefab;

    public Vector3 startingPoint;
    private MeshRenderer mr;
    public float scale;

    // Start is called before the first frame update
    void Start()
    {
        startingPoint = transform.position;
        mr = GetComponent<MeshRenderer>();
        scale = transform.localScale.x;
        spawnGrid();
    }

    void FixedUpdate()
    {
        
    }

    public void spawnGrid()
    {
        // Hiding this object's own renderer leaves only the spawned tiles visible.
        mr.enabled = false;
        transform.position = startingPoint;
        int tempID = 0, switchBaseColorDeduction = 0;

        for (int i = 0; i < 5; i++)
        {
            for(int j = 0; j < 5*2; j++)
            {
                // i steps along x and j along z, so ids run 0 to 9 down the first column, then 10
                // to 19, and so on.
                transform.position = new Vector3(startingPoint.x+i*scale, startingPoint.y, startingPoint.z + j*scale);
                GameObject newGridSpawner = Instantiate(gridPrefab, transform.position, Quaternion.identity);
                newGridSpawner.transform.localScale = new Vector3(scale, 0.5f, scale);
                float tempColor = 0;
                if (i%2 == 1) tempColor = 10;
                if (switchBaseColorDeduction%2 == 0) tempColor -= 10;
                else tempColor += 10;
                gridScript newGridSpawnerScript= newGridSpawner.GetComponent<gridScript>();
                newGridSpawnerScript.gridID = tempID;
                newGridSpawnerScript.baseColorDeduction = tempColor;
                tempID++;
                switchBaseColorDeduction++;
            }
            // Ten increments minus one leave the counter at the opposite parity for the next
            // column. Column 0 then runs -10, 10, -10 and so on, and column 1 runs 20, 0, 20 and
            // so on, a checkerboard.
            switchBaseColorDeduction--;
        }
    }
}
