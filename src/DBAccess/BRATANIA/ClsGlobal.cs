/*
 * Holds process-wide settings and shared objects as public statics: the config path, date formats,
 * current user, feature switches, grid colours, system and interface identifiers, serial and
 * socket settings, the shared connection objects and the error logger. Every field except the
 * constants can be changed, and nothing here synchronizes access. ClsFormProcess1, ClsDataConnect
 * and ClsSaveConfig read these values directly. The AppCultureInfo setter also applies the culture
 * to the current thread's UI culture and to CommResource.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using SCANER.Properties;
using Boundary.BRATANIA;
namespace DBAccess.BRATANIA
{
	#region COMMENT
	//***************************************************************
	// File			:	ClsGlobal
	// Description	:	全局变量类,	全局变量,配置信息，错误处理，系统公用等
	//***************************************************************
	#endregion
    public class ClsGlobal
    {
        #region  全局变量
        /// <summary>
        /// The executable's start-up directory; ClsDataConnect and ClsSaveConfig build their config
        /// file paths from it.
        /// </summary>
        public static string xmlConfigPath = Application.StartupPath;  //系统路径
        /// <summary>
        /// HH is the 24-hour clock; dtShortFormat keeps only the date part.
        /// </summary>
        public static string dtFormat = "yyyy-MM-dd HH:mm:ss";//全局变量，时间格式
        public static string dtShortFormat = "yyyy-MM-dd";//全局变量，时间格式
        public static string objUser = "TEST";//全局变量，当前系统用户代码
        public static string objUserName = "TEST";//全局变量，当前系统用户名称
        /// <summary>
        /// ClsDataConnect copies this into every error log entry. A prefix passed to
        /// ClsSaveConfig.SaveDatabaseConfig ends up in the file name, so "S_" gives
        /// ini/S_config.xml.
        /// </summary>
        public static string ConfigTypeName = "S_";//全局变量，配置文件名前缀，例如：S_,P_,客户端是S_,服务器端是P_
        public static bool isDevelop = false;//全局变量，是否是开发人员用
        public static bool isQuestData = false;//全局变量，是否查询数据
        public static bool isRetainsWay = false;//定单制程为空继续，不弹出窗口
        public static bool isRetainsBarcode = false;
        public static bool isRetainsAllData = false;//全局变量，保持当前信号数据
        public static string DBType = "OLEDB";//SQLOLEDB.1,SQLXMLOLEDB.3.0,IBMDA400.DataSource,MSDAORA.PORACLE
        public static string OtherLanguageName = "";//全局变量，多语言处理
        public static bool isReConnectDB = false;//重新建立与数据库的链接

        //颜色控制
        public static System.Drawing.Color defaultDBGridBackColor = System.Drawing.Color.Honeydew;//DataGridBackColor缺省颜色
        public static System.Drawing.Color defaultDBGridAlternatingBackColor = System.Drawing.Color.LightSteelBlue;//DataGridAlternatingBackColor缺省颜色
        public static System.Drawing.Color defaultDBGridHeaderBackColor = System.Drawing.Color.LightSkyBlue;//DataGridHeaderBackColor缺省颜色
        public static System.Drawing.Color defaultDBGridSelectionBackColor = System.Drawing.Color.BurlyWood;//DataGridSelectBackColor缺省颜色
        public const string defaultSystemNo767 = "767";
        public const string defaultSystemNo787 = "787";
        public const string defaultSystemNoX6 = "X6";//X6记录
        public const string defaultSystemNoX7 = "X7";//X7记录
        public const string defaultSystemNo9800 = "9800";//9800记录
        public const string defaultinterfaceVerBL4_0 = "BL4.0";
        public const string defaultinterfaceVerBL5_0 = "BL5.0";
        public const string defaultinterfaceVerBL6_5 = "BL6.5";
        public const string defaultinterfaceVerBL6_6 = "BL6.6";
        public const string defaultinterfaceVerBL6_1A = "BL6.10A";//bl6.10A记录
        public const string defaultinterfaceVerSYX = "SYX";//syx演示记录
        public const int defaultPasswordMD5 = 32;
        public static string thistime;
        public static DateTime dtTime;

        /// <summary>
        /// Starts from the 767 constant; defaultinterfaceVer likewise starts from the BL5.0
        /// constant.
        /// </summary>
        public static string  defaultSystemNo = defaultSystemNo767;//缺省生产线型号
        static public string  defaultCustomerDefault = "default";
		public static string defaultCustomer = "default";//缺省客户名
		public static string defaultComPort = "COM1";      //串口号
        public static string defaultinterfaceVer = defaultinterfaceVerBL5_0;//缺省接口版本号
	

        //来自数据库
		//是否保存原始数据
        public static bool isLocalBackup = true;             
        //皮肤
        public static string defaultSkinName = "MP10.ssk";//Almond,Blackberry,Chocolate,
        // Emerald,Glass,Golden,HomeStead,Longhorn,Mspaint,MSN,MP10,
        //Office2007Blue,Office2007Silver,Office2003Blue,Office2003Silver,
        //Office2003Black,Office2003HighlandGreen,Office2003JaggedArmor,
        //Office2003MetallicBlue,OfficeXP,Plum,Resilience,Sheer,VistaLight
        //是否自动开始
        public static bool isAutoRunOnStart = false;  
        //传输速率
        public static int defaultBaudRate = 38400;
        //条码允许重复
        public static bool isBarcodeRepeat = true;
       //1.usedSoftware属性，plock为7m系列，default为0
       public static string defaultUsedSoftware = "default";    
       //2.客户端是否插入数据库的属性，客户端的时候值为true，服务器端值为false,是本地在电脑上存了还是在服务器端存
       public static bool isInsertSoftwareDB = false; 
       //是否自动显示本地值
       public static bool isLocalQuery = true;  
        //优先显示本地数据库如果存在显示本地
       public static bool isInsertDB = true;
       //2.分割临时字段
       public static int defaultNumber = 0;
        //2.defaultSocketPort 端口号 单机版和网络版共用
       public static int defaultSocketPort = 10000;//默认端口10000
        //2.1.如果用网络接收SS文件，保存的路径
       public static string ssFileSaveDir="";
        //2.2.如果网络接收SS文件，发送的路径
       public static string ssFileSendDir = "";
       //PC-LINE左路分割条码字符数量
       public static int defaultBarcodeLeftUseNum = 0;
       //PC-LINE左路分割条码截取字符数量
       public static int defaultBarcodeLeftCutNum = 0;
       //PC-LINE右路分割条码字符数量
       public static int defaultBarcodeRightUseNum = 0;
       //PC-LINE右路分割条码截取字符数量
       public static int defaultBarcodeRightCutNum = 0;
       //8.电秤重地址
       public static string defaultPayURL = "http://olservice-test.xiangfubao.com.cn";
       //8.电秤重商户号
       public static string defaultPaymerid = "YOUR_MERCHANT_ID";
       //8.电子称重MD5加密CODE
       public static string defaultPayPass = "YOUR_PAY_PASS";
       //8.电秤重ＫＥＹ
       public const string defaultPayKEY = "0000000000000000";
       //8.电秤重ＶＥＣＴＯＲ
       public const string defaultPayVECTOR = "0000000000000000";
       //查询统计类型 0所有，1更改客户数据，2更改机种后
       public static int defaultQueryStatisticType = 0;
       public static string defaultAppTitle = "";
       /// <summary>
       /// Null until assigned.
       /// </summary>
       public static string[] args=null;
       public static int waittime=10;
        #endregion


        #region COMMENT public static Icon appicon = null;
        //***************************************************************
        // Description	:	缺省客户名,应用系统图标
        // Version		:	1.00
        //***************************************************************
        #endregion
        //调用指定应用系统的图标
        public static Icon appicon = null;
        /// <summary>
        /// Backing field for AppCultureInfo; null until the property is first read or set.
        /// </summary>
        private static System.Globalization.CultureInfo pAppCultureInfo = null;
        /// <summary>
        /// Gets or sets the current culture info.
        /// </summary>
        /// <value>The app culture info.</value>
        public static System.Globalization.CultureInfo AppCultureInfo
        {

            // On first read, creates the invariant culture (CultureInfo("")). Reading alone does
            // not change any thread's culture.
            get
            {
                if (pAppCultureInfo == null)
                {
                    pAppCultureInfo = new System.Globalization.CultureInfo("");
                }
                return pAppCultureInfo;
            }
            // Sets only CurrentUICulture on the calling thread, so number and date formatting
            // under CurrentCulture stay as they were and other threads keep their own UI culture.
            // CommResource.Culture is set too, so its resource lookups follow the new culture.
            set
            {
                pAppCultureInfo = value;
                System.Threading.Thread.CurrentThread.CurrentUICulture = pAppCultureInfo;
                CommResource.Culture = pAppCultureInfo;
            }
        }

        /// <summary>
        /// Both shared connection objects start null and must be assigned before use.
        /// </summary>
        public static ClsDataConnect objDataConnect = null;
        public static ClsSQLiteDataHepler objTempDataConnect = null;
        /// <summary>
        /// Created when the class is first used; ClsDataConnect writes its errors through this
        /// instance.
        /// </summary>
        public static ClsErrorControl objErrorControl = new ClsErrorControl();
        public static int defaultSeparateTimes = 1000;//
        public static bool ProcessLotDateLine = false;

    }
   
}
