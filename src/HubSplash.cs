/*
 * Lists the hub events in a SlotsWheel, one EventHubElement for each entry of Events. Init fills
 * the array and the wheel. RefreshOne takes a server reply from an element, swaps the matching
 * entry and repopulates the whole wheel.
 */
using System;
using BRARIMEX;
using UnityEngine;
using UnityEngine.UI;

public class HubSplash : WindowComponent
{

    public EventInHubDTO[] Events;
    public SlotsWheel SlotsWheel;
    public Text TextTitle;


    public void Init(EventHubDTO msg)
    {
        Events = msg.events;
        TextTitle.text = GetLockit("fls.fish.events.icon.tooltip").ToUpper();
        SlotsWheel.PopulateScroll<EventHubElement>((index, we) =>
        {
            ((EventHubElement)we).Init(Events[index]);

            we.gameObject.AddComponent<ImageFinder>();
        }, Events.Length);
    }

    internal void RefreshOne(EventInHubDTO msg)
    {
        // An entry is replaced only when both id and type match, so events of different types that
        // share an id stay apart.
        for (int i = 0; i < Events.Length; i++)
        {
            var t = Events[i];
            if(t.id == msg.id && t._Type == msg._Type)
            {
                Events[i] = msg;
            }
        }

        SlotsWheel.PopulateScroll<EventHubElement>((index, we) =>
        {
            ((EventHubElement)we).Init(Events[index]);

        }, Events.Length);
    }
}
