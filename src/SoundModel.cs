/*
 * Indexes sound definitions by id and looks them up by id or for the player's last fishery.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SoundModel
{
	Dictionary<string, SoundDTO> sounds;

	public SoundModel(SoundDTO[] dto)
	{
		sounds = new Dictionary<string, SoundDTO>();
		foreach (SoundDTO s in dto)
		{
			// Uses indexer assignment, so a repeated id keeps the last definition instead of
			// throwing.
			sounds[s.id] = s;
		}
	}

	public List<SoundDTO> getFisherySounds()
	{
		if (@_.Model.Profile == null)
		    return null;
		var fishery = @_.Model.FisheryModel.GetFishery(@_.Model.Profile.lastFisheryId);

		// Returns null when there is no profile. Ids the fishery lists but the index lacks are
		// skipped, and the rest keep the fishery's order.
		return fishery.sounds.Where(sounds.ContainsKey).Select(id => sounds[id]).ToList();
	}

	public SoundDTO getSound(string soundId)
	{
		if (!sounds.ContainsKey(soundId))
		{
			Debug.LogError("No sound: "+soundId);
			// Unknown ids log an error and return null.
			return null;
		}
		return sounds[soundId];
	}
}
