/*
 * Shows a small message window in one of two modes, chosen by the context passed to init. Each
 * init overload stores the context and switches on the matching child group through
 * setContextAvailible, then fills that group. The container mode sets a title and hands the
 * "content" object to the caller's onInit. The debug-log mode shows a log message and its trace.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Valdavio;
using UnityEngine.Events;

public class SmallElementsContext
{

}

public class SmallElementsContainerContext: SmallElementsContext
{
    public readonly string title;
    public readonly UnityAction<GameObject> onInit;

    public SmallElementsContainerContext(string title, UnityAction<GameObject> onInit) 
    {
        this.title = title;
        this.onInit = onInit;
    }
}

public class MessageSmallElements : WindowComponent
{
    private SmallElementsContext ctx;

    public void init(SmallElementsContainerContext ctx)
    {
        this.ctx = ctx;
        setContextAvailible(ctx.GetType());

        GetElementByName<Text>("textTitle").text = ctx.title;
        ctx.onInit(GetElementByName("content"));
    }

    public void init(SmallElementsDebugLogContext ctx)
    {
        this.ctx = ctx;
        setContextAvailible(ctx.GetType());

        GetText("textLogMsg").text = ctx.msg.message;
        // Each newline is doubled, so "a\nb" becomes "a\n\nb" and a blank line separates trace
        // lines.
        GetText("textLogTrace").text = ctx.msg.trace.Replace("\n", "\n\n");
    }

    private void setContextAvailible(Type t)
    {
        var contextContainer = GetElementByName("contextElements");
        var contextLog = GetElementByName("contextDebugLog");

        // Both groups are hidden first, so exactly one is active when no exception is thrown.
        contextContainer.SetActive(false);
        contextLog.SetActive(false);


        // Compares exact runtime types, so a subclass of either context reaches the exception.
        if (t == typeof(SmallElementsContainerContext))
        {
            contextContainer.SetActive(true);
        }
        else if (t == typeof(SmallElementsDebugLogContext))
        {
            contextLog.SetActive(true);
        }
        else
        {
            throw new Exception("Unknown context in MessageSmallElements!");
        }
    }

    public void onShare()
    {
    }
}
