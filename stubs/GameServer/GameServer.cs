// Stand-in for the game server (not available here): a plain in-memory server speaking the client's framing
// (src/RacingClient/AsyncTcpRequest.cs). It keeps the users and cars clients register and upload, matches a
// player with 3 other players, ranks everyone by RP in seasons and pays season rewards from its own tier table.
// It starts with a few other players, as a live server has them.
// Run: dotnet run --project stubs/GameServer [port [season seconds]] (port: env GAME_SERVER_PORT, else 7600).
// In-process: Server s = GameServerHost.Start(port); ... s.EndSeason(); ... s.Stop();
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using com.galbevo.request;
using FlatBuffers;

namespace GameServer
{
	public static class GameServerHost
	{
		public static void Main(string[] args)
		{
			int port;
			if (args.Length == 0 || !int.TryParse(args[0], out port))
				if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port))
					port = 7600;
			int season;
			Server s = args.Length > 1 && int.TryParse(args[1], out season) ? Start(port, season) : Start(port);
			Console.WriteLine("game server stand-in listening on port " + s.Port);
			Thread.Sleep(Timeout.Infinite);
		}

		// port 0 picks a free port (see Server.Port).
		public static Server Start(int port, int seasonSeconds = 7 * 86400, bool withOtherPlayers = true)
		{
			return new Server(port, seasonSeconds, withOtherPlayers);
		}
	}

	public class Server
	{
		class Player
		{
			public string Token, Name = "", LicenseText = "";
			public int Level, Rp, Cash, Gold, CarId, Score, License, Color, Hub, Tail;
			public int[] Upgrade = new int[5];
			public int[] Pending; // season, rank, rp, award, type, reason
			public HashSet<string> Shown = new HashSet<string>();
		}

		// name level rp | car id, score, licence, colour, hub, tail, upgrades
		static readonly string[] Others = {
			"Kai_R 2 40 1 110 1 1 1 1 0,0,0,0,0", "Mira 3 85 2 140 2 3 2 1 1,0,0,0,0",
			"Tomo 4 130 3 170 3 4 3 2 1,1,0,0,0", "Vex 5 175 4 200 4 7 4 3 1,1,1,0,0",
			"Lina_88 6 220 5 230 5 2 5 4 1,1,1,1,0", "DriftKing 8 300 6 260 6 8 6 5 1,1,1,1,1",
			"Nova 9 360 8 300 7 10 7 6 1,0,1,1,1", "Zed 11 450 10 340 9 6 9 8 1,1,1,1,1" };

		// Reward tiers: start, end, type (1 rank range, 2 percent range), reason (1 gold, 2 cash), award
		static readonly int[][] Tiers = {
			new[] { 1, 1, 1, 1, 100 }, new[] { 2, 2, 1, 1, 60 }, new[] { 3, 3, 1, 1, 40 }, new[] { 4, 10, 1, 2, 30000 },
			new[] { 0, 20, 2, 2, 15000 }, new[] { 20, 50, 2, 2, 8000 }, new[] { 50, 100, 2, 2, 3000 } };

		readonly object gate = new object();
		readonly List<Player> players = new List<Player>();
		readonly List<TcpClient> connections = new List<TcpClient>();
		readonly Random random = new Random();
		readonly TcpListener listener;
		readonly int seasonSeconds;
		int season = 1;
		DateTime seasonEnd;

		public int Port { get; private set; }
		public int Season { get { lock (gate) { Roll(); return season; } } }

		internal Server(int port, int seasonSeconds, bool withOtherPlayers)
		{
			this.seasonSeconds = seasonSeconds;
			seasonEnd = DateTime.UtcNow.AddSeconds(seasonSeconds);
			if (withOtherPlayers)
				foreach (string line in Others)
				{
					string[] f = line.Split(' ');
					int[] n = f.Skip(1).Take(8).Select(int.Parse).ToArray();
					players.Add(new Player { Token = "other-" + f[0], Name = f[0], Level = n[0], Rp = n[1], CarId = n[2], Score = n[3],
						License = n[4], Color = n[5], Hub = n[6], Tail = n[7], LicenseText = f[0].ToUpper(), Upgrade = f[9].Split(',').Select(int.Parse).ToArray() });
				}
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Task.Run(Accept);
		}

		public void Stop()
		{
			listener.Stop();
			lock (gate)
				foreach (TcpClient c in connections)
					c.Close();
		}

		// Ends the running season at once: pays its rewards and starts the next one.
		public void EndSeason()
		{
			lock (gate)
			{
				Pay();
				seasonEnd = DateTime.UtcNow.AddSeconds(seasonSeconds);
			}
		}

		async Task Accept()
		{
			try
			{
				while (true)
				{
					TcpClient c = await listener.AcceptTcpClientAsync();
					lock (gate)
						connections.Add(c);
					_ = Task.Run(() => Serve(c));
				}
			}
			catch (Exception)
			{
			}
		}

		void Serve(TcpClient c)
		{
			try
			{
				NetworkStream s = c.GetStream();
				byte[] head = new byte[5];
				while (true)
				{
					s.ReadExactly(head, 0, 5);
					byte[] body = new byte[BitConverter.ToInt32(head, 0)];
					s.ReadExactly(body, 0, body.Length);
					List<byte[]> replies;
					byte kind = head[4];
					try
					{
						lock (gate)
						{
							Roll();
							replies = Handle(kind, new ByteBuffer(body));
						}
					}
					catch (Exception)
					{
						replies = new List<byte[]> { new byte[0] };
						kind = 0;
					}
					foreach (byte[] r in replies)
					{
						byte[] frame = new byte[r.Length + 5];
						BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), r.Length);
						frame[4] = kind;
						r.CopyTo(frame, 5);
						s.Write(frame, 0, frame.Length);
					}
				}
			}
			catch (Exception)
			{
			}
			lock (gate)
				connections.Remove(c);
			c.Close();
		}

		List<byte[]> Handle(byte kind, ByteBuffer bb)
		{
			FlatBufferBuilder fb = new FlatBufferBuilder(256);
			List<Player> ranked = players.OrderByDescending(p => p.Rp).ToList();
			Player me;
			switch (kind)
			{
			case 1:
				me = new Player { Token = Guid.NewGuid().ToString("N"), Name = User.GetRootAsUser(bb).Name ?? "", Level = 1 };
				players.Add(me);
				return Reply(fb, User.CreateUser(fb, fb.CreateString(me.Token)).Value);
			case 2:
				User u = User.GetRootAsUser(bb);
				me = Find(u.Token);
				if (u.Name != null)
					me.Name = u.Name;
				// A name-only update carries zeros: the stored numbers stay.
				if ((u.Level | u.Rp | u.Cash | u.Gold) != 0)
				{
					me.Level = u.Level;
					me.Rp = u.Rp;
					me.Cash = u.Cash;
					me.Gold = u.Gold;
				}
				return new List<byte[]> { new byte[0] };
			case 3:
				CarRequest req = CarRequest.GetRootAsCarRequest(bb);
				Car car = req.Car;
				me = Find(req.Token);
				me.CarId = car.CarID;
				me.Score = car.Score;
				me.License = car.License;
				me.LicenseText = car.LicenseText ?? "";
				CarPaint paint = car.Paint;
				if (paint != null)
				{
					me.Color = paint.Color;
					me.Hub = paint.Hub;
					me.Tail = paint.Tail;
				}
				me.Upgrade = Enumerable.Range(0, Math.Max(car.UpgradeLength, 5)).Select(i => i < car.UpgradeLength ? car.GetUpgrade(i) : 0).ToArray();
				return new List<byte[]> { new byte[0] };
			case 4:
				me = Find(User.GetRootAsUser(bb).Token);
				List<Player> pick = players.Where(p => p != me && p.CarId > 0).OrderBy(p => me.Shown.Contains(p.Token) ? 1 : 0).ThenBy(p => random.Next()).Take(3).ToList();
				me.Shown = new HashSet<string>(pick.Select(p => p.Token));
				Offset<Race>[] races = pick.Select(p => {
					Offset<User> user = UserOf(fb, p);
					return Race.CreateRace(fb, user, CarOf(fb, p));
				}).ToArray();
				VectorOffset raceVector = RaceResponse.CreateRaceVector(fb, races);
				return Reply(fb, RaceResponse.CreateRaceResponse(fb, me.Rp, RankOf(ranked, me), ranked.Count, season, Remain(), raceVector).Value);
			case 5:
				RankRequest rank = RankRequest.GetRootAsRankRequest(bb);
				me = Find(rank.Token);
				List<Player> page = ranked.Skip(Math.Max(rank.Start, 0)).Take(rank.Stop - Math.Max(rank.Start, 0)).ToList();
				List<byte[]> replies = Reply(fb, RankResponse.CreateRankResponse(fb, RankOf(ranked, me), ranked.Count, season, Remain(), me.Rp, page.Count).Value);
				fb = new FlatBufferBuilder(256);
				Offset<User>[] users = page.Select(p => UserOf(fb, p)).ToArray();
				replies.AddRange(Reply(fb, RankList.CreateRankList(fb, ranked.Count, RankList.CreateUsersVector(fb, users)).Value));
				fb = new FlatBufferBuilder(256);
				RewardList.StartRewardsVector(fb, Tiers.Length);
				for (int i = Tiers.Length - 1; i >= 0; i--)
					RewardConfig.CreateRewardConfig(fb, Tiers[i][0], Tiers[i][1], 0, Tiers[i][4], Tiers[i][2], Tiers[i][3]);
				replies.AddRange(Reply(fb, RewardList.CreateRewardList(fb, fb.EndVector()).Value));
				return replies;
			case 6:
				me = Find(User.GetRootAsUser(bb).Token);
				int[] r = me.Pending ?? new[] { season, RankOf(ranked, me), me.Rp };
				RewardResponse.StartRewardResponse(fb);
				RewardResponse.AddSeason(fb, r[0]);
				RewardResponse.AddRank(fb, r[1]);
				RewardResponse.AddRp(fb, r[2]);
				if (me.Pending != null)
					RewardResponse.AddAward(fb, Reward.CreateReward(fb, r[3], r[4], r[5]));
				return Reply(fb, RewardResponse.EndRewardResponse(fb).Value);
			case 7:
				Find(User.GetRootAsUser(bb).Token).Pending = null;
				return new List<byte[]> { new byte[0] };
			}
			throw new ArgumentException("unknown request " + kind);
		}

		// A token the server does not know (e.g. after a restart) is taken as a new player; none gives a passer-by.
		Player Find(string token)
		{
			if (string.IsNullOrEmpty(token))
				return new Player();
			Player p = players.Find(x => x.Token == token);
			if (p == null)
				players.Add(p = new Player { Token = token });
			return p;
		}

		static int RankOf(List<Player> ranked, Player p)
		{
			int i = ranked.IndexOf(p);
			return i < 0 ? ranked.Count + 1 : i + 1;
		}

		static List<byte[]> Reply(FlatBufferBuilder fb, int root)
		{
			fb.Finish(root);
			return new List<byte[]> { fb.SizedByteArray() };
		}

		static Offset<User> UserOf(FlatBufferBuilder fb, Player p)
		{
			return User.CreateUser(fb, default(StringOffset), default(StringOffset), fb.CreateString(p.Name), p.Level, p.Rp);
		}

		static Offset<Car> CarOf(FlatBufferBuilder fb, Player p)
		{
			StringOffset text = fb.CreateString(p.LicenseText);
			VectorOffset upgrade = Car.CreateUpgradeVector(fb, p.Upgrade);
			Car.StartCar(fb);
			Car.AddCarID(fb, p.CarId);
			Car.AddScore(fb, p.Score);
			Car.AddLicense(fb, p.License);
			Car.AddLicenseText(fb, text);
			Car.AddPaint(fb, CarPaint.CreateCarPaint(fb, p.Color, p.Hub, p.Tail));
			Car.AddUpgrade(fb, upgrade);
			return Car.EndCar(fb);
		}

		int Remain()
		{
			return (int)Math.Ceiling((seasonEnd - DateTime.UtcNow).TotalSeconds);
		}

		void Roll()
		{
			while (DateTime.UtcNow >= seasonEnd)
			{
				Pay();
				seasonEnd = seasonEnd.AddSeconds(seasonSeconds);
			}
		}

		// Each ranked player gets the first tier that holds his rank (type 1) or percentile (type 2).
		void Pay()
		{
			List<Player> ranked = players.OrderByDescending(p => p.Rp).ToList();
			for (int i = 0; i < ranked.Count; i++)
			{
				float percent = (i + 1) * 100f / ranked.Count;
				int[] t = Tiers.FirstOrDefault(x => x[2] == 1 ? i + 1 >= x[0] && i + 1 <= x[1] : percent >= x[0] && percent <= x[1]);
				if (t != null)
					ranked[i].Pending = new[] { season, i + 1, ranked[i].Rp, t[4], t[2], t[3] };
			}
			season++;
		}
	}
}
