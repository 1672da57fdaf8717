/*
 * First-person look control: vertical input pitches this transform and horizontal input turns the
 * player body. PlayerMove writes inputLook from the look input. When vertical input stops, the
 * pitch eases back to level.
 */
using UnityEngine;

public class PlayerLook : MonoBehaviour
{
    public float sensitivity = 50f;

    public float maxClamp = 60f;
    public float minClamp = -60f;
    public Vector2 inputLook = Vector2.zero;

    public Transform playerBody;

    public float smoothTime = 0.1f;

    private float xRotation;

    private float velocity;

    void Awake()
    {
        LockCursor();
        xRotation = 0;
    }

    void LockCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        CameraRotation();
    }

    void CameraRotation()
    {
        xRotation -= inputLook.y * sensitivity * Time.deltaTime;
        // With no vertical input, SmoothDamp pulls the pitch toward 0 over about smoothTime
        // seconds.
        if (inputLook.y == 0)
        {
            xRotation = Mathf.SmoothDamp(xRotation, 0, ref velocity, smoothTime);
        }
        // Keeps the pitch between minClamp and maxClamp, which default to -60 and 60 degrees.
        xRotation = Mathf.Clamp(xRotation, minClamp, maxClamp);
        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        // Yaw goes on the body; this transform only pitches.
        playerBody.Rotate(Vector3.up * inputLook.x * sensitivity * Time.deltaTime);
    }
}
