/*
 * Holds the Text that Element.Text writes its string into.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseText : BaseElement {

    public Text Text;
}
