using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The view of one currency amount, with an optional button (Shop, ChooseMainAccountSlotController);
/// driven by PlayersCurrencyController.
/// </summary>
public class PlayersCurrencyView : MonoBehaviour
{
	public Image Icon;
	public Text Amount;
	public Button Button;
	public Image ButtonImage;
}
