using UnityEngine;

/// <summary>
/// The main screen's slide with the fishes (MainScreenWindow.slideFishes), which the blackjack and
/// duel modes open through the left panel's "fishes" button. Nothing calls a member of it yet, so it
/// only marks the slide in the view.
/// </summary>
public class SlideFishes : MonoBehaviour
{
}
