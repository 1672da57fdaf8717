/*
 * A music player that keeps one instance across scene loads and switches between a menu clip and a
 * gameplay clip. Awake stores the first instance in a static field, stops and disables its
 * AudioSource, and marks it to survive scene changes. playMusic re-enables the source and only
 * restarts playback when the requested clip differs from the current one.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour
{
    public static MusicManager musicManagerInstance;
    public AudioSource source;
    public AudioClip menuClip;
    public AudioClip gameClip;

    void Awake()
    {
        // Any later copy destroys its own GameObject.
        if (musicManagerInstance == null)
        {
            musicManagerInstance = this;
        }
        else {
            Destroy(gameObject);
        }

        source.Stop();
        source.enabled = false;

        DontDestroyOnLoad(gameObject);
    }

    public void playMusic(MusicTrack track)
    {
        // The source is enabled first because Awake leaves it disabled.
        source.enabled = true;
        if (track == MusicTrack.Menu)
        {
            // If the clip is already the current one, returning avoids restarting it from the
            // beginning.
            if(source.clip == menuClip)
            {
                return;
            }
            else
            {
                source.Stop();
                source.clip = menuClip;
                source.Play();
                Debug.Log("Playing track " + menuClip.name);
            }
        }
        if (track == MusicTrack.Gameplay)
        {
            if (source.clip == gameClip)
            {
                return;
            }
            else
            {
                source.Stop();
                source.clip = gameClip;
                source.Play();
                Debug.Log("Playing track " + gameClip.name);
            }
        }
    }
}
