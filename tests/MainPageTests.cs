using Xunit;

public class MainPageTests
{
	[Fact]
	public void J1_ReturningPlayerStartsOnTheMainPageWithTheTopBar()
	{
		var play = new Play().Returning(cash: 12345, gold: 67);
		string screen = play.Run("wait 1", "show");
		Assert.Contains("TopPanle_TopPanle_money01: 12345", screen);
		Assert.Contains("TopPanle_TopPanle_money02: 67", screen);
		Assert.Contains("TopPanle_car_name: Sparrow", screen);
		Assert.Contains("TopPanle_car_name_number2: CLASS D", screen);
	}

	[Fact]
	public void J2_BackLeavesTheDealerForTheMainPageAndTheCarInUseButNotWithoutACar()
	{
		var play = new Play().Returning();
		var s = play.Shows("wait 1", "click MainPage_garage03", "click MainPage_race02", "click CarDealer_CarDealer_02_203", "show", "click TopPanle_TopPanle_backbtn", "show");
		Assert.Contains("refused: MainPage_race02 is inactive", s[0]);
		Assert.Contains("TopPanle_car_name: Pebble", s[0]);
		Assert.Contains("TopPanle_car_name: Sparrow", s[1]);
		Assert.Contains("UI Root/UIMainPage/", s[1]);
		Assert.DoesNotContain("UICarDealer", s[1]);
		play.Sql("UPDATE PlayerInfo SET Vehicle_Collection=0");
		Assert.Contains("UI Root/UICarDealer/", play.Shows("wait 1", "click MainPage_garage03", "click TopPanle_TopPanle_backbtn", "show")[0]);
	}

	[Fact]
	public void J4_CarInfoShowsTheStatsUntilBack()
	{
		var play = new Play().Returning();
		var s = play.Shows("wait 1", "click MainPage_TopPanle_achieve2", "show", "click TopPanle_TopPanle_backbtn", "show");
		Assert.Contains("Car_Properties2_info_power_n: ", s[0]);
		Assert.DoesNotContain("UICarInfo", s[1]);
	}

	[Fact]
	public void ClickOnANameNoScreenHasChangesNothing()
	{
		var play = new Play().Returning();
		string before = play.Run("wait 1", "show");
		string after = play.Run("wait 1", "click NoSuchButton", "show");
		Assert.Equal(before, after);
	}
}
