using System;
using System.Collections.Generic;
using System.Net.Http;

namespace IceEngine.Utils
{
	public sealed class HttpUtil
	{
		private static readonly HttpClient client = new HttpClient();

		private HttpUtil() { }

		/// <summary>
		/// Posts the form URL-encoded and hands the reply's body to onSuccess, or the failure's
		/// message (no server, an HTTP error) to onError. Either may be null.
		/// </summary>
		public static void POST(string url, Dictionary<string, string> form, Action<string> onSuccess, Action<string> onError)
		{
			string body;
			try
			{
				HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(form)).Result;
				response.EnsureSuccessStatusCode();
				body = response.Content.ReadAsStringAsync().Result;
			}
			catch (Exception e)
			{
				if (onError != null)
					onError(e.GetBaseException().Message);
				return;
			}
			if (onSuccess != null)
				onSuccess(body);
		}
	}
}
