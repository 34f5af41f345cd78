/*
 * Variant of the Tapjoy network whose placement names end in _nofloor and which handles only
 * placements carrying that suffix.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System;
using TapjoyUnity;
using TapjoyActionRequest = TapjoyUnity.TJActionRequest;

public class TapjoyNoFloorAdNetwork : TapjoyAdNetwork {
	public const string SUFFIX = "_nofloor";
	protected override string PlacementName(string name){
		return name + SUFFIX;
	}
	protected override bool IsMyPlacement(TapjoyUnity.TJPlacement placement){
		return placement.GetName().IndexOf(SUFFIX) >= 0;
	}
}
