/*
 * Loads every row of the Achievement table into two in-memory indexes: one keyed by achievement id
 * and one list per group in row order. For each row it subscribes to the game-context expression
 * named by the row's key. When that fires for an achievement still in progress, it marks it
 * finished in memory and in the database and shows a toast. GetAchievementGroupData picks one
 * entry per group for the achievement screen and recounts finished achievements, which
 * GetAchievementProcess and AchievementFinish depend on. UpdateRewardAchievement moves an entry to
 * rewarded and pays out gold prizes.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
//成就类
namespace belviren{
	public class DataAchievement : DataBase
	{
	    private int achievementFinish = 0;
        /// <summary>
        /// Set by GetAchievementGroupData when any achievement is finished but unclaimed; it keeps
        /// its value until that runs again.
        /// </summary>
        public bool IsHaveFinishNoReward;
		//key为成就的ID,value为把每种成就的存放在一个字典
		private Dictionary<string,DataAchievementOne> achievementDic = new Dictionary<string,DataAchievementOne>();
        //key为group
        public Dictionary<string, List<DataAchievementOne>> achieveDicShow = new Dictionary<string, List<DataAchievementOne>>();  
        public DataAchievement(DbAccess db) : base(db)
		{
			SqliteDataReader reader = _db.SelectAll("Achievement");
			while (reader.Read()) 
			{
				// Dictionary.Add throws on a duplicate AchievementInfo, so ids must be unique in
				// the table.
				DataAchievementOne achieve = new DataAchievementOne(reader);
				//通过键值将成就数据存放在字典中
				achievementDic.Add(achieve.m_AchievementInfo,achieve);

			    if (!achieveDicShow.ContainsKey(achieve.m_AchieveGroup))
			    {
			        List<DataAchievementOne> achieves = new List<DataAchievementOne>();
			        achieves.Add(achieve);
			        achieveDicShow.Add(achieve.m_AchieveGroup,achieves);
			    }
			    else
			    {
			        achieveDicShow[achieve.m_AchieveGroup].Add(achieve);
			    }
			    // Each listener captures this iteration's achieve, so it updates its own row. The
			    // m_Condition check stops repeat toasts once the achievement is finished or
			    // rewarded.
			    GameContextBoolExpression bt = GameContextBoolExpression.Get(achieve.m_Key);
                bt.StartListening((key, messages) =>
                {
                    if (achieve.m_Condition == 0)
                    {
                        UpdateFinishAchievement(achieve.m_AchievementInfo);
                        Singleton<UIPrompt>.Instance.ShowTopInfo(string.Format(Singleton<GameContext>.Instance.txt_achievement, achieve.m_Name));
                    }  
                });
            }
			reader.Close();
		}

	    /// <summary>
	    /// The value is 0 until GetAchievementGroupData has counted; an empty table gives 0/0,
	    /// which is NaN.
	    /// </summary>
	    public float GetAchievementProcess()
	    {
	        return (float) achievementFinish/achievementDic.Count;
	    }

        public int AchievementFinish
        {
            get { return achievementFinish; }
        }

        public int AchievementCount
        {
            get { return achievementDic.Count; }
        }


        //获取成就界面需要的数据
	    public List<DataAchievementOne> GetAchievementGroupData()
	    {
            // Counters and the flag are reset here, so repeated calls recompute rather than
            // accumulate.
            achievementFinish = 0;
            List<DataAchievementOne> achievementInfo = new List<DataAchievementOne>();
		    List<DataAchievementOne> notFinishCondition = new List<DataAchievementOne>();
            List<DataAchievementOne> finishCondition = new List<DataAchievementOne>();
	        List<DataAchievementOne> rewardedCondition = new List<DataAchievementOne>();
	        IsHaveFinishNoReward = false;

            foreach (KeyValuePair<string, List<DataAchievementOne>> keyValuePair in achieveDicShow)
	        {
                //目前在成就的状态
	            int condition0 = 0;
                //完成了但是没有领取的成就 
	            int condition1 = 0;
                //完成并且领取的成就
	            int condition2 = 0;
	            for (int i = 0; i < keyValuePair.Value.Count; i++)
	            {
	                if (keyValuePair.Value[i].m_Condition == 0)
	                {
	                    condition0++;
	                }
	                else
	                {
                        // Any condition other than 0 counts as finished, so rewarded ones count
                        // too; e.g. a group with conditions 2, 1, 0 adds 2.
                        achievementFinish++;
	                }
                    
	                
	                if (keyValuePair.Value[i].m_Condition == 1)
	                {
	                    IsHaveFinishNoReward = true;
	                    condition1++;
	                }
	                if (keyValuePair.Value[i].m_Condition == 2)
	                {
	                    condition2++;
	                }
	            }

	            DataAchievementOne dataAchievement = null;
                //必须查找满足条件的的成就
                //优先级，完成没领取的优先级最高，当前成就的次之，所以没领取成就的
                if (condition1 > 0)
	            {
                    //必须要从最后一个次级成就开始查找
	                for (int i = keyValuePair.Value.Count - 1; i >= 0; i--)
	                {
	                    if (keyValuePair.Value[i].m_Condition == 1)
	                    {
	                        dataAchievement = keyValuePair.Value[i];
	                    }
                    }
	            }
	            else if (condition0 > 0)
	            {
	                for (int i = keyValuePair.Value.Count - 1; i >= 0; i--)
	                {
	                    if (keyValuePair.Value[i].m_Condition == 0)
	                    {
	                        dataAchievement = keyValuePair.Value[i];
	                    }
                    }
	            }
	            else
	            {
                    //如果每个都完成就把数组的最后一个加进来
	                dataAchievement = keyValuePair.Value[keyValuePair.Value.Count - 1];
                }

	            // A group list always has at least one entry, because groups are only created
	            // together with their first achievement, so the pick is never null.
	            if (dataAchievement.m_Condition == 0)
	            {
	                notFinishCondition.Add(dataAchievement);
	            }

	            if (dataAchievement.m_Condition == 1)
	            {
	                finishCondition.Add(dataAchievement);
	            }

	            if (dataAchievement.m_Condition == 2)
	            {
	                rewardedCondition.Add(dataAchievement);
	            }
	        }

	        // Each bucket is sorted by id with culture-sensitive string.Compare. The list is then
	        // ordered finished-unclaimed first, then in progress, then rewarded.
	        notFinishCondition.Sort(SortByAchievementID);
	        finishCondition.Sort(SortByAchievementID);
            rewardedCondition.Sort(SortByAchievementID);

            achievementInfo.AddRange(finishCondition);
	        achievementInfo.AddRange(notFinishCondition);
	        achievementInfo.AddRange(rewardedCondition);


            return achievementInfo;
	    }

	    public static int SortByAchievementID(DataAchievementOne a,DataAchievementOne b)
	    {
	        return string.Compare(a.m_AchievementInfo,b.m_AchievementInfo);
	    }

	    public static int SortByAchievementCondition(DataAchievementOne a, DataAchievementOne b)
	    {
	        // Orders ascending by condition: 0, then 1, then 2.
	        if (a.m_Condition > b.m_Condition)
	        {
	            return 1;
	        }
	        else if (a.m_Condition<b.m_Condition)
	        {
	            return -1;
	        }
	        return 0;
	    }

        //完成达成成就
		public void UpdateFinishAchievement(string achievementInfo)
		{
			// An unknown id throws KeyNotFoundException before any database write; otherwise
			// memory is updated first, then the row's Condition column is set to 1.
			achievementDic[achievementInfo].m_Condition = 1;

			SqliteDataReader reader = _db.UpdateIntoOne("Achievement","Condition",achievementDic[achievementInfo].m_Condition.ToString(),
				"AchievementInfo", QuoteSql(achievementInfo));
			reader.Close();
		}
		//完成奖励领取
		public void UpdateRewardAchievement(string achievementInfo,string group)
		{
		    DataAchievementOne finishAchievement = null;
		    // The group list holds the same objects as achievementDic, so this change is seen by
		    // both indexes; the id must belong to the given group.
		    List<DataAchievementOne> li = achieveDicShow[group];
		    for (int i = 0; i < li.Count; i++)
		    {
		        if (li[i].m_AchievementInfo == achievementInfo)
		        {
		            finishAchievement = li[i];
		            break;
		        }
		    }

		    finishAchievement.m_Condition = 2;

		    // Only the prize string Gold pays out; other prize types are just marked rewarded
		    // here.
		    if (finishAchievement.m_Prize == "Gold")
		    {
		        Singleton<FlurryLogger>.Instance.Golds_Out("Achievement", finishAchievement.m_PrizeCount);
		        DataManager.Instance.dataPlayerInfo.AddGold(finishAchievement.m_PrizeCount);
            }

			SqliteDataReader reader = _db.UpdateIntoOne("Achievement","Condition",finishAchievement.m_Condition.ToString(),
				"AchievementInfo", QuoteSql(achievementInfo));
			reader.Close();
		}

		//转成SQL字符串常量
		private static string QuoteSql(string value)
		{
		    // Doubling single quotes keeps the id a single SQL string literal, e.g. a'b becomes
		    // 'a''b'; null gives ''.
		    return "'" + (value == null ? "" : value.Replace("'", "''")) + "'";
		}
	}
}
