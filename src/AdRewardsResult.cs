/*
 * Builds one reward slot per showable item of a reward under rewardItemsParent, then passes the
 * number of slots built to the AfterInit hook so subclasses can adjust the layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdRewardsResult : WindowComponent
{
    [SerializeField]
    private Transform rewardItemsParent;

    private void Awake()
    {
        SetLockits();
    }

    public void Init(RewardDTO reward)
    {
        if (reward == null)
        {
            // A null reward returns before AfterInit, so no subclass hook runs.
            return;
        }

        List<Showable> itemsToShow = reward.GetShowables();

        GameObject rewardPrefab = _.WindowsManager.GetPrefab<RewardInfoSlot>();

        int itemsCount = 0;
        
        foreach (Showable item in itemsToShow)
        {
            GameObject slot = Instantiate(rewardPrefab, rewardItemsParent);
            slot.GetComponent<RewardInfoSlot>().Init(item);
            itemsCount++;
        }
        
        AfterInit(itemsCount);
    }

    protected virtual void AfterInit(int rewardsCount)
    {
        
    }
}
