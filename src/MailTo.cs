using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stand-in for the device's mail composer (a plug-in on the device): it records each mail that it
/// is given (body, subject, attachment path) and sends nothing. ReportSystem hands it the log zip.
/// </summary>
public static class MailTo
{
	public class Mail
	{
		public string body;
		public string subject;
		public string attachmentPath;
	}

	public static readonly List<Mail> Sent = new List<Mail>();

	public static void sendMail(string body, string subject, string attachmentPath)
	{
		Debug.Log("[MailTo] mail composer (stand-in, nothing is sent): subject " + subject + ", attachment " + attachmentPath);
		Sent.Add(new Mail { body = body, subject = subject, attachmentPath = attachmentPath });
	}
}
