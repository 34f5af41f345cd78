/*
 * A MonoBehaviour holding a background Image; neither Awake nor the private helper uses it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreenManagement : MonoBehaviour
{
	public Image background;

	private void Awake()
	{
        
    }

    private string GetUrl()
    {
        float rat = Screen.width / Screen.height;

        return null;
    }

}
