namespace belviren
{
	public partial class UIExitGame
	{
		void OnMoreGame()
		{
			LocalDataManager.Instance.ClickMoreGame = 1;
			GalbevoPlatform.MoreGames();
		}
	}
}
