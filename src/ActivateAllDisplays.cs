/*
 * Logs how many displays are connected at startup and activates at most one extra display.
 */
using UnityEngine;

public class ActivateAllDisplays : MonoBehaviour
{
    void Start()
    {
        Debug.Log("displays connected: " + Display.displays.Length);
        // Index 0 is the main display, which Unity keeps active, so the i < 2 bound limits
        // activation to index 1.
        for (int i = 1; i < Display.displays.Length && i < 2; ++i)
        {
            Display.displays[i].Activate();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
