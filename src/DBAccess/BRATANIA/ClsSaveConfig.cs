/*
 * Builds a database configuration XML document from the public fields, saves it, and reads tag
 * values back from it. SaveDatabaseConfig starts from a fixed template, replaces the provider,
 * server, database, user and password texts, and writes
 * <xmlConfigPath>/ini/<configType>config.xml. GetConfigByName reads from the document held in
 * memory, not from disk, so it works only after SaveDatabaseConfig has run on the same instance.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Data.OleDb;
namespace DBAccess.BRATANIA
{
	#region COMMENT
	//***************************************************************
	// File			:	ClsValReadWriteConfig
	// Description	:	描述数据库配置对象模型，完成建立配置文件功能，读取配置文件信息
	//	生成Config连接字符串; 可以继续扩充其它属性
	//***************************************************************
	#endregion
    public class ClsSaveConfig
    {
        public string  sProvider ;
        public string  sDatabaseName;
        public string  sDatabaseServer ;
        public string  sDatabaseUser ;
        public string  sDatabasePassword;
        public XmlDocument doc;
        public  XmlNodeList list;
        #region COMMENT
        //***************************************************************
        // Description	:	建立配置文件
        // Version		:	1.00
        //***************************************************************
        #endregion
        public ClsSaveConfig()
        {
            
        }
        /// <summary>
        /// 建立配置文件
        /// </summary>
        /// <param name="configType"></param>
        public void SaveDatabaseConfig(string configType)
		{
			string xmlPath = ClsGlobal.xmlConfigPath;
			doc = new XmlDocument();  
			// Only the first five elements are overwritten below; the log-file and retention
			// elements keep the template values.
			doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?>"
				+"<config>"
				+"\t<provider>SQLOLEDB.1</provider>"
				+"\t<server>Server</server>"
				+"\t<database>ScanDb</database>"
				+"\t<user>sa</user>"
				+"\t<password></password>"
				+"\t<LogFileDir>Error.log</LogFileDir>"
				+"\t<LogFileSizeLimit>512</LogFileSizeLimit>"
				+"\t<RecentDays>60</RecentDays>"
				+"</config>");
			list= doc.GetElementsByTagName("provider");
			
			list[0].InnerText = sProvider;
            list = doc.GetElementsByTagName("server");
			
			list[0].InnerText = sDatabaseServer;
			
			list= doc.GetElementsByTagName("database");
			
			list[0].InnerText = sDatabaseName;
			
			list= doc.GetElementsByTagName("user");
			
			list[0].InnerText = sDatabaseUser;
			
			list= doc.GetElementsByTagName("password");
			
			list[0].InnerText = sDatabasePassword;
			
			// XmlDocument.Save does not create folders, so the ini directory must already exist.
			// With configType "P_", the file is ini/P_config.xml.
			doc.Save(xmlPath + "/ini/" + configType + "config.xml");
		}
		/// <summary>
		/// 获取配置文件内容
		/// </summary>
		/// <param name="sTagName"></param>
		public string GetConfigByName(string sTagName)
		{
			// Returns the text of the first element with the trimmed tag name. An unknown tag
			// leaves the list empty, so list[0] is null and reading it throws; doc is also null
			// until SaveDatabaseConfig runs.
			string tmpResult=" ";
            list = doc.GetElementsByTagName(sTagName.Trim());
            tmpResult=list[0].InnerText;
			return  tmpResult;
		}

    }
}
