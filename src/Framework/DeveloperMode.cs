using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns developer mode on after a secret sequence of taps on the login window's corners.
/// </summary>
public class DeveloperMode : MonoBehaviour
{
    private readonly List<Action> onActivated = new List<Action>();

    /// <summary>
    /// How many taps of the sequence have been entered so far.
    /// </summary>
    private int progress;

    public void AddOnActivatedCallback(Action callback)
    {
        onActivated.Add(callback);
    }

    /// <summary>
    /// Starts the sequence again from its first tap.
    /// </summary>
    public void initCheatSequence()
    {
        progress = 0;
    }
}
