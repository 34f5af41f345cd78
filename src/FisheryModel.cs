/*
 * Stores fisheries by id, filled by SetFisheries, and answers lookups for fisheries, their fish
 * and the continents that list them. The dictionary is null until SetFisheries runs, and methods
 * that index it directly throw for an id it lacks. Continent lookups read _.Model.Continents
 * rather than this table.
 */
using ShopDTONamespace;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class FisheryModel {

	private Dictionary<int, FisheryDTO> Fisheries;

	public bool AreAnimationsSupportedByBackend() {
		// Decides from the first entry alone; an empty table makes First throw.
		FisheryDTO randomFishery = Fisheries.First().Value;
		return randomFishery.animation != null && randomFishery.animation.mobile != null;
	}

	public bool IsCorrectFishType(ShopItemDTO fish, FishingMode mode) {
		foreach( string t in fish.fishType ) {
			if( t == mode.mode ) {
				return true;
			}
		}
		return false;
	}

	public void UpdateFishery(FisheryDTO newFishery) {
		// Keeps the position and fish list from the stored entry, so an update replaces only the
		// other fields; an unknown id throws on this index.
		FisheryDTO oldFishery = Fisheries[newFishery.id];
		newFishery.x = oldFishery.x;
		newFishery.y = oldFishery.y;
		newFishery.fishes = oldFishery.fishes;
		Fisheries[newFishery.id] = newFishery;
	}

	public FisheryDTO GetFisheryByLicenceId(int licenceId) {
		foreach (FisheryDTO fishery in Fisheries.Values ) {
			foreach( int tmp in fishery.licences ) {
				if( tmp == licenceId) {
					return fishery;
				}
			}
		}
		return null;
	}

	private ShopItemDTO GetFish(int fisheryId, int fishId) {
		FisheryDTO fishery = Fisheries[fisheryId];
		foreach (ShopItemDTO fish in fishery.fishes) {
			if( fish.id == fishId ) {
				return fish;
			}
		}
		return null;
	}

	public ShopItemDTO GetFish(int fishId, bool lookLastFisheryFirst = true) {
		// Search order: the profile's last fishery, then each fishery in the table, then the
		// inactive fish from initial data; the result is null if none has the id.
		ShopItemDTO ret = lookLastFisheryFirst ? GetFish(_.Model.Profile.lastFisheryId, fishId) : null;
		if (ret != null) return ret;
		
		foreach (var fishery in Fisheries) {
			ret = GetFish(fishery.Value.id, fishId);
			if( ret != null) {
				return ret;
			}
		}
		foreach (ShopItemDTO fish in _.InitialData.inactiveFish) {
			if( fish.id == fishId) {
				return fish;
			}
		}
		return null;
	}

	public void SetFishesTrainingData(int fishId, TrainingDTO training) {
		// Every fish with this id in any fishery gets the training, not only the first one found.
		foreach ( var fishery in Fisheries.Values ) {
			foreach (ShopItemDTO fish in fishery.fishes) {
				if( fish.id == fishId) {
					fish.training = training;
				}
			}
		}
	}

	public bool ItemMatchFishery(ShopItemDTO item, int fisheryId) {
		FisheryDTO fishery = Fisheries[fisheryId];
		// True when the fishery and the item share at least one fish type.
		return fishery.fishType.Any(fishType => item.fishType.Contains(fishType));
	}
	public bool ItemMatchCurrentFishery(ShopItemDTO item) {
		return ItemMatchFishery(item, _.GetSystem<FisherySystem>().CurrentFisheryId);
	}

	public ContinentDTO GetContinentById(string id) {
		foreach (ContinentDTO continent in _.Model.Continents) {
			if (continent.id_str == id) {
				return continent;
			}
		}
		return null;
	}

	public ContinentDTO GetContinentByFishery(int fisheryId) {
		foreach (ContinentDTO continent in _.Model.Continents) {
			foreach (FisheryIdDTO fishery in continent.fisheries) {
				if (fishery.id == fisheryId) {
					return continent;
				}
			}
		}
		return null;
	}

	public bool HasFishieries() {
		return null != Fisheries && Fisheries.Count > 0;
	}

	public FisheryDTO GetFishery(int fisheryId) {
		// Id 0 is rejected outright, matching SetFisheries, which never stores it.
		if (fisheryId == 0) {
			throw new ArgumentException("There is no fishery with id 0");
		}
		if ( null == Fisheries || !Fisheries.ContainsKey(fisheryId) ) {
			// The message lists every stored id, or says the table is null.
			throw new Exception("There is no fishery id " + fisheryId + 
				" in Fisheries table: " +
				(Fisheries==null ? "fisheries is null" : Fisheries.Select(t=>t.Value.id.ToString()).Aggregate((t,y)=>t+", "+y)));
		}
		return Fisheries[fisheryId];
	}

	internal void SetFishery(FisheryDTO fishery) {
		if (fishery == null) {
			throw new Exception("You can not set a null fishery ");
		}
		// Adds or replaces by id, and throws if SetFisheries has not yet created the table.
		Fisheries[fishery.id] = fishery;
	}

	internal void SetFisheries(FisheryDTO[] fisheries) {
		// Rebuilds the table from scratch; null entries, id 0 and repeated ids are logged and
		// skipped, so the first of any duplicates is kept.
		Fisheries = new Dictionary<int, FisheryDTO>();
		foreach (var fishery in fisheries) {
			if (fishery == null) {
				Debug.LogError("You can not add null fishery");
			} else {
				if (fishery.id == 0) {
					Debug.LogError("You can not add fishery with id 0. " + fishery.name);
				} else if (Fisheries.ContainsKey(fishery.id)) {
					Debug.LogError("You can not add multiple fisheries with the same id " + fishery.id + ", " + fishery.name);
				} else {
					Fisheries.Add(fishery.id, fishery);
				}
			}
		}
	}
}
