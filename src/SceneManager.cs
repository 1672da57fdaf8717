/*
 * A small wrapper that lets other components load a scene by name through Unity's scene API.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    public void ChangeScene(string name)
    {
        // Fully qualified because this class's own name hides Unity's SceneManager.
        UnityEngine.SceneManagement.SceneManager.LoadScene(name);
    }
}
