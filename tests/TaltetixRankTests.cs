/*
 * Runs the rank client against a local RankServer, started once per class on a free loopback port.
 * Each test calls TaltetixConf.Init with that URL. It uploads scores either through TaltetixRank
 * or as raw form posts that stand for other players, then checks the callbacks, which have run by
 * the time each call returns. The server keeps uploads for the whole class, so the tests use their
 * own tags or boards.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using IceEngine.Utils;
using Xunit;

public class RankServerFixture
{
	public readonly string url;

	public RankServerFixture()
	{
		url = "http://127.0.0.1:" + FreePort() + "/";
		RankServer.Start(url);
	}

	public static int FreePort()
	{
		// Port 0 lets the system pick a free port. The probe is stopped so that the port can be
		// used afterwards.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}
}

public class TaltetixRankTests : IClassFixture<RankServerFixture>
{
	private readonly RankServerFixture fixture;
	private readonly string self = TaltetixFacade.Instance.GetUniqueIdentifier();
	private readonly string country = TaltetixFacade.Instance.GetCountryCode();

	public TaltetixRankTests(RankServerFixture fixture)
	{
		this.fixture = fixture;
		TaltetixConf.Init(1, fixture.url);
	}

	/// <summary>
	/// Another player's upload, as that player's game would send it.
	/// </summary>
	private void UploadOther(string tag, string uid, int score)
	{
		Dictionary<string, string> form = new Dictionary<string, string> { { "a", "set" }, { "id", "1" }, { "tag", tag }, { "s", score.ToString() } };
		// The v field joins the country, the Base64 of the data and the uid with '$'; results read
		// these back as US, "car 2" and the uid.
		form["v"] = "US$" + Base64Util.Encode("car 2") + "$" + uid;
		HttpUtil.POST(fixture.url, form, null, null);
	}

	private static string Show(List<TaltetixRankItem> items)
	{
		return string.Join(";", items.ConvertAll(i => i.uid + "," + i.score + "," + i.countryCode + "," + i.data));
	}

	[Fact]
	public void UploadsComeBackFromGetRankHighestFirst()
	{
		UploadOther("score", "u1", 200);
		UploadOther("score", "u2", 500);
		TaltetixRank.Upload("score", 350f, "car 1$gold");
		string result = null;
		// The range 0 to -1 returns the whole board, highest first; the range 1 to 1 returns only
		// second place.
		TaltetixRank.GetRank("score", 0, -1, 0, items => result = Show(items));
		Assert.Equal("u2,500,US,car 2;" + self + ",350," + country + ",car 1$gold;u1,200,US,car 2", result);

		TaltetixRank.GetRank("score", 1, 1, 0, items => result = Show(items));
		Assert.Equal(self + ",350," + country + ",car 1$gold", result);
	}

	[Fact]
	public void UploadOfAnItemWeekRankAndSelfAnswerFromTheLevelsBoard()
	{
		UploadOther("level", "u1", 900);
		// The last argument, 3, selects a separate board: u1's 900 under the same tag without it
		// is absent from the results.
		TaltetixRank.Upload("level", new TaltetixRankItem { score = 120f, data = "d" }, 3);
		string result = null;
		TaltetixRank.GetRank("level", 0, -1, 3, items => result = Show(items));
		Assert.Equal(self + ",120," + country + ",d", result);

		int left = 0;
		TaltetixRank.GetWeekRank("level", 0, 9, 3, (lt, items) => { left = lt; result = Show(items); });
		// left is expected to lie between 1 and the number of seconds in a week.
		Assert.InRange(left, 1, 7 * 24 * 3600);
		Assert.Equal(self + ",120," + country + ",d", result);

		TaltetixRank.GetSelf("level", self, 3, reply => result = reply);
		// GetSelf answers with a raw reply of place and score: first place with 120.
		Assert.Equal("[1,120]", result);
	}

	[Fact]
	public void TagTitlesGoInTheMappedLanguage()
	{
		string title = null, titles = null;
		TaltetixRank.GetTagTitle("score", "Chinese", reply => title = reply);
		TaltetixRank.GetTagTitles("English", reply => titles = reply);
		// The reply is the raw string, and for all tags it is a JSON object keyed by tag.
		Assert.Equal("最高分", title);
		Assert.Equal("{\"score\":\"Top scores\",\"distance\":\"Longest flights\"}", titles);
	}

	[Fact]
	public void NothingIsSentBeforeInitAndAMissingServerReachesOnError()
	{
		// With hasInit false, none of the three calls reaches either of its callbacks.
		TaltetixConf.hasInit = false;
		bool called = false;
		TaltetixRank.Upload("early", 10f, "x", -1, reply => called = true, error => called = true);
		TaltetixRank.GetRank("early", 0, -1, 0, items => called = true, error => called = true);
		TaltetixRank.GetTagTitles("English", reply => called = true, error => called = true);
		Assert.False(called);

		TaltetixConf.Init(1, fixture.url);
		// After Init the "early" board is empty, showing that the earlier upload was never sent.
		TaltetixRank.GetRank("early", 0, -1, 0, items => called = items.Count > 0);
		Assert.False(called);

		string error = null;
		// A port that was just freed has no listener, so the request fails and only the error
		// callback runs.
		TaltetixConf.Init(1, "http://127.0.0.1:" + RankServerFixture.FreePort() + "/");
		TaltetixRank.GetRank("score", 0, -1, 0, items => called = true, e => error = e);
		Assert.False(called);
		Assert.NotNull(error);
	}
}
