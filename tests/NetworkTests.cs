extern alias server;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using com.galbevo.request;
using FlatBuffers;
using RaceMessage = com.galbevo.request.Race;
using server::GameServer;
using Xunit;

/// Underground, leaderboard and season reward through the client against the server stand-in on a loopback port.
public class NetworkTests : IDisposable
{
	readonly Server server = GameServerHost.Start(0);
	const string G = "press Racing-lauch_gears01";
	static readonly string[] ToMode = { "wait 1", "click MainPage_race02", "click mode1_mode1_underground06", "wait 2" };
	static readonly string[] Race = { "click mode_underground_u2_race_bt", "wait 4.2", "press Racing-lauch_gas01", "wait 1.3",
		"release Racing-lauch_gas01", "wait 0.3", G, "wait 0.6", G, "wait 0.8", G, "wait 1", G, "wait 2", G, "wait 6", "show" };

	public void Dispose() => server.Stop();

	// A returning player with an S-class car, online; extra SQL seeds the run.
	Play Online(string sql = null)
	{
		var p = new Play().Returning();
		p.Sql("UPDATE CarInfo SET have=1 WHERE Vehicle_ID='Vehicle_14'; UPDATE PlayerInfo SET Car_ID='Vehicle_14'" + (sql == null ? "" : "; " + sql));
		p.ServerPort = server.Port;
		return p;
	}

	static string[] Prefs(Play p) => File.ReadAllLines(Path.Combine(p.Data, "playerprefs.txt"));

	static void SetPref(Play p, string key, string value) =>
		File.WriteAllLines(Path.Combine(p.Data, "playerprefs.txt"), Prefs(p).Where(l => !l.StartsWith(key + "\t")).Append(key + "\t" + value));

	static string Label(string screen, string path) => screen.Split('\n').First(l => l.Contains(path + ": ")).Split(": ")[1];

	static string[] Steps(string[] a, params string[] b) => a.Concat(b).ToArray();

	long Db(Play p, string column) => Convert.ToInt64(p.Value("SELECT " + column + " FROM PlayerInfo"));

	[Fact]
	public void J1_NewPlayerIsRegisteredAndTheIdKept()
	{
		var p = new Play { ServerPort = server.Port };
		p.Run("wait 1");
		string id = Prefs(p).Single(l => l.StartsWith("uuid\t"));
		p.Run("wait 1");
		Assert.Matches("^uuid\t\\w+$", id);
		Assert.Contains(id, Prefs(p));
	}

	[Fact]
	public void J16_TicketThreeOpponentsAndAWinAgainstTheChosenOne()
	{
		var p = Online();
		SetPref(p, "IsFirstUnderground", "0");
		var s = p.Shows(Steps(Steps(ToMode, "show", "click mode2_mode2_ticket", "wait 2", "click ChangeNameOK", "click mode_underground_u1_bt3", "show"), Race));
		Assert.Equal(50000 - int.Parse(Label(s[0], "mode2_ticketnumber")), Db(p, "Player_cash"));
		var names = Enumerable.Range(1, 3).Select(i => Label(s[1], "mode_underground_u1_player" + i)).ToArray();
		Assert.Equal(3, names.Distinct().Count());
		Assert.Equal(names[2], Label(s[2], "conclusion_CompetitorName"));
		Assert.Contains("conclusion_bgiconcar01 [Vehicle_14]", s[2]);
		Assert.Equal(1, Db(p, "Player_underNum"));
		Assert.Equal(long.Parse(Label(s[2], "conclusion_itotalcash01")), Db(p, "Player_underCash"));
		Assert.True(Db(p, "Player_underCash") > 0);
	}

	[Fact]
	public void J16_OthersMeetThePlayerInTheCarUploaded()
	{
		Server alone = GameServerHost.Start(0, withOtherPlayers: false);
		var other = new Play().Returning();
		other.Sql("UPDATE CarInfo SET have=1 WHERE Vehicle_ID='Vehicle_12'; UPDATE PlayerInfo SET Car_ID='Vehicle_12'");
		other.ServerPort = alone.Port;
		other.Run("wait 6");
		var p = Online();
		p.ServerPort = alone.Port;
		SetPref(p, "IsFirstUnderground", "0");
		string s = p.Run(Steps(ToMode, "click mode2_mode2_ticket", "wait 2", "click ChangeNameOK", "show"));
		alone.Stop();
		Assert.Contains("mode_underground_u1_car1 [Vehicle_12]", s);
	}

	// The matched rival's race time from its score: 15.95 s at 200, less above, more below.
	static float MatchTime(int score)
	{
		var b = new FlatBufferBuilder(64);
		Car.StartCar(b);
		Car.AddScore(b, score);
		Offset<Car> car = Car.EndCar(b);
		RaceMessage.StartRace(b);
		RaceMessage.AddCar(b, car);
		b.Finish(RaceMessage.EndRace(b).Value);
		var manager = (ServerManager)RuntimeHelpers.GetUninitializedObject(typeof(ServerManager));
		manager.matcherRace = RaceMessage.GetRootAsRace(new ByteBuffer(b.SizedByteArray()));
		return manager.GetMatchPlayerRacingTime();
	}

	[Fact]
	public void AWeakerRivalTakesLonger()
	{
		Assert.True(MatchTime(100) > MatchTime(200));
		Assert.True(MatchTime(200) > MatchTime(300));
	}

	[Fact]
	public void J17_ABoostIsBoughtWithGoldAndTheFreeAllBoostRuns24Hours()
	{
		var p = Online("UPDATE PlayerInfo SET Player_underTicket=1, Player_item1=0");
		var s = p.Shows(Steps(ToMode, "click mode2_mode2_race", "wait 2", "click mode_underground_u2_bt01", "click mode_underground_u2_bt05", "wait 1", "show"));
		Assert.Contains("TopPanle_TopPanle_money02: 499", s[0]);
		Assert.Contains("mode_underground_u2_pitchon01 []", s[0]);
		Assert.Matches("u2_limits: 23:59:\\d\\d", s[0]);
		Assert.Equal(1, Db(p, "Player_item1"));
		Assert.Equal(1, Db(p, "Player_itemAll"));
	}

	[Fact]
	public void J17_ActiveBoostsMakeTheRaceFasterAndSingleOnesAreUsedUp()
	{
		(Play, float) Drive(string items)
		{
			var p = Online("UPDATE PlayerInfo SET Player_underTicket=1, " + items);
			string s = p.Run(Steps(Steps(ToMode, "click mode2_mode2_race", "wait 2", "click mode_underground_u1_bt1"), Race));
			return (p, float.Parse(Label(s, "conclusion_ourpart01")));
		}
		var (singles, boosted) = Drive("Player_item1=1, Player_item2=1, Player_item3=1, Player_item4=1");
		var (all, allBoosted) = Drive("Player_item2=1, Player_itemAll=1, Player_itemTime=" + DateTime.UtcNow.AddHours(2).Ticks);
		Assert.True(boosted < Drive("Player_item1=0").Item2);
		Assert.Equal(boosted, allBoosted);
		Assert.Equal("0 0 0 0", $"{singles.Value("SELECT Player_item1 || ' ' || Player_item2 || ' ' || Player_item3 || ' ' || Player_item4 FROM PlayerInfo")}");
		Assert.Equal("-1 0 1", $"{all.Value("SELECT Player_item1 || ' ' || Player_item2 || ' ' || Player_itemAll FROM PlayerInfo")}");
	}

	[Fact]
	public void J16_J18_ALostOrQuitRaceEndsTheRunAndTheBankedCashStays()
	{
		var p = Online("UPDATE PlayerInfo SET Player_underTicket=1, Player_underNum=2, Player_underCash=3000");
		var s = p.Shows(Steps(ToMode, "click mode2_mode2_race", "wait 2", "click mode_underground_u1_bt1", "click mode_underground_u2_race_bt", "wait 2",
			"click Racing-lauch_ybp_Pause", "click pause_prompt_pause_bt_quit", "wait 1", "show", "click conclusion_nestbtn", "wait 1", "click MainPage_race02", "click mode1_mode1_underground06", "wait 2", "show"));
		Assert.Contains("conclusion_panleyoulose", s[0]);
		Assert.Contains("mode2_ticketnumber", s[1]);
		Assert.Equal(0, Db(p, "Player_underNum") + Db(p, "Player_underCash") + Db(p, "Player_underTicket"));
		Assert.Equal(50000, Db(p, "Player_cash"));
	}

	[Fact]
	public void J18_BankingPaysTheRunIntoCash()
	{
		var p = Online("UPDATE PlayerInfo SET Player_underTicket=1, Player_underNum=2, Player_underCash=3000");
		var s = p.Shows(Steps(ToMode, "click mode2_mode2_race", "wait 2", "click mode_underground_u3_bank_bt", "show", "click BankNow", "wait 1", "show"));
		Assert.Contains("Promp_bank/CashNow: 3000", s[0]);
		Assert.Contains("TopPanle_TopPanle_money01: 53000", s[1]);
		Assert.Equal(0, Db(p, "Player_underNum") + Db(p, "Player_underCash") + Db(p, "Player_underTicket"));
	}

	[Fact]
	public void J19_LeaderboardListsPlayersByRpWithTheOwnRow()
	{
		var p = Online("UPDATE PlayerInfo SET Player_underTicket=1, Score=200");
		string s = p.Shows(Steps(ToMode, "click mode2_mode2_race", "wait 2", "click mode_underground_u3_day_bt", "wait 2", "show"))[0];
		var rp = s.Split('\n').Where(l => l.Contains("Table/RankItem(Clone)/underground_top_mup1_rp: ")).Select(l => int.Parse(l.Split(": ")[1])).ToList();
		Assert.Equal(9, rp.Count);
		Assert.Equal(rp.OrderByDescending(x => x), rp);
		Assert.Contains("Rankmine/underground_top_mup1_name: Racer\n", s);
		Assert.Contains("Rankmine/underground_top_mup1_ranking: 5\n", s);
		Assert.Contains("Rankmine/underground_top_mup1_rp: 200\n", s);
	}

	[Fact]
	public void J19_SeasonRewardIsPaidOnce()
	{
		var p = Online();
		p.Run("wait 1");
		SetPref(p, "IsFinishUndergroundModeGuid", "3");
		server.EndSeason();
		var s = p.Shows("wait 2", "show", "click Promp_1_prompt_rankp_bt", "wait 1", "show");
		Assert.Contains("rankp_t1: You got Rank 9 in Season 1.", s[0]);
		int cash = 50000 + int.Parse(Label(s[0], "rankp_t4"));
		Assert.Contains("TopPanle_TopPanle_money01: " + cash, s[1]);
		Assert.DoesNotContain("You got Rank", p.Run("wait 2", "show"));
		Assert.Equal(cash, Db(p, "Player_cash"));
	}

	[Fact]
	public void NoServer_UndergroundShowsTheNeedNetworkPrompt()
	{
		var p = new Play().Returning();
		string s = p.Shows(Steps(ToMode, "wait 8", "show", "click mode2_mode2_ticket"))[0];
		Assert.Contains("mode2_NEEDNETWORK []", s);
		Assert.Contains("Promp_1_prompt_error []", s);
		Assert.Equal(0, Db(p, "Player_underTicket"));
	}

	[Fact]
	public void UndergroundRules_FreeFirstTicketShopWithoutCashBoostLockAndSixWins()
	{
		var p = Online("UPDATE PlayerInfo SET Player_cash=0");
		p.Run(Steps(ToMode, "click mode2_mode2_ticket"));
		Assert.Equal(1, Db(p, "Player_underTicket"));
		p.Sql("UPDATE PlayerInfo SET Player_underNum=6, Player_itemAll=1, Player_itemTime=" + DateTime.UtcNow.AddHours(2).Ticks + ", Player_item1=0");
		string s = p.Run(Steps(ToMode, "click mode2_mode2_race", "wait 2", "click mode_underground_u2_bt01", "click mode_underground_u1_bt1", "click mode_underground_u2_race_bt", "wait 1", "show"));
		Assert.Contains("mode_underground_win_number: 6/6", s);
		Assert.DoesNotContain("Underground Mode", s);
		Assert.Equal(0, Db(p, "Player_item1"));
		Assert.Equal(500, Db(p, "Player_gold"));
		p.Sql("UPDATE PlayerInfo SET Player_underTicket=0");
		Assert.Contains("UIShop/", p.Shows(Steps(ToMode, "click mode2_mode2_ticket", "wait 1", "show"))[0]);
		Assert.Equal(0, Db(p, "Player_underTicket") + Db(p, "Player_cash"));
	}
}
