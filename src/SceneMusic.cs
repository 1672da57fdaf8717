using UnityEngine;

public enum MusicTrack
{
    Menu,
    Gameplay
}
public class SceneMusic : MonoBehaviour
{
    [SerializeField] MusicTrack sceneTrack;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged Music that has a MusicManager.
        GameObject.FindGameObjectWithTag("Music").GetComponent<MusicManager>().playMusic(sceneTrack);
    }
}
