/*
 * Net buff icon that hands clicks to NetBuffSystem and, while enabled, listens for its static
 * first-timer event to hide the end-net button.
 */
using g = _;
using UnityEngine.UI;
using UnityEngine;

public class BuffNetIcon : BuffIcon
{
	private GameObject btnEndNet;	

	private void Awake()
	{
		btnEndNet = GetElementByName("btnEndNet");
		type = BuffType.net;
	}
	override protected void Start ()
	{
		base.Start ();
	}

	override protected void OnEnable ()
	{
		base.OnEnable ();
		// Paired with the removal in OnDisable, so a disabled icon stops reacting to the static
		// event.
		NetBuffSystem.onFinishedFirstNetTimer += onFirstNetTimer;
	}

	private void onFirstNetTimer() {
		btnEndNet.SetActive(false);
	}

	public override void onClick()
	{
		g.GetSystem<NetBuffSystem>().onBuffClick(this);
	}

	override protected void OnDisable ()
	{
		base.OnDisable ();
		NetBuffSystem.onFinishedFirstNetTimer -= onFirstNetTimer;
	}
}
