/*
 * A door that swings when interacted with by reversing its hinge motor's target velocity, unless
 * it is locked. unlockDoor lets other code lock or unlock it.
 */
using UnityEngine;

public class InteractableDoor : InteractableObject
{
    [SerializeField] private HingeJoint doorHinge;
    [SerializeField] private bool doorLocked;

    void Awake()
    {
        // Replaces any hinge set in the inspector with the HingeJoint on this GameObject.
        doorHinge = GetComponent<HingeJoint>();
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void ActivateObjectfunction()
    {
        if (!doorLocked)
        {
            JointMotor motor = doorHinge.motor;
            // Flipping the sign reverses the swing, for example 90 becomes -90. JointMotor is a
            // struct, so the copy must be written back.
            motor.targetVelocity *= -1;
            doorHinge.motor = motor;
        }
    }

    public void unlockDoor(bool unlock)
    {
        // Passing true unlocks the door; passing false locks it.
        doorLocked = !unlock;
    }
}
