/*
 * Loads every row of the Mode_Career table into a dictionary keyed by Mode_ID, turning each row
 * into a DataModeCareerOne with its own car shape data. The current record is found from the
 * player's chapter held by DataManager. The two Refresh methods change one flag on that record in
 * memory and then write the same value back to its database row. The constructor must have run
 * before any lookup, and the player's chapter must map to a loaded Mode_ID.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System.Collections.Generic;

namespace belviren{
	/// <summary>
	/// Data mode career.保存比赛挑战赛数据
	/// </summary>
	public class DataModeCareer:DataBase{
		//挑战赛
		public  Dictionary<int, DataModeCareerOne> m_ModeCareerAll=new Dictionary<int, DataModeCareerOne>();
		//构造函数
		public DataModeCareer (DbAccess db):base(db){
			m_ModeCareerAll.Clear ();
			SqliteDataReader reader = _db.SelectAll ("Mode_Career");
			// Each row becomes one entry, and Add throws if two rows share a Mode_ID. The int
			// casts unbox, so they throw unless the column value comes back as exactly an int.
			while(reader.Read()){
				//读取一条记录
				DataModeCareerOne re=new DataModeCareerOne(reader);
				m_ModeCareerAll.Add((int)reader["Mode_ID"],re);
			}
			reader.Close();
		}
		/// <summary>
		/// Gets the mode career now.返回一条挑战赛数据
		/// </summary>
		/// <value>The mode career now.</value>
		public DataModeCareerOne m_ModeCareerNow{
			get{
				// The chapter is offset by one: chapter 0 gives Mode_ID 1, and chapter 4 gives
				// Mode_ID 5. A chapter with no matching row throws KeyNotFoundException.
				return m_ModeCareerAll[DataManager.Instance.dataPlayerInfo.m_Player_chapter+1];
			}
		}
		/// <summary>
		/// Refreshs the one time offer now showed.
		/// </summary>
		public void RefreshOneTimeOfferNowShowed(){
			// The in-memory field is set first so that the update below writes the new value 2.
			// The property is looked up again on each use, so every use reaches the same record
			// only while the chapter is unchanged.
			m_ModeCareerNow.m_OneTimeOfferState=2;
			SqliteDataReader reader = _db.UpdateIntoOne ("Mode_Career","OneTimeOfferState","'"+m_ModeCareerNow.m_OneTimeOfferState+"'","Mode_ID","'"+m_ModeCareerNow.m_Mode_ID+"'");
			reader.Close();
		}
		/// <summary>
		/// Refreshs the career now raced.
		/// </summary>
		public void RefreshCareerNowRaced(){
			m_ModeCareerNow.m_IsRaced=1;
			SqliteDataReader reader = _db.UpdateIntoOne ("Mode_Career","IsRaced","'"+m_ModeCareerNow.m_IsRaced+"'","Mode_ID","'"+m_ModeCareerNow.m_Mode_ID+"'");
			reader.Close();
		}
	}
	/// <summary>
	/// Data mode career one.保存挑战赛一条数据的实体类
	/// </summary>
	public class DataModeCareerOne{
		//等级分数
		public string m_Mode_level;
		//地图ID
		public int m_Mode_ID;
		//地图场景
		public string m_Mode_Scene;
		//地图长度
		public int m_Mode_length;
		//比赛取胜结果
		public int m_IsRaced;
		//车辆ID
		public string m_Vehicle_id;
		//分数
		public int m_Score;
		//地图给出的特惠礼包是否展示过
		public int m_OneTimeOfferState;
		//换装数据
		public CarShapeData m_carShapeData;
		//完成地图时间
		public float m_Time;
		//地图奖励金币数
		public int m_Prize;
		//完美启动次数
		public int m_PerfectLaunch;
		//完美换挡次数
		public int m_PerfectShift;
		//良好换挡次数
		public int m_GoodShift;
		//胜利奖励
		public int m_Victory_exp;
		//失败奖励
		public int m_Failure_exp;
		//构造函数
		public DataModeCareerOne (SqliteDataReader data)
		{
			m_OneTimeOfferState=(int)data["OneTimeOfferState"];
			m_Mode_level=(string)data["Mode_level"];
			m_Mode_ID=(int)data["Mode_ID"];
			m_Mode_Scene=(string)data["Mode_Scene"];
			m_Mode_length=(int)data["Mode_length"];

			m_IsRaced=(int)data["IsRaced"];
			m_Vehicle_id=(string)data["Vehicle_id"];
			m_Score=(int)data["Score"];
			// The five strings go in the order main colour, hub, tail, license, license text, and
			// the vehicle ID is set on the shape data afterwards.
			m_carShapeData=new CarShapeData(
				new string[5] {    (string)data ["Color_main"],
					(string)data["Hub"] , 
					(string)data["Tail"],
					(string)data["License"],
					(string)data["License_text"]});
			m_carShapeData.m_Vehicle_ID=m_Vehicle_id;
			m_Time=(float)data["Time"];
			m_Prize=(int)data["Prize"];
			m_PerfectLaunch=(int)data["PerfectLaunch"];
			m_PerfectShift=(int)data["PerfectShift"];
			m_GoodShift=(int)data["GoodShift"];
			m_Victory_exp=(int)data["Victory_exp"];
			m_Failure_exp=(int)data["Failure_exp"];

			m_Character_ID = (string)data ["Character_ID"];
		}
		//对手ID
		public string m_Character_ID;
	}
}
