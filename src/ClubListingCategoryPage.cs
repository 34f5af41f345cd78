/*
 * Fills a scrolling list with one ClubPreview slot per club in the given list; a null list throws
 * when its clubs array is read.
 */
using UnityEngine.UI;
using BRARIMEX;

public class ClubListingCategoryPage : WindowElement
{
	public void fill(ClubListDTO dtos)
	{
		var scroll = GetComponent<SlotsWheel> ();
		scroll.PopulateScroll<ClubPreview>((index, slot) => {
					((ClubPreview)slot).Init(dtos.clubs[index]);
				}, dtos.clubs.Length);
	}
}
