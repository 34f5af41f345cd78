/*
 * Shows a message window with a title and text, and its action button runs one of a fixed set of
 * navigation actions. FillWithData stores a MessageGoToTarget that OnClickAction later invokes, so
 * FillWithData must be called first. MessageGoToTarget wraps an Action, and FromString turns a
 * string key into one of four shared static instances.
 */
using System;
using UnityEngine;

public class MessageGoTo : WindowComponent
{
    private MessageGoToTarget MessageGoToTarget;
    // Метод для заполнения информации в окре "сообщение"
    public void FillWithData(string title, string message,  MessageGoToTarget target)
    {
        GetText("textTitle").text = title;
        GetText("textMessage").text = message;

        MessageGoToTarget = target;
    }

    public void OnClickAction()
    {
        MessageGoToTarget.GoToAction();
    }
}

public class MessageGoToTarget
{
    public readonly Action GoToAction;

    public MessageGoToTarget(Action target)
    {
        GoToAction = target;
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so "Shop" throws; "payments" maps to IAPShop.
    /// </summary>
    static internal MessageGoToTarget FromString(String v)
    {
        switch(v)
        {
            case "championship":
                return Championship;
            case "tournament":
                return Tournament;
            case "payments":
                return IAPShop;
            case "shop":
                return Shop;

            default:
                throw new System.ArgumentException("There is no case for message target: (" + v + ")");
        }
    }

    /// <summary>
    /// Each lambda looks up its system only when it is invoked, so building these statics needs no
    /// system to exist yet.
    /// </summary>
    public static readonly  MessageGoToTarget Championship = new MessageGoToTarget(() => { _.GetSystem<ChampionshipSystem>().OpenChampionshipWnd(); });
    public static readonly  MessageGoToTarget Tournament = new MessageGoToTarget(() => { _.GetSystem<TournamentSystem>().OpenTournamentWnd(); });
    public static readonly  MessageGoToTarget IAPShop = new MessageGoToTarget(() => { _.GetSystem<PaymentsSystem>().OpenGoldpacksWindow(); });
    public static readonly MessageGoToTarget Shop = new MessageGoToTarget(() => { _.WindowsManager.GetWindow<MainScreenWindow>().GetComponent<MainScreenButtonsReciver>().onShopClick(); });
}
