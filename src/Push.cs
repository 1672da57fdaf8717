/*
 * Lets a CharacterController shove the non-kinematic rigidbodies it walks into. It sets their
 * velocity to the horizontal move direction times pushPower.
 */
using UnityEngine;

public class Push : MonoBehaviour
{
    public float pushPower = 2f;
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Rigidbody rb = hit.collider.attachedRigidbody;

        if (rb == null || rb.isKinematic)
        {
            return;
        }
        // Hits while moving mostly downward, for example landing on the object, do not push it.
        if (hit.moveDirection.y < -0.3f)
        {
            return;
        }

        Vector3 pushDirection = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);
        rb.velocity = pushDirection * pushPower;
    }


}
