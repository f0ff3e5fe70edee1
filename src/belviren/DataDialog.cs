/*
 * Loads every Dialog and Character row into dictionaries at construction. For career play,
 * RefreshDialogNowForCareerMode gathers the lines of the current career race and rewinds a cursor;
 * callers then alternate IsEndDialogInList and GetDialogDataInList to step through them.
 * DataCharacter keeps only each character's name.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
namespace belviren{
	/// <summary>
	/// Dialog lines: Mode_ID 0 for the tutorial, else the career race they are spoken before (in table order).
	/// </summary>
	public class DataDialog:DataBase{
		/// <summary>
		/// Keyed by Dialog_ID; a repeated id makes Add throw while loading.
		/// </summary>
		public Dictionary<string, DataDialogOne> dialogDic = new Dictionary<string, DataDialogOne>();
		public List<DataDialogOne> dialogNowForCareerModeNow = new List<DataDialogOne>();
		int dialogIndex;
		public DataDialog(DbAccess db):base(db){
			SqliteDataReader reader = _db.SelectAll("Dialog");
			while(reader.Read()){
				dialogDic.Add((string)reader["Dialog_ID"], new DataDialogOne(reader));
			}
			reader.Close();
		}
		public void RefreshDialogNowForCareerMode(){
			dialogNowForCareerModeNow.Clear();
			dialogIndex = 0;
			foreach(DataDialogOne one in dialogDic.Values){
				// Reads the current career row at call time, so call this after the career race
				// changes.
				if(one.m_Mode_ID == DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID){
					dialogNowForCareerModeNow.Add(one);
				}
			}
		}
		public DataDialogOne GetDialogDataInList(){
			// Moves the cursor past the line it returns; reading past the end throws
			// ArgumentOutOfRangeException, so check IsEndDialogInList first.
			return dialogNowForCareerModeNow[dialogIndex++];
		}
		public bool IsEndDialogInList(){
			return dialogIndex >= dialogNowForCareerModeNow.Count;
		}
	}
	public class DataDialogOne{
		public int m_Mode_ID;
		public string m_Character_ID;
		public string m_Content;
		//"left" 或 "right"
		public string m_Left_Right;
		public DataDialogOne(SqliteDataReader data){
			m_Mode_ID = (int)data["Mode_ID"];
			m_Character_ID = (string)data["Character_ID"];
			m_Content = (string)data["Content"];
			m_Left_Right = (string)data["Left_Right"];
		}
	}
	/// <summary>
	/// Speakers and career rivals by Character_ID.
	/// </summary>
	public class DataCharacter:DataBase{
		public Dictionary<string, DataCharacterOne> characterDic = new Dictionary<string, DataCharacterOne>();
		public DataCharacter(DbAccess db):base(db){
			SqliteDataReader reader = _db.SelectAll("Character");
			while(reader.Read()){
				DataCharacterOne one = new DataCharacterOne();
				one.m_Name = (string)reader["Name"];
				characterDic.Add((string)reader["Character_ID"], one);
			}
			reader.Close();
		}
	}
	public class DataCharacterOne{
		public string m_Name;
	}
}
