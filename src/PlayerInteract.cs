/*
 * When the interact input fires, casts a ray from the player's child camera and calls
 * ActivateObjectfunction on the hit object's InteractableObject component, if it has one. This
 * gives doors and switches one shared entry point.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerInteract : MonoBehaviour
{
    private Camera playerCamera;
    public LayerMask mask;
    public float rayRange;

    void Awake()
    {
        // Takes the first Camera found on this object or its children.
        playerCamera = GetComponentInChildren<Camera>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnInteract()
    {
        InteractableObject interactableObject = RaycastObject();
        if (interactableObject != null)
        {
            interactableObject.ActivateObjectfunction();
        }
    }

    InteractableObject RaycastObject()
    {
        RaycastHit hit;
        // Only colliders on the mask layers within rayRange count as hits.
        if (Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out hit, rayRange, mask))
        {
            // Both the hit and the miss path draw the ray for five seconds.
            Debug.DrawRay(playerCamera.transform.position, playerCamera.transform.forward * rayRange, Color.red, 5.0f);
            Debug.Log(hit.transform.gameObject);
            // hit.transform is the Rigidbody's transform when there is one, otherwise the
            // collider's. If no InteractableObject is found, this returns null, and OnInteract
            // skips it.
            return hit.transform.GetComponent<InteractableObject>();
        }
        Debug.DrawRay(playerCamera.transform.position, playerCamera.transform.forward * rayRange, Color.red, 5.0f);
        return null;
    }
}
