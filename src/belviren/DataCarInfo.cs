/*
 * Keeps every CarInfo row in memory, keyed by vehicle id, and writes each change back as one
 * column of that vehicle's row. DataCarInfoOne turns a row's comma lists into arrays and derives
 * stats and damage capacity from the vehicle's base values plus installed upgrades. carInfoNow
 * follows the player's current car id, so most setters act on whichever car is selected when they
 * are called; each changes the object in memory before saving.
 */
using System;
using Mono.Data.Sqlite;
using System.Collections.Generic;
namespace belviren{
	/// <summary>
	/// One CarInfo row per vehicle, owned or not: ownership, damage, parts and look.
	/// </summary>
	public class DataCarInfo:DataBase{
		/// <summary>
		/// Both arrays are indexed by the same tab number as States and the if-chain in
		/// RefreshStateData, so their orders must stay matched.
		/// </summary>
		static readonly string[] stateColumn = {"Hub", "Tail", "Color_main", "License"};
		static readonly string[] shapeColumn = {"Shape_Hub", "Shape_Tail", "Shape_Color", "Shape_License"};
		/// <summary>
		/// A repeated Vehicle_ID in the table makes Add throw while loading.
		/// </summary>
		Dictionary<string, DataCarInfoOne> carDic = new Dictionary<string, DataCarInfoOne>();
		public DataCarInfo(DbAccess db):base(db){
			SqliteDataReader reader = _db.SelectAll("CarInfo");
			while(reader.Read()){
				DataCarInfoOne one = new DataCarInfoOne(reader);
				carDic.Add(one.m_Vehicle_ID, one);
			}
			reader.Close();
		}
		public DataCarInfoOne carInfoNow{
			// Looked up on every read, so changing m_Car_ID switches the car at once; an id with
			// no row throws KeyNotFoundException.
			get{ return carDic[DataManager.Instance.dataPlayerInfo.m_Car_ID]; }
		}
		public DataCarInfoOne getOneCar(string vehicleId){
			return carDic[vehicleId];
		}
		void Save(string vehicleId, string column, object value){
			_db.Update("CarInfo", column, value, "Vehicle_ID", vehicleId);
		}
		public void buyCar(string vehicleId){
			getOneCar(vehicleId).m_have = 1;
			Save(vehicleId, "have", 1);
		}
		/// <summary>
		/// Saves the current car's whole level list, not one entry; levels {0,2,1,0,0,3} are
		/// written as "0,2,1,0,0,3".
		/// </summary>
		public void refreshPartNow(int part){
			Save(carInfoNow.m_Vehicle_ID, "PartNow", string.Join(",", carInfoNow.m_PartNow));
		}
		public void refreshPartTime(int part){
			Save(carInfoNow.m_Vehicle_ID, "PartTime", string.Join(",", carInfoNow.m_PartTime));
		}
		public void refreshLicense_text(){
			Save(carInfoNow.m_Vehicle_ID, "License_text", carInfoNow.m_carShapeData.m_License_text);
		}
		//tab 0轮毂 1尾翼 2颜色 3牌照；0未拥有->1拥有，拥有->2安装（原安装的变回1）
		public void RefreshStateData(int tab, int option){
			// Example on tab 0 with {1,2,0}: option 2 is unowned, so the list becomes {1,2,1} and
			// the look stays; option 0 is owned, so the old 2 drops to 1, giving {2,1,0}, and that
			// rim id is applied.
			DataCarInfoOne car = carInfoNow;
			int[] states = car.States(tab);
			if(states[option] == 0){
				states[option] = 1;
			}else{
				// Clearing every 2 first leaves exactly one installed option in this tab.
				for(int i = 0; i < states.Length; i++){
					if(states[i] == 2){
						states[i] = 1;
					}
				}
				states[option] = 2;
				string id;
				if(tab == 0){
					id = car.m_carShapeData.m_Hub = GameDefine.GetHubIdByIndex(option);
				}else if(tab == 1){
					id = car.m_carShapeData.m_Tail = GameDefine.GetTailIDByIndex(option);
				}else if(tab == 2){
					id = car.m_carShapeData.m_Color_main = GameDefine.GetColorIDByIndex(option);
				}else{
					id = car.m_carShapeData.m_License = GameDefine.GetLicenseIDByIndex(option);
				}
				// The id goes both into the live shape data and into the matching Shape_ column.
				Save(car.m_Vehicle_ID, shapeColumn[tab], id);
			}
			Save(car.m_Vehicle_ID, stateColumn[tab], string.Join(",", states));
		}
		public void DataEngineDamageFixTimeUpdate(long endTicks, string vehicleId){
			getOneCar(vehicleId).m_Damage_time = endTicks;
			Save(vehicleId, "Damage_time", endTicks);
		}
		public void UpdateCarDamageInfo(float damage, string vehicleId){
			getOneCar(vehicleId).m_Damage = damage;
			Save(vehicleId, "Damage", damage);
		}
	}
	public class DataCarOne{
		//0未拥有 1拥有
		public int m_have;
	}
	public class DataCarInfoOne:DataCarOne{
		public string m_Vehicle_ID;
		public DataVehicleOne m_Vehicle;
		//安装的外观
		public CarShapeData m_carShapeData;
		//损伤 0-100
		public float m_Damage;
		//修理结束的时刻，0 没有在修
		public long m_Damage_time;
		//部件等级和开始安装时刻，下标1-5
		public int[] m_PartNow;
		public long[] m_PartTime;
		//外观选项状态 0未拥有 1拥有 2安装
		public int[] m_Hub;
		public int[] m_Tail;
		public int[] m_Color_main;
		public int[] m_License;
		public DataCarInfoOne(SqliteDataReader data){
			m_Vehicle_ID = (string)data["Vehicle_ID"];
			// Reads DataManager.Instance.dataVehicle, so the vehicle table must be loaded before
			// DataCarInfo.
			m_Vehicle = DataManager.Instance.dataVehicle.getOneVehicle(m_Vehicle_ID);
			m_have = (int)data["have"];
			m_Damage = (float)data["Damage"];
			m_Damage_time = (long)data["Damage_time"];
			m_PartNow = Ints(data["PartNow"]);
			m_PartTime = Array.ConvertAll(((string)data["PartTime"]).Split(','), long.Parse);
			m_Hub = Ints(data["Hub"]);
			m_Tail = Ints(data["Tail"]);
			m_Color_main = Ints(data["Color_main"]);
			m_License = Ints(data["License"]);
			// CarShapeData receives paint, rim, spoiler, plate id and plate text in this order,
			// unlike stateColumn.
			m_carShapeData = new CarShapeData(new string[5]{(string)data["Shape_Color"], (string)data["Shape_Hub"], (string)data["Shape_Tail"], (string)data["Shape_License"], (string)data["License_text"]});
			m_carShapeData.m_Vehicle_ID = m_Vehicle_ID;
			m_carShapeData.m_IsHaveTail = m_Vehicle.m_IsHaveTail;
		}
		/// <summary>
		/// An empty or non-numeric entry makes int.Parse throw FormatException.
		/// </summary>
		static int[] Ints(object s){
			return Array.ConvertAll(((string)s).Split(','), int.Parse);
		}
		internal int[] States(int tab){
			// Returns the live array, so writes to it change the car; any tab above 2 picks the
			// plate list.
			return tab == 0 ? m_Hub : tab == 1 ? m_Tail : tab == 2 ? m_Color_main : m_License;
		}
		//部件买过即等级大于0
		public int[] m_PartBuy{
			get{ return m_PartNow; }
		}
		//车辆基础值加上已安装的各级升级
		public float m_P{
			get{ return m_Vehicle.m_Power + UpgradeSum(1); }
		}
		public float m_M{
			get{ return m_Vehicle.m_Weight + UpgradeSum(0); }
		}
		public float m_S{
			get{ return m_Vehicle.m_Grip + UpgradeSum(2); }
		}
		public float m_C{
			get{ return m_Vehicle.m_ShiftTime + UpgradeSum(3); }
		}
		//可承受损伤量：基础50加升级
		public float DamageNeed{
			get{ return 50f + UpgradeSum(4); }
		}
		/// <summary>
		/// For each part slot from 1, adds the upgrade row of every level from 1 up to the slot's
		/// level; k 0 to 3 picks an m_powerup entry, 4 the damage bonus. Slot levels 2 and 1 add
		/// rows 1 and 2 of one part and row 1 of the other; a missing key throws.
		/// </summary>
		float UpgradeSum(int k){
			float sum = 0;
			for(int j = 1; j < GameDefine.partName.Length; j++){
				for(int i = 1; i <= m_PartNow[j]; i++){
					DataUpgradOne one = DataManager.Instance.dataUpgrad.upgradInfo[new car_part_level(m_Vehicle.m_Vehicle_level, GameDefine.partName[j], i)];
					sum += k < 4 ? one.m_powerup[k] : one.m_Damage;
				}
			}
			return sum;
		}
	}
}
