/*
 * Fills one quest task slot. It sets a background sprite from the task status, the description
 * with weights reformatted by WeightUtil, an image layout chosen by the task's type name, and a
 * status panel. panelNetImage and plainImage are hidden first, so each case turns on only what it
 * uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventQuestsTaskSlot : WindowElement
{
    public EventQuestsTaskSlot()
    {
    }
    public void Init(QuestTaskDTO questTask)
    {
        GetElementByName<Image>("bg", false).gameObject.SetActive(true);
        Sprite sprite = questTask.Status.GetBgSprite();
        GetElementByName<Image>("bg", false).sprite = sprite;
        // A status with no sprite hides the background instead of showing an empty image.
        if (sprite == null)
        {
            GetElementByName<Image>("bg", false).gameObject.SetActive(false);
        }
        GetText("textDescription").text = WeightUtil.ReplaceKgWeights(questTask.description);
        GetElementByName("panelNetImage", false).SetActive(false);
        GetElementByName("plainImage", false).SetActive(false);
        // A type name that matches no case leaves only the cleared image panels. The fish and
        // fishery cases add a subwindow into panelImg's container, while the item case fills a
        // RewardInfoSlot already present in the panel.
        switch (questTask._Type.Name)
        {
        case "fish":
            this.GetElementByName("panelImg", false).GetElementByName("container", true, false).AddSubWindow<ShowMeAFish>().Init(@_.Model.FisheryModel.GetFish(questTask.id, true), true);
            break;
        case "fishery":
            this.GetElementByName("panelImg", false).GetElementByName("container", true, false).AddSubWindow<FishInfoFisherySlot>().Init(@_.Model.FisheryModel.GetFishery(questTask.id), null, null);
            break;
        case "net":
            GetElementByName("panelNetImage", false).SetActive(true);
            GetElementByName<Image>("panelFishImage", false).sprite = @_.GetSystem<QuestsSystem>().QuestTaskSlotImageNet;
            break;
        case "mass":
            GetElementByName("panelNetImage", false).SetActive(true);
            GetElementByName<Image>("panelFishImage", false).sprite = @_.GetSystem<QuestsSystem>().QuestTaskSlotImageFish;
            break;
        case "item":
        {
            GetElementByName("panelNetImage", false).SetActive(true);
            // The true argument also searches inactive children, so the slot is found even while
            // hidden. It is activated on the next line.
            RewardInfoSlot componentInChildren = GetElementByName("panelImg", false).GetComponentInChildren<RewardInfoSlot>(true);
            componentInChildren.gameObject.SetActive(true);
            componentInChildren.showUseButtonInUnderWindow = true;
            ItemContextInfo itemContextInfo = new ItemContextInfo();
            itemContextInfo.showUseButton = true;
            componentInChildren.FillWithData(questTask.id, itemContextInfo, false, 0);
            break;
        }
        case "fishing_type":
            GetElementByName("plainImage", false).SetActive(true);
            GetElementByName("panelNetImage", false).SetActive(true);
            // Only the first tag is read; with no tag, or an unknown one, the plain image keeps
            // whatever sprite it already had.
            switch (questTask.tags.Count > 0 ? questTask.tags[0] : null)
            {
            case "normal":
                GetElementByName<Image>("plainImage", false).sprite = @_.GetSystem<GraphicsSystem>().GetFishingSprite(GraphicsSystem.FishingType.Float);
                break;
            case "spinning":
                GetElementByName<Image>("plainImage", false).sprite = @_.GetSystem<GraphicsSystem>().GetFishingSprite(GraphicsSystem.FishingType.Spinning);
                break;
            case "sea":
                GetElementByName<Image>("plainImage", false).sprite = @_.GetSystem<GraphicsSystem>().GetFishingSprite(GraphicsSystem.FishingType.Sea);
                break;
            }
            break;
        case "empty_fish":
            // Shows an empty fish placeholder one container deeper than the fish case, and hides
            // the name text.
            this.GetElementByName("panelImg", false).GetElementByName("container", true, false).GetElementByName("container", true, false).AddSubWindow<ShowMeAFish>().Init();
            GetElementByName("textName", false).SetActive(false);
            break;
        }
        GameObject gameObject = GetElementByName("panelStat", false);
        // The task's unit formats the have and required values into the status text.
        gameObject.GetText("textStatus", false).text = questTask._Unit.GetTextStatus(questTask.have, questTask.required);
        // The progress text shows only while the task has neither succeeded nor failed. The two
        // panels below cover those end states.
        gameObject.GetElementByName("textStatus", true, false).SetActive(!(questTask.Status == QuestStatus.Success) && !(questTask.Status == QuestStatus.Failure));
        gameObject.GetElementByName("panelStatusCompleted", true, false).SetActive(questTask.Status == QuestStatus.Success);
        gameObject.GetElementByName("panelStatusFailed", true, false).SetActive(questTask.Status == QuestStatus.Failure);
        // Moving panelStat to the last sibling draws it above anything added in the switch.
        gameObject.transform.SetAsLastSibling();
    }
}
