/*
 * Converts text to and from Base64 through its UTF-8 bytes. Decode throws FormatException for
 * input that is not valid Base64.
 */
using System;
using System.Text;

namespace IceEngine.Utils
{
	/// <summary>
	/// Base64 of UTF-8 text.
	/// </summary>
	public sealed class Base64Util
	{
		private Base64Util() { }

		public static string Encode(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		public static string Decode(string base64)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
		}
	}
}
