/*
 * Reads and writes leaderboard entries through form POSTs. Each public method first checks
 * TaltetixConf.hasInit; if it is false, the method logs a warning and returns without calling
 * either callback. Rank reads go through parseData, which turns the server's flat list into
 * TaltetixRankItem objects. Upload packs country code, Base64 payload and unique id into the same
 * '$'-separated string that parseData splits, so the two layouts must change together.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;
using IceEngine;
using IceEngine.Utils;

/// <summary>
/// Static wrapper over the rank service. Each call posts a form to TaltetixConf.rank_api_url with an
/// action "a" and the app id.
/// </summary>
public sealed class TaltetixRank
{

	private TaltetixRank() { }

	/// <summary>
	/// Input alternates member string and score, for example ["CN$&lt;payload&gt;$u7", 120] yields
	/// countryCode "CN", uid "u7", score 120 and the decoded payload. Members with fewer than three
	/// parts are skipped, and their score slot is passed over too because i advances by 2.
	/// </summary>
	private static List<TaltetixRankItem> parseData(ArrayList data)
	{

		List<TaltetixRankItem> list = new List<TaltetixRankItem>();

        string[] udata = null;
        for (int i = 0, count = data.Count; i < count; i += 2)
        {
            udata = ((string)data[i]).Split('$');
            if (udata.Length >= 3)
            {
                TaltetixRankItem item = new TaltetixRankItem();
                item.uid = udata[2];
                // The score arrives as a boxed JSON value; the invariant culture matters when that
                // value is a string.
                item.score = System.Convert.ToSingle(data[i + 1], CultureInfo.InvariantCulture);
                item.data = Base64Util.Decode(udata[1]);
                item.countryCode = udata[0];
                list.Add(item);
            }
        }

		return list;
	}

	public static void GetRank(string tag, int start, int end, int level, System.Action<List<TaltetixRankItem>> onSuccess, System.Action<string> onError = null)
	{

		if (!TaltetixConf.hasInit)
		{
			Debug.LogWarning("Can't get appid and rank_api_url, please init TaltetixConf first.");
			return;
		}

		Dictionary<string, string> data = new Dictionary<string, string>();

		data.Add("a", "get");
		data.Add("id", TaltetixConf.appId.ToString());
		data.Add("tag", tag);
		data.Add("s", start.ToString());
		// An end below start is sent as -1, for example start 10 and end 0 gives e=-1.
		data.Add("e", end < start ? "-1" : end.ToString());
		// Level is sent only when positive, so 0 or the default -1 leaves the l field out.
		if (level > 0)
		{
			data.Add("l", level.ToString());
		}

		HttpUtil.POST(TaltetixConf.rank_api_url, data, delegate(string json)
		{
			// A null body skips onSuccess without calling onError here.
			if (json != null && onSuccess != null)
			{
				ArrayList array = MiniJSON.jsonDecode(json) as ArrayList;
				onSuccess(parseData(array));
			}
		}, onError);
	}

	public static void GetWeekRank(string tag, int start, int end, int level, System.Action<int, List<TaltetixRankItem>> onSuccess, System.Action<string> onError = null)
	{

		if (!TaltetixConf.hasInit)
		{
			Debug.LogWarning("Can't get appid and rank_api_url, please init TaltetixConf first.");
			return;
		}

		Dictionary<string, string> data = new Dictionary<string, string>();

		data.Add("a", "getw");
		data.Add("id", TaltetixConf.appId.ToString());
		data.Add("tag", tag);
		data.Add("s", start.ToString());
		data.Add("e", end < start ? "-1" : end.ToString());

		if (level > 0)
		{
			data.Add("l", level.ToString());
		}

		HttpUtil.POST(TaltetixConf.rank_api_url, data, delegate(string json)
		{
			if (json != null && onSuccess != null)
			{
				Hashtable hashtable = MiniJSON.jsonDecode(json) as Hashtable;
				// The weekly response is an object: "lt" is parsed as an int, and "lst" holds the
				// same alternating list that parseData reads.
				onSuccess(int.Parse(hashtable["lt"].ToString()), parseData(hashtable["lst"] as ArrayList));
			}
		}, onError);

	}

	public static void Upload(string tag, float score, string data, int level = -1, System.Action<string> onSuccess = null, System.Action<string> onError = null)
	{

		if (!TaltetixConf.hasInit)
		{
			Debug.LogWarning("Can't get appid and rank_api_url, please init TaltetixConf first.");
			return;
		}

		Dictionary<string, string> postData = new Dictionary<string, string>();

		postData.Add("a", "set");
		postData.Add("id", TaltetixConf.appId.ToString());
		postData.Add("tag", tag);
		// Invariant formatting sends 12.5 as "12.5" rather than "12,5" on comma locales.
		postData.Add("s", score.ToString(CultureInfo.InvariantCulture));

		TaltetixFacade facade = TaltetixFacade.Instance;
		// Builds the country$payload$uid layout that parseData splits by position, so reordering
		// the parts here breaks reading.
		data = string.Format("{0}${1}${2}", facade.GetCountryCode(), Base64Util.Encode(data), facade.GetUniqueIdentifier());
		postData.Add("v", data);

		if (level > 0)
		{
			postData.Add("l", level.ToString());
		}

		HttpUtil.POST(TaltetixConf.rank_api_url, postData, onSuccess, onError);
	}

	public static void Upload(string tag, TaltetixRankItem item, int level = -1, System.Action<string> onSuccess = null, System.Action<string> onError = null)
	{
		// A null item returns quietly, without calling either callback.
		if (item != null)
			Upload(tag, item.score, item.data, level, onSuccess, onError);
	}

	public static void GetSelf(string tag, string data, int level = -1, System.Action<string> onSuccess = null, System.Action<string> onError = null)
	{

		if (!TaltetixConf.hasInit)
		{
			Debug.LogWarning("Can't get appid and rank_api_url, please init TaltetixConf first.");
			return;
		}

		Dictionary<string, string> postData = new Dictionary<string, string>();

		// Uses the same "get" action as GetRank but sends v in place of s and e. The raw response
		// goes to onSuccess unparsed.
		postData.Add("a", "get");
		postData.Add("id", TaltetixConf.appId.ToString());
		postData.Add("tag", tag);
		postData.Add("v", data);

		if (level > 0)
		{
			postData.Add("l", level.ToString());
		}

		HttpUtil.POST(TaltetixConf.rank_api_url, postData, onSuccess, onError);

	}

	/// <summary>Get the title of one rank item in the given language</summary>
	/// <param name="lang">default is the system language</param>
	public static void GetTagTitle(string tag, string lang = null, System.Action<string> onSuccess = null, System.Action<string> onError = null)
	{

		if (!TaltetixConf.hasInit)
		{
			Debug.LogWarning("Can't get appid and rank_api_url, please init TaltetixConf first.");
			return;
		}

		// Null falls back to the SystemLanguage enum name, which LangCodeMap.GetCode maps to a
		// code. A result of "zh" is then sent as "zh-CN".
		lang = lang == null ? Application.systemLanguage.ToString() : lang;
		lang = LangCodeMap.GetCode(lang);
		lang = lang == "zh" ? "zh-CN" : lang;

		Dictionary<string, string> data = new Dictionary<string, string>();

		data.Add("a", "tag");
		data.Add("id", TaltetixConf.appId.ToString());
		data.Add("tag", tag);
		data.Add("l", lang);

		HttpUtil.POST(TaltetixConf.rank_api_url, data, onSuccess, onError);

	}

	/// <summary>Get all the titles of app's rank items in the given language</summary>
	/// <param name="lang">default is the system language</param>
	public static void GetTagTitles(string lang = null, System.Action<string> onSuccess = null, System.Action<string> onError = null)
	{

		if (!TaltetixConf.hasInit)
		{
			Debug.LogWarning("Can't get appid and rank_api_url, please init TaltetixConf first.");
			return;
		}

		// Resolves the language the same way as GetTagTitle.
		lang = lang == null ? Application.systemLanguage.ToString() : lang;
		lang = LangCodeMap.GetCode(lang);
		lang = lang == "zh" ? "zh-CN" : lang;

		Dictionary<string, string> data = new Dictionary<string, string>();

		data.Add("a", "tags");
		data.Add("id", TaltetixConf.appId.ToString());
		data.Add("l", lang);

		HttpUtil.POST(TaltetixConf.rank_api_url, data, onSuccess, onError);

	}

}
