// The game's client for the game server. Host and port: env GAME_SERVER_HOST (default loopback) and
// GAME_SERVER_PORT (default 7600). One TCP connection, kept open; requests go one at a time, in call order.
// Frame (both ways): int32 little-endian payload length, 1 byte kind, payload = one FlatBuffers buffer.
// Kinds: 1 sign-up User{Name} -> User{Token}; 2 user update User{Token,Name[,Level,Rp,Cash,Gold]} -> empty;
// 3 car update CarRequest -> empty; 4 match User{Token} -> RaceResponse;
// 5 rank RankRequest{Token,Start=0,Stop=20 exclusive} -> three frames RankResponse, RankList, RewardList;
// 6 reward User{Token} -> RewardResponse; 7 clear reward User{Token} -> empty.
// A reply has the request's kind; kind 0 (empty) is an error.
// A request waits up to 10 s for the server (connecting included), then fails.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using com.galbevo.request;
using FlatBuffers;

namespace RacingClient
{
	/// <summary>
	/// Each public call returns its helper at once; the helper's Status is set later on a
	/// thread-pool thread, when the queued exchange ends.
	/// </summary>
	public class AsyncTcpRequest
	{
		/// <summary>
		/// One limit for the whole retry window of a request, the connect wait, and the socket send
		/// and receive timeouts.
		/// </summary>
		const int TimeoutMs = 10000;
		readonly object gate = new object();
		/// <summary>
		/// Each Send chains its work onto this task, so requests run one after another; it starts
		/// completed, so the first request runs at once.
		/// </summary>
		Task queue = Task.CompletedTask;
		TcpClient client;
		NetworkStream stream;

		public RegisterHelper signUp(string playerName)
		{
			RegisterHelper h = new RegisterHelper();
			FlatBufferBuilder fb = new FlatBufferBuilder(64);
			fb.Finish(User.CreateUser(fb, default(StringOffset), default(StringOffset), fb.CreateString(playerName ?? "")).Value);
			Send(1, fb, h, r => {
				h.uuid = User.GetRootAsUser(r[0]).Token;
				// A missing or empty token counts as a failed sign-up.
				return string.IsNullOrEmpty(h.uuid) ? BasicClient.RequestStats.Failed : BasicClient.RequestStats.Complete;
			});
			return h;
		}

		public void updateUser(UserInfo user)
		{
			FlatBufferBuilder fb = new FlatBufferBuilder(64);
			StringOffset name = user.Name == null ? default(StringOffset) : fb.CreateString(user.Name);
			fb.Finish(User.CreateUser(fb, fb.CreateString(user.Uuid ?? ""), default(StringOffset), name, user.Level, user.RespectPoint, user.Cash, user.Gold).Value);
			Send(2, fb, new BasicClient(), null);
		}

		public void updateCar(string uuid, CarInfo car)
		{
			FlatBufferBuilder fb = new FlatBufferBuilder(128);
			StringOffset token = fb.CreateString(uuid ?? "");
			StringOffset text = fb.CreateString(car.LicenseText ?? "");
			VectorOffset upgrade = Car.CreateUpgradeVector(fb, car.Upgrade ?? new int[0]);
			// The strings and the upgrade vector are built first because FlatBuffers cannot create
			// them while a table is open between StartCar and EndCar.
			Car.StartCar(fb);
			Car.AddCarID(fb, car.CarId);
			Car.AddScore(fb, car.Score);
			Car.AddLicense(fb, car.License);
			Car.AddLicenseText(fb, text);
			Car.AddPaint(fb, CarPaint.CreateCarPaint(fb, car.Color, car.Hub, car.Tail));
			Car.AddUpgrade(fb, upgrade);
			fb.Finish(CarRequest.CreateCarRequest(fb, token, Car.EndCar(fb)).Value);
			Send(3, fb, new BasicClient(), null);
		}

		public RaceHelper getMatch(string uuid)
		{
			RaceHelper h = new RaceHelper();
			Send(4, TokenOnly(uuid), h, r => {
				RaceResponse res = RaceResponse.GetRootAsRaceResponse(r[0]);
				List<Race> list = new List<Race>();
				for (int i = 0; i < res.RaceLength; i++)
					list.Add(res.GetRace(i));
				h.MyRp = res.Score;
				h.Competitors = list;
				// A reply with no opponents is NoResult, which is kept apart from Failed.
				return list.Count > 0 ? BasicClient.RequestStats.Complete : BasicClient.RequestStats.NoResult;
			});
			return h;
		}

		// The server remembers the opponents it last gave this player and offers others when it can.
		public RaceHelper refreshMatch(RaceHelper previous, string uuid)
		{
			// previous is not read; this sends a fresh match request.
			return getMatch(uuid);
		}

		public RankHelper getRank(string uuid)
		{
			RankHelper h = new RankHelper();
			FlatBufferBuilder fb = new FlatBufferBuilder(64);
			fb.Finish(RankRequest.CreateRankRequest(fb, fb.CreateString(uuid ?? ""), 0, 20).Value);
			Send(5, fb, h, r => {
				RankResponse res = RankResponse.GetRootAsRankResponse(r[0]);
				RankList list = RankList.GetRootAsRankList(r[1]);
				List<User> users = new List<User>();
				for (int i = 0; i < list.UsersLength; i++)
					users.Add(list.GetUsers(i));
				h.Rank = res.Rank;
				h.Total = res.Total;
				h.RP = res.Rp;
				h.SeasonNum = res.Season;
				h.TimeRemain = res.Remain;
				h.Users = users;
				h.Rewards = RewardList.GetRootAsRewardList(r[2]);
				return BasicClient.RequestStats.Complete;
			}, 3);
			return h;
		}

		public RewardHelper getReward(string uuid)
		{
			RewardHelper h = new RewardHelper();
			h.uuid = uuid;
			Send(6, TokenOnly(uuid), h, r => {
				RewardResponse res = RewardResponse.GetRootAsRewardResponse(r[0]);
				h.Rank = res.Rank;
				h.Season = res.Season;
				h.Reward = res.Award;
				// A missing award gives NoResult.
				return h.Reward != null ? BasicClient.RequestStats.Complete : BasicClient.RequestStats.NoResult;
			});
			return h;
		}

		public void clearUserRewards(RewardHelper helper)
		{
			// Sends the token that getReward stored on the helper.
			Send(7, TokenOnly(helper.uuid), new BasicClient(), null);
		}

		public void Disconnect()
		{
			TcpClient c = client;
			// The fields are cleared before Close, so the next Exchange sees a null stream and
			// reconnects.
			client = null;
			stream = null;
			if (c != null)
				c.Close();
		}

		static FlatBufferBuilder TokenOnly(string uuid)
		{
			FlatBufferBuilder fb = new FlatBufferBuilder(64);
			fb.Finish(User.CreateUser(fb, fb.CreateString(uuid ?? "")).Value);
			return fb;
		}

		void Send(byte kind, FlatBufferBuilder fb, BasicClient helper, Func<List<ByteBuffer>, BasicClient.RequestStats> read, int replies = 1)
		{
			// The bytes are copied out here, so the worker thread never reads the builder.
			byte[] body = fb.SizedByteArray();
			// Without the lock, two callers could chain onto the same task, and their requests
			// could run at the same time on one stream.
			lock (gate)
				queue = queue.ContinueWith(t => {
					BasicClient.RequestStats status;
					try
					{
						List<ByteBuffer> r = Exchange(kind, body, replies);
						status = read == null ? BasicClient.RequestStats.Complete : read(r);
					}
					catch (Exception)
					{
						Disconnect();
						status = BasicClient.RequestStats.Failed;
					}
					helper.Status = status;
				}, TaskScheduler.Default);
		}

		// A lost or refused connection is tried again until the time is up.
		List<ByteBuffer> Exchange(byte kind, byte[] body, int replies)
		{
			// The deadline is fixed once, so all retries together share the 10 s.
			DateTime end = DateTime.UtcNow.AddMilliseconds(TimeoutMs);
			byte[] frame = new byte[body.Length + 5];
			// The prefix counts only the payload: a 40-byte body makes a 45-byte frame with 40 in
			// bytes 0 to 3 and the kind in byte 4.
			BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), body.Length);
			frame[4] = kind;
			body.CopyTo(frame, 5);
			while (true)
			{
				try
				{
					if (stream == null)
						Connect();
					stream.Write(frame, 0, frame.Length);
					List<ByteBuffer> result = new List<ByteBuffer>();
					while (result.Count < replies)
					{
						byte[] head = ReadAll(5);
						byte[] payload = ReadAll(BitConverter.ToInt32(head, 0));
						// A reply of another kind, kind 0 included, throws InvalidDataException,
						// which the filter below does not retry.
						if (head[4] != kind)
							throw new InvalidDataException("server error");
						result.Add(new ByteBuffer(payload));
					}
					return result;
				}
				catch (Exception e) when (!(e is InvalidDataException) && DateTime.UtcNow < end)
				{
					Disconnect();
					Thread.Sleep(500);
				}
			}
		}

		void Connect()
		{
			string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
			int port;
			if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port))
				port = 7600;
			client = new TcpClient();
			// The connect is awaited for at most the timeout; if it is not done by then, a
			// TimeoutException goes to the retry loop.
			if (!client.ConnectAsync(string.IsNullOrEmpty(host) ? IPAddress.Loopback.ToString() : host, port).Wait(TimeoutMs))
				throw new TimeoutException();
			client.ReceiveTimeout = client.SendTimeout = TimeoutMs;
			stream = client.GetStream();
		}

		byte[] ReadAll(int n)
		{
			byte[] b = new byte[n];
			// If the connection closes before n bytes arrive, this throws, and Exchange treats it
			// as a lost connection.
			stream.ReadExactly(b, 0, n);
			return b;
		}
	}
}
