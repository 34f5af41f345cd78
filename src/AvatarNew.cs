/*
 * Avatar widget subclass with setters for the level and points texts; its PlayerStatsDTO
 * subscription keeps textWeight in step with the player's earned points.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarNew : AvatarWindow
{
    [SubscribeTo(typeof(PlayerStatsDTO))]
    public void updateScore(PlayerStatsDTO stats)
    {
        // Writes the points into textWeight, like updateScore(string).
        GetText("textWeight").text = stats.player.pointsEarned;
    }

    public void updateLevel(int level)
    {
        GetText("textLevel").text = level.ToString();
    }

    public void updateScore(string score)
    {
        GetText("textWeight").text = score;
    }
}
