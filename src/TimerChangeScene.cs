/*
 * Loads the set scene once timeToChange seconds have passed since this component started updating.
 */
using UnityEngine;

public class TimerChangeScene : MonoBehaviour
{
    public float timeToChange = 2f;
    public string scene = "Terreno Prova";
    private float timer;

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // The check is strictly greater than: with the default of 2, the scene loads on the first
        // frame after 2 seconds.
        if (timer > timeToChange)
        {
            GetComponent<SceneManager>().ChangeScene(scene);
        }
    }
}
