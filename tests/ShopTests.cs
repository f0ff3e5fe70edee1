/*
 * Drives the shop, limited offer, one-time offer, video reward and daily login screens through
 * scripted clicks, then checks the rendered text and the PlayerInfo and CarInfo rows. Each test
 * builds a fresh Play, seeds it with direct SQL or by rewriting the stored login date in
 * playerprefs.txt, and reads the result back with single-value queries. The tests read Shows as
 * one output string per "show" command, with anything run after the last show landing in the final
 * element.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Reads one PlayerInfo column as an int; the query has no WHERE clause, so it relies on the
	/// table holding a single player row.
	/// </summary>
	static int Int(Play p, string col) => Convert.ToInt32(p.Value("SELECT " + col + " FROM PlayerInfo"));

	static Play Offer(long fromNow)
	{
		var p = new Play().Returning(cash: 1000, gold: 10);
		// LimitTime holds an absolute UTC tick deadline, so a positive fromNow leaves an offer
		// running and a negative one leaves it already expired.
		p.Sql("UPDATE PlayerInfo SET LimitTime=" + (DateTime.UtcNow.Ticks + fromNow));
		return p;
	}

	// The stand-in SDK's stored login date, so many days ago.
	static void LastLogin(Play p, int daysAgo)
	{
		// Drops any earlier login-date line before appending the new one, so the file never
		// carries two dates for the key.
		var f = Path.Combine(p.Data, "playerprefs.txt");
		File.WriteAllLines(f, File.ReadAllLines(f).Where(l => !l.StartsWith(Adunion4Unity.TimeKey + "\t"))
			.Append(Adunion4Unity.TimeKey + "\t" + DateTime.Now.AddDays(-daysAgo).ToString("yyyy-MM-dd")));
	}

	[Fact]
	public void J23_ShopListsThePacksAndAnUnpaidPurchaseChangesNothing()
	{
		var p = new Play().Returning(cash: 1000, gold: 10);
		var s = p.Shows("click TopPanle_moneyCashBtn", "show", "click Shop_shopbuy_cash_1_b", "click TopPanle_moneyGoldBtn", "click Shop_shopbuy_gold_6_b", "wait 1", "show");
		Assert.Contains("Shop_shopbuy_cash_6_n1: 250000", s[0]);
		Assert.Contains("Shop_shopbuy_cash_6_n3: $49.99", s[0]);
		Assert.Contains("Shop_shopbuy_gold_1_n1: 20", s[1]);
		Assert.Contains("TopPanle_TopPanle_money01: 1000", s[1]);
		// Neither the cash nor the gold pack click pays anything, so both balances stay at their
		// seeded values.
		Assert.Equal((1000, 10), (Int(p, "Player_cash"), Int(p, "Player_gold")));
	}

	[Fact]
	public void J24_LimitedOfferShowsOnTheMainPageAndInTheShop()
	{
		var p = Offer(TimeSpan.TicksPerHour * 2);
		var s = p.Shows("show", "click MainPage_TopPanle_sale", "show", "click Shop_LimitTime_buy", "wait 1");
		// The offer was seeded two hours ahead, so the countdown has already dropped to 1:5x by
		// the first show.
		Assert.Contains("MainPage_TopPanle_sale/Time: 1:5", s[0]);
		foreach (var t in new[] { "Shop_shop_l2/Shop_LimitTime_3/Shop_LimitTime_buy/Shop_LimitTime_buy_n: 1.99", "Shop_LimitTime_1_n: 60", "Shop_LimitTime_2_n: 7000", "BG2: 62% OFF", "Shop_shop_l2/BG4: 1:5" })
			Assert.Contains(t, s[1]);
		// The shop's buy click does not hand out Vehicle_13, and LimitTime stays set, so the offer
		// survives the click.
		Assert.Equal(0, Convert.ToInt32(p.Value("SELECT have FROM CarInfo WHERE Vehicle_ID='Vehicle_13'")));
		Assert.NotEqual(0L, Convert.ToInt64(p.Value("SELECT LimitTime FROM PlayerInfo")));
	}

	[Fact]
	public void AnExpiredOfferIsClearedAndItsTabAndTagHidden()
	{
		// The deadline is one second in the past, so the first show must clear the offer.
		var p = Offer(-TimeSpan.TicksPerSecond);
		string o = p.Run("show", "click TopPanle_moneyGoldBtn", "wait 1", "click Limit_bt", "click Shop_sign_R_3", "click Shop_sign_R_3", "show");
		Assert.DoesNotContain("MainPage_TopPanle_sale", o);
		Assert.DoesNotContain("Shop_LimitTime", o);
		Assert.Contains("refused: Limit_bt is inactive", o);
		// An expired offer is cleared by resetting LimitTime to 0, not by leaving the old deadline
		// in place.
		Assert.Equal(0L, Convert.ToInt64(p.Value("SELECT LimitTime FROM PlayerInfo")));
	}

	[Fact]
	public void J25_OneTimeOfferTipAfterACareerRowOpensTheOfferAndBuysTheCar()
	{
		var p = new Play().Returning(gold: 500);
		p.Sql("UPDATE PlayerInfo SET Player_chapter=14");
		var s = p.Shows("click Enter", "show", "click OnetimeOfferPurchase", "wait 1", "show");
		Assert.Contains("OnetimeOffer_OnetimeOffer_gold2: 72", s[0]);
		Assert.Contains("OldNum: 80", s[0]);
		Assert.Contains("OnetimeOffer_n1: 10%OFF", s[0]);
		Assert.Contains("TopPanle_car_name: Quill", s[1]);
		// The offer price of 72 is 10% off 80, and 500 - 72 leaves the 428 gold shown after the
		// purchase.
		Assert.Contains("TopPanle_TopPanle_money02: 428", s[1]);
		Assert.Equal("Vehicle_07", p.Value("SELECT Car_ID FROM PlayerInfo"));
		// Once the offer has been used, Enter is inactive, so the tip opens only one time.
		Assert.Contains("refused: Enter is inactive", p.Run("click Enter"));
	}

	[Fact]
	public void OneTimeOfferPriceIsClampedToTheClassCarsAndShortGoldOpensTheShop()
	{
		var p = new Play().Returning(gold: 0);
		p.Sql("UPDATE PlayerInfo SET Player_chapter=14");
		var s = p.Shows("click Enter", "show", "click OnetimeOfferPurchase", "show");
		// With no gold, the offer is priced at 25 and the car stays Vehicle_01; the purchase opens
		// the gold shop instead of charging.
		Assert.Contains("OnetimeOffer_OnetimeOffer_gold2: 25", s[0]);
		Assert.Contains("TopPanle_car_name: Kestrel", s[0]);
		Assert.Contains("Shop_shopbuy_gold_1_n1: 20", s[1]);
		Assert.Equal("Vehicle_01", p.Value("SELECT Car_ID FROM PlayerInfo"));
		p.Sql("UPDATE PlayerInfo SET Player_gold=20");
		// The same chapter with gold raised to 20 is priced at 29, so the price follows the
		// player's gold.
		Assert.Contains("OnetimeOffer_OnetimeOffer_gold2: 29", p.Run("click Enter", "show"));
	}

	[Fact]
	public void J26_AVideoAddsFiveGoldThreeTimesADayThenTwoHundredCash()
	{
		var p = new Play().Returning(cash: 1000, gold: 10);
		string[] video = { "click VideoAdsMainPageF", "wait 1", "show", "click adsRewardBtn", "wait 1", "show" };
		// Four watch-and-claim cycles with two shows each give eight outputs; s[2k] and s[2k+1]
		// belong to cycle k.
		var s = p.Shows(video.Concat(video).Concat(video).Concat(video).ToArray());
		Assert.Contains("Promp_1_VideoAD/num: X5", s[0]);
		Assert.Contains("TopPanle_TopPanle_money02: 15", s[1]);
		Assert.Contains("VideoAD/nob: +200", s[5]);
		// Three claims of 5 gold take 10 to 25, and the fourth claim pays 200 cash, taking 1000 to
		// 1200.
		Assert.Equal((1200, 25), (Int(p, "Player_cash"), Int(p, "Player_gold")));
		LastLogin(p, 1);
		// A login date one day back starts a new day, so the counter resets and the next video
		// pays +5 again (25 + 5 = 30).
		Assert.Contains("VideoAD/nob: +5", p.Run(video));
		Assert.Equal(30, Int(p, "Player_gold"));
		// The day after day 7 was left claimable: the counters reset once, not on every main page show.
		p.Sql("UPDATE PlayerInfo SET PerDay_Reward_States='2,2,2,2,2,2,1', Player_cash=1000, Player_gold=10");
		LastLogin(p, 1);
		string[] trip = { "click VideoAdsMainPageF", "wait 1", "show", "click adsRewardBtn", "wait 1", "click MainPage_race02", "click TopPanle_TopPanle_backbtn" };
		s = p.Shows(trip.Concat(trip).Concat(trip).Concat(trip).ToArray());
		// Each trip shows the main page again on the way back; the prompt reads X5 three times,
		// then X200, so the reset ran once and did not restart the count.
		Assert.Equal(new[] { "X5", "X5", "X5", "X200" }, s.Take(4).Select(t => t.Split("Promp_1_VideoAD/num: ")[1].Split('\n')[0]));
		Assert.Equal((1200, 25), (Int(p, "Player_cash"), Int(p, "Player_gold")));
	}

	[Fact]
	public void J27_LoginBonusPaysOnANewDay()
	{
		var p = new Play().Returning(cash: 1000);
		var s = p.Shows("show", "click MainPage_TopPanle_achieve3", "show", "click Promp_1_prompt_daily_close_bt", "show");
		Assert.Contains("MainPage_achieve/RED2", s[0]);
		// The dialog previews the next day's +300, while the current claim pays 200 (1000 to
		// 1200).
		Assert.Contains("Promp_1_prompt_daily_02_t2: +300", s[1]);
		Assert.DoesNotContain("RED2", s[2]);
		Assert.Equal(1200, Int(p, "Player_cash"));
		LastLogin(p, 1);
		p.Run("click MainPage_TopPanle_achieve3");
		// A login date one day back counts as the next day of the streak, paying 300 (1200 to
		// 1500).
		Assert.Equal(1500, Int(p, "Player_cash"));
	}

	[Fact]
	public void LoginBonusIsNotPaidTwiceAndABrokenStreakStartsOver()
	{
		var p = new Play().Returning(cash: 1000);
		p.Run("click MainPage_TopPanle_achieve3", "click Promp_1_prompt_daily_close_bt", "click MainPage_TopPanle_achieve3");
		// Repeat clicks on the same day pay nothing more, so cash stays at 1200.
		p.Run("click MainPage_TopPanle_achieve3");
		Assert.Equal(1200, Int(p, "Player_cash"));
		LastLogin(p, 1);
		p.Run("click MainPage_TopPanle_achieve3");
		LastLogin(p, 3);
		// A gap of three days breaks the streak; an empty run is enough to reset the states, with
		// day 1 claimable (1) and the rest 0.
		p.Run();
		Assert.Equal("1,0,0,0,0,0,0", p.Value("SELECT PerDay_Reward_States FROM PlayerInfo"));
		p.Run("click MainPage_TopPanle_achieve3");
		// After the reset the first-day 200 is paid again: 1500 + 200 = 1700.
		Assert.Equal(1700, Int(p, "Player_cash"));
	}
}
