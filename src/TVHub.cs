/*
 * A delivery point for gears. Each object tagged Pickup that collides with it is counted and
 * destroyed. When the count equals the number of pickables the spawner manager placed, the victory
 * scene loads. Start looks up the spawner manager and SceneManager on the Singleton.
 */
using UnityEngine;

public class TVHub : MonoBehaviour
{
    public string victoryScene;

    public int gearsDelivered = 0;
    public bool allGearsDelivered;

    private PickableSpawnerManager spawnerScript;
    private SceneManager sceneManagerScript;

    // Start is called before the first frame update
    void Start()
    {
        spawnerScript = Singleton.instance.GetComponent<PickableSpawnerManager>();
        sceneManagerScript = Singleton.instance.GetComponent<SceneManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Pickup")
        {
            gearsDelivered++;
            // collision.gameObject is the other body, so this destroys the delivered object.
            Destroy(collision.gameObject);
            // Checked after each delivery using equality; for example, 3 delivered out of 3
            // spawned loads the victory scene.
            if (gearsDelivered == spawnerScript.PickablesSpawned())
            {
                allGearsDelivered = true;
                sceneManagerScript.ChangeScene(victoryScene);
            }
        }
    }
}
