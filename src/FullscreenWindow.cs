/*
 * Sets up a window frame: shows the title, forwards back and close clicks to the given window
 * component, and hides the background unless transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullscreenWindow : WindowComponent
{
	public Text Title;
	public Button BackButton;
	public Button CloseButton;
    [SerializeField] private GameObject bg;

    public void Init(string title, WindowComponent wc, bool transparent = false)
	{
		Title.text = title;

		// The lambdas call wc at click time, so the listeners act on whatever window component is
		// passed here.
		BackButton.onClick.AddListener(() => wc.onBackClick());
		CloseButton.onClick.AddListener(() => wc.onCloseClick());

        bg.SetActive(!transparent);
	}
}
