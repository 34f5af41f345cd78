using System;
using UnityEngine;

/// <summary>
/// The game's clock: raises the once-a-second events, drives the systems' SlowUpdate and keeps
/// the time of the player's last action, after which an idle player gets a hint.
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

    /// <summary>
    /// The player did something: the idle time starts again and a shown hint goes away.
    /// </summary>
    public void RegisterSomeAction()
    {
        lastActionTime = Time.realtimeSinceStartup;
        _.GetSystem<SuggestionSystem>().HideSuggestion();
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
        // A player idle for the initial data's suggestion time gets a hint bubble.
        SuggestionSystem suggestions = _.GetSystem<SuggestionSystem>();
        if (suggestions.CheckIfCanShowSuggestion() && !suggestions.showingSuggestion && now - lastActionTime >= _.Model.InitSettings.playerSuggestionTime)
        {
            suggestions.ShowSuggestion();
        }
        foreach (AGameSystem system in FindObjectsOfType<AGameSystem>())
        {
            system.SlowUpdate();
        }
    }
}
