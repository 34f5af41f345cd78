/*
 * Shows duel rankings for three scopes (global, country and friends), with left and right buttons
 * that step between them. OpenWindow creates an empty cache with one slot per scope and starts at
 * index 0. Init asks the server for a scope's rank only on the first visit, stores the answer and
 * then calls Fill, which hands the cached rank to the inherited Init.
 */
using System;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Lockit;
using Com.TheFallenGames.OSA.Core;

public class DuelRanking : EventRanking {

    public static void OpenWindow() {
        DuelRanking win = _.WindowsManager.OpenWindow<DuelRanking>();
        win.ranks = new RankDTO[types.Length];
        win.Init(0);
    }

    public Text rankType;
    public Button leftBtn;
    public Button rightBtn;
    /// <summary>
    /// One cached RankDTO for each entry of types, at the same index; an entry stays null until
    /// that scope's request answers.
    /// </summary>
    private RankDTO[] ranks;

    public const string TYPE_GLOBAL = "global";
    public const string TYPE_COUNTRY = "country";
    public const string TYPE_FRIENDS = "friends";

    private static string[] types = new string[] {
        TYPE_GLOBAL, TYPE_COUNTRY, TYPE_FRIENDS
    };

    /// <summary>
    /// Title keys run parallel to types, so titles[i] labels types[i].
    /// </summary>
    private static string[] titles = new string[] {
        "fls.duels.ranks.type.global", "fls.duels.ranks.type.country", "fls.duels.ranks.type.friends"
    };

    public void Init(int index) {
            if (index < 0 || index >= types.Length) {
                throw new Exception("Invalid index!");
            }
            // A cached scope is filled at once; on a first visit the list is filled only when the
            // response callback runs.
            if (ranks[index] == null) {
                _.Endpoints.Send<RankDTO>(BRARIMEX.MessageType.GET_DUELS_RANK, new object[] { types[index] }, true, null, delegate (RankDTO rank) {
                    ranks[index] = rank;
                    Fill(index);
                });
            } else {
                Fill(index);
            }
            if (index > 0) {
                leftBtn.gameObject.SetActive(true);
                // RemoveAllListeners drops the handlers from earlier visits, so a click moves
                // exactly one index. At index 1, for example, left calls Init(0) and right calls
                // Init(2).
                leftBtn.onClick.RemoveAllListeners();
                leftBtn.onClick.AddListener(delegate () {
                    Init(index - 1);
                });
            } else {
                leftBtn.gameObject.SetActive(false);
            }
            if (index + 1 < types.Length) {
                rightBtn.gameObject.SetActive(true);
                rightBtn.onClick.RemoveAllListeners();
                rightBtn.onClick.AddListener(delegate () {
                    Init(index + 1);
                });
            } else {
                rightBtn.gameObject.SetActive(false);
            }
            rankType.text = OftenUsedLockits.GetLockit(titles[index]);
        }

        private void Fill(int index) {
            Init(OftenUsedLockits.GetLockit("str.fls.profile.main.header.elo"), ranks[index], true);
        }
}
