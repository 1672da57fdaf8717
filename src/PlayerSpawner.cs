/*
 * A spawn point that creates a player prefab at its own position and rotation and names it after
 * its Player value. It registers the player and its camera with the GameOverTimer, then removes
 * itself. This runs in Awake so the references exist before other scripts' Start reads them.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
    [SerializeField] private GameObject playerPrefab;
    [SerializeField] private Player player;
    [SerializeField] private GameOverTimer timerScript;

    void Awake()
    {
        var spawnedPlayer = Instantiate(playerPrefab);
        spawnedPlayer.transform.position = transform.position;
        spawnedPlayer.transform.rotation = transform.rotation;
        spawnedPlayer.transform.SetParent(transform.parent);
        spawnedPlayer.name = player.ToString();
        var camera = spawnedPlayer.GetComponentInChildren<Camera>();
        // Any value other than Player1 is treated as Player2.
        if (player == Player.Player1)
        {
            timerScript.tempP1 = spawnedPlayer;
            // The player's canvas uses that player's camera as its world camera.
            timerScript.canvasP1.worldCamera = camera;
        }
        else
        {
            timerScript.tempP2 = spawnedPlayer;
            timerScript.canvasP2.worldCamera = camera;
        }

        Debug.Log("Spawned " + player.ToString());

        Destroy(gameObject);
    }
}
