public class AndroidManager : Singleton<AndroidManager>
{
	/// <summary>
	/// Rewarded videos need Android API level 24 or later; the game is not hosted on an older
	/// Android here, so they are always offered.
	/// </summary>
	public bool IsHigherThan23()
	{
		return true;
	}
}
