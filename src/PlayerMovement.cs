/*
 * Mouse X turns the player, and the movement axes move it along its facing. The input is clamped
 * so diagonals are not faster. Position changes directly rather than through the rigidbody. dir is
 * public so PlayerFootsteps can read it.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField] float moveSpeed = 1.4f;
    [SerializeField] private float mouseSensitivity = 2;
    [SerializeField] private Rigidbody rb = null;
    [HideInInspector] public Vector3 dir;

    // Update is called once per frame
    void Update()
    {
        // The cursor lock follows the pause state set by PauseMenu.
        if (Time.timeScale > 0)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Confined;
        }
        // Scaled by timeScale, so the player does not turn while paused.
        float rotY = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * mouseSensitivity * Time.timeScale;
        transform.localEulerAngles = new Vector3(0, rotY, 0);
        float hor = Input.GetAxis("Horizontal");
        float vert = Input.GetAxis("Vertical");
        dir = transform.forward * vert + transform.right * hor;
        // Holding both axes gives a length of about 1.41, which is clamped to 1.
        dir = Vector3.ClampMagnitude(dir, 1);
        transform.position += dir * moveSpeed * Time.deltaTime;
    }
}
