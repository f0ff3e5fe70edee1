using UnityEngine;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using System.Globalization;
namespace belviren{
	/// <summary>
	/// Data vehicle.保存车辆数据
	/// </summary>
	public class DataVehicle:DataBase{
		//车辆数据
		public Dictionary<string, DataVehicleOne> m_VehicleAll = new Dictionary<string, DataVehicleOne>();
		//构造函数
		public DataVehicle (DbAccess db):base(db){
			// The table is loaded once here, so a second DataVehicle built on the same DbAccess
			// reads it again from scratch.
			m_VehicleAll.Clear();
			SqliteDataReader reader = _db.SelectAll("Vehicle");
			while(reader.Read()){
				//读取一条记录
				DataVehicleOne re=new DataVehicleOne(reader);
				// Dictionary.Add throws on a repeated Vehicle_ID, so every ID in the Vehicle table
				// must be unique or construction fails partway.
				m_VehicleAll.Add((string)reader["Vehicle_ID"],re);
			}
			// The reader is closed only after the loop; an exception from a bad row leaves it
			// open.
			reader.Close();
		}
		/// <summary>
		/// Gets the vehicle now.返回当前玩家所拥有车辆的数据
		/// </summary>
		/// <value>The vehicle now.</value>
		public DataVehicleOne VehicleNow{
			get{
				// Throws KeyNotFoundException if the player's m_Car_ID is not a Vehicle_ID in the
				// table; getOneVehicle is the lookup that returns null instead.
				return m_VehicleAll[DataManager.Instance.dataPlayerInfo.m_Car_ID];
			}
		}
		/// <summary>
		/// Gets the vehicles.返回规定车系的数据
		/// </summary>
		/// <returns>The vehicles.</returns>
		/// <param name="carLevel">Car level.</param>
		public Dictionary<string,DataVehicleOne> getVehicles(string carLevel){
			// A new dictionary is built on each call, so callers may change it without touching
			// m_VehicleAll; an unknown carLevel gives an empty result.
			Dictionary<string,DataVehicleOne> otherVehicles=new Dictionary<string, DataVehicleOne>();
			otherVehicles.Clear();
			foreach(var one in m_VehicleAll){
				if(one.Value.m_Vehicle_level==carLevel){
					otherVehicles.Add(one.Key,one.Value);
				}
			}
			return otherVehicles;
		}

		/// <summary>
		/// Gets the one vehicle.获取一辆车的数据
		/// </summary>
		/// <returns>The one vehicle.</returns>
		/// <param name="carID">Car I.</param>
		public DataVehicleOne getOneVehicle(string carID){
			// Unlike VehicleNow, a missing ID gives null rather than an exception.
			if(m_VehicleAll.ContainsKey(carID)){
				return m_VehicleAll[carID];
			}
			return null;
		}
		/// <summary>
		/// Gets the vehicle now score by level.获取当前车的等级分数
		/// </summary>
		/// <returns>The vehicle now score by level.</returns>
		public int GetVehicleNowScoreByLevel(){
			
			int myCarScore = VehicleNow.m_Score;
			// Index 0 of partName is skipped, so only parts 1 to Length-1 add to the score.
			for (int j = 1; j < GameDefine.partName.Length; j++) {
				// Every level from 1 up to the part's current level adds its own m_Score, so a
				// part at level 3 adds the scores of levels 1, 2 and 3 (for example 10+15+20 = 45
				// on top of m_Score).
				for (int i = 1; i <= DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[j]; i++) {
					//当前部件的等级
					car_part_level part_score = new car_part_level (VehicleNow.m_Vehicle_level, GameDefine.partName [j], i);
					//改变车辆的等级分数
					myCarScore = myCarScore + DataManager.Instance.dataUpgrad.upgradInfo [part_score].m_Score;
				}

			}
			return myCarScore;
		}

		/// <summary>
		/// Gets the vehicle score by level update.更换汽车时候获取汽车等级分
		/// </summary>
		/// <returns>The vehicle score by level update.</returns>
		/// <param name="carID">Car I.</param>
		public int GetVehicleScoreByLevelUpdate(string carID){
			// getOneVehicle returns null for an unknown carID, so the next line then throws
			// NullReferenceException; carID must be in the Vehicle table and known to dataCarInfo.
			DataVehicleOne vehicle = getOneVehicle (carID);
			int myCarScore = vehicle.m_Score;
			// Same sum as GetVehicleNowScoreByLevel, but for any owned car, with its own part
			// levels and series.
			for (int j = 1; j < GameDefine.partName.Length; j++) {
				for (int i = 1; i <= DataManager.Instance.dataCarInfo.getOneCar(carID).m_PartNow[j]; i++) {
					//当前部件的等级
					car_part_level part_score = new car_part_level (vehicle.m_Vehicle_level, GameDefine.partName [j], i);
					//改变车辆的等级分数
					myCarScore = myCarScore + DataManager.Instance.dataUpgrad.upgradInfo [part_score].m_Score;
				}
				
			}
			return myCarScore;
		}

		/// <summary>
		/// Gets the course vehicle.
		/// </summary>
		/// <returns>The course vehicle.</returns>
		public DataVehicleOne GetCourseVehicle(){
			// Built from GameManager's course data rather than the database, so it is a new object
			// on each call and is not put in m_VehicleAll.
			DataVehicleOne courseVehicle = new DataVehicleOne ();
			courseVehicle.InitCourseVehicle ();
			return courseVehicle;
		}
	}
	/// <summary>
	/// Data vehicle one.保存一辆车的数据实体类
	/// </summary>
	public class DataVehicleOne{
		// 是否有尾翼
		public int m_IsHaveTail;
		//车辆ID
		public string m_Vehicle_ID;
		//车辆名称
		public string m_Vehicle_name;
		//车辆系别
		public string m_Vehicle_level;
		//车辆分数
		public int m_Score;
		//车辆购买条件
		public string m_Condition;
		//金币买车的价格
		public int m_Price_cash;
		//钻石买车的价格
		public int m_Price_gold;
		//发动机最低转速
		public int m_Rmin;
		//发动机最高转速
		public int m_Rmax;
		//最高档位
		public int m_GMax;
		//档位变速器数组
		public float[] m_GK;
		//重量
		public float m_Weight;
		//马力
		public float m_Power;
		//抓地力
		public float m_Grip;
		//换挡难易度
		public float m_ShiftTime;
		//氮气加速度
		public float m_Nitro;
		//氮气时长
		public float m_Nitro_time;
		//风阻
		public float m_Windage;
		//买车换配置的最低限价
		public int m_Price_Limit_Min;
		//买车换配置的最高限价
		public int m_Price_Limit_Max;
		//颜色ID
		public string m_Color_main;
		//轮胎对应贴图ID
		public string m_Hub;
		//尾翼贴图ID
		public string m_Tail;
		//贴图ID
		public string m_License;
		//车辆换装数据
		public CarShapeData m_carShapeData;
		//构造函数
		public DataVehicleOne(){
			
		}
		//构造函数
		public DataVehicleOne(SqliteDataReader data){
			// Each cast needs the column's stored type to match exactly; an int column read as
			// float, or a NULL, throws InvalidCastException.
			m_Price_Limit_Min=(int)data["Price_Limit_Min"];
			m_Price_Limit_Max=(int)data["Price_Limit_Max"];
			m_Vehicle_ID=(string)data["Vehicle_ID"];
			m_Vehicle_name=(string)data["Vehicle_name"];
			m_Vehicle_level=(string)data["Vehicle_level"];
			m_Score=(int)data["Score"];
			m_Condition=(string)data["Condition"];
			m_Price_cash=(int)data["Price_cash"];
			m_Price_gold=(int)data["Price_Gold"];
			m_Rmin=(int)data["Rev_min"];
			m_Rmax=(int)data["REV_max"];
			m_GMax=(int)data["Top_gear"];
			string gearStr = (string)data["Gear"];
			// Gear holds comma separated ratios; "3.2,2.1,1.5" gives m_GK of length 3, read with a
			// dot as the decimal point whatever the device's culture.
			string[] split=gearStr.Split(',');
			m_GK=new float[split.Length];
			for (int i = 0; i < split.Length; i++) {
				m_GK[i] = float.Parse(split[i], CultureInfo.InvariantCulture);
			}
			m_Weight=(float)data["Weight"];
			m_Power=(float)data["Power"];
			m_Grip=(float)data["Grip"];
			m_ShiftTime=(float)data["ShiftTime"];
			m_Nitro=(float)data["Nitro"];
			m_Nitro_time=(float)data["Nitro_time"];
			m_Windage=(float)data["Windage"];

			m_Color_main=(string)data["Color_main"];
			m_Hub=(string)data["Hub"];
			m_License=(string)data["License"];
			m_IsHaveTail=(int)data["IsHaveTail"];
			// The tail is always "Tail_01" and the last entry "Regular", not the row's own values;
			// m_Tail is never set here.
			m_carShapeData=new CarShapeData(new string[]{m_Color_main,m_Hub,"Tail_01",m_License,"Regular"});
			m_carShapeData.m_Vehicle_ID=m_Vehicle_ID;
			// The shape data never has a tail at first, whatever IsHaveTail says for the car.
			m_carShapeData.m_IsHaveTail=0;
		}

		/// <summary>
		/// Inits the course vehicle.
		/// </summary>
		public void InitCourseVehicle(){
			m_IsHaveTail=0;
			m_Vehicle_ID=SingletonObject<GameManager>.Instance.playerDataCourseInfo.Vehicle_ID;
			m_Vehicle_name ="Player";
			m_Vehicle_level= "S";
			m_Score=0;
			m_Condition=string.Empty;
			m_Price_cash=0;
			m_Price_gold=0;
			m_Rmin=SingletonObject<GameManager>.Instance.playerDataCourseInfo.Rev_min;
			m_Rmax=SingletonObject<GameManager>.Instance.playerDataCourseInfo.REV_max;
			m_GMax=SingletonObject<GameManager>.Instance.playerDataCourseInfo.Top_gear;
			string gearStr =SingletonObject<GameManager>.Instance.playerDataCourseInfo.Gear;
			// Same comma split as the database constructor; an empty Gear string makes float.Parse
			// throw.
			string[] split=gearStr.Split(',');
			m_GK=new float[split.Length];
			for (int i = 0; i < split.Length; i++) {
				m_GK[i] = float.Parse(split[i], CultureInfo.InvariantCulture);
			}
			m_Weight=SingletonObject<GameManager>.Instance.playerDataCourseInfo.Weight;
			m_Power=SingletonObject<GameManager>.Instance.playerDataCourseInfo.Power;
			m_Grip=SingletonObject<GameManager>.Instance.playerDataCourseInfo.Grip;
			m_ShiftTime=SingletonObject<GameManager>.Instance.playerDataCourseInfo.ShiftTime;
			m_Nitro=SingletonObject<GameManager>.Instance.playerDataCourseInfo.Nitro;
			m_Nitro_time=SingletonObject<GameManager>.Instance.playerDataCourseInfo.Nitro_time;
			m_Windage=SingletonObject<GameManager>.Instance.playerDataCourseInfo.Windage;
		}
	}
}
