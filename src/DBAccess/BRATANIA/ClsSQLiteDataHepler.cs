/*
 * Opens one SQLite connection to SCANINFO.db in ClsGlobal.xmlConfigPath. When that file did not
 * exist yet, it builds the schema by running SCANINFO.sql and deletes the file again if that
 * fails. DataExecute and DataQuery run raw SQL text on that single connection and enlist the
 * transaction begun by BeginTrans, if there is one; CommitTrans or RollBackTrans ends that
 * transaction and clears it. Errors are logged through ClsGlobal.objErrorControl and reported as
 * -1 or null instead of being thrown. The static ConnectionStringtempDB is rewritten by each new
 * instance.
 */
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;


namespace DBAccess.BRATANIA
{
	/// <summary>
	/// ClsSQLiteDataHepler 的摘要说明。
	/// 本地SQLite数据库（程序目录下的SCANINFO.db），数据库文件不存在时按SCANINFO.sql建表
	/// </summary>
	public class ClsSQLiteDataHepler 
	{
		/// <summary>
		/// ConnectionStringtempDB
		/// </summary>
		public static string ConnectionStringtempDB = string.Empty;
		private SqliteConnection objConnection = new SqliteConnection();
		private SqliteTransaction objTransaction = null;

		/// <summary>
		/// 默认接点名称：EU0001001
		/// </summary>
		public string configTypeName = "";
		/// <summary>
		/// ClsSQLiteDataHepler 设定DB连接
		/// </summary>
		public ClsSQLiteDataHepler()
		{
			string dbfile = ClsGlobal.xmlConfigPath + "/SCANINFO.db";
			// Checked before Open, since opening the connection creates a missing database file.
			bool isNew = !File.Exists(dbfile);
			ConnectionStringtempDB = "Data Source=" + dbfile;
			configTypeName = ClsGlobal.ConfigTypeName;

			objConnection.ConnectionString = ConnectionStringtempDB;
			objConnection.Open();
			if (isNew)
			{
				try
				{
					SqliteCommand objCommand = new SqliteCommand(File.ReadAllText(ClsGlobal.xmlConfigPath + "/SCANINFO.sql"), objConnection);
					objCommand.ExecuteNonQuery();
				}
				catch
				{
					//建表失败时删除数据库文件，下次仍按SCANINFO.sql建表
					objConnection.Close();
					File.Delete(dbfile);
					// The rethrow leaves construction failed, so no instance without tables is
					// handed out.
					throw;
				}
			}
		}

		/// <summary>
		/// BeginTrans 保存前，开启数据库			
		/// </summary>		
		public void BeginTrans() 
		{
			if (objConnection.State != ConnectionState.Open)                 
				objConnection.Open();
						
			objTransaction = objConnection.BeginTransaction();
		}

		/// <summary>
		/// CommitTrans 保存后，将开启数据库关闭			
		/// </summary>
		public void CommitTrans() 
		{
			// Needs a prior BeginTrans; clearing the field afterwards lets later commands run
			// outside any transaction.
			objTransaction.Commit();
			objTransaction = null;					
		}

		/// <summary>
		/// RollBackTrans 保存时发生错误，将数据回滚			
		/// </summary>
		public void RollBackTrans() 
		{
			objTransaction.Rollback();
			objTransaction = null;					
		}
		
		/// <summary>
		/// 此方法执行任何的SQL语句
		/// </summary>
		/// <param name="SQLStr">SQL文件</param>
		/// <returns>该语句影响的行数，出错为-1</returns>		
		public int DataExecute(string SQLStr)
		{
			SqliteCommand objCommand = new SqliteCommand(SQLStr, objConnection);

			if (objTransaction != null) 
			{
				objCommand.Transaction = objTransaction;
			}

			int intNum = 0;
			try
			{
				//执行任何的SQL语句
				intNum = objCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				ClsGlobal.objErrorControl.WriteErrorLog("EU0001009","ClsSQLiteDataHepler DataExecute发生错误",ex.Message + SQLStr,configTypeName);

				// -1 keeps a failure apart from a statement that changed 0 rows.
				intNum = -1;
			}

			return intNum; //返回，该语句影响的行数
		}

		/// <summary>
		/// 此方法执行任何的查询语句
		/// </summary>
		/// <param name="SQLStr">SQL文件</param>
		/// <returns>查询结果，出错为null</returns>		
		public System.Data.DataTable DataQuery(string SQLStr)
		{
			SqliteDataAdapter objDA = new SqliteDataAdapter(SQLStr, objConnection);

			if (objTransaction != null) 
			{
				objDA.SelectCommand.Transaction = objTransaction;
			}

			DataTable tbl = new DataTable();
			try
			{
				objDA.Fill(tbl);				
			}
			catch(Exception ex)
			{
				ClsGlobal.objErrorControl.WriteErrorLog("EU0001003","ClsSQLiteDataHepler DataQuery发生错误",ex.Message+SQLStr,configTypeName);
				// null keeps a failure apart from a query that returned an empty table.
				tbl = null;
			}

			return tbl;
		}
	}
}
