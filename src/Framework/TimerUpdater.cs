using System;
using UnityEngine;

/// <summary>
/// The game's clock: raises the once-a-second events, drives the systems' SlowUpdate and keeps
/// the time of the player's last action.
/// </summary>
public class TimerUpdater : MonoBehaviour
{
    public event Action onEachSecond;
    public event Action OnEachSecondAlways;
    /// <summary>
    /// Gets the seconds that passed since the previous tick.
    /// </summary>
    public event Action<double> onEachSecondWithTime;

    public float realDeltaTime { get; private set; }
    public float sinceStart { get; private set; }
    public float lastActionTime { get; private set; }

    private bool running;
    private float lastTick;

    public void Init()
    {
        running = true;
        lastTick = Time.realtimeSinceStartup;
        lastActionTime = lastTick;
    }

    public void RegisterSomeAction()
    {
        lastActionTime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        if (!running)
        {
            return;
        }
        realDeltaTime = Time.unscaledDeltaTime;
        sinceStart += realDeltaTime;
        float now = Time.realtimeSinceStartup;
        if (now - lastTick < 1f)
        {
            return;
        }
        double passed = now - lastTick;
        lastTick = now;
        if (onEachSecond != null) onEachSecond();
        if (OnEachSecondAlways != null) OnEachSecondAlways();
        if (onEachSecondWithTime != null) onEachSecondWithTime(passed);
        foreach (AGameSystem system in FindObjectsOfType<AGameSystem>())
        {
            system.SlowUpdate();
        }
    }
}
