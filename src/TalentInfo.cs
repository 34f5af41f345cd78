/*
 * Sets a talent's icon texture, name and description on the named child elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalentInfo : WindowComponent
{
	public void prepare(string iconUrl, string title, string desc)
	{
		_.TextureManager.SetTexture(GetElementByName("icon"), iconUrl);
		
		GetElementByName<Text>("textTalentName").text = title;

		GetElementByName<Text>("textDescription").text = desc;
	}
}
