/*
 * Sets the message text at Start from the lockit under the text key.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagazineBar : MonoBehaviour
{
    public Text message;
    public string text;

    void Start()
    {
        message.text = OftenUsedLockits.GetLockit(text);
    }
}
