// Request state the game polls each frame while the request runs on a worker thread.
using System.Collections.Generic;
using System.Threading;
using com.galbevo.request;

namespace RacingClient
{
	public class BasicClient
	{
		public enum RequestStats { Connecting, Complete, NoResult, Failed }

		internal AsyncTcpRequest owner;
		volatile bool connecting = true;
		volatile bool complete;
		public volatile RequestStats Status = RequestStats.Connecting;

		public bool isConnecting { get { Settle(); return connecting; } }
		public bool hasComplete { get { Settle(); return complete; } }

		// A poll gives a reachable server up to 1 s to answer, so its reply shows at that poll whatever
		// the frame rate; while the server cannot be reached polls answer at once.
		void Settle()
		{
			if (connecting && owner != null)
				SpinWait.SpinUntil(() => !connecting || owner.offline, 1000);
		}

		// Results are written before this, and connecting is cleared last.
		internal void Finish(RequestStats status)
		{
			Status = status;
			complete = status == RequestStats.Complete;
			connecting = false;
		}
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
