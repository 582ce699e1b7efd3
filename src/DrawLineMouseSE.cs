using UnityEngine;

/// <summary>
/// The player's ink and drawing state. The line drawing itself is not part of this code.
/// </summary>
public class DrawLineMouseSE : MonoBehaviour
{
    public float ink;
    /// <summary>
    /// The full ink of each plane, indexed by BuyPlanes.CurrentPlane().
    /// </summary>
    public float[] maxInkByPlane;
    [HideInInspector]
    public bool isMousePressed;
    [HideInInspector]
    public bool isCharinging;
    [HideInInspector]
    public bool recharge;

    private Coroutine smoothDecelerationTime;

    public void PlayerDead()
    {
        isMousePressed = false;
        isCharinging = false;
    }

    public void StopSmoothDecelerationTimeCoroutine()
    {
        if (smoothDecelerationTime != null)
        {
            StopCoroutine(smoothDecelerationTime);
            smoothDecelerationTime = null;
        }
    }
}
