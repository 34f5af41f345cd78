/*
 * One prize row shows its place and lays reward slots out left to right inside hSwipe, taking them
 * from the pool shared by all rows. Each fill hands the previous slots back first. Release returns
 * slots beyond the first four to the pool and resets the scroll position.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrizesItem : WindowElement
{
    GameObject panelItems;

    private PrefabPool<RewardInfoSlot> Pool;

    private List<RewardInfoSlot> slots;
    private RectTransform hSwipe;

    private int index;
    private const int OWN_SLOTS = 4;
    private const float SLOT_WIDTH = 100.0f;

    public void FillWithData(RewardDTO reward, PrefabPool<RewardInfoSlot> pool)
    {
        index = 0;
        Pool = pool;
        
        if (slots == null)
        {
            slots = new List<RewardInfoSlot>();
        }
        else
        {
            // Existing slots go back to the pool, so the next fill takes all slots from the pool
            // again.
            foreach (RewardInfoSlot slot in slots)
            {
                Pool.release(slot);
            }
            slots.Clear();
        }
                
        GetElementByName<UnityEngine.UI.Text>("textPlace").text = reward.place.ToString();

        hSwipe = GetElementByName<RectTransform>("hSwipe");
        foreach (Showable showable in reward.GetShowables())
        {
            RewardInfoSlot slot = GetSlot();
            slot.Init(showable);
        }
        
        // The width grows by 100 per slot, so five rewards make hSwipe 500 wide.
        hSwipe.SetWidth(slots.Count * SLOT_WIDTH);
    }

    public override void Release()
    {
        while (slots.Count > OWN_SLOTS)
        {
            Pool.release(slots[slots.Count - 1]);
            slots.RemoveAt(slots.Count - 1);
        }
        hSwipe.anchoredPosition = Vector2.zero;
    }
    
    private RewardInfoSlot GetSlot()
    {
        RewardInfoSlot slot;
        // index counts the slots handed out in this fill; after the clear above, slots is empty,
        // so each call takes a new slot from the pool.
        if (slots.Count > index)
        {
            slot = slots[index];
        }
        else
        {
            slot = Pool.get();
            slots.Add(slot);
            // The top-left pivot plus x = (count - 1) * 100 places the third slot at 200.
            slot.transform.SetParent(hSwipe);
            ((RectTransform)slot.transform).pivot = new Vector2(0.0f, 1.0f);
            slot.transform.localScale = Vector3.one;
            ((RectTransform)slot.transform).anchoredPosition = new Vector2((slots.Count - 1) * SLOT_WIDTH, 0.0f);
        }
        index++;
        return slot;
    }
}
