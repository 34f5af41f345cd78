/*
 * Tracks the player's buffs from a BuffsDTO keyed by BuffType, plus a local set of item ids the
 * player has switched off. setBuffs must run before the lookup and removal methods, because they
 * read the stored DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShopDTONamespace;
using UnityEngine;

public class BuffsModel {
	private BuffsDTO buffsDTO;

	public bool netPullingAllowed;

	public HashSet<int> inactive = new HashSet<int>();

	public bool isActive(BuffDTO buff) {
		return !inactive.Contains(buff.item.id);
	}

	public void removeBuff(string type) {
		removeBuff(strToBuffType(type));
	}

	public BuffType strToBuffType(string strType) {
		// The string seaFood is folded into the food type; any other string must match an enum
		// name exactly, otherwise _null_ is returned.
		if (strType == "seaFood") return BuffType.food;
		BuffType[] allTypes = (BuffType[])Enum.GetValues(typeof(BuffType));
		foreach (var type in allTypes) {
			if (type.ToString() == strType) return type;
		}
		return BuffType._null_;
	}

	public bool isBuff(ShopItemDTO item) {
		return strToBuffType(item.type) != BuffType._null_;
	}

	public void setActive(BuffDTO buff, bool active) {
		if (isActive(buff) == active) {
			Debug.LogWarning(string.Format("State of buff={0} is already set to active={1}", buff.item.type, active));
			return;
		}
		if (active) {
			inactive.Remove(buff.item.id);
		} else {
			inactive.Add(buff.item.id);
		}
	}

	public bool isInitialized() {
		return buffsDTO != null;
	}

	public void setBuffs(BuffsDTO bs) {
		buffsDTO = bs;
		// New buff data resets every on/off choice.
		inactive.Clear();
	}

	public void removeBuff(BuffType type) {
		// The entry stays with a null value, which get and gotThatBuff treat the same as a missing
		// one.
		buffsDTO.get()[type] = null;
	}

	public bool gotThatBuff(BuffType type) {
		return null != get(type);
	}

	public bool isNetForGems() {
		return 0 != buffsDTO.get()[BuffType.net].item._Worth.Get(Currency.Gems);
	}

	public BuffDTO get(BuffType type) {
		return buffsDTO.get().ContainsKey(type) ? buffsDTO.get()[type] : null;
	}
}
