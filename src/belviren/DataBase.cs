/*
 * Base for table wrappers, keeping the shared DbAccess in _db for subclasses.
 */
namespace belviren{
	public class DataBase
	{
		//数据库
		protected DbAccess _db;
		
		public DataBase(DbAccess db)
		{
			_db = db;
		}
	}
}
