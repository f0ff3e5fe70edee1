/*
 * On the more-games action, records the click, hides the active main page's red marker, then calls
 * GalbevoPlatform.MoreGames.
 */
namespace belviren
{
	public partial class UIExitGame
	{
		void OnMoreGame()
		{
			LocalDataManager.Instance.ClickMoreGame = 1;
			if (UIMainPage.Instance.active)
				UITool.FindChild(UIMainPage.Instance.uiPanel, "MainPage_MainPage/MainPage_moregame/Red").gameObject.active = false;
			GalbevoPlatform.MoreGames();
		}
	}
}
