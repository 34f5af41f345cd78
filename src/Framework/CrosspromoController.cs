using UnityEngine;

namespace BrarimexCommon.Crosspromo
{
    /// <summary>
    /// Shows the cross-promotion icon on the main screen when there is a campaign for the player.
    /// This build is given no campaigns, so the icon never shows and there is nothing to dispose.
    /// </summary>
    public class CrosspromoController : MonoBehaviour
    {
        public string playerId;

        public bool IsCrosspromoActive;

        private GameObject icon;

        public void TryToShowIcon(Canvas canvas, Vector2 anchor, string text)
        {
            Debug.Log("Cross-promotion for " + playerId + ": no campaign to show.");
        }

        public void DisposeRunningInstance()
        {
            if (icon != null)
            {
                Destroy(icon);
                icon = null;
            }
        }
    }
}
