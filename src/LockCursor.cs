/*
 * Locks the cursor to the center of the game window and hides it as soon as the object loads.
 */
using UnityEngine;

public class LockCursor : MonoBehaviour
{
    void Awake()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
}
