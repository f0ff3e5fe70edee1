using System;
using System.Diagnostics;
using System.IO;
using Mono.Data.Sqlite;

/// Plays the game through the start command's host, as a player does: one data folder per player,
/// commands on stdin, and what the host prints back.
public sealed class Play
{
	public readonly string Data = Directory.CreateTempSubdirectory("game_").FullName;
	public int ServerPort = 1;	// no server listens here unless a test starts one

	public string Run(params string[] commands)
	{
		var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
			{ RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		psi.Environment["GAME_DATA_PATH"] = Data;
		psi.Environment["GAME_SERVER_PORT"] = ServerPort.ToString();
		using var p = Process.Start(psi);
		p.ErrorDataReceived += (s, e) => { };
		p.BeginErrorReadLine();
		foreach (var c in commands) p.StandardInput.WriteLine(c);
		p.StandardInput.WriteLine("quit");
		string output = p.StandardOutput.ReadToEnd();
		if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(output); }
		return output;
	}

	/// What each `show` printed, in order.
	public string[] Shows(params string[] commands) => Run(commands).Split("\n--\n");

	/// A returning player: the first start made the database; the tutorial and the mode guides are behind them and they own a car.
	public Play Returning(int cash = 50000, int gold = 500)
	{
		Run();
		File.AppendAllText(Path.Combine(Data, "playerprefs.txt"), "IsFinishRegularModeGuid\t3\nIsFinishDailyModeGuid\t3\nIsFinishUndergroundModeGuid\t3\n");
		Sql("UPDATE PlayerInfo SET IsFinishCourse=1, CourseIndex=21, Car_ID='Vehicle_01', Vehicle_Collection=1, Player_cash=" + cash + ", Player_gold=" + gold);
		Sql("UPDATE CarInfo SET have=1 WHERE Vehicle_ID='Vehicle_01'");
		return this;
	}

	public void Sql(string sql)
	{
		using var c = new SqliteConnection("URI=file:" + Path.Combine(Data, "game.db"));
		c.Open();
		using var cmd = c.CreateCommand();
		cmd.CommandText = sql;
		cmd.ExecuteNonQuery();
	}

	public object Value(string sql)
	{
		using var c = new SqliteConnection("URI=file:" + Path.Combine(Data, "game.db"));
		c.Open();
		using var cmd = c.CreateCommand();
		cmd.CommandText = sql;
		return cmd.ExecuteScalar();
	}
}
