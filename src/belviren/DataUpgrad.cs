/*
 * Loads each Upgrade row at construction into upgradInfo, keyed by vehicle level, part name and
 * level, and keeps in partCount the highest level seen per vehicle level and part. PartManager
 * looks rows up through DataManager.Instance.dataUpgrad and returns them as onePart, which exposes
 * only the install time.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
namespace belviren{
	/// <summary>
	/// Upgrade table: one row per car class, part and level.
	/// </summary>
	public class DataUpgrad:DataBase{
		public Dictionary<car_part_level, DataUpgradOne> upgradInfo = new Dictionary<car_part_level, DataUpgradOne>();
		//车系和部件 -> 最高等级
		public Dictionary<KeyValuePair<string,string>, int> partCount = new Dictionary<KeyValuePair<string,string>, int>();
		public DataUpgrad(DbAccess db):base(db){
			SqliteDataReader reader = _db.SelectAll("Upgrade");
			while(reader.Read()){
				car_part_level key = new car_part_level((string)reader["Vehicle_level"], (string)reader["Part"], (int)reader["Level"]);
				upgradInfo.Add(key, new DataUpgradOne(reader));
				KeyValuePair<string,string> part = new KeyValuePair<string,string>(key.vehicleLevel, key.partName);
				int count;
				// A pair not seen yet leaves count at 0, so levels 1, 3, 2 record 1, then 3, and
				// keep 3; a pair whose levels are all 0 or below gets no entry.
				partCount.TryGetValue(part, out count);
				if(key.level > count){
					partCount[part] = key.level;
				}
			}
			reader.Close();
		}
	}
	public struct car_part_level{
		public string vehicleLevel;
		public string partName;
		public int level;
		public car_part_level(string vehicleLevel, string partName, int level){
			this.vehicleLevel = vehicleLevel;
			this.partName = partName;
			this.level = level;
		}
		public override int GetHashCode(){
			// Key equality uses the default field-by-field Equals, so ("AB", "C") and ("A", "BC")
			// share one hash here yet stay distinct keys.
			return (vehicleLevel + partName).GetHashCode() ^ level;
		}
	}
	public class DataUpgradOne:onePart{
		public int m_Price_cash;
		public int m_Score;
		public float m_Damage;
		//0重量 1马力 2抓地力 3换挡时间
		public float[] m_powerup;
		public DataUpgradOne(SqliteDataReader data){
			m_Price_cash = (int)data["Price_cash"];
			m_Score = (int)data["Score"];
			m_Damage = (float)data["Damage"];
			m_powerup = new float[]{(float)data["Weight"], (float)data["Power"], (float)data["Grip"], (float)data["ShiftTime"]};
			m_Instal_time = (int)data["Instal_time"];
		}
	}
	/// <summary>
	/// Install times of the upgrade levels (the rows of DataUpgrad).
	/// </summary>
	public class PartManager{
		public onePart getOnePart(string vehicleLevel, string partName, int level){
			// The indexer throws KeyNotFoundException for a combination with no row.
			return DataManager.Instance.dataUpgrad.upgradInfo[new car_part_level(vehicleLevel, partName, level)];
		}
	}
	public class onePart{
		//安装时间（秒）
		public long m_Instal_time;
	}
}
