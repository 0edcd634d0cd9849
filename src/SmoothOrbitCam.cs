using UnityEngine;

/// <summary>
/// While orbiting is enabled, a horizontal drag turns the target around the vertical axis, and the
/// turn eases out over the next frames.
/// </summary>
public class SmoothOrbitCam : MonoBehaviour
{
    public Transform target;
    public bool EnableOrbiting;
    public float xSpeed = 5f;
    public float damping = 0.8f;

    float velocityX;

    void Update()
    {
        if (!EnableOrbiting)
        {
            velocityX = 0;
            return;
        }
        if (Input.GetMouseButton(0))
        {
            velocityX += Input.GetAxis("Mouse X") * xSpeed;
        }
        target.Rotate(0, velocityX, 0);
        velocityX *= damping;
    }
}
