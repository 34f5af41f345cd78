/*
 * Shows a giveaway message split into a title and a body, plus one slot per reward item; the
 * retrieve button and a press on the blende both close the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiveawayWindow : WindowComponent
{
    public Text ribbonText;
    public Text msgTitleText, msgBodyText;
    public Text getBtnText;
    public Button getBtn;
    public Transform itemsContainer;
    public GameObject rewardSlotPrefab;
    
    public Blende blende;
    
    public void Init(string msg, RewardDTO reward)
    {
        // All backslashes are removed before the message is split.
        msg = msg.Replace("\\", string.Empty);
        
        ribbonText.text = this.GetLockit("stuckBuffTopic");

        // For "<b>Gift</b>Enjoy" the pieces are Gift and Enjoy; a plain "Enjoy" gives one piece,
        // so the title stays empty. Pieces after the second are dropped.
        string[] splittedMessage = msg.Split(new string[] {"<b>", "</b>"}, StringSplitOptions.RemoveEmptyEntries);
        string title, body;
        if (splittedMessage.Length > 1)
        {
            title = splittedMessage[0];
            body = splittedMessage[1];
        }
        else
        {
            title = string.Empty;
            body = splittedMessage[0];
        }
        
        msgTitleText.text = title;
        msgBodyText.text = body;
        
        getBtnText.text = GetLockit("fls.subscriptions.button.retrieve");
        getBtn.onClick.AddListener(Close);

        blende.OnPointerDownOnBlende += Close;
        
        foreach (Showable showable in reward.GetShowables())
        {
            GameObject itemSlot = Instantiate(rewardSlotPrefab, itemsContainer);
            itemSlot.GetComponent<RewardInfoSlot>().Init(showable);
        }
    }

    private void Close()
    {
        _.WindowsManager.CloseWindow(this);
    }
}
