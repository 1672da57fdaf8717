using System.Collections.Generic;
using UnityEngine;

public class PickableSpawnerManager : MonoBehaviour
{
    /*
     * this script activates a number of pickable spawners
     * it needsthe number of pickable spawners you want as output as parameter
     * and also the root object that has all the spawners as children
     */
    [SerializeField] private int spawnAmount;
    [SerializeField] private GameObject spawnerContainer;
    private int pickablesToSpawn;

    // Awake is called before the first frame update
    void Awake()
    {
        // get the number of spawners in the container
        PickableSpawner[] spawnerScripts = spawnerContainer.GetComponentsInChildren<PickableSpawner>();

        // Capping the count at the number of spawners lets the unique-index loop below always
        // finish. For example, 5 requested with 3 spawners gives 3.
        int totalSpawnAmount = Mathf.Min(spawnerScripts.Length, spawnAmount);

        // generate random numbers for the spawns
        HashSet<int> hashedSpawners = new HashSet<int>();
        for (int i = 0; i < totalSpawnAmount; ++i)
        {
            // Keeps redrawing until it gets an index not used yet, so no spawner is chosen twice.
            int randomIndex = -1;
            do
            {
                randomIndex = Random.Range(0, spawnerScripts.Length);
            } while (hashedSpawners.Contains(randomIndex)); //cycles until it finds a non existing element
            spawnerScripts[randomIndex].spawnInstance = true;
            hashedSpawners.Add(randomIndex);
        }

        // TVHub compares the number of deliveries against this count.
        pickablesToSpawn = totalSpawnAmount;
    }

    public int PickablesSpawned()
    {
        return pickablesToSpawn;
    }
}
