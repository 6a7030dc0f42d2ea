/// <summary>
/// Serializable record holding a name and an integer score.
/// </summary>
[System.Serializable]
public class RankObj {
	public RankObj() {}

	public string name { get; set; }
	public int score { get; set; }

}
