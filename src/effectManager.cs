using UnityEngine;

/// <summary>
/// Spawns effect prefabs by name. The list of names and prefabs is filled in the scene.
/// </summary>
public class effectManager : MonoBehaviour
{
    [System.Serializable]
    public struct Effect
    {
        public string name;
        public GameObject prefab;
    }

    [SerializeField] Effect[] effects;

    public void spawnEffect(string name, Vector3 position, float duration) //Spawns effect by name
    {
        if (effects != null) {
            foreach (Effect effect in effects) {
                if (effect.name == name) {
                    GameObject obj = Instantiate(effect.prefab, position, Quaternion.identity);
                    // A duration of zero or less keeps the effect until something else removes it.
                    if (duration > 0) {
                        Destroy(obj, duration);
                    }
                    return;
                }
            }
        }
        Debug.LogWarning("Effect not found: " + name);
    }
}
