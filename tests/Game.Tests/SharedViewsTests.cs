/*
 * Builds a bare daily-bonus card by hand, with the child objects RewardIcon looks up by name. It
 * fills the card once for each status and checks the picture, the day label and which marker is
 * active. It waits for the login window first so the language text lookup is available.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SharedViewsTests
    {
        /// <summary>
        /// A daily bonus card shows its picture and day, and marks only today's card as active and
        /// only the past ones as visited.
        /// </summary>
        [Fact]
        public void DailyBonusCardMarksTodayAndThePastDays()
        {
            using (TestGame game = new TestGame())
            {
                game.RunUntil(() => game.Top<LoginMainWindow>() != null);
                Sprite picture = Resources.Load<Sprite>("DailyBonus/day");
                foreach (RewardIcon.Status status in new[] { RewardIcon.Status.Active, RewardIcon.Status.Visited, RewardIcon.Status.Inactive })
                {
                    // A fresh card is built for each status so that markers set in the previous
                    // pass do not carry over.
                    GameObject card = new GameObject("smallReward (2)");
                    card.AddComponent<Image>();
                    new GameObject("dayText").AddComponent<Text>().transform.SetParent(card.transform);
                    new GameObject("active").transform.SetParent(card.transform);
                    new GameObject("visited").transform.SetParent(card.transform);

                    card.AddComponent<RewardIcon>().fillWithData(status, 2, picture);

                    Assert.Same(picture, card.GetComponent<Image>().sprite);
                    // The label is the language text for the day label, a space and the day
                    // number, 2 here.
                    Assert.Equal(_.GetSystem<LockitSystem>().GetLockit("dailyBonusPopupDayLabel") + " 2", card.GetText("dayText").text);
                    Assert.Equal(status == RewardIcon.Status.Active, card.GetElementByName("active").activeSelf);
                    Assert.Equal(status == RewardIcon.Status.Visited, card.GetElementByName("visited").activeSelf);
                }
            }
        }
    }
}
