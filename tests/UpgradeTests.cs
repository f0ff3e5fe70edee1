/*
 * Checks part upgrades, mechanic repairs, agent hiring and video speed-ups, each driven through
 * screen clicks with the resulting CarInfo and PlayerInfo rows queried back. Timers are advanced
 * by subtracting ticks from the stored times or by writing start ticks directly, as the class
 * comment describes. Player seeds balances, car damage and playerprefs lines, including today's
 * login date and any per-day counters a test needs. Q joins CarInfo and PlayerInfo for Vehicle_01,
 * so one query can check car and player columns together, often concatenated with '|'.
 */
using System;
using System.IO;
using Xunit;

// Install and repair timers run on the clock (UTC ticks), not on game frames, so `wait` cannot
// run them out: a test ages the stored time as if the player had come back later.
public class UpgradeTests
{
	/// <summary>
	/// Click commands shared by the tests; Buy starts an install with cash and Gold finishes one at
	/// once.
	/// </summary>
	const string Upgrade = "click MainPage_upgrade03", Buy = "click Update_b_upgrade", Gold = "click Update_b_finishnow",
		Gearbox = "click Update_update_gearbox_bt", Mechanic = "click DamageInfo", Cash = "click mode_assistant_mechanic_cash_bt",
		Assistant = "click mode1_mode1_repairman01", Agent = "click mode_assistant_agent_bt";

	/// <summary>
	/// The cross join returns one row only while PlayerInfo holds a single player, and the value is
	/// formatted as a string for exact comparison.
	/// </summary>
	static string Q(Play p, string cols) => $"{p.Value("SELECT " + cols + " FROM CarInfo, PlayerInfo WHERE Vehicle_ID='Vehicle_01'")}";

	static Play Player(int cash, int gold, float damage = 0, string prefs = "")
	{
		var p = new Play().Returning(cash, gold);
		p.Sql("UPDATE CarInfo SET Damage=" + damage);
		// Writes today's date under the login key, so per-day counters passed in prefs keep their
		// given values for the whole test.
		File.AppendAllText(Path.Combine(p.Data, "playerprefs.txt"), "IsFinishAssistGuid\t1\n" + Adunion4Unity.TimeKey + "\t" + DateTime.Now.ToString("yyyy-MM-dd") + "\n" + prefs);
		return p;
	}

	[Fact]
	public void J9_AnUpgradeStartsItsInstallWithCash()
	{
		var p = Player(1000, 0);
		var s = p.Shows("wait 1", Upgrade, "show", Buy, "wait 1", "show");
		Assert.Contains("Update_t_UF: 300", s[0]);
		Assert.Contains("score_jia: +8", s[0]);
		Assert.Contains("Update_t_InstalTireTime: 0:00:5", s[1]);
		Assert.Contains("Update_tire_S1 [grade_2]", s[1]);
		Assert.Contains("money01: 700", s[1]);
		Assert.Equal("700", Q(p, "Player_cash"));
		// Paying starts the install but does not raise PartNow; the tire level changes only when
		// the timer ends.
		Assert.Equal("0,0,0,0,0,0", Q(p, "PartNow"));
	}

	[Fact]
	public void J10_AnInstallFinishesByWaitingThenAnotherByGold()
	{
		var p = Player(1000, 10);
		var s = p.Shows(Upgrade, Buy, "wait 61", "show", Gearbox, Buy, Gold, "wait 1", "show");
		Assert.Contains("Update_tire_S1 [grade]", s[0]);
		Assert.Contains("TopPanle_car_name_number: 108", s[0]);
		Assert.Contains("Update_gearbox_S1 [grade]", s[1]);
		Assert.Contains("TopPanle_car_name_number: 116", s[1]);
		Assert.Contains("money02: 8", s[1]);
		// The tire and gearbox levels sit at PartNow positions 1 and 2, both PartTime slots are
		// back to 0 once installed, and finishing with gold cost 2 (10 to 8).
		Assert.Equal("0,1,1,0,0,0|0,0,0,0,0,0|8", Q(p, "PartNow||'|'||PartTime||'|'||Player_gold"));
	}

	[Fact]
	public void J11_TheMechanicRepairsByCashOnATimerAndByGoldAtOnceOrToSkipTheTimer()
	{
		var p = Player(1000, 20, 50);
		var s = p.Shows(Mechanic, "wait 1", "show", Cash, "click Close", "wait 1", "show");
		Assert.Contains("mode_assistant_finishTime: Finish in 5min", s[0]);
		Assert.Contains("mode_assistant_mechanic_cash_t: 400", s[0]);
		Assert.Contains("MaintainState/Time: 0:04:5", s[1]);
		Assert.Contains("money01: 600", s[1]);
		// Moving the repair start 300 seconds back makes the five-minute timer due on the next
		// frame.
		p.Sql("UPDATE CarInfo SET Damage_time=Damage_time-" + 300 * TimeSpan.TicksPerSecond);
		Assert.Contains("Damage:0.0%", p.Run("wait 1", "show"));
		Assert.Equal("0.0|0", Q(p, "Damage||'|'||Damage_time"));
		p.Sql("UPDATE CarInfo SET Damage=50");
		Assert.Contains("Damage:0.0%", p.Run(Mechanic, "click mode_assistant_mechanic_gold_bt", "click Close", "wait 1", "show"));
		p.Sql("UPDATE CarInfo SET Damage=50");
		p.Run(Mechanic, Cash, "wait 1", "click FixNow");
		Assert.Equal("0.0|0", Q(p, "Damage||'|'||Damage_time"));
		// Two cash repairs of 400 take 1000 to 200, and the instant gold repair plus FixNow take
		// gold from 20 to 16.
		Assert.Equal("200|16", Q(p, "Player_cash||'|'||Player_gold"));
	}

	[Fact]
	public void J12_AnAgentIsHiredForGoldFromTheModeScreen()
	{
		var p = Player(0, 20);
		var s = p.Shows("click MainPage_race02", Assistant, Agent, "show", "click mode_assistant_agent_gold2_bt", "wait 1", "show");
		Assert.Contains("mode_assistant_agent_hire: Hire an agent", s[0]);
		Assert.Contains("mode_assistant_agent_hire2: Your agent is working for you. Races left: 5", s[1]);
		Assert.Contains("money02: 15", s[1]);
		// The gold2 choice sets AgentType 2 with 5 races and costs 5 gold (20 to 15).
		Assert.Equal("2|5|15", Q(p, "AgentType||'|'||RacingCount||'|'||Player_gold"));
	}

	[Fact]
	public void OneInstallAtATimeAndNoneBeyondTheMaximumLevel()
	{
		var p = Player(1000, 0);
		// The tire (position 1) is seeded at level 3, and its page shows no upgrade price, so this
		// is its top level.
		p.Sql("UPDATE CarInfo SET PartNow='0,3,0,0,0,0'");
		var s = p.Shows(Upgrade, "show", Gearbox, Buy, "click Update_update_engine_bt", "show", Buy, "click Update_update_tire_bt", "show");
		Assert.DoesNotContain("Update_t_UF", s[0]);
		Assert.Contains("Update_t_InstalGearboxTime", s[1]);
		Assert.Contains("Update_t_UF: 2", s[1]);
		Assert.Contains("refused: Update_b_upgrade is inactive", s[2]);
		Assert.Contains("Update_t_InstalGearboxTime", s[2]);
		Assert.Contains("Update_t_UF: 2", s[2]);
		// Only the gearbox install charged cash (1000 to 700); the engine buy was refused while
		// that install ran.
		Assert.Equal("700|0,3,0,0,0,0", Q(p, "Player_cash||'|'||PartNow"));
	}

	[Fact]
	public void ShortOfCashOrGoldGoesToTheShopWithNothingSpent()
	{
		var p = Player(299, 1, 50);
		string goldShop = "Shop_shopbuy_gold_1_n1", cashShop = "Shop_shopbuy_cash_1_n1";
		var s = p.Shows("click MainPage_race02", Assistant, Agent, "click mode_assistant_agent_gold2_bt", "show", "click mode_assistant_agent_close",
			Mechanic, Cash, "show", "click mode_assistant_mechanic_gold_bt", "show", "click Close", "click TopPanle_TopPanle_backbtn", Upgrade, Buy, "show");
		Assert.Contains(goldShop, s[0]);
		Assert.Contains(cashShop, s[1]);
		Assert.Contains(goldShop, s[2]);
		Assert.Contains(cashShop, s[3]);
		// Starts a tire install at the current tick, so the gold finish has something to pay for.
		p.Sql("UPDATE CarInfo SET PartTime='0," + DateTime.UtcNow.Ticks + ",0,0,0,0'");
		Assert.Contains(goldShop, p.Run(Upgrade, Gold, "show"));
		// Every short-funded attempt left cash, gold, agent, damage, repair timer and part levels
		// unchanged.
		Assert.Equal("299|1|0|50.0|0|0,0,0,0,0,0", Q(p, "Player_cash||'|'||Player_gold||'|'||AgentType||'|'||Damage||'|'||Damage_time||'|'||PartNow"));
	}

	[Fact]
	public void RepairIsRefusedWithNoDamageOrWhileRunningAndOneAgentAtATime()
	{
		var p = Player(1000, 20);
		p.Sql("UPDATE PlayerInfo SET AgentType=1, RacingCount=1");
		var s = p.Shows(Mechanic, Cash, "wait 1", "show", "click Close", "click MainPage_race02", Assistant, Agent, "click mode_assistant_agent_gold1_bt");
		// With no damage the cash repair price is hidden, and an agent with races left blocks a
		// new hire.
		Assert.DoesNotContain("mode_assistant_mechanic_cash_t", s[0]);
		Assert.Contains("refused: mode_assistant_agent_gold1_bt is inactive", s[1]);
		p.Sql("UPDATE CarInfo SET Damage=50");
		p.Run(Mechanic, Cash, "wait 1", Cash);
		// The second Cash click during the running repair charges nothing, leaving 600.
		Assert.Equal("600|20|1", Q(p, "Player_cash||'|'||Player_gold||'|'||AgentType"));
	}

	[Fact]
	public void VideosSpeedUpAtMostThreeTimesADay()
	{
		// Upgrade speed-ups are seeded at 2 of 3 used and repair speed-ups at 3, so one upgrade
		// video is left and no repair video.
		var p = Player(1000, 0, 50, "UpgradeSpeedCount\t2\nFixSpeedCount\t3\n");
		var s = p.Shows(Upgrade, Buy, "click VideoAdsUpdateF", "wait 1", Gearbox, Buy, "click VideoAdsUpdateF",
			Mechanic, Cash, "wait 1", "click VideoAdsAssitF", "click Close", "click TopPanle_TopPanle_backbtn", "click MainPage_race02",
			"click mode1_mode1_career02", "click mode2_mode2_race", "wait 1", "show", "click VideoAdsPromptAssitF");
		Assert.Contains("refused: VideoAdsUpdateF is inactive", s[0]);
		Assert.Contains("refused: VideoAdsAssitF is inactive", s[0]);
		Assert.Contains("Maintain/Maintain_time", s[0]);
		Assert.Contains("refused: VideoAdsPromptAssitF is inactive", s[1]);
		// The single allowed video finished the tire install, but the damage and its running
		// repair timer stay.
		Assert.Equal("0,1,0,0,0,0|50.0", Q(p, "PartNow||'|'||Damage"));
		Assert.NotEqual("0", Q(p, "Damage_time"));
		p.Sql("UPDATE CarInfo SET PartTime='0,0," + DateTime.UtcNow.Ticks + ",0,0,0'");
		// Writing yesterday's date starts a new day, so the upgrade video is offered again for the
		// running gearbox install.
		File.AppendAllText(Path.Combine(p.Data, "playerprefs.txt"), Adunion4Unity.TimeKey + "\t" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + "\n");
		Assert.DoesNotContain("refused", p.Run("wait 1", Upgrade, "click VideoAdsUpdateF"));
	}
}
