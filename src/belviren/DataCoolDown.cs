using Mono.Data.Sqlite;
using System.Collections.Generic;
namespace belviren{
	/// <summary>
	/// Gold price to finish a wait now, by the seconds left (CoolDown rows in rising Time order).
	/// </summary>
	public class DataCoolDown:DataBase{
		List<KeyValuePair<int,int>> prices = new List<KeyValuePair<int,int>>();
		public DataCoolDown(DbAccess db):base(db){
			SqliteDataReader reader = _db.SelectAll("CoolDown");
			while(reader.Read()){
				prices.Add(new KeyValuePair<int,int>((int)reader["Time"], (int)reader["Gold"]));
			}
			reader.Close();
		}
		public int GetCoolDownCost(int remainingSeconds){
			foreach(KeyValuePair<int,int> one in prices){
				if(remainingSeconds <= one.Key){
					return one.Value;
				}
			}
			return prices[prices.Count - 1].Value;
		}
	}
}
