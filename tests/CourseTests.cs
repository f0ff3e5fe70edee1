/*
 * Drives the game through a Play session of scripted clicks and waits, then checks what the "show"
 * steps printed and what the database and playerprefs.txt hold afterwards. Each test starts from
 * Player(), which runs the game once and then sets PlayerInfo columns, the ownership of Vehicle_01
 * and any extra prefs. QuitRace is spliced into the step lists wherever a race has to be entered
 * and left again.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// The new-player course in the garage (J3, steps 9..21) and the feature guides that follow it.
public class CourseTests
{
	// A race ended at once from the pause menu, then back to the garage.
	static readonly string[] QuitRace = { "click mode2_mode2_race", "wait 2", "click Racing-lauch_ybp_Pause", "click pause_prompt_pause_bt_quit", "wait 1", "click conclusion_nestbtn", "wait 1" };

	// A player past the tutorial race; owning the class D car they bought unless told otherwise.
	static Play Player(string set, string prefs = "", int own = 1)
	{
		var p = new Play();
		p.Run();
		// set is pasted in after the ownership column, so a caller passes one or more
		// comma-separated assignments such as "CourseIndex=14". own fills both Vehicle_Collection
		// here and the have flag of Vehicle_01 on the next line.
		p.Sql("UPDATE PlayerInfo SET Vehicle_Collection=" + own + ", " + set);
		p.Sql("UPDATE CarInfo SET have=" + own + " WHERE Vehicle_ID='Vehicle_01'");
		// prefs is appended unchanged, so each entry has to be a key, a tab and a value ending in
		// a newline, as the callers write them.
		File.AppendAllText(Path.Combine(p.Data, "playerprefs.txt"), prefs);
		return p;
	}

	static string Prefs(Play p) => File.ReadAllText(Path.Combine(p.Data, "playerprefs.txt"));

	[Fact]
	public void J3_GarageCourseLeadsFromTheShopTalkToTheClassDCarAndOnToCareer()
	{
		// own: 0 leaves Vehicle_01 unowned with 2000 cash, so the course can lead the player to
		// the dealer to buy it.
		var p = Player("CourseIndex=8, Player_cash=2000", own: 0);
		var s = p.Shows("wait 1", "click NextBtn", "click NextBtn", "click NextBtn", "show", "click MainPage_garage03", "click CarDealer_CarDealer_cash_01", "wait 1", "show",
			"click MainPage_race02", "show");
		Assert.Contains("Course_Shop_4_Course/DialogContainer", s[0]);
		Assert.Contains("Course_Race/DialogContainer", s[1]);
		Assert.Contains("Course_CareerMode/DialogContainer", s[2]);
		// Expected: CourseIndex moved from 8 to 14, Vehicle_01 is owned, and 2000 - 500 = 1500
		// cash was spent on the dealer click.
		Assert.Equal("14|1|500", p.Value("SELECT CourseIndex||'|'||(SELECT have FROM CarInfo WHERE Vehicle_ID='Vehicle_01')||'|'||Player_cash FROM PlayerInfo"));
	}

	[Fact]
	public void FinishingTheCourseStartsTheRegularGuideWhoseResultStartsTheFreeNitroAndDailyGuides()
	{
		var p = Player("CourseIndex=14");
		var s = p.Shows(new[] { "wait 1", "click MainPage_race02", "click mode1_mode1_career02" }.Concat(QuitRace).Concat(new[] { "click MainPage_race02", "show", "click mode1_mode1_daily_02" }).Concat(QuitRace)
			.Concat(new[] { "show", "click MainPage_upgrade03", "show", "click Update_b_upgrade", "click TopPanle_TopPanle_backbtn", "click MainPage_race02", "show" }).ToArray());
		Assert.Contains("Course_RegularMode/", s[0]);
		// The daily-mode click sits between the first and second show, so s[1] has to report it as
		// refused while still showing the upgrade course.
		Assert.Contains("refused: mode1_mode1_daily_02 is inactive", s[1]);
		Assert.Contains("Course_UpgradeCourse/", s[1]);
		Assert.Contains("Update_t_UF: Free", s[2]);
		Assert.Contains("Course_DailyMode/", s[3]);
		Assert.DoesNotContain("Course_RegularMode/", s[3]);
		Assert.DoesNotContain("Course_UpgradeCourse/", s[3]);
		Assert.Contains("IsFinishRegularModeGuid\t3", Prefs(p));
		Assert.Contains("IsFinishDailyModeGuid\t2", Prefs(p));
		Assert.Contains("IsFinishNtoGuid\t3", Prefs(p));
		// IsFinishCourse is 1, and only the fourth PartNow entry is raised, by the
		// Update_b_upgrade click that s[2] showed as free.
		Assert.Equal("1|0,0,0,1,0,0", p.Value("SELECT IsFinishCourse||'|'||PartNow FROM PlayerInfo, CarInfo WHERE Vehicle_ID='Vehicle_01'"));
	}

	[Fact]
	public void AfterTheNitroGuideTheOfferStartsOnceForADayAndTheDailyResultStartsTheUndergroundGuide()
	{
		var p = Player("IsFinishCourse=1, CourseIndex=15", "IsFinishRegularModeGuid\t3\nIsFinishDailyModeGuid\t2\nIsFinishNtoGuid\t4\n");
		// start is taken before any step, so LimitTime, read afterwards in ticks, has to lie
		// between one day and one day plus a minute after it.
		long start = DateTime.UtcNow.Ticks;
		var s = p.Shows(new[] { "wait 1", "show", "click MainPage_race02" }.Concat(QuitRace).Concat(new[] { "show", "click MainPage_race02", "show" }).ToArray());
		long end = Convert.ToInt64(p.Value("SELECT LimitTime FROM PlayerInfo"));
		Assert.InRange(end - start, TimeSpan.TicksPerDay, TimeSpan.TicksPerDay + TimeSpan.TicksPerMinute);
		// A timer reading of 23:59:5x puts the first show within ten seconds of the offer's start.
		Assert.Contains("MainPage_TopPanle_sale/Time: 23:59:5", s[0]);
		Assert.Contains("MainPage_TopPanle_sale/Time: 23:59:", s[1]);
		Assert.Contains("Course_UndergroundMode/", s[2]);
		Assert.Contains("IsFinishUndergroundModeGuid\t2", Prefs(p));
		// LimitTime=1 puts the offer's end far in the past, so the next run has to hide the sale
		// panel and store 0, with CourseIndex left at 19.
		p.Sql("UPDATE PlayerInfo SET LimitTime=1");
		Assert.DoesNotContain("MainPage_TopPanle_sale", p.Run("wait 1", "show"));
		Assert.Equal("0|19", p.Value("SELECT LimitTime||'|'||CourseIndex FROM PlayerInfo"));
	}

	[Fact]
	public void TheRepairmanEndsTheAssistantGuide()
	{
		var p = Player("IsFinishCourse=1, CourseIndex=21", "IsFinishUndergroundModeGuid\t3\n");
		// The car is damaged before the repairman is clicked.
		p.Sql("UPDATE CarInfo SET Damage=60");
		var s = p.Shows("wait 1", "click MainPage_race02", "show", "click mode1_mode1_repairman01", "wait 1", "show");
		Assert.Contains("Course_AssistantCourse/", s[0]);
		Assert.Contains("UIAssistant/", s[1]);
		Assert.Contains("IsFinishAssistGuid\t1", Prefs(p));
		// With IsFinishAssistGuid at 1, the next visit to the race page no longer shows the
		// assistant course.
		Assert.DoesNotContain("Course_AssistantCourse/", p.Run("wait 1", "click MainPage_race02", "show"));
	}
}
