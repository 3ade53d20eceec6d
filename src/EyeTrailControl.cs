using UnityEngine;

/// <summary>
/// The ribbons trailing from a boss's eyes.
/// </summary>
public class EyeTrailControl : MonoBehaviour
{
    /// <summary>
    /// Sets how many seconds the ribbons trail behind; 0 hides them.
    /// </summary>
    public void SetTimeRange(float z_time)
    {
        foreach (TrailRenderer trail in GetComponentsInChildren<TrailRenderer>())
        {
            trail.time = z_time;
        }
    }
}
