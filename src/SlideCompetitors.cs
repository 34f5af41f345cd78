/*
 * Fills the blackjack competitor slide. It fetches the player's own social profile first, then the
 * profiles of the other entries. Once both arrive, it shows the player's avatar and name and
 * rebuilds one avatar slot for each other competitor.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;

public class SlideCompetitors : MonoBehaviour{
    [SerializeField] AvatarNew yourAvatar;
    [SerializeField] RectTransform slotsContent;
    [SerializeField] Text myName;

    public void Init(PlayerBlackjackEntry me, PlayerBlackjackEntry[] others) {
        LoginSystem ls = _.GetSystem<LoginSystem>();
        ls.getMyProfile().then(mySocial => {
            ls.GetProfiles(others.Select(e => e.portalId).ToList()).then(socials => {
                me.social = mySocial;
                myName.text = me.social.getName();
                me.social.avatar = me.social.getPhotoURL();
                yourAvatar.InitCompetitor(me, true);
                // Old slots are destroyed before new ones are added. The player's own entry is
                // skipped, and a competitor without a matching profile gets a null social.
                for (int i = 0; i < slotsContent.childCount; i++) {
                    Destroy(slotsContent.GetChild(i).gameObject);
                }
                foreach (PlayerBlackjackEntry player in others) {
                    if (player.portalId == me.portalId) continue;
                    player.social = socials.FirstOrDefault(s => s.portalId == player.portalId);
                    var instance = Instantiate(_.WindowsManager.GetPrefab<AvatarNew>(), slotsContent).GetComponent<AvatarNew>();
                    instance.InitCompetitor(player, false);
                }
            });
        });
    }
}
