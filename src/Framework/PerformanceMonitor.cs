using UnityEngine;

/// <summary>
/// Keeps the average frame time since start, for the debug window.
/// </summary>
public class PerformanceMonitor : MonoBehaviour
{
    public float AverageFrameTime { get; private set; }

    private int frames;

    private void Update()
    {
        frames++;
        AverageFrameTime += (Time.unscaledDeltaTime - AverageFrameTime) / frames;
    }
}
