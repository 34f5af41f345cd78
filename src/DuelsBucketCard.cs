/*
 * Fills a card for one duel bucket with its name, the given range text and a localized rewards
 * heading, then adds one RewardInfoSlot per reward of the bucket under rewardsContainer.
 */
using ShopDTONamespace;
using UnityEngine;
using UnityEngine.UI;

public class DuelsBucketCard : MonoBehaviour {
	public Text title;
	public Text yourRewards;
	public Text bucketRange;
	public Transform rewardsContainer;

	public void Init(EloBucketDTO bucket, string rangeText, bool occupied) {
		title.text = bucket.name;
		bucketRange.text = rangeText;
		yourRewards.text = OftenUsedLockits.GetLockit("str.fls.lottery.event.rewards.title");
		GameObject prefab = _.WindowsManager.GetPrefab<RewardInfoSlot>();
		foreach (Showable s in bucket.rewards.GetShowables()) {
			ShopItemIdAmount sia = s as ShopItemIdAmount;
			if (sia != null) sia.id = sia.id;
			// Each call appends more slots.
			GameObject go = Instantiate(prefab, rewardsContainer);
			go.GetComponent<RewardInfoSlot>().Init(s, null);
		}
	}
}
