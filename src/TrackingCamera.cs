using UnityEngine;

/// <summary>
/// Keeps the camera over its target's x.
/// </summary>
public class TrackingCamera : MonoBehaviour
{
    public Transform target;

    private void Update()
    {
        transform.position = new Vector3(target.position.x, transform.position.y, transform.position.z);
    }
}
