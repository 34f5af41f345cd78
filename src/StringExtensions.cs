using System;

/// <summary>
/// String extensions the code calls without naming a class. Truncate and TruncateInv are real (start
/// path: ServerActions error text, Initializer.Log keeping the newest 2000 chars of its log), and
/// so is CutLines (ReportWindow).
/// </summary>
public static class StringExtensions
{
	/// <summary>The first maxLength chars (the whole string when shorter; null stays null).</summary>
	public static string Truncate(this string s, int maxLength)
	{
		if (s == null || s.Length <= maxLength)
		{
			return s;
		}
		return s.Substring(0, Math.Max(0, maxLength));
	}

	/// <summary>The last maxLength chars (the whole string when shorter; null stays null).</summary>
	public static string TruncateInv(this string s, int maxLength)
	{
		if (s == null || s.Length <= maxLength)
		{
			return s;
		}
		int keep = Math.Max(0, maxLength);
		return s.Substring(s.Length - keep, keep);
	}

	/// <summary>The text cut to a number of lines (ReportWindow shows text.CutLines(40)).</summary>
	public static string CutLines(this string s, int maxLines)
	{
		if (s == null)
		{
			return null;
		}
		string[] lines = s.Split('\n');
		return lines.Length <= maxLines ? s : string.Join("\n", lines, 0, maxLines);
	}

	/// <summary>The text with its first letter in upper case (ShopItemInfo's use-button label).</summary>
	public static string ToUpperFirst(this string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return s;
		}
		return char.ToUpper(s[0]) + s.Substring(1);
	}
}
