/*
 * Shows only the requested labelled buttons, in the order given. It hides every button, then
 * re-enables and reorders the chosen ones and lays the panel out again.
 */
using System;
using System.Linq;
using UnityEngine;

public class LeftPanelButtons : MonoBehaviour {
	public enum ButtonLabel {
		none, buffs, news, equipment, friends, fishes, competitors, spacer1, spacer2, chest
	}

	[SerializeField] ButtonWithLabel[] buttons;
	[Serializable] class ButtonWithLabel {
		public ButtonLabel label;
		public Transform transform;
	}

	public void Set(params ButtonLabel[] labels) {
		HideAll();
		
		
		// Walking backwards and moving each button to first sibling leaves labels[0] on top. First
		// throws if a label has no matching button.
		for (int i = labels.Length - 1; i >= 0 ; i--) {
			var b = buttons.First(x => x.label == labels[i]);
			if (!b.transform.gameObject.activeInHierarchy) {
				b.transform.gameObject.SetActive(true);
			}
			b.transform.SetAsFirstSibling();
		}
		GetComponent<CallableVerticalLayout>().Call();
	}
	public void HideAll() {
		HideMotion.HideGroup("panels", _hide: true);
		foreach (var item in buttons) {
			item.transform.gameObject.SetActive(false);
		}
	}
}
