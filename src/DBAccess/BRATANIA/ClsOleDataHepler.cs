/*
 * Wraps one OleDb connection to the Jet database SCANINFO.mdb in the application's startup folder,
 * opened in the constructor and shared by every command the instance runs. An optional transaction
 * lives in objTransaction: BeginTrans creates it, DataExecute, DataQuery, ExecuteSP, ExecuteReader
 * and ExecuteScalar attach it to their commands while it is set, and CommitTrans or RollBackTrans
 * end it and clear it. The execution methods log failures through ClsGlobal.objErrorControl and
 * return -1, 0 or null instead of throwing. The static Get* helpers read one named column from an
 * IDataReader and map DBNull to a default value.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;


namespace DBAccess.BRATANIA
{
	/// <summary>
	/// ClsOleDataHepler 的摘要说明。
	/// </summary>
	public class ClsOleDataHepler 
	{
		/// <summary>
		/// ConnectionStringtempDB
		/// </summary>
		public static string ConnectionStringtempDB = string.Empty;
		/// <summary>
		/// Created unopened here; the constructor gives it the connection string and opens it, so
		/// each instance holds one open connection from construction onward.
		/// </summary>
		private OleDbConnection objConnection = new OleDbConnection();
		/// <summary>
		/// Null whenever no transaction is active; between CommitTrans or RollBackTrans and the
		/// next BeginTrans, commands run outside any transaction.
		/// </summary>
		private OleDbTransaction objTransaction = null;
		/// <summary>
		/// Stamped at construction and again after each DataExecute, whether the statement
		/// succeeded or not.
		/// </summary>
		private DateTime insertdatetime;	//插入时间

		/// <summary>
		/// 默认接点名称：EU0001001
		/// </summary>
		public string configTypeName = "";
		/// <summary>
		/// ClsOleDataHepler 设定DB连接
		/// </summary>
		public ClsOleDataHepler()
		{
			// Every new instance rewrites this static field, so all instances share the same path
			// built from Application.StartupPath.
			ConnectionStringtempDB = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + "\\SCANINFO.mdb";
			configTypeName = ClsGlobal.ConfigTypeName;

			objConnection.ConnectionString = ConnectionStringtempDB;
			// Open throws if the .mdb file cannot be opened; that exception leaves the
			// constructor, so no instance is produced.
			objConnection.Open();
			insertdatetime = System.DateTime.Now;
		}
		
		/// <summary>
		/// 返回数据库连接字符串
		/// </summary>
		/// <returns></returns>		
		public string getConnectionstring() 
		{
			return objConnection.ConnectionString;
		}


		/// <summary>
		/// getConnection
		/// </summary>
		/// <returns>数据库连接情况</returns>		
		public OleDbConnection getConnection()
		{
			//当数据库连接关闭时，从新打开
			if (objConnection.State == ConnectionState.Closed) 
                  objConnection.Open();

            // Reopens only from the Closed state; a connection in any other state is returned as
            // it is.
            return objConnection;
		}

		/// <summary>
		/// 设置事务				当全面开始时，对交易登录与运煰手续做出交易措施
		/// </summary>
		/// <param name="spCMD">状态内容</param>		
		public void setTransaction(OleDbCommand spCMD)
		{
			if (objTransaction != null)
			{
				spCMD.Transaction = objTransaction;
			}
		}

		/// <summary>
		/// BeginTrans 保存前，开启数据库			
		/// </summary>		
		public void BeginTrans() 
		{
			// Opens the connection first because BeginTransaction needs an open connection, for
			// example after a reader from ExecuteReader has closed it.
			if (objConnection.State != ConnectionState.Open)                 
				objConnection.Open();
						
			objTransaction = objConnection.BeginTransaction();
		}

		/// <summary>
		/// CommitTrans 保存后，将开启数据库关闭			
		/// </summary>
		public void CommitTrans() 
		{
			// Must follow BeginTrans: with no active transaction objTransaction is null, so this
			// call throws NullReferenceException.
			objTransaction.Commit();
			objTransaction = null;					
        }

		/// <summary>
		/// RollBackTrans 保存时发生错误，将数据回滚			
		/// </summary>
		public void RollBackTrans() 
		{
			// Same precondition as CommitTrans; clearing the field afterwards lets later commands
			// run outside any transaction.
			objTransaction.Rollback();
			objTransaction = null;					
        }
		
		/// <summary>
		/// 此方法执行任何的SQL语句
		/// </summary>
		/// <param name="SQLStr">SQL文件</param>
		/// <returns>执行任何的SQL语句是否成功</returns>		
		public int DataExecute(string SQLStr)
		{
            // The command uses objConnection in whatever state it is; if it is closed,
            // ExecuteNonQuery throws and the catch below turns that into -1.
            OleDbCommand objCommand = new OleDbCommand(SQLStr, objConnection);

			if (objTransaction != null) 
			{
				objCommand.Transaction = objTransaction;
			}

			int intNum = 0;
			try
			{
                //执行任何的SQL语句
                intNum=objCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				ClsGlobal.objErrorControl.WriteErrorLog("EU0001009","ClsOldDataHepler DataExecute发生错误",ex.Message + SQLStr,configTypeName);

				// -1 marks failure; on success the count reported by ExecuteNonQuery is returned,
				// e.g. 3 for an UPDATE that touches three rows.
				intNum = -1;
			}
			// Set after both success and failure, so it records the last attempt, not the last
			// successful write.
			insertdatetime = System.DateTime.Now; //数据库的链接时间追加

			return intNum; //返回，该语句影响的行数
		}

		/// <summary>
		/// 此方法执行任何的查询语句
		/// </summary>
		/// <param name="SQLStr">SQL文件</param>
		/// <returns>执行任何的查询语是否成功</returns>		
		public System.Data.DataTable DataQuery(string SQLStr)
		{
			if(objConnection == null)
			{
				ClsGlobal.objErrorControl.WriteErrorLog("EU0001011","ClsOldDataHepler DataQuery发生错误","objConnection is null,"+ ConnectionStringtempDB,configTypeName);
				return null;
			}

			// The adapter opens a closed connection for Fill and closes it again, so queries work
			// even when objConnection is closed.
			OleDbDataAdapter oleDA = new OleDbDataAdapter(SQLStr,objConnection);			
			
			if(oleDA == null)
			{
				ClsGlobal.objErrorControl.WriteErrorLog("EU0001012","ClsOldDataHepler DataQuery发生错误","oleDA is null,"+SQLStr,configTypeName);
				return null;
			}


			if (objTransaction != null) 
			{
				oleDA.SelectCommand.Transaction = objTransaction;
			}

			DataTable tbl=new DataTable ();
			//通过Fill（）方法，创建dataset对象
			try
			{
				oleDA.Fill(tbl);				
			}
			catch(Exception ex)
			{
				ClsGlobal.objErrorControl.WriteErrorLog("EU0001003","ClsOldDataHepler DataQuery发生错误",ex.Message+SQLStr,configTypeName);
				// Null means the query failed and was logged; an empty table means it ran and
				// matched no rows, so callers test for null first.
				tbl = null;
			}

            return tbl ;
		}
		
		/// <summary>
		/// 执行已经存在的存储过程
		/// </summary>
		/// <param name="cmdText">存储过程名</param>
		/// <returns>返回数据行数。</returns>		
		public int ExecuteSP(string cmdText)
		{
			OleDbCommand cmd = new OleDbCommand();

			int resultCode = 0;

			try
			{
				// cmdText is taken only as the procedure name and no parameters are added, so only
				// parameterless procedures can be called this way.
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = cmdText;
                
				cmd.Connection = objConnection;
				
				if (objTransaction != null) 
				{
					cmd.Transaction = objTransaction;
				}

				resultCode = cmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				ClsGlobal.objErrorControl.WriteErrorLog("EU0001005","ClsOldDataHepler ExecuteSP发生错误",ex.Message+cmdText,configTypeName);
			}

			// Stays 0 when an exception was caught, the same value a successful call that affects
			// no rows returns.
			return resultCode; 
		}
        
		/// <summary>
		/// 此方法执行任何的查询语句，并返回OleDbDataReader类。
		/// </summary>
		/// <param name="cmdType">CommandType，例如：StoredProcedure，Sql语句</param>
		/// <param name="cmdText">存储过程名或SQL语句</param>
		/// <param name="commandParameters">输入或输出参数</param>
		/// <returns>返回OleDbDataReader类。</returns>		
		public OleDbDataReader ExecuteReader(CommandType cmdType,string cmdText, params OleDbParameter[] commandParameters)
		{
			OleDbCommand cmd = new OleDbCommand();
			OleDbDataReader reader=null;
			try
			{
				// No transaction is passed to PrepareCommand; the active one, if any, is attached
				// just below.
				PrepareCommand(cmd, null,cmdType,cmdText ,commandParameters);
				
				if (objTransaction != null) 
				{
					cmd.Transaction = objTransaction;
				}
				
				// CloseConnection ties the shared connection to the reader: closing the reader
				// closes objConnection, and later DataExecute, ExecuteSP or ExecuteScalar calls
				// need getConnection or BeginTrans to reopen it first.
				reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				// Clearing the parameters lets the OleDbParameter objects passed in be added to
				// another command later, since a parameter can belong to only one collection at a
				// time.
				cmd.Parameters.Clear();
			}
			catch(Exception ex)
			{
				ClsGlobal.objErrorControl.WriteErrorLog("EU0001002","ClsOldDataHepler ExecuteReader发生错误",ex.Message+cmdText,configTypeName);
			}			

			return reader;
		}

		/// <summary>
		/// 此方法执行任何的查询语句，并返回第一行object类。
		/// </summary>
		/// <param name="cmdType">CommandType，例如：StoredProcedure，Sql语句</param>
		/// <param name="cmdText">存储过程名或SQL语句</param>
		/// <param name="commandParameters">输入或输出参数</param>
		/// <returns>返回第一行第一列的值。</returns>		
		public object ExecuteScalar(CommandType cmdType,string cmdText, params OleDbParameter[] commandParameters)
		{
			OleDbCommand cmd = new OleDbCommand();
			object objValue=null;

			try
			{
				PrepareCommand(cmd, null,cmdType,cmdText ,commandParameters);

				if (objTransaction != null) 
				{
					cmd.Transaction = objTransaction;
				}
				 
				// Gives the first column of the first row, null if there are no rows, and
				// DBNull.Value for a null database value.
				objValue = cmd.ExecuteScalar();
			
				cmd.Parameters.Clear();
			}
			catch(Exception ex)
			{
				ClsGlobal.objErrorControl.WriteErrorLog("EU0001002","ClsOldDataHepler发生错误",ex.Message+cmdText,configTypeName);
			}	

			// Null here can mean either no rows or a logged failure; the two cases are not told
			// apart.
			return objValue;
		}	

		/// <summary>
		/// 设定SQL命令
		/// </summary>
		/// <param name="cmd">OleDbCommand</param>
		/// <param name="trans">OleDb可传输数据</param>
		/// <param name="cmdType">CommandType SQL命令类型</param>
		/// <param name="cmdText">CommandText SQL命令</param>
		/// <param name="cmdParms">SQL命令参数</param>	
		private void PrepareCommand(OleDbCommand cmd, OleDbTransaction trans,CommandType cmdType, string cmdText, OleDbParameter[] cmdParms)
		{
			cmd.Connection = objConnection;
			cmd.CommandText = cmdText;				

			if (trans != null)	cmd.Transaction = trans;

			cmd.CommandType = cmdType;

			if (cmdParms != null)
			{
				foreach (OleDbParameter parm in cmdParms)
					cmd.Parameters.Add(parm);
			}
		}

		/// <summary>
		/// GetBoolean
		/// </summary>
		/// <param name="rdr">IDataReader</param>
		/// <param name="columnName">GETID</param>
		/// <returns></returns>		
		public static bool GetBoolean(IDataReader rdr, string columnName) 
		{
			// GetOrdinal throws if the column name is not in the result set; the DBNull check only
			// covers columns that exist.
			int ordinal = rdr.GetOrdinal(columnName);
			if (rdr.IsDBNull(ordinal)) 
			{
				return false;
			}
			// Convert.ToBoolean also accepts numbers, so 0 gives false and any other number gives
			// true.
			return Convert.ToBoolean(rdr[ordinal]);
		}
	
		/// <summary>
		/// GetBytes
		/// </summary>
		/// <param name="rdr">IDataReader</param>
		/// <param name="columnName">GetOrdinal</param>
		/// <returns></returns>		
		public static byte[] GetBytes(IDataReader rdr, string columnName) 
		{
			int ordinal = rdr.GetOrdinal(columnName);
			if (rdr.IsDBNull(ordinal)) 
			{
				return null;
			}
			// The column must hold a byte array; any other type throws InvalidCastException.
			return (byte[])rdr[ordinal];
		}
		
		/// <summary>
		/// GetDateTime
		/// </summary>
		/// <param name="rdr">IDataReader</param>
		/// <param name="columnName">GetOrdinal</param>
		/// <returns></returns>		
		public static DateTime GetDateTime(IDataReader rdr, string columnName) 
		{
			int ordinal = rdr.GetOrdinal(columnName);
			if (rdr.IsDBNull(ordinal)) 
			{
				// DBNull maps to DateTime.MinValue, which callers must treat as "no date".
				return DateTime.MinValue;
			}
			return (DateTime)rdr[ordinal];
		}		


		/// <summary>
		/// GetUtcDateTime
		/// </summary>
		/// <param name="rdr">IDataReader</param>
		/// <param name="columnName">GetOrdinal</param>
		/// <returns></returns>		
		public static DateTime GetUtcDateTime(IDataReader rdr, string columnName) 
		{
			int ordinal = rdr.GetOrdinal(columnName);
			if (rdr.IsDBNull(ordinal)) 
			{
				return DateTime.MinValue;
			}
			// SpecifyKind only relabels the value as UTC without shifting it, so 10:00 stays 10:00
			// with Kind set to Utc.
			return DateTime.SpecifyKind((DateTime)rdr[ordinal], DateTimeKind.Utc);
		}
		
		/// <summary>
		/// GetNullableDateTime 与实物相区分，存放在可以为空的DATATYLY里
		/// </summary>
		/// <param name="rdr">IDataReader</param>
		/// <param name="columnName">getordinal</param>
		/// <returns></returns>		
		public static DateTime? GetNullableDateTime(IDataReader rdr, string columnName) 
		{
			int ordinal = rdr.GetOrdinal(columnName);
			if (rdr.IsDBNull(ordinal)) 
			{
				return null;
			}

			return (DateTime?)rdr[ordinal];
		}

		/// <summary>
		/// GetNullableUtcDateTime
		/// </summary>
		/// <param name="rdr">IDataReader</param>
		/// <param name="columnName">GetOrdinal</param>
		/// <returns></returns>		
		public static DateTime? GetNullableUtcDateTime(IDataReader rdr, string columnName) 
		{
			int ordinal = rdr.GetOrdinal(columnName);
			if (rdr.IsDBNull(ordinal)) 
			{
				return null;
			}
			return DateTime.SpecifyKind((DateTime)rdr[ordinal], DateTimeKind.Utc);
		}
		
		/// <summary>
		/// GetDecimal
		/// </summary>
		/// <param name="rdr">IDataReader</param>
		/// <param name="columnName">getOrdinal</param>
		/// <returns></returns>		
		public static decimal GetDecimal(IDataReader rdr, string columnName) 
		{
			int ordinal = rdr.GetOrdinal(columnName);
			if (rdr.IsDBNull(ordinal)) 
			{
				return 0;
			}
			// Convert.ToDecimal accepts any numeric column type, e.g. an integer 5 gives 5m.
			return Convert.ToDecimal(rdr[ordinal]);
		}

		/// <summary>
		/// GetDouble
		/// </summary>
		/// <param name="rdr">IDataReader</param>
		/// <param name="columnName">GetOrdinal</param>
		/// <returns></returns>		
		public static double GetDouble(IDataReader rdr, string columnName) 
		{
			int ordinal = rdr.GetOrdinal(columnName);
			if (rdr.IsDBNull(ordinal)) 
			{
				return 0;
			}
			// Unlike GetDecimal this is an unboxing cast, so the column must hold a double; a
			// single or decimal value throws InvalidCastException.
			return (double)rdr[ordinal];
		}

		/// <summary>
		/// GetInt
		/// </summary>
		/// <param name="rdr">IDataReader</param>
		/// <param name="columnName">getordinal</param>
		/// <returns></returns>		
		public static int GetInt(IDataReader rdr, string columnName) 
		{
			int ordinal = rdr.GetOrdinal(columnName);
			if (rdr.IsDBNull(ordinal)) 
			{
				return 0;
			}
			// Convert.ToInt32 rounds a fractional value to the nearest even integer on ties, so
			// 2.5 gives 2 and 3.5 gives 4.
			return Convert.ToInt32(rdr[ordinal]);
		}
		
		/// <summary>
		/// GetNullableInt
		/// </summary>
		/// <param name="rdr">IDataReader</param>
		/// <param name="columnName">getOrdinal</param>
		/// <returns></returns>		
		public static int? GetNullableInt(IDataReader rdr, string columnName) 
		{
			int ordinal = rdr.GetOrdinal(columnName);
			if (rdr.IsDBNull(ordinal)) 
			{
				return null;
			}
			// Unboxing cast: the column must hold an Int32; a short or long value throws
			// InvalidCastException.
			return (int?)rdr[ordinal];
		}

		/// <summary>
		/// GetString
		/// </summary>
		/// <param name="rdr">IDataReader</param>
		/// <param name="columnName">GetOrdinal</param>
		/// <returns></returns>		
		public static string GetString(IDataReader rdr, string columnName) 
		{
			int ordinal = rdr.GetOrdinal(columnName);
			if (rdr.IsDBNull(ordinal)) 
			{
				// DBNull reads as an empty string, so callers cannot tell it apart from a stored
				// empty string.
				return string.Empty;
			}
			return (string)rdr[ordinal];
		}
	}
}
