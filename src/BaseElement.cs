/*
 * Lets element descriptions size a widget: setting Height resizes its RectTransform.
 */
using UnityEngine;

public class BaseElement : WindowElement {

    public int Height {
        set {
            GetComponent<RectTransform>().SetHeight(value);
        }
    }
}
