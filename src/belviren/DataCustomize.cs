using Mono.Data.Sqlite;
using System.Collections.Generic;
namespace belviren{
	/// <summary>
	/// Prices and descriptions of rims, spoilers, paints and plates; a cash price of 0 means gold only.
	/// </summary>
	public class DataCustomize:DataBase{
		Dictionary<string, string> describeDic = new Dictionary<string, string>();
		Dictionary<string, int[]> priceDic = new Dictionary<string, int[]>();
		public DataCustomize(DbAccess db):base(db){
			SqliteDataReader reader = _db.SelectAll("Customize");
			while(reader.Read()){
				string id = (string)reader["Item_ID"];
				describeDic.Add(id, (string)reader["Describe"]);
				priceDic.Add(id, new int[]{(int)reader["Price_cash"], (int)reader["Price_gold"]});
			}
			reader.Close();
		}
		public string GetDescribe(string itemId){
			return describeDic[itemId];
		}
		public int GetPriceCash(string itemId){
			return priceDic[itemId][0];
		}
		public int GetPriceGold(string itemId){
			return priceDic[itemId][1];
		}
	}
}
