/*
 * Opens game.db under the persistent data path and, when the file holds no schema objects yet,
 * runs the embedded tables.sql script in one transaction. SelectAll reads a whole table; both
 * update methods set one column where a key column matches, with value and key bound as @v and @k
 * by Command.
 */
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
namespace belviren{
	/// <summary>
	/// The game's SQLite database under persistentDataPath; built from the shipped tables.sql on first run.
	/// </summary>
	public class DbAccess{
		SqliteConnection _conn;
		public DbAccess(){
			Directory.CreateDirectory(Application.persistentDataPath);
			_conn = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, "game.db"));
			_conn.Open();
			// count(*) comes back as a boxed long, hence the cast; any existing table or index
			// skips the build.
			if((long)Command("SELECT count(*) FROM sqlite_master").ExecuteScalar() == 0){
				SqliteTransaction t = _conn.BeginTransaction();
				using(StreamReader sr = new StreamReader(typeof(DbAccess).Assembly.GetManifestResourceStream("tables.sql"))){
					Command(sr.ReadToEnd()).ExecuteNonQuery();
				}
				t.Commit();
			}
		}
		public SqliteDataReader SelectAll(string table){
			return Command("SELECT * FROM " + table).ExecuteReader();
		}
		//value and keyValue come in as SQL literals ('x' or 1) and are bound as parameters
		public SqliteDataReader UpdateIntoOne(string table, string column, string value, string keyColumn, string keyValue){
			return Command("UPDATE " + table + " SET " + column + " = @v WHERE " + keyColumn + " = @k", Unquote(value), Unquote(keyValue)).ExecuteReader();
		}
		public void Update(string table, string column, object value, string keyColumn, object keyValue){
			Command("UPDATE " + table + " SET " + column + " = @v WHERE " + keyColumn + " = @k", value, keyValue).ExecuteNonQuery();
		}
		SqliteCommand Command(string sql, params object[] values){
			SqliteCommand cmd = _conn.CreateCommand();
			cmd.CommandText = sql;
			// Any values at all bind both parameters, so callers pass exactly two.
			if(values.Length > 0){
				cmd.Parameters.Add(new SqliteParameter("@v", values[0]));
				cmd.Parameters.Add(new SqliteParameter("@k", values[1]));
			}
			return cmd;
		}
		static string Unquote(string s){
			// 'O''Brien' becomes O'Brien, while 5 or an unquoted word passes through unchanged as
			// a string.
			return s.Length > 1 && s[0] == '\'' && s[s.Length - 1] == '\'' ? s.Substring(1, s.Length - 2).Replace("''", "'") : s;
		}
	}
}
