/*
 * Consent window whose texts and link targets all come from lockit keys. Start sends the accept
 * message to the server and closes the window only once a response arrives, and first-time players
 * also log two analytics events. Back clicks are swallowed, so the window can't be dismissed that
 * way.
 */
using UnityEngine;
using UnityEngine.UI;

public class RODOWindow : WindowComponent 
{
	public Text welcomeText;
	public Text buttonText;

	public Text textA;
	public Text regulaminText;
	public Text textB;
	public Text personalInfoText;

	public CallableVerticalLayout verticalLayout;

	private const string WELCOME = "mobile.rodo.splash";
	private const string START = "mobile.rodo.start";
	private const string TEXT_A = "mobile.rodo.accept.begin" ;
	private const string REGULAMIN = "mobile.rodo.terms" ;
	private const string TEXT_B = "mobile.rodo.accept.middle";
	private const string PERSONAL_INFO = "mobile.rodo.adm_info";
	private const string REGULAMIN_LINK = "mobile.rodo.terms_url";
	private const string PERSONAL_INFO_LINK = "mobile.rodo.adm_info_url"; 
	
	void Awake()
	{
		// This runs in Awake, so the Text fields must be assigned in the inspector.
		welcomeText.text = OftenUsedLockits.GetLockit(WELCOME);
		buttonText.text = OftenUsedLockits.GetLockit(START);

		textA.text = OftenUsedLockits.GetLockit(TEXT_A);
		textB.text = OftenUsedLockits.GetLockit(TEXT_B);

		regulaminText.text = OftenUsedLockits.GetLockit(REGULAMIN);
		personalInfoText.text = OftenUsedLockits.GetLockit(PERSONAL_INFO);
	}
	
	public virtual void OnStartClick()
	{
		_.Endpoints.Send(BRARIMEX.MessageType.ACCEPT_RODO, null, true, null, delegate( object response )
		{
			_.WindowsManager.CloseWindow(this);
		});
		// Both events are logged right after sending, without waiting for the response.
		if (_.GetSystem<LoginSystem>().firstTime)
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(new EventHitBuilder()
									.SetEventCategory("FirstTime")
									.SetEventAction("AcceptedRodo"));


		if (_.GetSystem<LoginSystem>().firstTime)
			_.Initializer.GetComponent<GoogleAnalyticsV4>().LogEvent(new EventHitBuilder()
									.SetEventCategory("FirstTime")
									.SetEventAction("TutorialStart"));
	}
	
	public void OnRegulaminClick()
	{
		// The URL is itself a lockit value, so the link follows the localization data.
		Application.OpenURL(OftenUsedLockits.GetLockit(REGULAMIN_LINK));
	}

	public void OnPersonalInfoClick()
	{
		Application.OpenURL(OftenUsedLockits.GetLockit(PERSONAL_INFO_LINK));
	}

	void Update()
	{
		// The layout is recalculated every frame.
		verticalLayout.Call();
	}

	public override void onBackClick()
	{
		//do nothing
	}
}
