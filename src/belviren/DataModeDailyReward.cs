/*
 * Loads the Mode_DailyReward table into a dictionary keyed by the Day column, one
 * DataModeDailyRewardOne per row with a reward type and count. Today's reward is looked up by the
 * player's day count from DataManager.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System.Collections.Generic;
namespace belviren{
	public class DataModeDailyReward:DataBase{
		//数据
		public Dictionary<int, DataModeDailyRewardOne> m_ModeDailyRewardAll=new Dictionary<int, DataModeDailyRewardOne>();
		public DataModeDailyReward (DbAccess db):base(db){
			SqliteDataReader reader = _db.SelectAll ("Mode_DailyReward");
			while(reader.Read()){
				m_ModeDailyRewardAll.Add((int)reader["Day"],new DataModeDailyRewardOne(reader));
			}
			reader.Close();
		}
		//返回今天的连续奖励
		public DataModeDailyRewardOne m_ModeDailyRewardNow{
			get{
				// No offset is applied: day 1 returns the row with Day 1, and a day with no row
				// throws KeyNotFoundException.
				return m_ModeDailyRewardAll[DataManager.Instance.dataPlayerInfo.m_Player_day];
			}
		}
	}
	public class DataModeDailyRewardOne{
		//一条记录
		//连续登陆天数
		public int m_Day;
		//奖励类型  金币cash   钻石 gold
		public string m_Reward_type;
		//得到的数量
		public int m_Count;
		public DataModeDailyRewardOne (SqliteDataReader data)
		{
			m_Day=(int)data["Day"];
			m_Reward_type=(string)data["Reward_type"];
			m_Count=(int)data["Count"];
		}
	}

	
}
