using UnityEngine;

public class TalentResetSlot : WindowElement
{
	public Material grey;

	/// <summary>
	/// Asks for confirmation, then the server response with new stats rebuilds ProfileCategories on
	/// the talents page.
	/// </summary>
	public void ResetTalentPath()
	{
		_.WindowsManager.OpenWindow<YesNoWindow>().Init(GetLockit("fls.talent.reset.confirmation.message"), delegate
		{
			_.WindowsManager.CloseWindow<YesNoWindow>();
			_.Endpoints.SendAndRespond<PlayerStatsDTO>(BRARIMEX.MessageType.RESET_TALENT_PATHS, new object[0], true, (stats) => {
				var summary = _.WindowsManager.GetWindow<ProfileCategories>();
				summary.init(_.GetSystem<LoginSystem>().portalId, stats, ProfileCategories.TALENTS_PAGE_TYPE);
			});
		});
	}

	private int gold;

	/// <summary>
	/// Runs every frame so the button follows gold changes. It is enabled and ungreyed once the
	/// player has the reset's gold.
	/// </summary>
	void LateUpdate()
	{
		GetElementByName<UnityEngine.UI.Button>("Button").interactable = _.Model.Profile.GetAmount(Currency.Gold) >= gold;
		GetElementByName<UnityEngine.UI.Button>("Button").GetComponent<UnityEngine.UI.Image>().material = _.Model.Profile.GetAmount(Currency.Gold) >= gold ? null : grey;
	}

	internal void fillWithData(TalentResetDTO talentResetDTO)
	{
		gold = talentResetDTO.gold;
		GetText("banknotes").text = talentResetDTO.gold.ToString() ;
	}
}
