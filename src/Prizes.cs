/*
 * Lists reward places in a SlotsWheel; all PrizesItem rows share one pool of RewardInfoSlot
 * objects, which is created in Init and fully released when this window is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Prizes : WindowComponent
{
    public RewardInfoSlot rewardInfoSlot;
    RewardDTO[] Rewards;
    PrefabPool<RewardInfoSlot> Pool;

    public void SlotFiller(int index, WindowElement slot)
    {
        (slot as PrizesItem).FillWithData(Rewards[index], Pool);
    }

    void OnDestroy()
    {
        Pool.releaseAll();
    }

    public void Init(RewardDTO[] rewards)
    {
        Pool = new PrefabPool<RewardInfoSlot>(rewardInfoSlot);
        Rewards = rewards;
        GetComponent<SlotsWheel>().PopulateScroll<PrizesItem>(SlotFiller, rewards.Length);
    }
}
