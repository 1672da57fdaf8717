/*
 * Drives a CharacterController from move, look and jump input. The input callbacks store the
 * latest values, pass look input to PlayerLook and set animator parameters. Each Update checks the
 * ground with a sphere, moves horizontally at currentSpeed, pushes down on slopes while moving,
 * then applies gravity and jump speed stored in velocity. Three Move calls per frame add
 * horizontal, slope and vertical motion.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(CharacterController))]
public class PlayerMove : MonoBehaviour
{
    public float walkSpeed;
    public float runSpeed;
    public float runBuildUpSpeed;
    private float currentSpeed;

    public float slopeForce;
    public float slopeForceRayLength;

    private CharacterController charController;

    public float gravity = -10f;
    public float jumpHeight = 2f;
    public float jumpMultiplier;
    public float airSpeedMultiplier;

    private bool onGround;
    private bool isJumping;

    public Transform groundCheck;
    public float groundDistance;
    public LayerMask groundMask;

    private Vector3 velocity;

    private Vector2 inputMovement = Vector2.zero;

    public PlayerLook look;

    public Animator anim;

    void OnLook(InputValue value)
    {
        look.inputLook = value.Get<Vector2>();
    }

    void Awake()
    {
        currentSpeed = walkSpeed;
        charController = GetComponent<CharacterController>();
    }

    void OnMove(InputValue value)
    {
        inputMovement = value.Get<Vector2>();
        // The run animation flag follows whether any movement input is held.
        if (inputMovement == Vector2.zero)
        {
            anim.SetBool("run", false);
        }
        else
        {
            anim.SetBool("run", true);
        }
    }

    void OnJump(InputValue value)
    {
        if (value.isPressed)
        {
            Jump();
        }
    }
    // Update is called once per frame
    void Update()
    {
        PlayerMovement();
    }

    private void PlayerMovement()
    {
        // The player counts as grounded when a sphere of radius groundDistance at groundCheck
        // overlaps a collider in groundMask.
        onGround = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);
        if (onGround)
        {
            isJumping = false;
        }
        if (onGround && velocity.y < 0)
        {
            // A small negative value instead of zero keeps the controller pressed to the ground,
            // so the next ground check still passes.
            velocity.y = -2f;
        }

        // Input is relative to the player's facing. ClampMagnitude keeps diagonals from being
        // faster: (1,1), of length 1.41, becomes length 1.
        Vector3 move = transform.forward * inputMovement.y + transform.right * inputMovement.x;
        charController.Move(Vector3.ClampMagnitude(move, 1f) * currentSpeed * Time.deltaTime);

        if ((inputMovement.y != 0 || inputMovement.x != 0))
        {
            if (OnSlope())
            {
                // An extra downward move of half the controller height times slopeForce per second
                // holds the player against the slope.
                charController.Move(Vector3.down * charController.height/2 * slopeForce * Time.deltaTime);
            }
        }

        // Gravity builds up each frame. With -10, velocity.y drops by 10 per second until ground
        // contact resets it.
        velocity.y += gravity * Time.deltaTime;

        charController.Move(velocity * Time.deltaTime);
    }

    private void SetMovementSpeed()
    {
        if (!onGround)
        {
            currentSpeed *= airSpeedMultiplier;
        }
    }

    private bool OnSlope()
    {
        // Skipped during a jump so the slope push does not pull the player back down.
        if (isJumping)
        {
            return false;
        }
        RaycastHit hit;
        // Casts straight down from the transform for half the controller height times
        // slopeForceRayLength. Any hit normal other than exactly up counts as a slope.
        if (Physics.Raycast(transform.position, Vector3.down, out hit, charController.height/2 * slopeForceRayLength))
            if (hit.normal != Vector3.up)
            {
                print("OnSlope");
                return true;
            }
        return false;
    }

    private void Jump()
    {
        // Uses the onGround value from the most recent Update.
        if (onGround)
        {
            isJumping = true;
            // Comes from v² = 2gh. With jumpHeight 2 and gravity -10, v = sqrt(40), about 6.32,
            // which gravity brings to zero 2 units up.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
            anim.SetTrigger("jump");
        }
    }
}
