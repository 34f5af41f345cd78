/*
 * Click handler that opens the album system's training fish view.
 */
using UnityEngine;

public class MagazineEventAlbumIcon : MonoBehaviour
{
    public void OnClick()
    {
        _.GetSystem<AlbumSystem>().openTrainingFish();
    }
}
