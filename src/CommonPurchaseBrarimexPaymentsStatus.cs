using System;

/// <summary>
/// The server's verdict on one store purchase (Platform.GetConfirmationStatuses, PaymentsSystem.CheckIfConfirmed):
/// status "ok" or "dup", and the store product id.
/// </summary>
[Serializable]
public class CommonPurchaseBrarimexPaymentsStatus
{
	public string status;
	public string product_id;
}
