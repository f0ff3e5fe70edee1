using UnityEngine;
using Mono.Data.Sqlite;
using System.Collections.Generic;

namespace belviren{
	/// <summary>
	/// Data mode regular.保存普通模式数据
	/// </summary>
	public class DataModeRegular:DataBase{
		//数据
		public  Dictionary<KeyValuePair<int,int>, DataModeRegularOne> m_ModeRegularAll=new Dictionary<KeyValuePair<int,int>, DataModeRegularOne>();
		public DataModeRegular (DbAccess db):base(db){
			m_ModeRegularAll.Clear ();
			SqliteDataReader reader = _db.SelectAll ("Mode_Regular");
			while(reader.Read()){
				//读取一条记录
				DataModeRegularOne re=new DataModeRegularOne(reader);
				// The key pairs Player_level with Mode_ID, so a Mode_ID may repeat across levels
				// but not within one.
				m_ModeRegularAll.Add(new KeyValuePair<int,int>((int)reader["Player_level"],(int)reader["Mode_ID"]),re);
			}
			reader.Close();
		}
		/// <summary>
		/// Gets the m_ mode regular easy.返回参赛阶段的普通数据
		/// </summary>
		/// <value>The m_ mode regular easy.</value>
		public DataModeRegularOne m_ModeRegularEasy{
			get{
				// Easy, normal and hard each use the player's own progress value as the Mode_ID
				// for the current level.
				return m_ModeRegularAll[new KeyValuePair<int,int>(DataManager.Instance.dataPlayerInfo.m_Player_level,DataManager.Instance.dataPlayerInfo.m_Player_easy)];
			}
		}
		/// <summary>
		/// Gets the m_ mode regular normal.返回训练模式普通数据
		/// </summary>
		/// <value>The m_ mode regular normal.</value>
		public DataModeRegularOne m_ModeRegularNormal{
			get{
				return m_ModeRegularAll[new KeyValuePair<int,int>(DataManager.Instance.dataPlayerInfo.m_Player_level,DataManager.Instance.dataPlayerInfo.m_Player_normal)];
			
			}
		}
		/// <summary>
		/// Gets the m_ mode regular hard.返回漂移模式普通数据
		/// </summary>
		/// <value>The m_ mode regular hard.</value>
		public DataModeRegularOne m_ModeRegularHard{
			get{ 
				return m_ModeRegularAll[new KeyValuePair<int,int>(DataManager.Instance.dataPlayerInfo.m_Player_level,DataManager.Instance.dataPlayerInfo.m_Player_hard)];
			}
		}
		/// <summary>
		/// Gets the one.返回一条规定的普通数据
		/// </summary>
		/// <returns>The one.</returns>
		/// <param name="level">Level.</param>
		/// <param name="progress">Progress.</param>
		public DataModeRegularOne getOne(int level,int progress){
			// Throws KeyNotFoundException for a missing pair instead of returning null.
			return m_ModeRegularAll[new KeyValuePair<int,int>(level,progress)];
		}
	}

	/// <summary>
	/// Data mode regular one.保存普通数据实体类
	/// </summary>
	public class DataModeRegularOne{
		//车辆等级分数要求
		public string m_Vehicle_id; 
		//角色等级
		public int m_Player_level;
		//地图ID
		public int m_Mode_ID;
		//地图背景
		public string m_Mode_Scene;
		//地图长度
		public int m_Mode_length;
		//简单模式下完成地图的时间
		public float m_Time_Easy;
		//正常模式下完成地图的时间
		public float m_Time_normal;
		//困难模式下完成地图的时间
		public float m_Time_Hard;
		//简单模式下完成地图的奖励
		public int m_Prize_Easy;
		//正常模式下完成地图的奖励
		public int m_Prize_Normal;
		//困难模式下完成地图的奖励
		public int m_Prize_Hard;
		//完美启动奖励
		public int m_PerfectLaunch;
		//完美换挡奖励
		public int m_PerfectShift;
		//良好换挡奖励
		public int m_GoodShift;
		//胜利奖励
		public int m_Victory_exp;
		//失败奖励
		public int m_Failure_exp;
		//构造函数
		public DataModeRegularOne (SqliteDataReader data)
		{
			m_Vehicle_id=(string)data["Vehicle_id"];
			m_Player_level=(int)data["Player_level"];
			m_Mode_ID=(int)data["Mode_ID"];
			m_Mode_Scene=(string)data["Mode_Scene"];
			m_Mode_length=(int)data["Mode_length"];
			m_Time_Easy=(float)data["Time_Easy"];
			m_Time_normal=(float)data["Time_normal"];
			m_Time_Hard=(float)data["Time_Hard"];
			m_Prize_Easy=(int)data["Prize_Easy"];
			m_Prize_Normal=(int)data["Prize_Normal"];
			m_Prize_Hard=(int)data["Prize_Hard"];
			m_PerfectLaunch=(int)data["PerfectLaunch"];
			m_PerfectShift=(int)data["PerfectShift"];
			m_GoodShift=(int)data["GoodShift"];
			m_Victory_exp=(int)data["Victory_exp"];
			m_Failure_exp=(int)data["Failure_exp"];
			
		}
	}
	
}
