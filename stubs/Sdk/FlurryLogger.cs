// Stand-in for the analytics SDK (not available here): each event goes to Debug.Log.
using UnityEngine;

public class FlurryLogger
{
	public static FlurryLogger Instance { get; } = new FlurryLogger();

	static void Log(string name, params object[] args) { Debug.Log("Analytics " + name + "(" + string.Join(", ", args) + ")"); }

	public void Cash_Consume(string reason, int amount) { Log("Cash_Consume", reason, amount); }
	public void Cash_Out(string reason, int amount) { Log("Cash_Out", reason, amount); }
	public void Golds_Out(string reason, int amount) { Log("Golds_Out", reason, amount); }
	public void Vehicle_Consume(string vehicleId, int modeId, string currency) { Log("Vehicle_Consume", vehicleId, modeId, currency); }
	public void Vehicle_Customize(string vehicleId, int modeId, string partId) { Log("Vehicle_Customize", vehicleId, modeId, partId); }
	public void Vehicle_Upgrade(string vehicleId, int modeId, string partName) { Log("Vehicle_Upgrade", vehicleId, modeId, partName); }
	public void Assistant_Use(int modeId, string option) { Log("Assistant_Use", modeId, option); }
	public void Mechanic_Use(string vehicleId, int damage) { Log("Mechanic_Use", vehicleId, damage); }
	public void DailyBonus_Open(int day) { Log("DailyBonus_Open", day); }
	public void LimitedOffer_Open(int hour) { Log("LimitedOffer_Open", hour); }
	public void OneTimeOffer_Purchase(int gold, int modeId) { Log("OneTimeOffer_Purchase", gold, modeId); }
	public void Mode_Pressed(string mode) { Log("Mode_Pressed", mode); }
	public void Underground_Ticket(int modeId, string vehicleId) { Log("Underground_Ticket", modeId, vehicleId); }
	public void Underground_Opponent(string opponentType) { Log("Underground_Opponent", opponentType); }
	public void Underground_Power_Consume(int winCount) { Log("Underground_Power_Consume", winCount); }
	public void Underground_Refresh_Consume(int winCount) { Log("Underground_Refresh_Consume", winCount); }
	public void Tutorial_Start(string step) { Log("Tutorial_Start", step); }
}
