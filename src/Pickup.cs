/*
 * Lets a player hold and drop one pickable object with a single action. OnPickup either raycasts
 * from the camera and attaches a hit object tagged Pickup to the hold point, or releases the
 * object already held. While held, the object is kinematic and its collider and GearRotation are
 * off; dropping it turns them back on.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Pickup : MonoBehaviour
{
    public float range = 2;
    public LayerMask mask;
    public Transform objectPickedupPosition;
    public Transform parentCamera;

    private Transform objPickedUp;
    public Vector3 releaseOffset;

    void OnPickup()
    {
        if (objPickedUp == null)
        {
            RaycastHit hit;
            Ray ray = new Ray(parentCamera.position, parentCamera.forward);
            if (Physics.Raycast(ray, out hit, range, mask))
            {
                Transform obj = hit.collider.gameObject.transform;
                // The tagged object must also have a Rigidbody, a Collider and a GearRotation,
                // because the next lines use all three.
                if (obj.gameObject.tag == "Pickup")
                {
                    obj.SetParent(objectPickedupPosition);
                    // Snaps the object onto the hold point.
                    obj.localPosition = Vector3.zero;
                    // Kinematic stops physics from moving it while it is parented to the player.
                    obj.GetComponent<Rigidbody>().isKinematic = true;
                    obj.GetComponent<GearRotation>().enabled = false;
                    obj.GetComponent<Collider>().enabled = false;
                    objPickedUp = obj;
                }
            }
        }
        else
        {
            // The offset is added in the hold point's local space before unparenting, so it is
            // relative to the player's view.
            objPickedUp.transform.localPosition = objPickedUp.transform.localPosition + releaseOffset;
            objPickedUp.SetParent(null);
            objPickedUp.GetComponent<Rigidbody>().isKinematic = false;
            // FreezeAll keeps the dropped object where it was released instead of letting it fall.
            objPickedUp.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            objPickedUp.GetComponent<Collider>().enabled = true;
            objPickedUp.GetComponent<GearRotation>().enabled = true;
            objPickedUp = null;
        }
    }

    void Update()
    {
        // Draws the pickup range as a red line in the Scene view.
        Debug.DrawRay(parentCamera.position, parentCamera.forward * range, Color.red);
    }
}
