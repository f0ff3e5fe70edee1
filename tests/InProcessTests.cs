using System;
using UnityEngine;
using Xunit;

// The one test class that runs the game inside the test process, because only a call made here
// (AdPayCallback.PayNextForTest) makes the payment stand-in answer paid. The game's singletons and
// DataManager cannot be reset, so the game is booted once, here only; every other test plays
// through the host (Play).
public class InProcessTests
{
	[Fact]
	public void J23_J24_PaidPurchasesAddTheGoldAndTheOffer()
	{
		var p = new Play().Returning(cash: 1000, gold: 10);
		p.Sql("UPDATE PlayerInfo SET LimitTime=" + (DateTime.UtcNow.Ticks + TimeSpan.TicksPerHour));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", p.Data);
		Application.onLoadScene = n => { if (n == "garage") GarageScene.Build(); else RaceScene.Build(n); };
		Application.LoadLevel("garage");
		EngineHost.Step();
		Click("TopPanle_moneyGoldBtn");
		AdPayCallback.PayNextForTest();
		Click("Shop_shopbuy_gold_1_b");
		Click("Shop_shopbuy_gold_1_b");
		Assert.Equal("30", p.Value("SELECT Player_gold FROM PlayerInfo").ToString());
		Click("Limit_bt");
		AdPayCallback.PayNextForTest();
		Click("Shop_LimitTime_buy");
		EngineHost.Step();
		Assert.Equal("90 8000 0", p.Value("SELECT Player_gold || ' ' || Player_cash || ' ' || LimitTime FROM PlayerInfo"));
		Assert.Equal("1", p.Value("SELECT have FROM CarInfo WHERE Vehicle_ID='Vehicle_13'").ToString());
	}

	// As the host's `click`: the active object of that name, else a new one under "UI Root".
	static void Click(string name)
	{
		var go = EngineHost.Find(name, false) ?? Array.Find(EngineHost.Roots, r => r.name == "UI Root").transform.Find(name).gameObject;
		EngineHost.Step(() => { if (go.GetComponent<NGUIClick>() == null) go.AddComponent<NGUIClick>(); go.SendMessage("OnClick"); });
	}
}
