/*
 * Club search tab: reads the search field and clears it, then sends CLUB_SEARCH with the text and
 * 1. It refills the list with the clubs in the reply.
 */
using UnityEngine.UI;
using BRARIMEX;

public class ClubSearchCategoryPage : WindowElement
{
	public void searchClub() {
		Text text = this.GetElementByName<Text>("search");
		var search_text = text.text;
		text.text = string.Empty;

		_.Endpoints.SendAndRespond<ClubListDTO>(MessageType.CLUB_SEARCH, new object[] {
			search_text, 1
		}, false, delegate(ClubListDTO msg) {
			this.fillWithData(msg);
		});
	}

	public void fillWithData(ClubListDTO dto)
	{
		// Old result slots under swipeContent are destroyed first; a null list only clears them,
		// which is how the search tab starts out empty.
		var content = this.GetElementByName<UnityEngine.Transform>("swipeContent");
		foreach (UnityEngine.Transform child in content) {
			UnityEngine.Object.Destroy(child.gameObject);
		}

		if (dto != null) {

			var scroll = GetComponent<SlotsWheel>();
			scroll.PopulateScroll<ClubPreview>((index, slot) => 
			{
				((ClubPreview)slot).Init(dto.clubs[index]);
			}, dto.clubs.Length);
		}
	}
}
