using UnityEngine;

public class inputManager : MonoBehaviour
{
    public bool inputEnabled = true; //Player input stays on unless something turns it off
}
