using System.IO;
using Xunit;

public class ProfileTests
{
	const string Rename = "click Achievement_Ach_rename", Setting = "click TopPanle_TopPanle_setbtn",
		Music = "click Promp_1_prompt_setting_bt1_b", Sound = "click Promp_1_prompt_setting_bt2_b";


	static string Condition(Play p, string id) => p.Value("SELECT Condition FROM Achievement WHERE AchievementInfo='" + id + "'").ToString();

	[Fact]
	public void J28_AFinishedAchievementIsClaimedForGoldAndShowsClaimed()
	{
		var play = new Play().Returning(gold: 500);
		play.Sql("UPDATE Achievement SET Condition=2 WHERE AchievementInfo='ach_01'");
		play.Sql("UPDATE Achievement SET Condition=1 WHERE AchievementInfo='ach_02'");
		var s = play.Shows("wait 1", "show", "click MainPage_TopPanle_achieve1", "wait 1", "show", "click Achievement_Ach2_01_bt", "wait 2", "show",
			"click Achievement_Ach_close", "show");
		Assert.Contains("MainPage_achieve/RED1", s[0]);
		Assert.Contains("get_N: x15", s[1]);
		Assert.Contains("money02: 515", s[2]);
		Assert.Contains("Achievement_Ach2_01_1: Loyal", s[2]);
		Assert.DoesNotContain("x15", s[2]);
		Assert.DoesNotContain("RED1", s[3]);
		Assert.Equal("2", Condition(play, "ach_02"));
	}

	[Fact]
	public void AnAchievementCompletesWhenItsConditionHoldsAndStaysDone()
	{
		var play = new Play().Returning();
		play.Run();
		play.Sql("UPDATE PlayerInfo SET PerDay_Reward_States='2,2,1,0,0,0,0'");
		string s = play.Run("wait 1", "click MainPage_TopPanle_achieve3", "show");
		Assert.Contains("Promp_1_prompt_top_t01: Achievement complete: Regular", s);
		Assert.Equal("1", Condition(play, "ach_01"));
		Assert.Equal("0", Condition(play, "ach_02"));
		s = play.Run("wait 1", "show");
		Assert.Contains("RED1", s);
		Assert.DoesNotContain("Achievement complete", s);
	}

	[Fact]
	public void ClaimingAnOpenOrClaimedRowPaysNothing()
	{
		var play = new Play().Returning(gold: 500);
		play.Sql("UPDATE Achievement SET Condition=2 WHERE AchieveGroup='CYCLE_COUNT'");
		string s = play.Run("wait 1", "click MainPage_TopPanle_achieve1", "wait 1", "click Achievement_Ach2_01_bt", "wait 1", "show");
		Assert.Contains("refused: Achievement_Ach2_01_bt is inactive", s);
		Assert.Contains("money02: 500", s);
		Assert.Equal("0", Condition(play, "ach_03"));
	}

	[Fact]
	public void J29_ANewNameShowsOnTheProfile()
	{
		var play = new Play().Returning();
		string s = play.Run("wait 1", "click MainPage_TopPanle_achieve1", "wait 1", Rename, "type x Ace", "show");
		Assert.Contains("Achievement_Ach_name: Ace", s);
		Assert.Equal("Ace", play.Value("SELECT Player_name FROM PlayerInfo"));
	}

	[Fact]
	public void ALongNameIsCutToTenAndAnEmptyOneKeepsTheOld()
	{
		var play = new Play().Returning();
		var s = play.Shows("wait 1", "click MainPage_TopPanle_achieve1", "wait 1", Rename, "type x LongerThanTen", "show", Rename, "type x", "show");
		Assert.Contains("Achievement_Ach_name: LongerThan\n", s[0]);
		Assert.Contains("Achievement_Ach_name: LongerThan\n", s[1]);
		Assert.Equal("LongerThan", play.Value("SELECT Player_name FROM PlayerInfo"));
	}

	[Fact]
	public void J30_MusicAndSoundSwitchOffAndOn()
	{
		var play = new Play().Returning();
		string s = play.Run("wait 1", Setting, Music, Sound, "show");
		Assert.Contains("bt1_off", s);
		Assert.Contains("bt2_off", s);
		Assert.Contains("IsOpenMusic\t0", File.ReadAllText(Path.Combine(play.Data, "playerprefs.txt")));
		var after = play.Shows("wait 1", Setting, "show", Music, Sound, "show");
		Assert.Contains("bt1_off", after[0]);
		Assert.Contains("bt1_on", after[1]);
		Assert.Contains("bt2_on", after[1]);
		Assert.Contains("IsOpenSound\t1", File.ReadAllText(Path.Combine(play.Data, "playerprefs.txt")));
	}

	[Fact]
	public void J31_EscapeOpensTheExitDialogInBothScenesNoClosesItYesQuits()
	{
		var play = new Play().Returning();
		var s = play.Shows("wait 1", "key Escape", "show", "click No", "show", "click MainPage_race02", "wait 1",
			"click mode1_mode1_career02", "click mode2_mode2_race", "wait 3", "key Escape", "show", "click Yes", "show");
		Assert.Contains("UIExitGame/No", s[0]);
		Assert.DoesNotContain("UIExitGame", s[1]);
		Assert.Contains("UIRacing", s[2]);
		Assert.Contains("UIExitGame/No", s[2]);
		Assert.Equal(4, s.Length);
	}

	[Fact]
	public void MoreGameClearsItsRedDotForGood()
	{
		var play = new Play().Returning();
		var s = play.Shows("wait 1", "show", "key Escape", "click MoreGame", "click No", "show");
		Assert.Contains("MainPage_moregame/Red", s[0]);
		Assert.DoesNotContain("MainPage_moregame/Red", s[1]);
		Assert.DoesNotContain("MainPage_moregame/Red", play.Run("wait 1", "show"));
		play = new Play().Returning();
		Assert.DoesNotContain("MainPage_moregame/Red", play.Run("wait 1", "click MainPage_moregame03", "show"));
	}
}
