using UnityEngine;

/// <summary>
/// Drives the car forward, turning right while the button is held.
/// </summary>
public class RoleController : MonoBehaviour
{
    public static RoleController _instance;
    public float fSpeed;
    public float fTurnSpeed;

    bool bCanMove;

    void Awake()
    {
        _instance = this;
    }

    void FixedUpdate()
    {
        if (!bCanMove)
        {
            return;
        }
        if (Input.GetMouseButton(0))
        {
            transform.Rotate(0, fTurnSpeed * Time.fixedDeltaTime, 0);
        }
        transform.Translate(Vector3.forward * fSpeed * Time.fixedDeltaTime);
    }

    public void RoleGameOverStopAll()
    {
        bCanMove = false;
    }

    public void RoleControllerNewGame()
    {
        // Back to the start of the road, heading along +z.
        transform.position = Vector3.zero;
        transform.eulerAngles = Vector3.zero;
        bCanMove = true;
    }
}
