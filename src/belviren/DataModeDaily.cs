/*
 * Loads every row of the Mode_Daily table into a dictionary keyed by Mode_ID. Each row becomes a
 * DataModeDailyOne that holds the player's car setup, the opponent's car setup and a time. The
 * current entry is chosen from the player's daily progress held by DataManager, so the constructor
 * must have run and that progress must match a loaded Mode_ID.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System.Collections.Generic;

namespace belviren{
	/// <summary>
	/// Data mode daily.保存挑战赛历史数据
	/// </summary>
	public class DataModeDaily:DataBase{
		//数据
		public  Dictionary<int, DataModeDailyOne> m_ModeDailyAll=new Dictionary<int, DataModeDailyOne>();
		//构造函数
		public DataModeDaily (DbAccess db):base(db){
			m_ModeDailyAll.Clear ();
			SqliteDataReader reader = _db.SelectAll ("Mode_Daily");
			while(reader.Read()){
				//读取一条记录
				DataModeDailyOne re=new DataModeDailyOne(reader);
				// Add throws on a repeated Mode_ID, and the cast unboxes, so it needs the column
				// value to be an int.
				m_ModeDailyAll.Add((int)reader["Mode_ID"],re);
			}
			reader.Close();
		}
		/// <summary>
		/// Gets the mode daily now.返回今天的挑战赛
		/// </summary>
		/// <value>The m_ mode daily now.</value>
		public DataModeDailyOne m_ModeDailyNow{
			get{
				// Unlike the career lookup, there is no offset here: the progress value is the
				// Mode_ID itself. Progress 3 returns the row with Mode_ID 3, and an unknown value
				// throws KeyNotFoundException.
				return m_ModeDailyAll[DataManager.Instance.dataPlayerInfo.m_Daily_Mode_Process];
			}
		}
	}
	/// <summary>
	/// Data mode daily one.保存一条挑战赛数据实体类
	/// </summary>
	public class DataModeDailyOne{
		//比赛ID
		public int m_Mode_ID;
		//地图背景
		public string m_Mode_Scene;
		//地图长度
		public int m_Mode_Length;
		//满足参赛的条件
		public string m_Condition;
		//车辆ID
		public string m_Vehicle_ID;
		//主颜色ID
		public string m_Color_Main;
		//副颜色ID
		public string m_Color_Sub;
		//轮胎贴图ID
		public string m_Hub;
		//尾翼贴图ID
		public string m_Tail;
		//车牌贴图ID
		public string m_License;
		//车牌文字贴图ID
		public string  m_License_Text;

		//对手车辆ID
		public string m_Vehicle_ID_OP;
		//对手主颜色ID
		public string m_Color_Main_OP;
		//对手副颜色ID
		public string m_Color_Sub_OP;
		//对手轮胎贴图ID
		public string m_Hub_OP;
		//对手尾翼贴图ID
		public string m_Tail_OP;
		//对手车牌贴图ID
		public string m_License_OP;
		//对手车牌文字贴图ID
		public string  m_License_Text_OP;
		//完成时间
		public float m_Time;
		//换装数据
		public CarShapeData m_carShapeData;
		//构造函数
		public DataModeDailyOne (SqliteDataReader data)
		{
			m_Mode_ID=(int)data["Mode_ID"];
			m_Mode_Scene=(string)data["Mode_Scene"];
			// The column is spelled Mode_length, while the field is m_Mode_Length.
			m_Mode_Length=(int)data["Mode_length"];
			m_Condition=(string)data["Condition"];
			m_Vehicle_ID=(string)data["Vehicle_id"];
			m_Color_Main=(string)data["Color_main"];
			m_Color_Sub=(string)data["Color_sub"];
			m_Hub=(string)data["Hub"];

			m_Tail=(string)data["Tail"];
			m_License=(string)data["License"];
			m_License_Text=(string)data["License_text"];


			m_Vehicle_ID_OP=(string)data["Vehicle_id_OP"];
			m_Color_Main_OP=(string)data["Color_main_OP"];
			m_Color_Sub_OP=(string)data["Color_sub_OP"];
			m_Hub_OP=(string)data["Hub_OP"];

			m_Tail_OP=(string)data["Tail_OP"];
			m_License_OP=(string)data["License_OP"];
			m_License_Text_OP=(string)data["License_text_OP"];

			m_Time=(float)data["Time"];
			// Only the player's fields go into the shape data, in the order main colour, hub,
			// tail, license, license text. m_Color_Sub and all the opponent fields stay as plain
			// strings.
			m_carShapeData=new CarShapeData(new string[5] {m_Color_Main,m_Hub,m_Tail,m_License,m_License_Text});
			m_carShapeData.m_Vehicle_ID=m_Vehicle_ID;
		}
	}
	
	
}
