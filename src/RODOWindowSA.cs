/// <summary>
/// Variant that accepts through an HTTP POST to a URL from the build parameters and closes on the
/// response, logging no analytics events.
/// </summary>
public class RODOWindowSA : RODOWindow
{
	public override void OnStartClick()
	{
		_.Service.callHttpPost(_.BuildParams.SaAcceptRodoUrl(), response =>
		{
			_.WindowsManager.CloseWindow(this);
		});
	}
}
