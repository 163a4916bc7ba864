/*
 * Wraps one OleDbConnection and an optional current transaction for running SQL, and reads and
 * writes appSettings entries in the entry assembly's .exe.config under ClsGlobal.xmlConfigPath.
 * The connection string is kept encrypted under the key "connectionstring": GetConnection reads it
 * through ReadConfigString and decrypts it with ClsEncryption.Decrypt, and SaveConnection encrypts
 * and writes it back. After BeginTrans sets the transaction, DataQuery, DataExecute,
 * setTransaction and CallSQLSP attach it to each command until CommitTrans or RollBackTrans clears
 * it. Many failures are written to ClsGlobal.objErrorControl and turned into empty results, false
 * or "ERROR" instead of being thrown.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;
namespace DBAccess.BRATANIA
{
	#region COMMENT
	//***************************************************************
	// File			:	DataConnect
	// Description	:	连接数据库服务器,完成数据查询,表格数据更新,包括批量更新和批量增加。
	//***************************************************************
	#endregion
    public class ClsDataConnect
    {
       /// <summary>
       /// Each instance creates this connection unopened. The constructor that takes an
       /// OleDbConnection replaces it, and the other constructors set its string and open it.
       /// </summary>
       private OleDbConnection objConnection = new OleDbConnection();
  
        /// <summary>
        /// Null means no transaction is active; each command checks it before it runs.
        /// </summary>
        private OleDbTransaction  objTransaction = null;
        /// <summary>
        /// Copied from ClsGlobal.ConfigTypeName and passed with every error log entry.
        /// </summary>
        public string configTypeName = "";//S_,P_
        /// <summary>
        /// The appSettings key under which SaveConnection writes and GetConnection reads the
        /// encrypted connection string.
        /// </summary>
        protected static string  connectionstringname="connectionstring";
        /// <summary>
        /// Reads the stored connection string and opens it through XMLDataConnect(false).
        /// </summary>
        public ClsDataConnect()
        {
            configTypeName = ClsGlobal.ConfigTypeName;
            XMLDataConnect();
        }
        /// <summary>
        /// Opens con exactly as given, without reading or decrypting the config file.
        /// </summary>
        public ClsDataConnect(string con)
        {
            configTypeName = ClsGlobal.ConfigTypeName;
            XMLDataConnect(con);
        }
        /// <summary>
        /// Reads and opens the stored connection the same way XMLDataConnect does, but logs a
        /// failure under EU0001002 instead of EU0001001.
        /// </summary>
        public ClsDataConnect(int i)
        {
            configTypeName = ClsGlobal.ConfigTypeName;
            string connectionstring = string.Empty;
            try
            {//获取连接串
                connectionstring =getConnectionstring();
                // A null or blank string skips the open, so the connection stays closed and no
                // error is logged.
                if (connectionstring != null && (connectionstring.Trim().Length > 0))
                {
                    // Closing first is required because an OleDbConnection accepts a new
                    // ConnectionString only while it is closed.
                    if (objConnection.State != ConnectionState.Closed)
                    {
                        objConnection.Close();
                    }
                    objConnection.ConnectionString = connectionstring;
                    objConnection.Open();
                }
            }
            catch (Exception ex)
            {
                ClsGlobal.objErrorControl.WriteErrorLog("EU0001002", "数据库连接出错！", ex.Message, configTypeName);
            }
        }
        /// <summary>
        /// Uses the caller's connection in whatever state it is. configTypeName keeps its initial
        /// value instead of being copied from ClsGlobal.
        /// </summary>
        public ClsDataConnect(OleDbConnection objConnect)
        {
            this.objConnection = objConnect;
        }
        public ClsDataConnect(bool isChange)
        {
            configTypeName = ClsGlobal.ConfigTypeName;
            XMLDataConnect(isChange);
        }
        /// <summary>
        /// 获取连接串
        /// </summary>
        public static string getConnectionstring()
        {
           return GetConnection();

        }

		/// <summary>
		/// Opens only a closed connection and logs an open failure instead of throwing it. The
		/// return value is true for any state other than Closed.
		/// </summary>
		public virtual bool OpenConnection()
		{
			if(objConnection.State == ConnectionState.Closed)
			{
                try
                {
                    objConnection.Open();
                }
                catch (Exception ex)
                {
                    ClsGlobal.objErrorControl.WriteErrorLog("EU0008001", "重新数据库连接出错！", ex.Message, configTypeName);
                }
			}
            return !(objConnection.State == ConnectionState.Closed);

		}
        /// <summary>
        /// 获取连接
        /// </summary>
		public virtual OleDbConnection getConnection()
		{
			// Unlike OpenConnection, a failure to open is thrown to the caller here.
			if(objConnection.State == ConnectionState.Closed)
				objConnection.Open();
			return objConnection;
		}
		public virtual void XMLDataConnect()
		{
			this.XMLDataConnect(false);
		}
        //连接
		public virtual void XMLDataConnect(bool isChange)
		{
			string connectionstring =string.Empty;
			try
			{
                connectionstring = getConnectionstring();
                if ((connectionstring==null || connectionstring.Trim().Length == 0) || isChange)
                {
                }
				// When the stored string is null or blank, nothing is opened and nothing is
				// logged.
				if(connectionstring != null && (connectionstring.Trim().Length > 0))
				{
					if(objConnection.State != ConnectionState.Closed)
					{
						objConnection.Close();
					}
					objConnection.ConnectionString = connectionstring;
					objConnection.Open();
				}
			}
			catch(Exception ex)
			{
				ClsGlobal.objErrorControl.WriteErrorLog("EU0001001","数据库连接出错！",ex.Message,configTypeName);
			}
		}
        /// <summary>
        /// Replaces the connection string with con and opens it. A failure is logged under the same
        /// code as the config-file path.
        /// </summary>
        public virtual void XMLDataConnect(string con)
        {
            string connectionstring = string.Empty;
            try
            {
                if (objConnection.State != ConnectionState.Closed)
                {
                    objConnection.Close();
                }
                objConnection.ConnectionString = con;
                objConnection.Open();
            }
            catch (Exception ex)
            {
                ClsGlobal.objErrorControl.WriteErrorLog("EU0001001", "数据库连接出错！", ex.Message, configTypeName);
            }
        }
        /// <summary>
        /// 查询
        /// </summary>
		public virtual DataSet DataQuery( string SQLStr)
		{
			// Fills a table named "default". On an error, the message and SQL text are logged and
			// the empty or partly filled DataSet is still returned, so a failed query looks like
			// one that returned no rows.
			DataSet Dset=new DataSet();
            // Fill opens a closed connection itself and closes it again afterwards, so this works
            // even when the connection is not open.
            OleDbDataAdapter objAdapter = new OleDbDataAdapter(SQLStr, objConnection);
			// A command run on a connection with a pending local transaction must carry that
			// transaction or OleDb refuses to execute it.
			if(objTransaction!= null)
				objAdapter.SelectCommand.Transaction = objTransaction;
			try
			{
				objAdapter.Fill(Dset,"default");
			}
			catch(Exception ex)
			{
                ClsGlobal.objErrorControl.WriteErrorLog("EU0001002", "DataConnect发生错误", ex.Message + SQLStr, configTypeName);			
			}
			return Dset;
		}
        //查询
        public virtual DataSet DataQuery(string SQLStr, string TableName)
        {
            // Works the same as the one-argument DataQuery, but the rows land in
            // Dset.Tables[TableName].
            DataSet Dset = new DataSet();
            OleDbDataAdapter objAdapter = new OleDbDataAdapter(SQLStr, objConnection);
            if (objTransaction != null)
                objAdapter.SelectCommand.Transaction = objTransaction;
            try
            {
                objAdapter.Fill(Dset, TableName);
            }
            catch (Exception ex)
            {
                //记录日志
                ClsGlobal.objErrorControl.WriteErrorLog("EU0001002", "DataConnect发生错误", ex.Message + SQLStr, configTypeName);	
            }
            return Dset;
        }
		/// <summary>
		/// 执行sql语句，不返回结果集
		/// </summary>
		public virtual bool DataExecute(string SQLStr)
		{
			// Returns true only when at least one row is affected. An UPDATE that matches nothing
			// returns 0, and statements other than INSERT, UPDATE or DELETE return -1, so both
			// give false just like an error.
			try
			{
                // Unlike the adapter in DataQuery, ExecuteNonQuery does not open the connection;
                // on a closed connection it throws, and the catch turns that into false.
                OleDbCommand objCmd = new OleDbCommand(SQLStr, objConnection);
				if(objTransaction != null)
					objCmd.Transaction = objTransaction;
				if(objCmd.ExecuteNonQuery() > 0)
				{
					return true;
				}
				return false;
			}
			catch(Exception ex)
			{
                ClsGlobal.objErrorControl.WriteErrorLog("EU0001002", "DataConnect发生错误", ex.Message + SQLStr, configTypeName);	
				return false;
			}
		}
        /// <summary>
        /// Lets callers that build their own commands join the current transaction.
        /// </summary>
        public virtual void setTransaction(OleDbCommand spCMD)
        {
            if (objTransaction != null)
                spCMD.Transaction = objTransaction;
        }
        /// <summary>
        /// 执行sp语句，返回输出参数值
        /// </summary>
		public string CallSQLSP(string spName,CommandType ctype,OleDbParameter[] parames)
		{
			OleDbParameter param = null;
			if(objConnection.State == ConnectionState.Closed)  objConnection.Open();
			try
			{
                OleDbCommand spCMD = new OleDbCommand(spName, objConnection);
				spCMD.CommandType = ctype;
				if(objTransaction != null) spCMD.Transaction = objTransaction;
				if(parames != null && parames.Length > 0)
				{
					for(int i=0; i<parames.Length ; i++)
					{
						spCMD.Parameters.Add(parames[i]);
						// Only ParameterDirection.Output is captured; InputOutput and ReturnValue
						// parameters are not returned.
						if(parames[i].Direction == ParameterDirection.Output)
							param = parames[i];
					}
				}
				spCMD.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
                ClsGlobal.objErrorControl.WriteErrorLog("EU0001002", "DataConnect发生错误", ex.Message + spName, configTypeName);	
				return "ERROR";
			}
			// The output value is read after ExecuteNonQuery, once the provider has filled it in.
			if(param == null)
				return string.Empty;
			else
				return param.Value.ToString();
		}
        //重载
        public void DataExecute(string SQLStr,OleDbParameter Parmeter)
        {
            OleDbCommand objCmd = new OleDbCommand(SQLStr, objConnection);
            if (objTransaction != null)
                objCmd.Transaction = objTransaction;
            objCmd.Parameters.Add(Parmeter);
            objCmd.ExecuteNonQuery();
        }
        /// <summary>
        /// 启用事务
        /// </summary>

		public virtual void BeginTrans()
		{
			// Opens the connection if needed and stores the new transaction, which every later
			// command picks up.
			if(objConnection.State != ConnectionState.Open)
				objConnection.Open();
			objTransaction = objConnection.BeginTransaction();
		}
        /// <summary>
        /// 提交事务
        /// </summary>
		public virtual void CommitTrans()
		{
			// Must follow BeginTrans, since objTransaction is dereferenced directly. Clearing it
			// afterwards makes later commands run outside any transaction.
			objTransaction.Commit();
			objTransaction = null;
		}
        /// <summary>
        /// 回滚事务
        /// </summary>
		public virtual void RollBackTrans()
		{
			// Must also follow BeginTrans; it clears the transaction just as CommitTrans does.
			objTransaction.Rollback();
			objTransaction = null;
		}        
        /// <summary>
        /// 保存连接配置
        /// </summary>
        /// <param name="sConnectString"></param>
        public static void SaveConnection(string sConnectString)
        {
            try
            {
                // For an entry assembly named App, this gives <xmlConfigPath>/App.exe.config.
                string path = ClsGlobal.xmlConfigPath + "/" + System.Reflection.Assembly.GetEntryAssembly().GetName().Name + ".exe.config";
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlNodeList list = doc.SelectNodes("configuration/appSettings/add");
                bool flag = false;
                foreach (XmlNode node in list)
                {
                    // string.Equals compares ordinally and is case-sensitive, and only the first
                    // match is changed.
                    if (node.Attributes["key"].Value.Equals(connectionstringname))
                    {
                        node.Attributes["value"].Value = ClsEncryption.Encrypt(sConnectString);
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    XmlElement node = doc.CreateElement("add");
                    node.SetAttribute("key", connectionstringname);
                    node.SetAttribute("value", ClsEncryption.Encrypt(sConnectString));
                    doc.SelectSingleNode("configuration").SelectSingleNode("appSettings").AppendChild(node);
                }
                doc.Save(path);
                doc = null;
            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogInfo("写config发生错误" + connectionstringname);
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
            }
        }
        /// <summary>
        /// 获取连接
        /// </summary>
        public static string GetConnection()
        {
            // Decrypt returns its input unchanged when that input is not hex-encoded DES output,
            // so a plain-text connection string in the file is used as it is.
            string sConnectString=string.Empty;
            sConnectString = ClsEncryption.Decrypt(ReadConfigString(connectionstringname));
            return sConnectString;
        }
  
        /// <summary>
        /// 保存设置
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void SaveConfigString(string name, string value)
        {
            try
            {
                string path = ClsGlobal.xmlConfigPath + "/" + System.Reflection.Assembly.GetEntryAssembly().GetName().Name + ".exe.config";
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlNodeList list = doc.SelectNodes("configuration/appSettings/add");
                bool flag = false;
                foreach (XmlNode node in list)
                {
                    if (node.Attributes["key"].Value.Equals(name))
                    {
                        node.Attributes["value"].Value = value;
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    XmlElement node = doc.CreateElement("add");
                    node.SetAttribute("key", name);
                    node.SetAttribute("value", value);
                    doc.SelectSingleNode("configuration").SelectSingleNode("appSettings").AppendChild(node);
                }
                doc.Save(path);
            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogInfo("写config发生错误" + name);
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
            }

        }
        /// <summary>
        /// 读取设置
        /// </summary>
        /// <param name="name"></param>
        public static string  ReadConfigString(string name)
        {
            string sValue=string.Empty;
            try
            {
                string path = ClsGlobal.xmlConfigPath + "/" + System.Reflection.Assembly.GetEntryAssembly().GetName().Name + ".exe.config";
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlNodeList list = doc.SelectNodes("configuration/appSettings/add");
               foreach (XmlNode node in list)
                {
                    if (node.Attributes["key"].Value.Equals(name))
                    {
                       sValue=node.Attributes["value"].Value;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogInfo("read config发生错误" + sValue);
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
            }
            return sValue;
        
        }
        /// <summary>
        /// Writes the value unencrypted, following the same steps as SaveConfigString.
        /// </summary>
        public static void SavePlainConfigString(string name, string value)
        {
            try
            {
                string path = ClsGlobal.xmlConfigPath + "/" + System.Reflection.Assembly.GetEntryAssembly().GetName().Name + ".exe.config";
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlNodeList list = doc.SelectNodes("configuration/appSettings/add");
                bool flag = false;
                foreach (XmlNode node in list)
                {
                    if (node.Attributes["key"].Value.Equals(name))
                    {
                        node.Attributes["value"].Value = value;
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    XmlElement node = doc.CreateElement("add");
                    node.SetAttribute("key", name);
                    node.SetAttribute("value", value);
                    doc.SelectSingleNode("configuration").SelectSingleNode("appSettings").AppendChild(node);
                }
                doc.Save(path);
                doc.Save(path);
            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogInfo("写config发生错误" + name);
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
            }
        }

    }
}
