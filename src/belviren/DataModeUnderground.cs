using UnityEngine;
using Mono.Data.Sqlite;
using System.Collections.Generic;
namespace belviren{
	/// <summary>
	/// Data mode undergaground.保存地下赛数据
	/// </summary>
	public class DataModeUnderground:DataBase{
		//数据
		public  Dictionary<string, DataModeUndergroundOne> m_ModeUndergroundAll=new Dictionary<string, DataModeUndergroundOne>();
		public DataModeUnderground (DbAccess db):base(db){
			m_ModeUndergroundAll.Clear ();
			SqliteDataReader reader = _db.SelectAll ("Mode_Underground");
			while(reader.Read()){
				//读取一条记录
				DataModeUndergroundOne re=new DataModeUndergroundOne(reader);
				// Keyed by Vehicle_level, so only one row is allowed for each car series.
				m_ModeUndergroundAll.Add((string)reader["Vehicle_level"],re);
			}
			reader.Close();
		}
		/// <summary>
		/// Gets the cash.r返回比赛的奖励
		/// </summary>
		/// <returns>The cash.</returns>
		/// <param name="carLevel">Car level.</param>
		/// <param name="index">Index.</param>
		public int getCash(string carLevel,int index){
			// index must be from 0 to 5; slots with no listed prize stay 0.
			return m_ModeUndergroundAll[carLevel].m_Prize[index];
		}
		/// <summary>
		/// Gets the ticket cash.返回金币门票
		/// </summary>
		/// <returns>The ticket cash.</returns>
		/// <param name="carLevel">Car level.</param>
		public int getTicketCash(string carLevel){
			return m_ModeUndergroundAll[carLevel].m_Ticket_Cash;
		}
		/// <summary>
		/// Gets the ticket gold.返回钻石门票
		/// </summary>
		/// <returns>The ticket gold.</returns>
		/// <param name="carLevel">Car level.</param>
		public int getTicketGold(string carLevel){
			return m_ModeUndergroundAll[carLevel].m_Ticket_Gold;
		}
	}
	/// <summary>
	/// Data mode underground one.保存地下赛数据实体类
	/// </summary>
	public class DataModeUndergroundOne{
		//车辆等级
		public string m_Vehicle_level;
		//金币门票
		public int m_Ticket_Cash;
		//钻石门票
		public int m_Ticket_Gold;
		//赢了倒数
		public int[] m_Prize=new int[6];
		//构造函数
		public DataModeUndergroundOne (SqliteDataReader data)
		{
			m_Vehicle_level=(string)data["Vehicle_level"];
			m_Ticket_Cash=(int)data["Ticket_Cash"];
			m_Ticket_Gold=(int)data["Ticket_Gold"];
			// Prize is a comma list; "100,80,60" fills slots 0 to 2 and leaves 3 to 5 at 0.
			string prizeStr=(string)data["Prize"];
			string[] arr=prizeStr.Split(',');

			for(int i=0;i<arr.Length;i++){
				// More than six values throws IndexOutOfRangeException, and an empty item makes
				// int.Parse throw.
				m_Prize[i]=int.Parse(arr[i]);
			}
		}
	}
}
