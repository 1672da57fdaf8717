/*
 * Keeps the first instance in a static field so other scripts can reach the shared components on
 * it. Later copies destroy their own GameObject.
 */
using UnityEngine;

public class Singleton : MonoBehaviour
{
    public static Singleton instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

    }
}
