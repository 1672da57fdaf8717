/*
 * On the submit input, loads restartScene through the SceneManager component on the Singleton
 * object.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Restart : MonoBehaviour
{
    public string restartScene;

    void OnSubmit()
    {
        Singleton.instance.GetComponent<SceneManager>().ChangeScene(restartScene);
    }
}
