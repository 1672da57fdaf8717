using UnityEngine;

public class GearRotation : MonoBehaviour
{
    public Vector3 rotationEuler;

    // Update is called once per frame
    void Update()
    {
        // rotationEuler is in degrees per second, and scaling by deltaTime keeps the spin rate
        // independent of frame rate.
        transform.Rotate(rotationEuler * Time.deltaTime);
    }
}
