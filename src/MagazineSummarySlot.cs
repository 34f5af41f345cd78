/*
 * Holds the UI references that MagazineSummaryPage fills for one row: fish name, amount text, fish
 * face and page icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagazineSummarySlot : MonoBehaviour
{
    public Text fishName;
    public Text amount;
    public Image fishFace;
    public Image icon;
}
