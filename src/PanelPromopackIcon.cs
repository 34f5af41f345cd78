/*
 * Each frame, while a promopack exists, shows its remaining duration in seconds as a timespan and
 * loads its image. A click opens the gold packs window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelPromopackIcon : MonoBehaviour {
    public Text TextTime;
    public Image Image;

	void Update () {
	    if (_.Model.Promopack != null) {
	        TextTime.text = Util.Timespan(new TimeSpan(0, 0, _.Model.Promopack.duration));
	        _.TextureManager.SetTexture(Image, _.Model.Promopack.image);
	    }
	}

    public void OnClick() {
	    _.GetSystem<PaymentsSystem>().OpenGoldpacksWindow();
    }
}
