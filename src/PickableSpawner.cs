/*
 * A spawn point: at Start it creates one pickable at its own position, under its parent, if it was
 * chosen. Then it removes itself.
 */
using UnityEngine;

public class PickableSpawner : MonoBehaviour
{
    [SerializeField] private GameObject pickablePrefab;
    public bool spawnInstance;

    // Start is called before the first frame update
    void Start()
    {
        // spawnInstance is set by PickableSpawnerManager in Awake, which runs before this Start.
        if (spawnInstance)
        {
            GameObject gear = Instantiate(pickablePrefab);
            gear.transform.position = transform.position;
            gear.transform.SetParent(transform.parent);
        }
        // Runs either way, so spawn points that were not chosen disappear too.
        Destroy(gameObject);
    }

    void Update()
    {
        
    }
}
