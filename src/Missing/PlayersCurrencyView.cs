using UnityEngine;

/// <summary>
/// The view of one currency amount, with an optional button (Shop, ChooseMainAccountSlotController);
/// driven by PlayersCurrencyController. Declared from its callers; not written yet.
/// </summary>
public class PlayersCurrencyView : MonoBehaviour
{
}
