/// <summary>
/// Values the whole game shares.
/// </summary>
public sealed class Global
{
	/// <summary>
	/// The stars that unlock each of the three scenes, offset by LocalDB.SALT as totalStar is.
	/// </summary>
	public static readonly int[] SCENE_NEED_STAR = { LocalDB.SALT, LocalDB.SALT + 30, LocalDB.SALT + 60 };

	private Global() { }
}
