/*
 * Loads every Damage row in table order and picks the repair row for a car class and damage
 * amount.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
namespace belviren{
	/// <summary>
	/// Repair tariff by car class and damage (Damage = upper bound of the row, rows in rising order).
	/// </summary>
	public class DataDamage:DataBase{
		List<DataDamageOne> damageList = new List<DataDamageOne>();
		public DataDamage(DbAccess db):base(db){
			SqliteDataReader reader = _db.SelectAll("Damage");
			while(reader.Read()){
				damageList.Add(new DataDamageOne(reader));
			}
			reader.Close();
		}
		/// <summary>
		/// Returns the first row of the class whose bound reaches damage, else that class's last
		/// row, or null when the class has none. With bounds 20, 50, 100, damage 35 gives the 50
		/// row and 120 gives the 100 row.
		/// </summary>
		public DataDamageOne getInfo(string vehicleLevel, float damage){
			DataDamageOne last = null;
			foreach(DataDamageOne one in damageList){
				if(one.level == vehicleLevel){
					last = one;
					if(damage <= one.damage){
						break;
					}
				}
			}
			return last;
		}
	}
	public class DataDamageOne{
		public string level;
		public float damage;
		//修理等待秒数
		public int time;
		public int cash;
		public int gold;
		public DataDamageOne(SqliteDataReader data){
			level = (string)data["Vehicle_level"];
			damage = (float)data["Damage"];
			time = (int)data["Time"];
			cash = (int)data["Cash"];
			gold = (int)data["Gold"];
		}
	}
}
