/*
 * Holds the label and button that Element.Button fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseButton : BaseElement {

    public Text Text;
    public Button Button;
}
