/*
 * Popup shown during matchmaking for a blackjack or duel room. Init must be called first. It
 * stores the room type and a forfeit callback, loads that type's tip texts from initial data, sets
 * the localized title, and starts a coroutine that shows a random tip every tick. Pressing back
 * runs the forfeit callback and then closes the window. HideForfeitButton deactivates the forfeit
 * button's GameObject.
 */
using System;
using System.Collections;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;


public class EnemySearch : WindowComponent
{
    [SerializeField]
    Text tipText;

    [SerializeField]
    Text title;

    [SerializeField]
    public Button forfeitButton;

    string[] tips;
    string lastTip;
    RoomSystem.RoomType type;
    System.Action forfeitAction;

    public void Init(RoomSystem.RoomType type, System.Action forfeitAction)
    {
        this.type = type;
        this.forfeitAction = forfeitAction;
        tips = GetTips();
        title.text = GetLockit(GetTitleKey());
        StartCoroutine(TipChanging());
    }

    IEnumerator TipChanging()
    {
        // Runs until the coroutine is stopped or this object is destroyed. The tick time is read
        // again on each pass, so a changed setting applies from the next wait.
        while (true)
        {
            tipText.text = GetRandomTip();
            yield return new WaitForSeconds(@_.InitialData.initSettings.mobile_blackjack_room_tick_time);
        }
    }

    public override void onBackClick()
    {
        // A null callback is skipped and the window still closes.
        if (forfeitAction != null)
            forfeitAction();

        @_.WindowsManager.CloseWindow(this);
    }

    string GetTitleKey()
    {
        switch (type)
        {
            case RoomSystem.RoomType.blackJack:
                return "fls.event.blackjack.search.title";
            case RoomSystem.RoomType.duel:
                return "fls.duels.search.title";
            default:
                Debug.LogError("No title for room type: " + Enum.GetName(typeof(RoomSystem.RoomType), type));
                return string.Empty;
        }
    }

    string[] GetTips()
    {
        switch (type)
        {
            case RoomSystem.RoomType.blackJack:
                return @_.InitialData.facts.blackjack.Select(f => f.text).ToArray();
            case RoomSystem.RoomType.duel:
                return @_.InitialData.facts.duel.Select(f => f.text).ToArray();
            default:
                Debug.LogError("No tips for room type: " + Enum.GetName(typeof(RoomSystem.RoomType), type));
                // Unknown room types fall back to the duel facts, so the tip rotation still has
                // texts to show.
                return @_.InitialData.facts.duel.Select(f => f.text).ToArray();
        }
    }

    string GetRandomTip()
    {
        // Expects at least one tip. With exactly one, that tip is shown every tick and the redraw
        // loop is skipped.
        if (tips.Length < 2)
            return tips[0];

        string tip;
        // Redraws until the pick differs from the previous tip, so with tips A and B the display
        // alternates A, B, A.
        do
        {
            tip = tips.GetRandom();
        } while (tip == lastTip);
        lastTip = tip;
        return tip;
    }

    public void HideForfeitButton()
    {
        forfeitButton.gameObject.SetActive(false);
    }
}
