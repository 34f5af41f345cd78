/*
 * Renders one quest task row: the description with kilogram weights passed through WeightUtil, and
 * a status made from the have and required counts. Every optional panel is hidden first. The panel
 * for the task's type name is then switched on, and an unknown type name throws. A fishery task
 * keeps its fishery data so the fishery button can open that fishery's info, and updateCurrent
 * simply fills the slot again.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class QuestTaskSlot : WindowElement
{
	FisheryDTO fisheryData;

	public void fillWithData(QuestTaskDTO task)
	{
		GetText("textDescription").text = WeightUtil.ReplaceKgWeights(task.description);
		GetText("textStatus").text 		= task._Unit.GetTextStatus(task.have, task.required);

		// Everything is hidden first so a refill with a different task type leaves no panel from
		// the previous type visible.
		GetElementByName("panelFish").SetActive(false);
		GetElementByName("buttonFishery").SetActive(false);
		GetElementByName("panelItem").SetActive(false);
		GetElementByName("panelImageBackground").SetActive(false);
		GetElementByName("panelFishNet").SetActive(false);
		GetElementByName("panelFishWeight").SetActive(false);
		GetElementByName("panelPredefinedFish").SetActive(false);
		GetElementByName("panelFishingType").SetActive(false);

        switch (task._Type.Name)
        {
            case "empty_fish":
                GetElementByName("panelImageBackground").SetActive(true);
                GetElementByName("panelPredefinedFish").SetActive(true);
                break;
            case "mass":
                GetElementByName("panelImageBackground").SetActive(true);
                GetElementByName("panelFishWeight").SetActive(true);
                break;
            case "net":
                GetElementByName("panelImageBackground").SetActive(true);
                GetElementByName("panelFishNet").SetActive(true);
                break;
            case "fish":
                GetElementByName("panelFish").SetActive(true);
                // A refill through updateCurrent replaces the slot of the previous fill.
                GetElementByName("panelFish").RemoveChildren();
                GetElementByName("panelFish").AddSubWindow<FishInfoSlot>().InitForQuest(task.id, true);
                break;
            case "item":
                GetElementByName("panelImageBackground").SetActive(true);
                GetElementByName("panelItem").SetActive(true);
                GetElementByName("panelItem").RemoveChildren();
                // RemoveChildren before adding keeps a single reward slot when the row is filled
                // again.
                GetElementByName("panelItem").AddSubWindow<RewardInfoSlot>().FillWithData(task.id, new ItemContextBuy());
                break;
            case "fishery":
                GetElementByName("buttonFishery").SetActive(true);
                // Set only for fishery tasks, which are also the only tasks that show the fishery
                // button that reads it.
                fisheryData = Model.FisheryModel.GetFishery(task.id);
                _.TextureManager.SetTexture(GetElementByName("panelFishery"), fisheryData.currentContent.thumb);
                break;
            case "fishing_type":
                GetElementByName("panelFishingType").SetActive(true);
                GraphicsSystem graphics = GetSystem<GraphicsSystem>();
                Sprite normalFishingSprite = graphics.GetFishingSprite(GraphicsSystem.FishingType.Float);
                // Reads the first tag only. An unknown tag leaves the sprite as it was, and an
                // empty tag array throws IndexOutOfRangeException.
                switch (task.tags[0])
                {
                    case "normal":
                        GetElementByName<UnityEngine.UI.Image>("panelFishingType").sprite = graphics.GetFishingSprite(GraphicsSystem.FishingType.Float);
                        break;
                    case "spinning":
                        GetElementByName<UnityEngine.UI.Image>("panelFishingType").sprite = graphics.GetFishingSprite(GraphicsSystem.FishingType.Spinning);
                        break;
                    case "sea":
                        GetElementByName<UnityEngine.UI.Image>("panelFishingType").sprite = graphics.GetFishingSprite(GraphicsSystem.FishingType.Sea);
                        break;
                }
                break;
            default:
                // Any type name not listed above stops the fill with an exception, after the
                // common panels were already hidden.
                throw new Exception("[QuestTaskSlot] Wrong display type in "+task._Type.Name);
		}
	}

	public void onButtonFisheryClick()
	{
		// Uses fisheryData from the latest fishery-type fill.
		GetSystem<FisherySystem>().GetFisheryInfo(fisheryData.id);
	}
	
	public void updateCurrent(QuestTaskDTO task)
	{
		fillWithData(task);
	}
	
}
