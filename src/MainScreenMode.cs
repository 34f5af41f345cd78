/*
 * Holds one shared static instance for each main screen layout: default, blackjack event and duel.
 * The static current field records which instance is active. InitMode skips a mode that is already
 * current unless forced, resets the window and then lets the subclass set up the top panel, left
 * buttons, dynamic icons and corner items. MainScreenWindow forwards its per-second tick to
 * current, and its clicks and data refreshes come here through SendEvent and UpdateData; the base
 * versions of these do nothing.
 */
using System;
using UnityEngine;

public class MainScreenMode {
	/// <summary>
	/// Null until some mode is first initialised; MainScreenWindow.Awake falls back to defaultMode
	/// in that case.
	/// </summary>
	public static MainScreenMode current = null;
	public static readonly MainScreenMode defaultMode = new MainScreenMode();
	public static readonly MainScreenMode blackJackMode = new BlackJackMainScreenMode();
	public static readonly MainScreenMode duelMode = new DuelMainScreenMode();

	public class BlackJackMainScreenMode : MainScreenMode {
		/// <summary>
		/// Blackjack layout: special info grid with settings, surrender and info icons; experience
		/// panel and rewarded ad hidden; only the shop and map dynamic icons.
		/// </summary>
		protected override void InitForOverride(MainScreenWindow window) {
			window.topPanelController.SetVisible(_expPanel: false, _specialInfo: true,  _dayNightIcon: false, _rewardedAdd: false, _settingsIcon: true,  _surrenderIcon: true,  _infoIcon: true);

			window.bottomLeftCornerItems.hide = true;
			window.dynamicIconsLayout.SetAllIcons(false);
			window.dynamicIconsLayout.shopIconShow = true;
			window.dynamicIconsLayout.mapIconShow = true;
			window.dynamicIconsLayout.UpdateIcons();
			window.leftPanelButtons.Set(
				LeftPanelButtons.ButtonLabel.buffs,
				LeftPanelButtons.ButtonLabel.equipment,
				LeftPanelButtons.ButtonLabel.competitors,
				LeftPanelButtons.ButtonLabel.fishes
			);
			// Requires LastStage and its blackjack data to be set when this mode is initialised.
			var blackjack = _.GetSystem<RoomSystem>().LastStage.blackjack;
			window.GetComponentInChildren<SlideCompetitors>(true).Init(blackjack.entry, blackjack.entries);

			// Fills the info grid at once instead of waiting up to a second for the first tick.
			OnEachSecond(window);
		}

		public override void OnEachSecond(MainScreenWindow window) {
			var roomSystem = _.GetSystem<RoomSystem>();
			var stageDTO = roomSystem.LastStage;
			if (stageDTO != null && stageDTO.blackjack != null) {
				var blackjack = stageDTO.blackjack;
				var lockitSystem = _.GetSystem<LockitSystem>();
                // Cells are filled as: score top left, weight limit bottom left, duration label
                // top right and remaining time bottom right. A duration of 0 or less shows dashes,
                // e.g. 3725 passes as a TimeSpan of 1h 2m 5s.
                window.topPanelController.SetSpecialInfo(
					lockitSystem.GetLockit("fls.event.blackjack.panel.score") + " " + WeightUtil.GetWeightString(blackjack.entry.result.score),
					lockitSystem.GetLockit("fls.event.blackjack.panel.limit") + " " + WeightUtil.GetWeightString(blackjack.entry.result.weight),
					lockitSystem.GetLockit("fls.event.blackjack.panel.duration"),
					blackjack.duration > 0 ? Util.MSTimespan(new TimeSpan(0, 0, blackjack.duration)) : "--:--:--"
				);
				// With under 15 seconds left the surrender icon is hidden, so forfeiting is no
				// longer offered.
				if (blackjack.duration < 15) {
					window.topPanelController.SetVisible(_expPanel: false, _specialInfo: true, _dayNightIcon: false, _rewardedAdd: false, _settingsIcon: true, _surrenderIcon: false, _infoIcon: true);
				}

				// After the timer runs out, lastCheckDone makes the room check request go out just
				// once until that flag is cleared elsewhere.
				if (blackjack.duration < 0 && !roomSystem.lastCheckDone) {
					roomSystem.lastCheckDone = true;
					_.GetSystem<RoomSystem>().CheckBlackjackRoom(blackjack.template.id);
				} 
			}
		}

		public override void SendEvent(MainScreenWindow window, string eventName) {
			switch (eventName) {
				case event_info:
					var stage = _.GetSystem<RoomSystem>().LastStage;
					_.WindowsManager.OpenWindow<RoomInfo>(false).Init(stage.blackjack.template.name, stage.blackjack.template.description.Replace("<br>", "\n"));
					break;
				case event_surrender:
					// Forfeiting is deferred to the callback handed to the confirmation window
					// rather than done on the click itself.
					_.WindowsManager.OpenWindow<YesNoWindow>(false).Init(
						_.GetSystem<LockitSystem>().GetLockit("fls.duel.forfeit.confirmation.message"),
						() => { _.GetSystem<RoomSystem>().ForfeitRoom(RoomSystem.RoomType.blackJack); }
					);
					break;
			}
		}
	}

	public class DuelMainScreenMode : MainScreenMode {
		/// <summary>
		/// Stored so that UpdateData, which receives no window, can reach the duel top panel.
		/// </summary>
		MainScreenWindow window;
		protected override void InitForOverride(MainScreenWindow window) {
			this.window = window;
			window.topPanelController.SetVisible(_expPanel: false, _specialInfo: false, _dayNightIcon: false, _rewardedAdd: false, _settingsIcon: false, _surrenderIcon: true,  _infoIcon: false, _silverPanel:false, _goldPanel:false, _gemsPanel:false, _duelTopPanel: true);

			window.leftPanelButtons.Set(
				LeftPanelButtons.ButtonLabel.spacer1,
				LeftPanelButtons.ButtonLabel.buffs,
				LeftPanelButtons.ButtonLabel.equipment,
				LeftPanelButtons.ButtonLabel.fishes
			);
            window.bottomLeftCornerItems.hide = true;
           window.dynamicIconsLayout.SetAllIcons(false);
            window.dynamicIconsLayout.shopIconShow = true;
            window.dynamicIconsLayout.UpdateIcons();

            window.topPanelController.GetDuelTopPanel().Init(_.GetSystem<RoomSystem>().LastStage.duel);
		    
		}

		/// <summary>
		/// Depends on InitForOverride having stored the window first.
		/// </summary>
		public override void UpdateData() {
            window.topPanelController.GetDuelTopPanel().Init(_.GetSystem<RoomSystem>().LastStage.duel);
		}

		public override void SendEvent(MainScreenWindow window, string eventName) {
			switch (eventName) {
				case event_surrender:
                    _.WindowsManager.OpenWindow<YesNoWindow>(false).Init(
                        _.GetSystem<LockitSystem>().GetLockit("fls.duel.forfeit.confirmation.message"),
                        () => { _.GetSystem<RoomSystem>().ForfeitRoom(RoomSystem.RoomType.duel); }
					);
					break;
			}
		}
	}
	/// <summary>
	/// If no main screen window is open, the mode still becomes current. Awake of the next window
	/// then applies it with force.
	/// </summary>
	public void InitMode(bool force = false) {
		InitMode(_.WindowsManager.GetWindow<MainScreenWindow>(), force);
	}
	public void InitMode(MainScreenWindow window, bool force = false) {
		// current is set before the null check, so the mode is remembered even when there is no
		// window to configure.
		if (!force && current == this) return;
		current = this;
		if (window == null) return;
		// Puts the hide groups and side panels back to a known state before the mode configures
		// them.
		window.ResetFast();
		InitForOverride(window);
	}
		
	protected virtual void InitForOverride(MainScreenWindow window) {
		SetDefaultLeftPanelButtons(window);
		SetDefaultDynamicsIconLayout(window);
		SetDefaultBottomLeftCornerItems(window);
		SetDefaultTopPanelController(window);
	}

	public virtual void OnEachSecond(MainScreenWindow window) {
	}

	public const string event_surrender = "surrenderClick";
	public const string event_info = "infoClick";
	public virtual void SendEvent(MainScreenWindow window, string eventName) {

	}
	public virtual void UpdateData() {

	}

	static void SetDefaultTopPanelController(MainScreenWindow window) {
		// Positional flags follow SetVisible order: exp, day/night, rewarded ad and settings are
		// on; special info, surrender and info are off. The currency panels keep their default of
		// on and the duel panel its default of off.
		window.topPanelController.SetVisible(true, false, true, true, true, false, false);
	}

	static void SetDefaultBottomLeftCornerItems(MainScreenWindow window) {
		window.bottomLeftCornerItems.hide = false;
	}

	static void SetDefaultDynamicsIconLayout(MainScreenWindow window) {
		window.dynamicIconsLayout.SetAllIcons(true);
		window.dynamicIconsLayout.UpdateIcons();
	}

	protected static void SetDefaultLeftPanelButtons(MainScreenWindow window) {
		window.leftPanelButtons.Set(
			LeftPanelButtons.ButtonLabel.friends,
			LeftPanelButtons.ButtonLabel.buffs,
			LeftPanelButtons.ButtonLabel.news,
			LeftPanelButtons.ButtonLabel.equipment,
			LeftPanelButtons.ButtonLabel.chest
		);
	}
}
