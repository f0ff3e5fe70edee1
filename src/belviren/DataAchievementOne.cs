/*
 * Holds one row of the Achievement table, copied field by field from the reader's current row by
 * column name. DataAchievement treats m_Condition as 0 in progress, 1 finished but unclaimed, and
 * 2 rewarded.
 */
using Mono.Data.Sqlite;
//成就中的每一项属性
namespace belviren{
	public class DataAchievementOne
	{
        //成就ID
        //成就分组
        //成就名称
		//成就描述
        //成就键值
		public string m_AchievementInfo;
        public string m_AchieveGroup;
		public string m_Name;
		public string m_Describe;
        public string m_Key;

        //完成奖励
        public string m_Prize;
        public int m_PrizeCount;

        //达成成就的状态
		public int m_Condition;
		
		public DataAchievementOne(SqliteDataReader	 data)
		{
			m_AchievementInfo = (string)data["AchievementInfo"];
			m_AchieveGroup = (string)data["AchieveGroup"];
			m_Name = (string)data["Name"];
			m_Describe = (string)data["Describe"];
			m_Key = (string)data["Key"];

			m_Prize = (string) data["Prize"];
		    m_PrizeCount = (int) data["PrizeCount"];
			m_Condition = (int)data["Condition"];
		}
	}
}
