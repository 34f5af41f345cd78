using System;

/// <summary>
/// Opens a mail to support with a body, a subject and an attachment path (ReportSystem sends the log
/// zip). Declared from its caller; not written yet.
/// </summary>
public static class MailTo
{
	public static void sendMail(string body, string subject, string attachmentPath)
	{
		throw new NotImplementedException();
	}
}
