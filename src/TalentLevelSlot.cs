/*
 * Draws one talent level as bought, buyable with its cost, or locked, and buys the next level on
 * request. buyNextLevel sends the talent id stored by Init, so Init must run first; the server's
 * new stats then refresh the open TalentPage, TalentPath and, if present, TalentsMain.
 */
using System;
using System.Linq;
using UnityEngine.UI;

public class TalentLevelSlot : WindowElement
{
    int TalentId;


    internal void Init(TalentLevelDTO dto, TalentLevelStatus status, int talentId)
    {
        GetText("textTalentLevel").text = dto.name;
        GetText("textTalentLevelDescription").text = dto.description;
        TalentId = talentId;

        // All three texts and panels are reset before the switch, so a reused slot shows only the
        // current status.
        GetText("textBought").enabled = false;
        GetText("textBuy").enabled = false;
        GetText("textLocked").enabled = false;
        GetElementByName("panelTalentBought").SetActive(false);
        GetElementByName("panelTalentBuy").SetActive(false);
        GetElementByName("panelTalentLocked").SetActive(false);

        switch (status)
        {
            case TalentLevelStatus.YouHave:
                GetElementByName<Text>("textBought").enabled = true;
                GetElementByName("panelTalentBought").SetActive(true);
                break;
            case TalentLevelStatus.YouCanPay:
                GetText("textBuy").enabled = true;
                GetText("textPointsAmount").text = dto.cost.ToString();
                GetElementByName("panelTalentBuy").SetActive(true);
                break;
            case TalentLevelStatus.Locked:
                GetElementByName<Text>("textLocked").enabled = true;
                GetElementByName("panelTalentLocked").SetActive(true);
                break;
            // Any status outside the three handled values throws.
            default:
                throw new Exception("I don't know what to set when status is: " + status);
        }

        GetElementByName("panelBg").SetActive(true);
    }

    public void buyNextLevel()
    {
        _.Endpoints.SendAndRespond<PlayerStatsDTO>(BRARIMEX.MessageType.BUY_NEXT_LEVEL_OF_TALENT, new object[]
            {
                TalentId
            }, true, (stats) =>
            {
                // A null reply changes nothing on screen.
                if (stats != null)
                {
                    var level = 0;
                    var dto = _.WindowsManager.GetWindow<TalentPage>().ActualTalentDTO;
                    var talents = stats.talents.mine;

                    // The level of the talent shown in TalentPage is looked up in the player's
                    // owned talents; a talent not owned stays at level 0, and an owned one at
                    // level 2 yields 2.
                    if (talents.Any(t => t.talentId == dto.talentId))
                    {
                        level = talents.First(t => t.talentId == dto.talentId).level;
                    }

                    _.WindowsManager.GetWindow<TalentPage>().Init(dto, stats.player.talentPoints, level);
                    // TalentPath is refilled with its own current path DTO and the new points,
                    // owned talents and reset data.
                    _.WindowsManager.GetWindow<TalentPath>().FillWithData(stats.player.talentPoints, _.WindowsManager.GetWindow<TalentPath>().TalentPathDTO, talents, stats.talents.reset);

                    TalentsMain talentsMain = TalentsMain.Instance;

                    if (talentsMain != null)
                    {
                        talentsMain.FillWithData(_.GetSystem<LoginSystem>().portalId, stats);
                    }
                }
            });
    }
}
