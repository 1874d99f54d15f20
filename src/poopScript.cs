using UnityEngine;

public class poopScript : MonoBehaviour
{
    playerMovement playerMovement;
    [SerializeField] GameObject poofFx;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        playerMovement = FindAnyObjectByType<playerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other) {
        // Sweeping works through contact with the broom's "cleanHitbox" collider.
        if (other.gameObject.tag == "cleanHitbox") {
            destroyPoop();
        }
    }

    public void destroyPoop() {
        // The effect keeps the prefab's own rotation, not this object's.
        Instantiate(poofFx, transform.position, poofFx.transform.rotation);
        Destroy(this.gameObject);
    }
}
