/*
 * Reads each row of the Shop table once, at construction, into shopDic keyed by its ID, keeping
 * the ad-free flag, count and dollar price as a DataShopOne; GoodItemType names Gold as 0 and Cash
 * as 1.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
namespace belviren{
	/// <summary>
	/// Shop packs (CASH_01..06, Golds_01..06).
	/// </summary>
	public class DataShop:DataBase{
		public Dictionary<string, DataShopOne> shopDic = new Dictionary<string, DataShopOne>();
		public DataShop(DbAccess db):base(db){
			SqliteDataReader reader = _db.SelectAll("Shop");
			while(reader.Read()){
				// A repeated ID makes Dictionary.Add throw.
				shopDic.Add((string)reader["ID"], new DataShopOne(reader));
			}
			reader.Close();
		}
	}
	public class DataShopOne{
		//送去广告
		public bool m_Adfree;
		public int m_Count;
		public float m_Price_Dollar;
		public DataShopOne(SqliteDataReader data){
			m_Adfree = (int)data["Adfree"] == 1;
			m_Count = (int)data["Count"];
			m_Price_Dollar = (float)data["Price_Dollar"];
		}
	}
	public class GoodItemTable{
		//UIShop.Show 的页签
		public static class GoodItemType{
			public const int Gold = 0;
			public const int Cash = 1;
		}
	}
}
