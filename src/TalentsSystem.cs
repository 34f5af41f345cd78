/*
 * Holds the latest PlayerStatsDTO from the server and sends talent requests: buy a level, choose a
 * group, reset paths. Each stats message sets a one-shot update flag that talentsMainNeedsUpdate
 * reads and clears. The page navigation methods find the path that contains a talent and open its
 * left or right neighbour, wrapping at the ends. They reuse an open TalentPage when one exists.
 */
using System;
using System.Linq;

using UnityEngine;

public class TalentsSystem : AGameSystem {

	bool _talentsMainNeedsUpdate;
	
	/// The player stats DTO.
	public PlayerStatsDTO playerStatsDTO;

	[SubscribeTo(typeof(PlayerStatsDTO))]
	public void listenToPlayerTalents(BRARIMEX.MessageType mt, PlayerStatsDTO stats, JS.Data json, System.Object obj) {
		if(stats == null){ // Optional can be null!
			return;
		}
		playerStatsDTO = stats;
		_talentsMainNeedsUpdate = true;
		// The windows are rebuilt by the callbacks of the requests (TalentsMain, TalentLevelSlot,
		// TalentResetSlot).
	}

	/// <summary>
	/// Read-and-clear: the first call after new stats returns true, and later calls return false
	/// until the next stats message.
	/// </summary>
	internal bool talentsMainNeedsUpdate() {
		bool res = _talentsMainNeedsUpdate;
		_talentsMainNeedsUpdate = false;
		return res;
	}

	internal void buyNextLevel(int talentId) {
		@_.Endpoints.Send(BRARIMEX.MessageType.BUY_NEXT_LEVEL_OF_TALENT, new object[] { talentId });	
	}

	internal void chooseTalentGroup(int groupId) {
		@_.Endpoints.Send(BRARIMEX.MessageType.CHOOSE_TALENT_GROUP, new object[] { groupId });
	}

	internal void openLeftTalentPageOf( TalentDTO talentDTO ) {
		// The loop keeps the last path that contains the talent id. If no path contains it, path 0
		// is used.
		int talentPathIdx = 0;
		int counterIdx = 0;
		foreach(TalentPathDTO talentPathDTO in playerStatsDTO.talents.all) {
			foreach(TalentDTO talent in talentPathDTO.talents) {
				if(talent.talentId == talentDTO.talentId) {
					talentPathIdx = counterIdx;
				}
			}
			counterIdx++;
		}
		int idx = Array.FindIndex( playerStatsDTO.talents.all[ talentPathIdx ].talents, w => w.talentId == talentDTO.talentId );
		// Wraps to the last talent: index 0 becomes -1 and then the last index. If the id is not
		// in the chosen path, FindIndex gives -1 and the step gives -2, which also wraps to the
		// last talent.
		idx -= 1;
		if ( idx < 0 ) {
			idx = playerStatsDTO.talents.all[ talentPathIdx ].talents.Length - 1;
		}
		openTalentPage(playerStatsDTO.talents.all[ talentPathIdx ].talents[ idx ]);
		
	}

	internal void openRightTalentPageOf( TalentDTO talentDTO) {
		int talentPathIdx = 0;
		int counterIdx = 0;
		foreach(TalentPathDTO talentPathDTO in playerStatsDTO.talents.all) {
			foreach(TalentDTO talent in talentPathDTO.talents) {
				if(talent.talentId == talentDTO.talentId) {
					talentPathIdx = counterIdx;
				}
			}
			counterIdx++;
		}
		int idx = Array.FindIndex( playerStatsDTO.talents.all[ talentPathIdx ].talents, w => w.talentId == talentDTO.talentId );
		idx += 1;
		// Wraps past the end to 0: in a path of 4, index 3 becomes 4 and then 0. An id that is not
		// found gives -1 + 1 = 0, the first talent.
		if ( idx >= playerStatsDTO.talents.all[ talentPathIdx ].talents.Length ) {
			idx = 0;
		}
		openTalentPage(playerStatsDTO.talents.all[ talentPathIdx ].talents[ idx ]);
	}

	internal void openTalentPath(TalentPathDTO talentPathDTO) {
		@_.WindowsManager.OpenWindow<TalentPath>().FillWithData(
			playerStatsDTO.player.talentPoints,
			talentPathDTO,
			playerStatsDTO.talents.mine,
			playerStatsDTO.talents.reset
		);
	}

	void openTalentPage(TalentDTO talentDTO) {
		MineTalentLevelDTO[] mtldto = playerStatsDTO.talents.mine;
		TalentPage tp = @_.WindowsManager.GetWindow<TalentPage>();
		// A talent missing from the player's own list opens at level 0.
		int levelForThisTalent = 0;
		if (mtldto.Any(t => t.talentId == talentDTO.talentId)) {
			levelForThisTalent = (mtldto.First(t => t.talentId == talentDTO.talentId).level);
		}
		if(tp == null ) {
			tp = @_.WindowsManager.OpenWindow<TalentPage>();
		}
		tp.Init(
			talentDTO,
			playerStatsDTO.player.talentPoints,
			levelForThisTalent
		);
	}

	public void resetTalentPath() {
		@_.Endpoints.Send(BRARIMEX.MessageType.RESET_TALENT_PATHS, new object[0]);	
	}
}
