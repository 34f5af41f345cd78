/*
 * Copies the text of another Text component into this object's Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCopier : MonoBehaviour {

    [SerializeField]
    private Text original;

    Text myText;

    void Awake() {
        myText = GetComponent<Text>();
    }

    void Update() {
        myText.text = original.text;
    }
}
