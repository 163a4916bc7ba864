/*
 * Keeps one static copy of the application's settings and moves it between ClsGlobal and the
 * configuration store reached through ClsDataConnect. Freshvalues first copies ClsGlobal's current
 * values through initValues and then overwrites each field from the store. Savevalues writes the
 * fields to the store as strings, and FreshGlobalValues pushes them back into ClsGlobal. Every
 * field is static, so all callers share one set of values, and a key name must be the same in the
 * load and save lists for a value to round-trip. Booleans are stored as "Y" or "N" and numbers as
 * their ToString text, and a missing or empty entry is read back as the marker "NULLVALUE".
 */
using DBAccess.BRATANIA;
using System.Configuration;

namespace Control.DORREVIK
{
	/// <summary>
	/// Holds only static state; the public constructor makes an instance that has no fields of its
	/// own.
	/// </summary>
	public class ClsParameterControl
	{
		/// <summary>
		/// These initializers are the values seen only until Freshvalues runs; after it, a key with
		/// no stored entry leaves the field at 0, false or empty rather than at the value given
		/// here.
		/// </summary>
		public static string defaultComPort = "COM1";

		public static bool isLocalBackup = true;

		public static string defaultSkinName = "";

		public static string defaultInterfaceType = "";

		public static bool isAutoRunOnStart = false;

		public static int defaultBaudRate = 38400;

		public static bool isBarcodeRepeat = true;

		public static string defaultUsedSoftware = "default";

		public static bool isInsertSoftwareDB = false;

		public static int defaultNumber = 0;

		public static string defaultPayURL = "";

		public static string defaultPaymerid = "";

		public static string defaultPayPass = "";

		public static int defaultSocketPort = 10000;

		public static bool isLocalQuery = true;

		public static bool isInsertDB = false;

		public static string ssFileSaveDir = "";

		public static string ssFileSendDir = "";

		public static int defaultBarcodeLeftUseNum = 0;

		public static int defaultBarcodeLeftCutNum = 0;

		public static int defaultBarcodeRightUseNum = 0;

		public static int defaultBarcodeRightCutNum = 0;

		public static bool isDevelop = false;

		/// <summary>
		/// Takes its first value from ClsGlobal when this class is first initialized, before any
		/// load from the store.
		/// </summary>
		public static string defaultinterfaceVer = ClsGlobal.defaultinterfaceVerBL5_0;

		/// <summary>
		/// 是否显示数据库设置右侧边栏
		/// </summary>
		public static bool defaultShowDBSetting = true;

		/// <summary>
		/// 光标持续时间间隔ms
		/// </summary>
		public static int defaultCursorBlankTime = 1000;

		/// <summary>
		/// 是否显示文件设置右侧边栏
		/// </summary>
		public static bool defaultShowFileSetting = false;

		/// <summary>
		/// 默认的统计方式
		/// </summary>
		public static int defaultStatisticalType = 0;
		/// <summary>
		/// 默认的批次查询的统计方式
		/// </summary>
		public static int defaultQueryStatisticType = 0;

		/// <summary>
		/// 默认的app title
		/// </summary>
		public static string defaultAppTitle = "";

		public static bool isQuestData = false;

		public static bool ProcessLotDateLine = false;

		public ClsParameterControl()
		{
		}

		/// <summary>
		/// 初始化参数
		/// </summary>
		public static void initValues()
		{
			try
			{
				// Makes the next appSettings access reread the configuration file instead of using
				// a cached copy.
				ConfigurationManager.RefreshSection("appSettings");
				// Copies field by field in this order; if one read throws, the fields before it
				// already hold their new values and the rest keep their old ones.
				ClsParameterControl.defaultComPort = ClsGlobal.defaultComPort;
				ClsParameterControl.isLocalBackup = ClsGlobal.isLocalBackup;
				ClsParameterControl.defaultSkinName = ClsGlobal.defaultSkinName;
				ClsParameterControl.isAutoRunOnStart = ClsGlobal.isAutoRunOnStart;
				ClsParameterControl.defaultBaudRate = ClsGlobal.defaultBaudRate;
				ClsParameterControl.isBarcodeRepeat = ClsGlobal.isBarcodeRepeat;
				ClsParameterControl.defaultUsedSoftware = ClsGlobal.defaultUsedSoftware;
				ClsParameterControl.isInsertSoftwareDB = ClsGlobal.isInsertSoftwareDB;
				ClsParameterControl.defaultNumber = ClsGlobal.defaultNumber;
				ClsParameterControl.defaultPayURL = ClsGlobal.defaultPayURL;
				ClsParameterControl.defaultSocketPort = ClsGlobal.defaultSocketPort;
				ClsParameterControl.isLocalQuery = ClsGlobal.isLocalQuery;
				ClsParameterControl.isInsertDB = ClsGlobal.isInsertDB;
				ClsParameterControl.ssFileSaveDir = ClsGlobal.ssFileSaveDir;
				ClsParameterControl.ssFileSendDir = ClsGlobal.ssFileSendDir;
				ClsParameterControl.defaultPayURL = ClsGlobal.defaultPayURL;
				ClsParameterControl.defaultPaymerid = ClsGlobal.defaultPaymerid;
				ClsParameterControl.defaultPayPass = ClsGlobal.defaultPayPass;
				ClsParameterControl.defaultBarcodeLeftUseNum = ClsGlobal.defaultBarcodeLeftUseNum;
				ClsParameterControl.defaultBarcodeLeftCutNum = ClsGlobal.defaultBarcodeLeftCutNum;
				ClsParameterControl.defaultBarcodeRightUseNum = ClsGlobal.defaultBarcodeRightUseNum;
				ClsParameterControl.defaultBarcodeRightCutNum = ClsGlobal.defaultBarcodeRightCutNum;
				ClsParameterControl.isDevelop = ClsGlobal.isDevelop;
				ClsParameterControl.defaultinterfaceVer = ClsGlobal.defaultinterfaceVer;
				ClsParameterControl.defaultAppTitle = ClsGlobal.defaultAppTitle;
				ClsParameterControl.isQuestData = ClsGlobal.isQuestData;
				ClsParameterControl.ProcessLotDateLine = ClsGlobal.ProcessLotDateLine;
				ClsParameterControl.defaultQueryStatisticType = ClsGlobal.defaultQueryStatisticType;
			}
			catch
			{
				// The only recovery on failure is to turn local backup on; no other field is
				// reset.
				ClsParameterControl.isLocalBackup = true;
			}
		}

		/// <summary>
		/// 从配置库中加载参数
		/// </summary>
		public static void Freshvalues()
		{
			// initValues runs before the store is read, but every field it sets is also read
			// below, and each typed getvalue writes its target even when the key is missing (0,
			// false or empty).
			ClsParameterControl.initValues();
			// Each key is the field's own name, matching the key used for it in Savevalues.
			ClsParameterControl.getvalue("defaultComPort", ref ClsParameterControl.defaultComPort);
			ClsParameterControl.getvalue("isLocalBackup", ref ClsParameterControl.isLocalBackup);
			ClsParameterControl.getvalue("defaultSkinName", ref ClsParameterControl.defaultSkinName);
			ClsParameterControl.getvalue("defaultInterfaceType", ref ClsParameterControl.defaultInterfaceType);
			ClsParameterControl.getvalue("isAutoRunOnStart", ref ClsParameterControl.isAutoRunOnStart);
			ClsParameterControl.getvalue("defaultBaudRate", ref ClsParameterControl.defaultBaudRate);
			ClsParameterControl.getvalue("isBarcodeRepeat", ref ClsParameterControl.isBarcodeRepeat);
			ClsParameterControl.getvalue("defaultUsedSoftware", ref ClsParameterControl.defaultUsedSoftware);
			ClsParameterControl.getvalue("isInsertSoftwareDB", ref ClsParameterControl.isInsertSoftwareDB);
			ClsParameterControl.getvalue("defaultNumber", ref ClsParameterControl.defaultNumber);
			ClsParameterControl.getvalue("defaultPayURL", ref ClsParameterControl.defaultPayURL);
			ClsParameterControl.getvalue("defaultSocketPort", ref ClsParameterControl.defaultSocketPort);
			ClsParameterControl.getvalue("isLocalQuery", ref ClsParameterControl.isLocalQuery);
			ClsParameterControl.getvalue("isInsertDB", ref ClsParameterControl.isInsertDB);
			ClsParameterControl.getvalue("ssFileSaveDir", ref ClsParameterControl.ssFileSaveDir);
			ClsParameterControl.getvalue("ssFileSendDir", ref ClsParameterControl.ssFileSendDir);
			ClsParameterControl.getvalue("defaultPayURL", ref ClsParameterControl.defaultPayURL);
			ClsParameterControl.getvalue("defaultPaymerid", ref ClsParameterControl.defaultPaymerid);
			ClsParameterControl.getvalue("defaultPayPass", ref ClsParameterControl.defaultPayPass);
			ClsParameterControl.getvalue("defaultBarcodeLeftUseNum", ref ClsParameterControl.defaultBarcodeLeftUseNum);
			ClsParameterControl.getvalue("defaultBarcodeLeftCutNum", ref ClsParameterControl.defaultBarcodeLeftCutNum);
			ClsParameterControl.getvalue("defaultBarcodeRightUseNum", ref ClsParameterControl.defaultBarcodeRightUseNum);
			ClsParameterControl.getvalue("defaultBarcodeRightCutNum", ref ClsParameterControl.defaultBarcodeRightCutNum);
			ClsParameterControl.getvalue("isDevelop", ref ClsParameterControl.isDevelop);
			ClsParameterControl.getvalue("defaultinterfaceVer", ref ClsParameterControl.defaultinterfaceVer);
			ClsParameterControl.getvalue("defaultShowDBSetting", ref ClsParameterControl.defaultShowDBSetting);
			ClsParameterControl.getvalue("defaultCursorBlankTime", ref ClsParameterControl.defaultCursorBlankTime);
			ClsParameterControl.getvalue("defaultShowFileSetting", ref ClsParameterControl.defaultShowFileSetting);
			ClsParameterControl.getvalue("defaultStatisticalType", ref ClsParameterControl.defaultStatisticalType);
			ClsParameterControl.getvalue("defaultAppTitle", ref ClsParameterControl.defaultAppTitle);
			ClsParameterControl.getvalue("isQuestData", ref ClsParameterControl.isQuestData);
			ClsParameterControl.getvalue("ProcessLotDateLine", ref ClsParameterControl.ProcessLotDateLine);
			ClsParameterControl.getvalue("defaultQueryStatisticType", ref ClsParameterControl.defaultQueryStatisticType);
		}

		/// <summary>
		/// 保存参数到配置库
		/// </summary>
		public static void Savevalues()
		{
			// Each typed savevalue overload turns its value into text (bool to "Y"/"N", numbers
			// via ToString) before it is stored under the field's name.
			ClsParameterControl.savevalue("defaultComPort", ClsParameterControl.defaultComPort);
			ClsParameterControl.savevalue("isLocalBackup", ClsParameterControl.isLocalBackup);
			ClsParameterControl.savevalue("defaultSkinName", ClsParameterControl.defaultSkinName);
			ClsParameterControl.savevalue("defaultInterfaceType", ClsParameterControl.defaultInterfaceType);
			ClsParameterControl.savevalue("isAutoRunOnStart", ClsParameterControl.isAutoRunOnStart);
			ClsParameterControl.savevalue("defaultBaudRate", ClsParameterControl.defaultBaudRate);
			ClsParameterControl.savevalue("isBarcodeRepeat", ClsParameterControl.isBarcodeRepeat);
			ClsParameterControl.savevalue("defaultUsedSoftware", ClsParameterControl.defaultUsedSoftware);
			ClsParameterControl.savevalue("isInsertSoftwareDB", ClsParameterControl.isInsertSoftwareDB);
			ClsParameterControl.savevalue("defaultNumber", ClsParameterControl.defaultNumber);
			ClsParameterControl.savevalue("defaultPayURL", ClsParameterControl.defaultPayURL);
			ClsParameterControl.savevalue("defaultSocketPort", ClsParameterControl.defaultSocketPort);
			ClsParameterControl.savevalue("isLocalQuery", ClsParameterControl.isLocalQuery);
			ClsParameterControl.savevalue("isInsertDB", ClsParameterControl.isInsertDB);
			ClsParameterControl.savevalue("ssFileSaveDir", ClsParameterControl.ssFileSaveDir);
			ClsParameterControl.savevalue("ssFileSendDir", ClsParameterControl.ssFileSendDir);
			ClsParameterControl.savevalue("defaultPayURL", ClsParameterControl.defaultPayURL);
			ClsParameterControl.savevalue("defaultPaymerid", ClsParameterControl.defaultPaymerid);
			ClsParameterControl.savevalue("defaultPayPass", ClsParameterControl.defaultPayPass);
			ClsParameterControl.savevalue("defaultBarcodeLeftUseNum", ClsParameterControl.defaultBarcodeLeftUseNum);
			ClsParameterControl.savevalue("defaultBarcodeLeftCutNum", ClsParameterControl.defaultBarcodeLeftCutNum);
			ClsParameterControl.savevalue("defaultBarcodeRightUseNum", ClsParameterControl.defaultBarcodeRightUseNum);
			ClsParameterControl.savevalue("defaultBarcodeRightCutNum", ClsParameterControl.defaultBarcodeRightCutNum);
			ClsParameterControl.savevalue("isDevelop", ClsParameterControl.isDevelop);
			ClsParameterControl.savevalue("defaultinterfaceVer", ClsParameterControl.defaultinterfaceVer);
			// defaultShowDBSetting, defaultCursorBlankTime, defaultShowFileSetting,
			// defaultStatisticalType and defaultInterfaceType are saved and loaded here but are
			// not exchanged with ClsGlobal by initValues or FreshGlobalValues.
			ClsParameterControl.savevalue("defaultShowDBSetting", ClsParameterControl.defaultShowDBSetting);
			ClsParameterControl.savevalue("defaultCursorBlankTime", ClsParameterControl.defaultCursorBlankTime);
			ClsParameterControl.savevalue("defaultShowFileSetting", ClsParameterControl.defaultShowFileSetting);
			ClsParameterControl.savevalue("defaultStatisticalType", ClsParameterControl.defaultStatisticalType);
			ClsParameterControl.savevalue("defaultAppTitle", ClsParameterControl.defaultAppTitle);
			ClsParameterControl.savevalue("isQuestData", ClsParameterControl.isQuestData);
			ClsParameterControl.savevalue("ProcessLotDateLine", ClsParameterControl.ProcessLotDateLine);
			ClsParameterControl.savevalue("defaultQueryStatisticType", ClsParameterControl.defaultQueryStatisticType);
		}
		/// <summary>
		/// 刷新全局参数值
		/// </summary>
		public static void FreshGlobalValues()
		{
			// Pushes the current fields into ClsGlobal so the rest of the program reads them from
			// there.
			ClsGlobal.defaultComPort = ClsParameterControl.defaultComPort;
			ClsGlobal.defaultinterfaceVer = ClsParameterControl.defaultinterfaceVer;
			ClsGlobal.isLocalBackup = ClsParameterControl.isLocalBackup;
			ClsGlobal.defaultSkinName = ClsParameterControl.defaultSkinName;
			ClsGlobal.isAutoRunOnStart = ClsParameterControl.isAutoRunOnStart;
			ClsGlobal.defaultBaudRate = ClsParameterControl.defaultBaudRate;
			ClsGlobal.isBarcodeRepeat = ClsParameterControl.isBarcodeRepeat;
			// This copy must come before the directory fallbacks below, which build their default
			// path from ClsGlobal.defaultUsedSoftware.
			ClsGlobal.defaultUsedSoftware = ClsParameterControl.defaultUsedSoftware;
			ClsGlobal.isInsertSoftwareDB = ClsParameterControl.isInsertSoftwareDB;
			ClsGlobal.defaultNumber = ClsParameterControl.defaultNumber;
			ClsGlobal.defaultPayURL = ClsParameterControl.defaultPayURL;
			ClsGlobal.defaultSocketPort = ClsParameterControl.defaultSocketPort;
			ClsGlobal.isLocalQuery = ClsParameterControl.isLocalQuery;
			ClsGlobal.isInsertDB = ClsParameterControl.isInsertDB;
			ClsGlobal.ssFileSaveDir = ClsParameterControl.ssFileSaveDir;
			// An empty save directory falls back to xmlConfigPath + "/" + software name, e.g.
			// xmlConfigPath "cfg" and defaultUsedSoftware "default" give "cfg/default"; only
			// ClsGlobal gets this path, so ClsParameterControl.ssFileSaveDir stays empty and
			// Savevalues stores it empty.
			if (ClsGlobal.ssFileSaveDir.Length == 0)
			{
				ClsGlobal.ssFileSaveDir = ClsGlobal.xmlConfigPath + "/" + ClsGlobal.defaultUsedSoftware;
			}
			ClsGlobal.ssFileSendDir = ClsParameterControl.ssFileSendDir;
			// Same fallback for the send directory, so when both settings are empty the two
			// directories are the same path.
			if (ClsGlobal.ssFileSendDir.Length == 0)
			{
				ClsGlobal.ssFileSendDir = ClsGlobal.xmlConfigPath + "/" + ClsGlobal.defaultUsedSoftware;
			}
			ClsGlobal.defaultPayURL = ClsParameterControl.defaultPayURL;
			ClsGlobal.defaultPaymerid = ClsParameterControl.defaultPaymerid;
			ClsGlobal.defaultPayPass = ClsParameterControl.defaultPayPass;
			ClsGlobal.defaultBarcodeLeftUseNum = ClsParameterControl.defaultBarcodeLeftUseNum;
			ClsGlobal.defaultBarcodeLeftCutNum = ClsParameterControl.defaultBarcodeLeftCutNum;
			ClsGlobal.defaultBarcodeRightUseNum = ClsParameterControl.defaultBarcodeRightUseNum;
			ClsGlobal.defaultBarcodeRightCutNum = ClsParameterControl.defaultBarcodeRightCutNum;
			ClsGlobal.isDevelop = ClsParameterControl.isDevelop;
			ClsGlobal.defaultAppTitle = ClsParameterControl.defaultAppTitle;
			ClsGlobal.isQuestData = ClsParameterControl.isQuestData;
			ClsGlobal.ProcessLotDateLine = ClsParameterControl.ProcessLotDateLine;
			ClsGlobal.defaultQueryStatisticType = ClsParameterControl.defaultQueryStatisticType;
		}
		/// <summary>
		/// 保存当前连接数据库
		/// </summary>
		/// <param name="sConnection"></param>
		public static void SaveConnection(string sConnection)
		{
			// The connection string goes straight to ClsDataConnect; this class keeps no copy of
			// it.
			ClsDataConnect.SaveConnection(sConnection);
		}

		private static void savevalue(string keyname, double keyvalue)
		{
			// Formats with the current culture, the same culture double.Parse uses when reading
			// the value back.
			ClsParameterControl.savevalue(keyname, keyvalue.ToString());
		}
		private static void savevalue(string keyname, int keyvalue)
		{
			// Stored as decimal text that int.Parse reads back in the matching getvalue.
			ClsParameterControl.savevalue(keyname, keyvalue.ToString());
		}
		private static void savevalue(string keyname, bool keyvalue)
		{
			// "Y" and "N" are the only two strings the bool getvalue tells apart.
			ClsParameterControl.savevalue(keyname, keyvalue ? "Y" : "N");
		}
		/// <summary>
		/// 保存字符串到数据库
		/// </summary>
		/// <param name="keyname"></param>
		/// <param name="keyvalue"></param>
		public static void savevalue(string keyname, string keyvalue)
		{
			// Every typed overload ends here, so the store holds only strings.
			ClsDataConnect.SaveConfigString(keyname, keyvalue);
		}
		/// <summary>
		/// 从数据中提取参数
		/// </summary>
		/// <param name="keyname"></param>
		/// <param name="keyparam"></param>
		private static void getvalue(string keyname, ref double keyparam)
		{
			// A missing or empty entry arrives as "NULLVALUE"; e.g. no entry, "" or "abc" all give
			// 0.0, while "2.5" gives 2.5.
			string keystring = ClsParameterControl.getvalue(keyname);
			if (keystring.Length > 0 && !keystring.Equals("NULLVALUE"))
			{
				try
				{
					keyparam = double.Parse(keystring);
				}
				catch
				{
					keyparam = 0.0;
				}
			}
			else
			{
				keyparam = 0.0;
			}
		}
		private static void getvalue(string keyname, ref int keyparam)
		{
			// E.g. "38400" gives 38400, while a missing entry, "3.5" or a number outside the int
			// range all give 0 (int.Parse throws on the last two and the catch turns that into 0).
			string keystring = ClsParameterControl.getvalue(keyname);
			if (keystring.Length > 0 && !keystring.Equals("NULLVALUE"))
			{
				try
				{
					keyparam = int.Parse(keystring);
				}
				catch
				{
					keyparam = 0;
				}
			}
			else
			{
				keyparam = 0;
			}
		}
		private static void getvalue(string keyname, ref bool keyparam)
		{
			string keystring = ClsParameterControl.getvalue(keyname);
			// Only an exact, case-sensitive "Y" gives true; "N", "y", "true" and a missing entry
			// all give false.
			if (keystring.Equals("Y"))
			{
				keyparam = true;
			}
			else
			{
				if (keystring.Equals("N"))
				{
					keyparam = false;
				}
				else
				{
					keyparam = false;
				}
			}
		}
		private static void getvalue(string keyname, ref string keyparam)
		{
			string keystring = ClsParameterControl.getvalue(keyname);
			// A missing or empty entry becomes string.Empty; a stored literal "NULLVALUE" also
			// reads as empty, because it cannot be told apart from the marker.
			if (!keystring.Equals("NULLVALUE"))
			{
				keyparam = keystring;
			}
			else
			{
				keyparam = string.Empty;
			}
		}
		/// <summary>
		/// 获取数据参数
		/// </summary>
		/// <param name="keyname"></param>
		/// <returns></returns>
		private static string getvalue(string keyname)
		{
			string mess = ClsDataConnect.ReadConfigString(keyname);
			// Null and empty both map to the marker, so callers never get null and cannot tell an
			// empty entry from a missing one.
			if (mess == null || mess.Length < 1)
			{
				return "NULLVALUE";
			}
			return mess;
		}
	}
}
