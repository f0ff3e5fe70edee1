// Request state the game polls each frame while the request runs on a worker thread.
using System.Collections.Generic;
using com.galbevo.request;

namespace RacingClient
{
	public class BasicClient
	{
		public enum RequestStats { Connecting, Complete, NoResult, Failed }

		// Set last, once the results are written.
		public volatile RequestStats Status = RequestStats.Connecting;

		public bool isConnecting { get { return Status == RequestStats.Connecting; } }
		public bool hasComplete { get { return Status == RequestStats.Complete; } }
	}

	public class RegisterHelper : BasicClient
	{
		internal string uuid;

		public string getUuid()
		{
			return uuid;
		}
	}

	public class RaceHelper : BasicClient
	{
		public List<Race> Competitors = new List<Race>();
		public int MyRp;
	}

	public class RankHelper : BasicClient
	{
		public int Rank;
		public int Total;
		public int RP;
		public int SeasonNum;
		public int TimeRemain;
		public List<User> Users = new List<User>();
		public RewardList Rewards;
	}

	public class RewardHelper : BasicClient
	{
		internal string uuid;
		public Reward Reward;
		public int Rank;
		public int Season;
	}
}
