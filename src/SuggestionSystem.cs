/*
 * Shows tutorial-bubble suggestions on a rotating list of UI targets, advancing one target per
 * successful call. ShowSuggestion acts only while suggestions are enabled, the main screen is in
 * its default mode, and the main window is on top. Start empties the list, Init appends targets,
 * and Restart rewinds, re-enables, clears and hides.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

public class SuggestionSystem : AGameSystem
{
    public bool showingSuggestion { get; private set; }

    [SerializeField] private TutorialBubbleSystem tutorialBubbleObject;
    [SerializeField] private List<SuggestionTarget> targets;
    private int currentTarget;
    private bool canShowSuggestion = true;

    private void Start()
    {
        // Start replaces any inspector values: the bubble system comes from this object and the
        // target list starts empty.
        tutorialBubbleObject = GetComponent<TutorialBubbleSystem>();
        currentTarget = 0;
        showingSuggestion = false;
        targets = new List<SuggestionTarget>();
    }

    public void Init(List<SuggestionTarget> newTargets)
    {
        foreach (SuggestionTarget suggestionTarget in newTargets)
        {
            targets.Add(suggestionTarget);
        }
    }

    public void ShowSuggestion()
    {
        if (!canShowSuggestion
            || !ReferenceEquals(MainScreenMode.current, MainScreenMode.defaultMode)
            || !_.WindowsManager.IsWindowOnTop(typeof(MainScreenWindow))) return;

        // This wraps the cycle. With 3 targets, showing index 2 leaves currentTarget at 3, so the
        // next call shows index 0.
        if (currentTarget >= targets.Count()) currentTarget = 0;

        // If an entry lacks its object or its text, nothing is shown and the index is not
        // advanced.
        if (targets[currentTarget].target != null && targets[currentTarget].translation != null)
        {
            tutorialBubbleObject.Init(targets[currentTarget].target, GetLockit(targets[currentTarget].translation));

            showingSuggestion = true;
            currentTarget++;
        }
    }

    public void HideSuggestion()
    {
        // The bubble system is told to hide only when this class put a suggestion up.
        if (!showingSuggestion) return;

        showingSuggestion = false;
        tutorialBubbleObject.Hide();
    }

    public void SetCanShowSuggestion(bool canShow = true)
    {
        canShowSuggestion = canShow;
    }

    public override void Restart()
    {
        currentTarget = 0;
        canShowSuggestion = true;
        targets = new List<SuggestionTarget>();
        HideSuggestion();
    }

    /// <summary>
    /// True only for players in suggestion group "A" who have a positive suggestion time. It
    /// ignores canShowSuggestion.
    /// </summary>
    public bool CheckIfCanShowSuggestion()
    {
        return _.InitialData != null
               && _.InitialData.profile.playerSuggestionGroup == "A"
               && _.Model.InitSettings.playerSuggestionTime > 0;
    }

}

[Serializable]
public class SuggestionTarget
{
    public GameObject target;
    public string translation;
}
