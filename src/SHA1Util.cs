using System.Security.Cryptography;
using System.Text;

/// <summary>
/// SHA1 of a string's UTF-8 bytes as lower-case hex. Real: AdSystem.GenerateUniqueId uses it one
/// frame after the initial data arrives (login path).
/// </summary>
public static class SHA1Util
{
	public static string SHA1HashStringForUTF8String(string s)
	{
		byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(s));
		var sb = new StringBuilder(hash.Length * 2);
		foreach (byte b in hash)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
