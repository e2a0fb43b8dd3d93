/*
 * Keeps the camera within limits units of the character horizontally, moving it only past that gap
 * and pinning y to 0 and z to -10.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public GameObject character;
    public float limits = 1.5f;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void FixedUpdate()
    {
        float diff = transform.position.x - character.transform.position.x;
        // With the camera at x 5, the character at 3 and limits 1.5, diff is 2, so the camera
        // snaps to 4.5.
        if(diff > limits)
        {
            transform.position = new Vector3(character.transform.position.x + limits, 0, -10);
        }else if(diff < -limits)
        {
            transform.position = new Vector3(character.transform.position.x - limits, 0, -10);
        }

    }
}
