/// <summary>
/// The leaderboard's settings. TaltetixRank sends nothing until Init has set them.
/// </summary>
public sealed class TaltetixConf
{
	public static bool hasInit = false;
	public static int appId;
	public static string rank_api_url;

	private TaltetixConf() { }

	public static void Init(int appId, string rankApiUrl)
	{
		TaltetixConf.appId = appId;
		rank_api_url = rankApiUrl;
		hasInit = true;
	}
}
