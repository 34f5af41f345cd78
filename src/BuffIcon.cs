/*
 * Shows one buff type's remaining time and item image as a UI icon, driven by the once-a-second
 * BuffsSystem.onBuffUpdate broadcast; clicks are passed to BuffsSystem.onBuffClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BuffIcon : WindowComponent {
	public BuffType type;
	protected Image icon;
	protected Text text;
	protected GameObject panelBg;

	protected virtual void Start(){
		icon = GetElementByName<Image> ("icon");
		text = GetElementByName<Text> ("textTime");
		panelBg = GetElementByName ("panelBg");
		// The background stays hidden until an update reports an active buff.
		panelBg.SetActive (false);
	}

	protected virtual void OnEnable () {
		// The event is static, so unsubscribing in OnDisable keeps disabled icons from being
		// updated.
		BuffsSystem.onBuffUpdate += updateBuff;
	}

	protected virtual void OnDisable () {
		BuffsSystem.onBuffUpdate -= updateBuff;
	}
	
	public virtual void onClick(){
		_.GetSystem<BuffsSystem> ().onBuffClick (type);
	}
	
	protected virtual void updateBuff(int remaining, BuffType type, BuffDTO buff){
		// Every icon receives every type's update; only the icon of the matching type reacts.
		if(!this.type.Equals(type))
			return;
		if ((buff == null || remaining <= 0) && icon != null) {
			if(panelBg != null)
				panelBg.SetActive(false);
			_.TextureManager.UnsetTexture(icon.gameObject);
		} else {
			if(panelBg != null)
				panelBg.SetActive(true);
			text.text = Util.timestampToString(Math.Max(0, remaining));
			if (icon != null && buff != null && icon.gameObject != null && buff.item!=null) {
				_.TextureManager.SetTexture(icon.gameObject,buff.item.img_url);
			}
		}
	}
}
