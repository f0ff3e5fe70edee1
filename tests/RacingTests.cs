using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using belviren;
using Xunit;

// Races run on fixed frames, so a drive is a fixed list of commands: GO comes 5.5 s after the
// race click; this one launches in the perfect band and shifts at four lights (14.23 s).
public class RacingTests
{
	const string Gas = "press Racing-lauch_gas01", Gear = "press Racing-lauch_gears01", Pause = "click Racing-lauch_ybp_Pause";
	static readonly string[] Drive = { "wait 4.6", Gas, "wait 3.1", Gear, "wait 3.1", Gear, "wait 6.9", Gear, "wait 5", "show" };

	static string[] Race(params string[] mode) =>
		new[] { "wait 1", "click MainPage_race02" }.Concat(mode.Select(m => "click " + m)).Append("click mode2_mode2_race").ToArray();

	static string Q(Play p, string cols) => $"{p.Value("SELECT " + cols + " FROM PlayerInfo, CarInfo WHERE Vehicle_ID='Vehicle_01'")}";

	static string Clock(string show) => Regex.Match(show, "lauch_01: (\\S+)").Groups[1].Value;

	[Fact]
	public void J3_NewPlayerDrivesTheTutorialRaceAndGoesToTheGarage()
	{
		var p = new Play();
		var s = p.Shows("wait 2", "click NextBtn", "click NextBtn", "wait 2.6", Gas, "wait 2.4", "show", Gear, "wait 1.5", Gear, "wait 20", "show",
			"click NextBtn", "click NextBtn", "click NextBtn", "wait 1", "show");
		Assert.Contains("Course_Basic_5", s[0]);
		Assert.Contains("Racing-lauch_lauch_04: 1", s[0]);
		Assert.Contains("conclusion_panleyouwin", s[1]);
		Assert.Contains("Course_Basic_7", s[1]);
		Assert.DoesNotContain("conclusion_restartbtn", s[1]);
		Assert.Contains("TopPanle_TopPanle_money01: 2000", s[2]);
		Assert.Equal("8 0", Q(p, "CourseIndex || ' ' || IsFinishCourse"));
	}

	[Fact]
	public void J13_CareerWinPaysThePrizeAndAdvancesTheChapter()
	{
		var p = new Play().Returning(1000, 0);
		var s = p.Shows(Race("mode1_mode1_career02").Concat(Drive).Concat(new[] { "click conclusion_nestbtn", "wait 1", "click MainPage_race02", "click mode1_mode1_career02", "show" }).ToArray());
		Assert.Contains("conclusion_panleyouwin", s[0]);
		Assert.Contains("ourpart01: 14.233", s[0]);
		Assert.Contains("itotalcash01: 220", s[0]);
		Assert.Contains("itotalcash06: 270", s[0]);
		Assert.DoesNotContain("conclusion_restartbtn", s[0]);
		Assert.Contains("mode2_ProcessNum: 2/10", s[1]);
		Assert.Equal("1270 1 1 1 10.0", Q(p, "Player_cash || ' ' || Player_chapter || ' ' || RaceCount || ' ' || WinCount || ' ' || Damage"));
		Assert.Equal("1", $"{p.Value("SELECT IsRaced FROM Mode_Career WHERE Mode_ID=1")}");
	}

	[Fact]
	public void J14_RegularWinAdvancesTheChosenDifficultyOnlyAndAFullBarRaisesTheLevel()
	{
		var p = new Play().Returning(1000, 0);
		p.Sql("UPDATE PlayerInfo SET Player_exp=990");
		var s = p.Shows(Race("mode1_mode1_ragular06", "mode2_easy_button").Concat(Drive).ToArray());
		Assert.Contains("itotalcash01: 240", s[0]);
		Assert.Equal("1 0 0 10.0", Q(p, "Player_easy || ' ' || Player_normal || ' ' || Player_hard || ' ' || Damage"));
		Assert.Equal("2 70", Q(p, "Player_level || ' ' || Player_exp"));
		p.Sql("UPDATE PlayerInfo SET Player_day=3");
		Assert.Contains("mode2_prize_text: Prize:", p.Run("wait 1", "click MainPage_race02", "click mode1_mode1_ragular06", "click mode2_normal_button", "click mode1_mode1_daily_02", "click mode1_mode1_ragular06", "show"));
	}

	[Fact]
	public void J15_DailyRacePaysWithoutDamageAndStartsTheCooldown()
	{
		var p = new Play().Returning(1000, 0);
		var s = p.Shows(Race("mode1_mode1_daily_02").Concat(Drive).Concat(new[] { "click conclusion_nestbtn", "wait 1", "click MainPage_race02", "click mode1_mode1_daily_02", "show" }).ToArray());
		Assert.Contains("conclusion_panleyouwin", s[0]);
		Assert.Contains("itotalcash01: 200", s[0]);
		Assert.Contains("timeLabel: 23:59:5", s[1]);
		Assert.DoesNotContain("mode2_race_share_N", s[1]);
		Assert.Equal("1200 2 0.0", Q(p, "Player_cash || ' ' || Daily_Mode_Process || ' ' || Damage"));
		Assert.True((long)p.Value("SELECT Daily_Mode_TargetCDTime FROM PlayerInfo") > 0);
	}

	[Fact]
	public void J20_SpeedGearAndClockMoveAndShiftsBeforeGoAreIgnored()
	{
		var p = new Play().Returning();
		var s = p.Shows(Race("mode1_mode1_career02").Concat(new[] { "wait 3", Gear, "show", "wait 1.6", Gas, "wait 3", "show", Gear, "show" }).ToArray());
		Assert.Contains("Racing-lauch_lauch_04: 1", s[0]);
		Assert.Contains("Racing-lauch_lauch_01: 0.000", s[0]);
		Assert.Contains("Racing-lauch_lauch_03: 58", s[1]);
		Assert.Contains("Racing-lauch_lauch_04: 1", s[1]);
		Assert.Contains("Racing-lauch_good_launch", s[1]);
		Assert.Contains("Racing-lauch_ybplight103", s[1]);
		Assert.Equal("2.167", Clock(s[1]));
		Assert.Contains("Racing-lauch_lauch_04: 2", s[2]);
		Assert.Contains("Racing-lauch_good_shift", s[2]);
	}

	[Fact]
	public void J21_PauseStopsTheClockContinueRestartAndQuit()
	{
		var p = new Play().Returning(1000, 0);
		var s = p.Shows(Race("mode1_mode1_career02").Concat(new[] { "wait 7", Pause, "show", "wait 2", "show", "click pause_prompt_pause_bt_continue", "wait 1", "show",
			Pause, "click pause_prompt_pause_bt_restart", "wait 0.5", "show", Pause, "show", "wait 1", Pause, "click pause_prompt_pause_bt_quit", "wait 1", "show" }).ToArray());
		Assert.Contains("pause_prompt_pause_bt_quit", s[0]);
		Assert.Equal(Clock(s[0]), Clock(s[1]));
		Assert.True(float.Parse(Clock(s[2])) > float.Parse(Clock(s[1])) + 0.9f);
		Assert.DoesNotContain("pause_prompt", s[2]);
		Assert.Equal("0.000", Clock(s[3]));
		Assert.DoesNotContain("pause_prompt", s[4]);
		Assert.Contains("ourpart01: ---", s[5]);
		Assert.Contains("conclusion_panleyoulose", s[5]);
		Assert.Equal("1000 0 0 0.0", Q(p, "Player_cash || ' ' || Player_chapter || ' ' || RaceCount || ' ' || Damage"));
	}

	[Fact]
	public void J22_ALossOffersRestartUpgradeAndOneDoubleRewardVideo()
	{
		var p = new Play().Returning(1000, 0);
		var s = p.Shows(Race("mode1_mode1_career02").Concat(new[] { "wait 4.6", Gas, "wait 30", "show", "click VideoIcon", "wait 1", "click VideoIcon", "wait 1", "click conclusion_restartbtn", "wait 1", "show", "wait 34", "show", "click conclusion_upgrade", "wait 1", "show" }).ToArray());
		Assert.Contains("conclusion_panleyoulose", s[0]);
		Assert.Contains("conclusion_restartbtn", s[0]);
		Assert.Contains("conclusion_upgrade", s[0]);
		Assert.Contains("itotalcash01: 0", s[0]);
		Assert.Contains("itotalcash02: 20", s[0]);
		Assert.Contains("itotalcash06: 20", s[0]);
		Assert.Equal("0.000", Clock(s[1]));
		Assert.Contains("itotalcash06: 0", s[2]);
		Assert.Contains("Update_t_UF", s[3]);
		Assert.Equal("1040 0 2 20.0", Q(p, "Player_cash || ' ' || Player_chapter || ' ' || RaceCount || ' ' || Damage"));
	}

	// The starter car's figures, as plain values.
	static Newton Car() => new Newton(new DataVehicleOne { m_Vehicle_ID = "Vehicle_01", m_Rmin = 1000, m_Rmax = 7000, m_GMax = 5,
		m_GK = new float[] { 120, 75, 47, 32, 23 }, m_Weight = 1390, m_Power = 151000, m_Grip = 4000, m_ShiftTime = 914, m_Nitro = 1, m_Windage = 0.05f },
		(DataCarInfoOne)RuntimeHelpers.GetUninitializedObject(typeof(DataCarInfoOne)));

	static Newton Run(Newton n, int launchRpm, float seconds, bool nitro = false)
	{
		n.incrRPM(launchRpm - 1000);
		for (int i = 0; i < seconds * 30; i++) n.updateSpeed(1 / 30f, nitro);
		return n;
	}

	[Fact]
	public void GearsShiftOneAtATimeToTheTopAndDriveStopsWhileShifting()
	{
		var n = Car();
		Assert.Equal(2, n.Accelerate());
		Assert.False(n.CanAccelerate());
		Assert.Equal(-1, n.updateSpeed(0.5f, false));
		Assert.Equal(0, n.getCurrentSpeed());
		n.updateSpeed(0.5f, false);
		Assert.True(n.CanAccelerate());
		n.Accelerate(); n.Accelerate();
		Assert.Equal(5, n.Accelerate());
		Assert.False(n.CanAccelerate());
	}

	[Fact]
	public void RevsStopAtTheLimitAndALaunchOverThePerfectBandSlips()
	{
		var n = Car();
		n.incrRPM(9000);
		Assert.True(n.isAtMaxRPM());
		Assert.Equal(7000, n.getCurrentRPM());
		Assert.False(n.hasEnoughForceToMove());
		Assert.Equal(5, Run(Car(), 5000, 6).updateSpeed(1 / 30f, false));
		Assert.InRange(Run(Car(), 5000, 6).getCurrentSpeed(), 18, 18.4f);
		var perfect = Car();
		perfect.incrRPM(4750);
		Assert.True(perfect.hasEnoughForceToMove());
		Assert.True(Run(Car(), 5750, 1).getCurrentSpeed() > Run(Car(), 6000, 1).getCurrentSpeed() + 1);
		Assert.True(Run(Car(), 5750, 1).getCurrentSpeed() > Run(Car(), 4500, 1).getCurrentSpeed());
	}

	[Fact]
	public void NitroAddsItsAcceleration()
	{
		float gain = Run(Car(), 5000, 1.5f, true).getCurrentSpeed() - Run(Car(), 5000, 1.5f).getCurrentSpeed();
		Assert.InRange(gain, 1.4f, 1.5f);
	}
}
