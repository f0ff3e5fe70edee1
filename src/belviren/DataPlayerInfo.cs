/*
 * Reads the single PlayerInfo row into fields at construction and writes changes back one column
 * at a time to row ID 1. Some methods change a field and save it together; others only save (the
 * Update methods) or only change (CourseIndexAddOne), so callers must set the field before the
 * matching save. Cash and gold also keep a displayed value and a per-frame step so the UI can
 * count toward the new total.
 */
using System;
using Mono.Data.Sqlite;
namespace belviren{
	/// <summary>
	/// The player's save row (table PlayerInfo, ID 1); column = field name without m_.
	/// </summary>
	public class DataPlayerInfo:DataBase{
		public string m_Player_name;
		public int m_Player_level;
		public int m_Player_exp;
		public int m_Player_cash;
		public int m_Player_gold;
		//界面上显示的数值
		public int m_Player_cashOrigin;
		public int m_Player_goldOrigin;
		public int cashNumAddPerFrame;
		public int goldNumAddPerFrame;
		public string m_Car_ID;
		public string m_Car_ID_Select;
		public int m_Vehicle_Collection;
		public int m_CourseIndex;
		public bool m_IsFinishCourse;
		public int[] m_PerDay_Reward_States;
		public int m_Player_day;
		public int m_Player_chapter;
		public int m_Player_easy;
		public int m_Player_normal;
		public int m_Player_hard;
		public int m_Daily_Mode_Process;
		public long m_Daily_Mode_TargetCDTime;
		public int m_Player_underNum;
		public int m_Player_underCash;
		public int m_Player_underTicket;
		public int m_Player_item1;
		public int m_Player_item2;
		public int m_Player_item3;
		public int m_Player_item4;
		public int m_Player_itemAll;
		public long m_Player_itemTime;
		public long m_LimitTime;
		public int m_Score;
		public int m_AgentType;
		public int m_RacingCount;
		public int m_RaceCount;
		public int m_WinCount;
		public int m_TopScore;
		public float m_TopSpeed_1_4;
		public float m_TopSpeed_1_2;
		public float m_BestTime_1_4;
		public float m_BestTime_1_2;
		public DataPlayerInfo(DbAccess db):base(db){
			SqliteDataReader r = _db.SelectAll("PlayerInfo");
			// Only the first row returned is read.
			r.Read();
			m_Player_name = (string)r["Player_name"];
			m_Player_level = (int)r["Player_level"];
			m_Player_exp = (int)r["Player_exp"];
			// Displayed and real amounts start equal, so no count animation runs at load.
			m_Player_cash = m_Player_cashOrigin = (int)r["Player_cash"];
			m_Player_gold = m_Player_goldOrigin = (int)r["Player_gold"];
			// The selected car starts as the current car.
			m_Car_ID = m_Car_ID_Select = (string)r["Car_ID"];
			m_Vehicle_Collection = (int)r["Vehicle_Collection"];
			m_CourseIndex = (int)r["CourseIndex"];
			// Stored as an integer; only 1 reads as finished.
			m_IsFinishCourse = (int)r["IsFinishCourse"] == 1;
			m_PerDay_Reward_States = Array.ConvertAll(((string)r["PerDay_Reward_States"]).Split(','), int.Parse);
			m_Player_day = (int)r["Player_day"];
			m_Player_chapter = (int)r["Player_chapter"];
			m_Player_easy = (int)r["Player_easy"];
			m_Player_normal = (int)r["Player_normal"];
			m_Player_hard = (int)r["Player_hard"];
			m_Daily_Mode_Process = (int)r["Daily_Mode_Process"];
			m_Daily_Mode_TargetCDTime = (long)r["Daily_Mode_TargetCDTime"];
			m_Player_underNum = (int)r["Player_underNum"];
			m_Player_underCash = (int)r["Player_underCash"];
			m_Player_underTicket = (int)r["Player_underTicket"];
			m_Player_item1 = (int)r["Player_item1"];
			m_Player_item2 = (int)r["Player_item2"];
			m_Player_item3 = (int)r["Player_item3"];
			m_Player_item4 = (int)r["Player_item4"];
			m_Player_itemAll = (int)r["Player_itemAll"];
			m_Player_itemTime = (long)r["Player_itemTime"];
			m_LimitTime = (long)r["LimitTime"];
			m_Score = (int)r["Score"];
			m_AgentType = (int)r["AgentType"];
			m_RacingCount = (int)r["RacingCount"];
			m_RaceCount = (int)r["RaceCount"];
			m_WinCount = (int)r["WinCount"];
			m_TopScore = (int)r["TopScore"];
			m_TopSpeed_1_4 = (float)r["TopSpeed_1_4"];
			m_TopSpeed_1_2 = (float)r["TopSpeed_1_2"];
			m_BestTime_1_4 = (float)r["BestTime_1_4"];
			m_BestTime_1_2 = (float)r["BestTime_1_2"];
			r.Close();
		}
		public float RacingWinRate{
			// Zero races give 0 instead of dividing by zero; 3 wins in 4 races give 0.75.
			get{ return m_RaceCount == 0 ? 0f : (float)m_WinCount / m_RaceCount; }
		}
		//升到下一级需要 等级*1000 经验
		public float GetPlayerLevelUpProcess(){
			// Capped at 1; level 2 with 1500 exp gives 0.75. At level 0 the division is by zero:
			// any positive exp gives 1 and 0 exp gives NaN.
			return Math.Min(1f, m_Player_exp / (m_Player_level * 1000f));
		}
		//界面数字动画每帧的步长
		static int Step(int d){
			// Gaps under 20 move by one per frame; larger ones move a twentieth, truncated toward
			// zero: +7 gives 1, +250 gives 12, -45 gives -2.
			return Math.Abs(d) < 20 ? Math.Sign(d) : d / 20;
		}
		public bool costCash(int n){
			// Returns false and changes nothing when the player has less than n; an equal amount
			// is allowed and leaves 0.
			if(m_Player_cash < n){
				return false;
			}
			AddCash(-n);
			return true;
		}
		public bool costGold(int n){
			if(m_Player_gold < n){
				return false;
			}
			AddGold(-n);
			return true;
		}
		public void AddCash(int n){
			m_Player_cash += n;
			// The step comes from the gap to the displayed value, not from n; displayed 1000, real
			// 1000, adding 500 gives a step of 25.
			cashNumAddPerFrame = Step(m_Player_cash - m_Player_cashOrigin);
			DataPlayerInfoUpdate("Player_cash", m_Player_cash);
		}
		public void AddGold(int n){
			m_Player_gold += n;
			goldNumAddPerFrame = Step(m_Player_gold - m_Player_goldOrigin);
			DataPlayerInfoUpdate("Player_gold", m_Player_gold);
		}
		public void DataPlayerInfoUpdate(string column, object value){
			// Every save targets row ID 1, with the column name passed through as given.
			_db.Update("PlayerInfo", column, value, "ID", 1);
		}
		public void UpdatePlayerItemTime(){
			DataPlayerInfoUpdate("Player_itemTime", m_Player_itemTime);
		}
		//地下赛收钱：奖金入账，连胜和门票清零
		public void getUndergroundReward(){
			AddCash(m_Player_underCash);
			// AddCash has already read the prize, so zeroing afterwards is safe to order this way;
			// the ticket is saved by refreshUndergroundTicket.
			m_Player_underCash = m_Player_underNum = m_Player_underTicket = 0;
			DataPlayerInfoUpdate("Player_underCash", 0);
			DataPlayerInfoUpdate("Player_underNum", 0);
			refreshUndergroundTicket();
		}
		public void refreshUndergroundTicket(){
			DataPlayerInfoUpdate("Player_underTicket", m_Player_underTicket);
		}
		public void UpdateScore(){
			DataPlayerInfoUpdate("Score", m_Score);
		}
		public void UpdatePlayerName(){
			DataPlayerInfoUpdate("Player_name", m_Player_name);
		}
		public void CourseIndexAddOne(){
			// Changes memory only; UpdateCourseIndex saves it.
			m_CourseIndex++;
		}
		public void UpdateCourseIndex(){
			DataPlayerInfoUpdate("CourseIndex", m_CourseIndex);
		}
		public void UpdateIsFinishCourse(){
			DataPlayerInfoUpdate("IsFinishCourse", m_IsFinishCourse ? 1 : 0);
		}
		public void UpdatePerDay_Reward_State(){
			DataPlayerInfoUpdate("PerDay_Reward_States", string.Join(",", m_PerDay_Reward_States));
		}
		public void UpdateLimitTime(){
			DataPlayerInfoUpdate("LimitTime", m_LimitTime);
		}
		public void UpdateAddOneVehicle_Collection(){
			// Counts and saves in one step.
			m_Vehicle_Collection++;
			DataPlayerInfoUpdate("Vehicle_Collection", m_Vehicle_Collection);
		}
		public void refreshCarID(){
			DataPlayerInfoUpdate("Car_ID", m_Car_ID);
		}
		public void UpdateAgentTypeAndRacingCount(int agentType, int racingCount){
			m_AgentType = agentType;
			m_RacingCount = racingCount;
			DataPlayerInfoUpdate("AgentType", agentType);
			DataPlayerInfoUpdate("RacingCount", racingCount);
		}
		public void UpdateDailyTargetCDTime(long ticks){
			m_Daily_Mode_TargetCDTime = ticks;
			DataPlayerInfoUpdate("Daily_Mode_TargetCDTime", ticks);
		}
	}
}
