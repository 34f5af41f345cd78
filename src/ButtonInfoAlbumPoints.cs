/*
 * Opens a text message window with the album points title and message lockit keys.
 */
using UnityEngine;

public class ButtonInfoAlbumPoints : MonoBehaviour {

	public void onInfoAlbumPoiontsClick(){
		MessageWallOfText mw = @_.WindowsManager.OpenWindow<MessageWallOfText>();
		mw.init("fls.albumInfo.title","fls.albumInfo.message");
	}

}
