/*
 * Shows one duel player in the top panel: avatar, name, total weight and two fish. The name fills
 * in later, when the profile request resolves. The weight is the sum of all course scores, and the
 * two fish displays take the first two course entries.
 */
using SimpleUIElements;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleUIElements {
	public class DuelTopPanelPlayerDisplay : MonoBehaviour {
		DuelPlayerDTO player;

		public InjectPrefab avatarIP;
		public Text playerName;
		public Text weight;
		public DuelTopPanelFishDisplay fish1, fish2;

		public void Init (DuelPlayerDTO player) {
			this.player = player;
			avatarIP.GetComponentFromInstance<AvatarNew>().Init(player.avatar.portalId);
			// The name is picked from the returned profiles by matching the portal id.
			_.GetSystem<LoginSystem>().GetProfile(player.avatar.portalId).then(ss => {
				playerName.text = ss.Find(p => p.portalId == player.avatar.portalId).getName();
			});
			weight.text	 = WeightUtil.GetWeightString(player.course.Aggregate(0f, (acc, c) => acc + c.score));

			// Requires at least two course entries, otherwise indexing throws.
			fish1.Init(player.course[0]);
			fish2.Init(player.course[1]);
		}

		public void SetPointsColor (Color c) {
			weight.color = c;
		}
	}

	public class DuelTopPanelFishDisplay : MonoBehaviour {
		public Image fishPortrait;
		public Text weightText;
		public GameObject isBestObj;

		public void Init(int fishId, float weight, bool isBest) {
			_.TextureManager.SetTexture(fishPortrait, _.Model.FisheryModel.GetFish(fishId).big_img_url);
			weightText.text	 = WeightUtil.GetWeightString(weight);
			isBestObj.SetActive(isBest);
		}

		public void Init(DuelPlayerDTO.Course course) {
			// The best-fish marker shows only for the status win_fish.
			Init(course.id, course.score, course.status == "win_fish");
		}
	}
}
