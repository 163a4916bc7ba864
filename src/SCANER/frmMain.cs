/*
 * Runs the main window of a serial-port host. The host exchanges framed messages with remote
 * devices, passes each request to an external program through text files and posted window
 * messages, and writes the answer back to the port. Listening starts in tsbtnWIFIStart_Click,
 * which opens serialPort1 and waits for the open acknowledgment that receivedata counts. After
 * that, serialPort_DataReceived reads each burst and hands it to receivedata, which classifies it
 * with ClsCOMMonitorControl.CheckData and handles order records, block-wise file downloads, single
 * commands and paged queries. Requests that need the external program write T<station>.txt, post a
 * message through PostMWMessage and poll MWMessage_NO; DefWndProc fills that field when the reply
 * message arrives, and the reply is then read from R<station>.txt. Per-channel state in
 * psLastSerial keeps the last serial numbers, reply bytes and open download file, so a repeated
 * request gets the stored reply or the next packet.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using System.Security.Cryptography;

using DBAccess.BRATANIA;

using Entity.DORREVIK;
using Control.DORREVIK;

using Boundary.BRATANIA;

namespace SCANER
{
    /// <summary>
    /// 
    /// </summary>
    public partial class frmMain : Form
    {
        /// <summary>
        /// 接收的数据长度
        /// </summary>
        private const int ReadLength = 1024;

        /// <summary>
        /// receivedata increments this on each SHTP_OPEN acknowledgment. tsbtnWIFIStart_Click
        /// zeroes it before sending the open code, and a value still at zero after three sends
        /// means the device did not answer. CloseonError also zeroes it.
        /// </summary>
        private int m_nStartFlag = 0;        //开始上载标识
        /// <summary>
        /// receivedata increments this on each SHTP_CLOSE acknowledgment. The close loop in
        /// tsbtnWIFIClose_Click stops resending as soon as the value is above zero. CloseonError
        /// sets it to 1, so a port error during closing ends that loop the same way an
        /// acknowledgment would.
        /// </summary>
        private int m_nEndFlag = 0;          //结束上载标识
        /// <summary>
        /// Cleared by tsbtnWIFIClose_Click and CloseonError. When it was set, closing sleeps 300 ms
        /// after clearing it.
        /// </summary>
        bool threadrunflag   = false;        //线程处理标识

        /// <summary>
        /// ApplyResource reads this to choose the window title: AssemblyTitle for 0,
        /// AssemblyTrademark for any other value. The language menu handlers set it before they
        /// call ApplyResource.
        /// </summary>
        int languagetype = 0;                //语言选择  0--简体中文   1--英文
        /// <summary>
        /// Set to 1 when listening starts and back to 0 at the end of tsbtnWIFIClose_Click.
        /// </summary>
        int receivetype = 0;                 //0--关闭   1--接收

        /// <summary>
        /// Reset to zero when listening starts. Its value is written into toolStripStatusLabel1
        /// after starting and after a user-initiated close.
        /// </summary>
        int errorinsertcount = 0;            //错误插入 
        /// <summary>
        /// Reset when listening starts, and incremented once for every order record passed to the
        /// ClsDishesInfo overload of insertdata.
        /// </summary>
        int Unupdatedinsertcount = 0;        //未处理数据 

        /// <summary>
        /// Used for local backup inserts (insertScanInfo), for exporting the download files
        /// (get_DishesFile, get_BaseFile, get_DetailFile) and for DeleteFlaseData on close.
        /// </summary>
        ClsScanerDataQueryControl objDataQueryControl = new ClsScanerDataQueryControl();   //数据操作控制类
        ClsBLRealTimeControl objRealTimeControl = new ClsBLRealTimeControl();              //通讯数据解析类
        /// <summary>
        /// Holds BaseStationNo. That number names the T/R exchange files, is posted as the message
        /// parameter, and must come back in MWMessage_NO before a reply file is read. The same
        /// object imports the text files and reads the reply files.
        /// </summary>
        ClsBLDataControl objDataControl = new ClsBLDataControl();       //数据业务控制类
        /// <summary>
        /// Writes the request text files (ExportTextDC, ExportTextTC, ExportTextDL and the others)
        /// that the external program reads.
        /// </summary>
        ClsBLFileControl objFileControl = new ClsBLFileControl();       //文件操作控制类

        /// <summary>
        /// Created on first Load only; the null check prevents a second instance if Load runs
        /// again.
        /// </summary>
        private Boundary.BRATANIA.ClsFormProcess2 pClsFormProcess;           //键盘控制

        /// <summary>
        /// These delegate types let the list-writing methods re-invoke themselves through
        /// Control.Invoke. SerialPort.DataReceived fires on a secondary thread, and the ListView
        /// may only be changed on the thread that created it.
        /// </summary>
        private delegate bool CloseonErrorCallback(Exception ex);
        private delegate bool ShowInfoCallback(string msg);
        private delegate bool ShowRepeatInfoCallback(int serial);
        private delegate bool ShowTestInfoCallback(string msg);
        private delegate bool ShowThreadInfoCallback(string info);

        /// <summary>
        /// Per-channel protocol state. Because this is a struct stored in an array, every update
        /// must go through psLastSerial[channel].field. Copying an element into a local variable
        /// and changing the copy would leave the array unchanged.
        /// </summary>
        private struct sLastSerial
        {
            public byte cPosID;         //端口编号
            /// <summary>
            /// Last order serial seen on this channel (command 1 and the USB send path). Load sets
            /// it to -1 so the first real serial is never taken for a repeat.
            /// </summary>
            public int nLaseSerial;     //流水号
            public string sOPTime;      //操作时间

            /// <summary>
            /// Last serial answered for commands 2, 3 and 4. A match means the device repeated a
            /// request, so the stored reply is resent or the next packet of the stored payload is
            /// sent.
            /// </summary>
            public int nLaseQuerySerial; //查询流水号
            /// <summary>
            /// Reply buffer, allocated once with 350 bytes the first time a channel needs it. The
            /// protocol header from the parser is copied to its start and the answer bytes are
            /// appended after it.
            /// </summary>
            public byte[] SendData;     //发送数据
            /// <summary>
            /// Payload of a download block or query answer, allocated with 2048 bytes. It is sent
            /// in slices of DATA_USB_LENGTH, one slice per packet request.
            /// </summary>
            public byte[] QueryDatas;   //查询返回数据
            /// <summary>
            /// Last packet flag sent. The high nibble holds the packet total and the low nibble the
            /// 1-based packet index.
            /// </summary>
            public byte packageType;    //上次包标识

            /// <summary>
            /// Length of SendData in the download (command 2) and paged query (command 4) paths.
            /// </summary>
            public int returnlen;       //返回数据
            /// <summary>
            /// Length of SendData in the order (command 1) and single-command (command 3) paths. In
            /// the download and paged query paths it is the length of QueryDatas.
            /// </summary>
            public int querylen;        //查询数据

            /// <summary>
            /// Number of DATA_RECORD_LENGTH blocks in the open download file, or 0 when the file
            /// could not be produced or opened.
            /// </summary>
            public int recordcount;     //记录数
            /// <summary>
            /// Block number last loaded into QueryDatas. Together with nLaseQuerySerial it tells
            /// whether a request only asks for the next packet of a block already loaded.
            /// </summary>
            public int recordno;        //记录编号
            /// <summary>
            /// Download file opened read-only for a channel. It is closed when a new download
            /// request with a different serial arrives on the same channel.
            /// </summary>
            public System.IO.FileStream fs; //文件流

            public int nPACKSERIAL;     //包序列
            /// <summary>
            /// Byte count of the last block. It equals DATA_RECORD_LENGTH when the file size is an
            /// exact multiple of it.
            /// </summary>
            public int nPACKREMAINER;   //包余数
        }
        /// <summary>
        /// One slot per channel number 0 to 99. Every path maps channels above 99 to 1 before
        /// indexing.
        /// </summary>
        sLastSerial[] psLastSerial = new sLastSerial[100];

        /// <summary>
        /// FormClosing asks for confirmation only while this is true.
        /// </summary>
        private bool hasLogin = false;      //是否登录

        /// <summary>
        /// Reply slot for posted messages. -1 means no reply yet. DefWndProc stores the LParam of
        /// an incoming WMA_InterPro message here, and the waiting loops poll it until it becomes 0
        /// or more or their time runs out.
        /// </summary>
        int MWMessage_NO = -1;

        /// <summary>
        /// Re-applied through setStateMode whenever the window is shown, resized or restored from
        /// the tray, so the toolbar keeps matching the listening state.
        /// </summary>
        bool StateMode = false;    //true:工作监视模式; false:编辑模式

        /// <summary>
        /// AttemptConnection opens the USB link only while this is false.
        /// </summary>
        bool hasConnected = false; //是否连接USB

        #region     构建
        /// <summary>
        /// 
        /// </summary>
        public frmMain()
        {
            InitializeComponent();
        }
        #endregion

        #region     控件加载
        /// <summary>
        /// 
        /// </summary>
        public string AssemblyTrademark
        {
            // Returns the Trademark of the first AssemblyTrademarkAttribute, or an empty string
            // when the executing assembly has none. ApplyResource uses it as the window title when
            // English is selected.
            get
            {
                Object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTrademarkAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                else
                {
                    return ((System.Reflection.AssemblyTrademarkAttribute)attributes[0]).Trademark;
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public string AssemblyTitle
        {
            // Falls back to the file name of the executing assembly (from CodeBase, without
            // extension) when there is no title attribute or its title is empty.
            get
            {
                // Get all Title attributes on this assembly
                Object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
                // If there is at least one Title attribute
                if (attributes.Length > 0)
                {
                    // Select the first one
                    System.Reflection.AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // If it is not an empty string, return it
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
                return System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// 限制界面的控件
        /// </summary>
        private void setShowMenu()
        {
            // Three toolbar and menu entries are hidden whatever the configuration. The database
            // and import items depend on ClsGlobal.isInsertSoftwareDB.
            this.tsBtnQuery.Visible = false;
            this.tsbtnReceiveUSB.Visible = false;
            this.tsmiGoodsQuery.Visible = false;

            // With isInsertSoftwareDB true, the database download item is shown and the file
            // import item is hidden; with it false, the reverse.
            this.tsmiDownloadDB.Visible = ClsGlobal.isInsertSoftwareDB;
            this.tsmiImportFile.Visible = !ClsGlobal.isInsertSoftwareDB;

            this.tsmiDownloadLocal.Visible = !ClsGlobal.isInsertSoftwareDB;

            this.tsbtnWIFIStart.Visible = true;
            this.tsbtnWIFIClose.Visible = true;

            // This unconditional assignment comes after the flag-based one above, so the local
            // export item ends up hidden in every configuration.
            this.tsmiDownloadLocal.Visible = false;

            this.tsmiLanguage.Visible = false;
            // The language menu is shown only when the configured customer equals the default
            // customer value.
            if (ClsGlobal.defaultCustomer.Equals(ClsGlobal.defaultCustomerDefault ))
            {
                this.tsmiLanguage.Visible = true;
            }

        }

        /// <summary>
        /// 授权处理程序执行结果
        /// </summary>
        /// <param name="lParam"></param>
        public void PostMWMessage(int lParam)
        {
            // MWMessage_NO is reset before posting so that a reply left from an earlier exchange
            // cannot satisfy the next wait. PostMessage returns without waiting; callers then poll
            // MWMessage_NO. The parameters posted in this file are this window's handle, 1, 11 and
            // the base station number.
            MWMessage_NO = -1;
            ClsNote.PostMessage(ClsBLDataControl.WINDOW_HANDLER, ClsBLDataControl.WMA_InterPro, 0, lParam);
            if (ClsGlobal.isDevelop)
            {
                ShowInfo("PostMWMessage " + lParam.ToString() + " to: " + ClsBLDataControl.WINDOW_HANDLER.ToString());
                ClsFormInfo.LogInfo("PostMWMessage " + lParam.ToString() + " to: " + ClsBLDataControl.WINDOW_HANDLER.ToString());
            }

        }

        /// <summary>
        /// 截获点菜软件发来的消息
        /// </summary>
        /// <param name="m"></param>
        protected override void DefWndProc(ref Message m)
        {
            // The base procedure runs first, so normal message handling is not affected. Only
            // WMA_InterPro is intercepted.
            base.DefWndProc(ref m);
            try
            {
                if (m.Msg == ClsBLDataControl.WMA_InterPro)     //点菜软件返回的处理程序执行结果
                {
                    // Storing the LParam here ends the polling loops in receivedata and
                    // tsbtnImport_Click. Those loops then compare it with the number they expect
                    // (the station number or 11).
                    MWMessage_NO = m.LParam.ToInt32();
                    // Sets a zero result for the intercepted message.
                    m.Result = IntPtr.Zero;
                    if (ClsGlobal.isDevelop)
                    {
                        ShowInfo("收到:" + m.Msg.ToString() + "   基站 : " + m.LParam.ToString());
                        ClsFormInfo.LogInfo("收到:" + m.Msg.ToString() + "   基站 : " + m.LParam.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                ClsFormInfo.LogError(ex);
                ClsFormInfo.LogInfo(m.Msg.ToString() + " 出错: " + m.LParam.ToString());
            }
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // Resource values are copied into the shared ClsGlobal fields first, because
            // setShowMenu and downloadprogramnadlib read defaultCustomer and defaultSystemNo
            // later.
            ClsGlobal.defaultSystemNo = Properties.ImgResources.rsSystemNo;
            ClsGlobal.defaultCustomer = Properties.ImgResources.rsSystemCustomer;
            ClsGlobal.appicon = Properties.ImgResources.form_Icon;
            notifyIcon1.Icon = ClsGlobal.appicon;

            if (pClsFormProcess == null) pClsFormProcess = new ClsFormProcess2(this, true);     //键盘控制

            // The skin is applied before the form is shown; tsbtnSystemSetup_Click re-applies it
            // when the skin name changes.
            skinEngine1.SkinFile = ClsGlobal.defaultSkinName;

            // Puts every channel slot into its "nothing seen yet" state. Serials of -1 cannot
            // match a real serial, recordno -1 matches no block, and packageType 0xff marks no
            // packet sent.
            for (int i = 0; i < 100; i++) //初始化序列号
            {
                psLastSerial[i].cPosID = (byte)i;
                psLastSerial[i].nLaseSerial = -1;
                psLastSerial[i].nLaseQuerySerial = -1;
                psLastSerial[i].returnlen = 0;
                psLastSerial[i].querylen = 0;
                psLastSerial[i].packageType = 0xff;     //默认格式包数标识
                psLastSerial[i].recordcount = 0;
                psLastSerial[i].recordno = -1;
                psLastSerial[i].fs = null;

                psLastSerial[i].nPACKSERIAL = -1;
                psLastSerial[i].nPACKREMAINER = -1;
            }

            //初始化窗体参数
            languagetype = 0;
            helpToolStripMenuItem.Visible = true;
            //中文
            //语言修改
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("");//默认为中文
            // The empty culture name selects the invariant culture, so resource lookups use the
            // neutral resources. Properties.Resources.Culture is set as well, so the message
            // strings shown later follow the same choice.
            ClsGlobal.AppCultureInfo = new CultureInfo("");//默认为中文
            Properties.Resources.Culture = ClsGlobal.AppCultureInfo;
            // languagetype was set to 0 just above, so on load the title always comes from
            // AssemblyTitle.
            if (languagetype == 0) this.Text = AssemblyTitle;
            else 
            tsmiEnglish_Click(null, null);  //外销或Demo

            // Parameters are reloaded before the directory check below, because that check
            // compares the freshly loaded save and send directories.
            ClsParameterControl.Freshvalues();
            ClsParameterControl.FreshGlobalValues();

            // When the save and send directories are equal, the save directory is reset to the txt
            // folder under the startup path and persisted, so the two directories differ
            // afterwards. The new default ends with a slash, which matters because receivedata and
            // tsbtnImport_Click join file names to ssFileSaveDir without a separator.
            if (ClsParameterControl.ssFileSaveDir.Equals( ClsParameterControl.ssFileSendDir))
            {
                ClsParameterControl.ssFileSaveDir = Application.StartupPath + "/txt/";    //默认
                ClsParameterControl.savevalue("ssFileSaveDir", ClsParameterControl.ssFileSaveDir);
                ClsGlobal.ssFileSaveDir = ClsParameterControl.ssFileSaveDir;
            }


            setShowMenu();  //限制控件
            // A configured application title, when not empty, replaces the title chosen above.
            if (ClsGlobal.defaultAppTitle.Length > 0) this.Text = ClsGlobal.defaultAppTitle;

            tsmiSave.Visible = true;

            // tsbtnImport_Click runs its BeginTrans, CommitTrans and RollBackTrans on this
            // connection.
            ClsGlobal.objTempDataConnect = new DBAccess.BRATANIA.ClsSQLiteDataHepler();

            // Posts this window's handle as the parameter, so the receiving window gets the handle
            // whose DefWndProc watches for WMA_InterPro.
            PostMWMessage(this.Handle.ToInt32());

            // The window starts in edit mode: editing buttons are enabled and only the
            // close-listening button is disabled.
            setStateMode(false);    //详细模式

            // In auto-run mode the data files are imported and listening starts without user
            // action. frmMain_Shown then hides the window to the tray.
            if (ClsGlobal.isAutoRunOnStart)     //事件触发
            {
                tsbtnImport_Click(null, null);
                tsbtnWIFIStart_Click(null, null);
            }
        }

        private void MinimizeForm()
        {
            // Hides the window and shows the tray icon; a double-click on the icon or its Show
            // menu item restores it through notifyIcon1_DoubleClick.
            this.Hide();
            notifyIcon1.Visible = true;
            notifyIcon1.ShowBalloonTip(30);
        }

        /// <summary>
        /// 退出菜单点击
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tsbtnExit_Click(sender, e);
        }

        /// <summary>
        /// 关于菜单点击
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Posts 1 to the external handler through PostMWMessage. No reply is awaited here.
            PostMWMessage(1);   //网络授权
        }
        #endregion

        #region     清除信息处理 ext event
        /// <summary>
        /// 打开数据库连接
        /// </summary>
        private void openconnect()
        {
            // Does nothing unless the host writes into another program's database.
            // defaultUsedSoftware must be at least three characters long here, because
            // Substring(0, 3) throws for anything shorter.
            if (ClsGlobal.isInsertSoftwareDB)
            {
                // Software names starting with "WEB" need no database connection here.
                if (ClsGlobal.defaultUsedSoftware.Substring(0, 3).Equals("WEB"))
                {
                }
                else
                {
                    // The connection object is created once and reused. OpenConnection is called
                    // on every call of this method, including when the object already existed.
                    if (ClsGlobal.objDataConnect == null)
                    {
                        toolStripStatusLabel3.Text = Properties.Resources.rsConnectDB;
                        ClsGlobal.objDataConnect = new ClsDataConnect();
                        if (ClsGlobal.objDataConnect == null)
                        {
                            toolStripStatusLabel3.Text = "";
                            ShowInfo(Properties.Resources.rsConnectDBFail);
                            return;
                        }
                        toolStripStatusLabel3.Text = Properties.Resources.rsConnectDBSuccess;
                    }
                    ClsGlobal.objDataConnect.OpenConnection();
                }                
            }
        }

        /// <summary>
        /// 界面状态设置
        /// </summary>
        private void setStateMode(bool isOn)
        {
            // isOn true means listening. Every editing and download button is disabled, only the
            // close-listening button is enabled, and the tray Exit item is disabled, so the user
            // has to stop listening before exiting from the tray. The tray Show item stays enabled
            // in both states.
            StateMode = isOn;

            tsbtnDownload.Enabled = !isOn;
            tsbtnSystemSetup.Enabled = !isOn;
            tsbtnProgram.Enabled = !isOn;

            tsbtnImport.Enabled = !isOn;
            tsbtnDownload.Enabled = !isOn;
            tsbtnWIFIStart.Enabled = !isOn;
            tsbtnWIFIClose.Enabled = isOn;
            tsbtnSystemSetup.Enabled = !isOn;

            tsBtnQuery.Enabled = !isOn;
            tsbtnExit.Enabled = !isOn;

            tsbtnReceiveUSB.Enabled = !isOn;

            tsmiShow.Enabled = true;
            tsmiExit.Enabled = !isOn;

            // The status text is fixed English text, not a resource string, so it does not follow
            // the language switch.
            if (!isOn) toolStripStatusLabel3.Text = "ready";
            else toolStripStatusLabel3.Text = "start...";
        }

        /// <summary>
        /// 退出菜单点击
        /// </summary>
        private void tsbtnExit_Click(object sender, EventArgs e)
        {
            // Closing goes through frmMain_FormClosing (confirmation only when hasLogin is set)
            // and then frmMain_FormClosed, which posts WM_CLOSE (16) to the external handler.
            this.Close();
        }

        /// <summary>
        /// 清空菜单点击
        /// </summary>
        private void tsbtnClear_Click(object sender, EventArgs e)
        {
            // The list-writing methods number rows by the current item count, so after clearing,
            // numbering starts again at 0.
            listView2.Items.Clear();
        }

        /// <summary>
        /// 清空菜单点击
        /// </summary>
        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listView2.Items.Clear();
        }

        /// <summary>
        /// 清空菜单点击
        /// </summary>
        private void clearAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The context menu's Clear All and the toolbar Clear button do the same thing.
            tsbtnClear_Click(sender, e);
        }

        /// <summary>
        /// 清空菜单点击
        /// </summary>
        private void clearAllToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            tsbtnClear_Click(sender, e);
        }

        /// <summary>
        /// 清空菜单点击
        /// </summary>
        private void clearAllToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            tsbtnClear_Click(sender, e);
        }
        #endregion

        #region     查询信息处理 ext event
        /// <summary>
        /// 结果信息
        /// </summary>
        /// <returns></returns>
        private bool ShowInfo(string msg)
        {
            // Any thread may call this. Off the UI thread it re-enters itself through Invoke,
            // which blocks the caller until the row has been added on the UI thread. Each row
            // holds three cells: the row number (the item count before adding), the message, and
            // the current time formatted with ClsGlobal.dtFormat plus ".ffff" fractional seconds.
            // On an exception, for example after the form is disposed, an error box is shown and
            // false is returned.
            try
            {
                if (this.listView2.InvokeRequired)
                {
                    ShowInfoCallback d = new ShowInfoCallback(ShowInfo);
                    this.Invoke(d, new object[] { msg });
                }
                else
                {
                    int i = this.listView2.Items.Count;
                    ListViewItem lvi = new ListViewItem(new string[] { i.ToString(), msg, DateTime.Now.ToString(ClsGlobal.dtFormat+".ffff") });
                    this.listView2.Items.Add(lvi);
                }

            }
            catch (Exception ex)
            {
                ClsFormInfo.ShowError(this, Properties.CommResource.rsOPFail, ex);           //不能对已释放对象操作
                return false;
            }
            return true;
        }

        /// <summary>
        /// 定时接收的时间程序
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs every 200 ms. Any other text written into toolStripStatusLabel1, such as the
            // error count set when listening starts or stops, is replaced by the clock within 200
            // ms.
            this.toolStripStatusLabel1.Text = DateTime.Now.ToLocalTime().ToString();
        }

        /// <summary>
        /// 查询菜单点击
        /// </summary>
        private void tsBtnQuery_Click(object sender, EventArgs e)
        {
        }

        #region Icon单击事件
        private void frmMain_SizeChanged(object sender, EventArgs e)
        {
            // Minimizing sends the window to the tray only in auto-run mode. In every other case,
            // including an ordinary minimize, the toolbar state is re-applied.
            if (this.WindowState == FormWindowState.Minimized && ClsGlobal.isAutoRunOnStart)
            {
                MinimizeForm();
            }
            else
            {
                setStateMode(StateMode);
            }
        }

        /// <summary>
        /// 右键图标处理
        /// </summary>
        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            // Restores the hidden window and hides the tray icon. The tray Show menu item is wired
            // to this handler as well.
            this.Visible = true;
            this.WindowState = FormWindowState.Normal;
            setStateMode(StateMode);

            notifyIcon1.Visible = false;
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {
            // Shown fires once, after the first display. In auto-run mode the window goes to the
            // tray immediately.
            if (ClsGlobal.isAutoRunOnStart)
            {
                //隐藏窗体
                MinimizeForm();
            }
            else
            {
                setStateMode(StateMode);
            }
        }
        #endregion

        /// <summary>
        /// 图标双击事件
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }
        #endregion
        #region     保存信息处理 ext event
        /// <summary>
        /// 关闭退出主程序
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled unless the confirmation returns OK, and only while hasLogin is
            // true. Otherwise the close proceeds without a prompt.
            if (hasLogin)  //已登录
            {
                DialogResult dr = ClsFormInfo.ShowConfirm(this, Properties.CommResource.rsCloseSystem);
                e.Cancel = !(dr == DialogResult.OK);
                if (e.Cancel) return;
            }
        }



        /// <summary>
        /// 手动保存信息到文本文件
        /// </summary>
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            // Writes into the send directory, or into the configuration path when that directory
            // setting is blank. The file name is the current time as yyyyMMddHHmmss followed by
            // "listview.txt".
            string sDir = ClsGlobal.ssFileSendDir;
            if (sDir.Trim().Length == 0) sDir = ClsGlobal.xmlConfigPath;

            string filename = sDir + "/" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "listview.txt";
            // The writer is created before the try block, so a failure to create the file leaves
            // this handler without the export error message and without the finally block.
            StreamWriter sRecord = new StreamWriter(filename, false);
            try
            {
                string scol = string.Empty;
                string s = string.Empty;

                // Both the header line and each row are joined with semicolons. For the three
                // columns, a row reads "number;message;time" with no trailing separator.
                for (int i = 0; i < this.listView2.Columns.Count; i++)
                {
                    scol = this.listView2.Columns[i].Text;
                    if (s.Length == 0) s = scol;
                    else s = s + ";" + scol;
                }

                sRecord.WriteLine(s);
                foreach (ListViewItem item in this.listView2.Items)
                {
                    s = string.Empty;
                    for (int i = 0; i < item.SubItems.Count; i++)
                    {
                        scol = item.SubItems[i].Text;
                        if (s.Length == 0) s = scol;
                        else s = s + ";" + scol;
                    }
                    sRecord.WriteLine(s);
                }
            }
            catch (Exception ex)
            {
                ClsFormInfo.ShowError(this, Properties.CommResource.rsExportFail, ex);           //不能对已释放对象操作
            }
            finally
            {
                // Flush and Close run even when writing a row throws, so the lines written before
                // the error stay in the file.
                sRecord.Flush();
                sRecord.Close();
            }
        }
        #endregion

        #region     select event
        private void listView2_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        #endregion
        #region   tsbtnDownLoad/tsbtnReceive event

        /// <summary> 执行USB连接命令
        /// 
        /// </summary>
        /// <returns></returns>
        private bool AttemptConnection()
        {
            // The USB link is opened only while hasConnected is false; a nonzero return from
            // clsDownLoadIntf.AttemptConnection means failure. When hasConnected is already true
            // the method returns true without checking the link.
            if (!hasConnected)
            {
                if (clsDownLoadIntf.AttemptConnection() != 0)
                {
                    ShowInfo(Properties.Resources.rsOpenUSBFail);
                    return false;
                }
                ShowInfo(Properties.Resources.rsOpenUSBSuccess);
            }
            return true;
        }


        private void downloadfile(string filename)
        {
            // Transferfile returns 0 on success. Every other value is reported as a download
            // failure.
            int nResult = clsDownLoadIntf.Transferfile(filename);
            if (nResult == 0) ShowInfo(Properties.Resources.rsDownloadSuccess);
            else
            {
                ShowInfo(Properties.Resources.rsDownloadFail);
            }

        }
        #endregion

        /// <summary>
        /// 切换语言控件
        /// </summary>
        private void ApplyResource()
        {
            // Reloads localized texts for the current UI culture, so it must run after
            // CurrentUICulture has been changed. Top-level menu items and their first-level
            // drop-down items are reloaded, but only when their runtime type is exactly
            // ToolStripMenuItem. On the toolbar only ToolStripButton and ToolStripSplitButton
            // items are reloaded; labels and separators keep their text. Split-button drop-down
            // items are reloaded whatever their type.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            #region 加载菜单栏
            int i = 0;
            int k = this.menuStrip1.Items.Count;
            for (; i < k; i++)
            {
                object item = this.menuStrip1.Items[i];
                if (item.GetType() == typeof(ToolStripMenuItem))
                {
                    resources.ApplyResources(item, ((ToolStripMenuItem)item).Name);
                    int j = 0;
                    int l = ((ToolStripMenuItem)item).DropDownItems.Count;
                    for (; j < l; j++)
                    {
                        object SubItem = ((ToolStripMenuItem)item).DropDownItems[j];
                        if (SubItem.GetType() == typeof(ToolStripMenuItem))
                        {
                            resources.ApplyResources(SubItem, ((ToolStripMenuItem)SubItem).Name);
                        }
                    }
                }
            }
            #endregion
            #region 加载工具栏
            i = 0;
            k = this.tsDownload.Items.Count;
            for (; i < k; i++)
            {
                object item = this.tsDownload.Items[i];
                if (item.GetType() == typeof(ToolStripButton))
                {
                    resources.ApplyResources(item, ((ToolStripButton)item).Name);
                }
                if (item.GetType() == typeof(ToolStripSplitButton))
                {
                    resources.ApplyResources(item, ((ToolStripSplitButton)item).Name);
                    int j = 0;
                    for (; j < ((ToolStripSplitButton)item).DropDownItems.Count; j++)
                    {
                        ToolStripItem SubItem = ((ToolStripSplitButton)item).DropDownItems[j];
                        resources.ApplyResources(SubItem, SubItem.Name);
                    }
                }
            }
            #endregion
            #region 加载监听消息列表
            i = 0;
            for (; i < this.listView2.Columns.Count; i++)
            {
                ColumnHeader colHeader = this.listView2.Columns[i];
                // Column headers are looked up by their Tag, not their Name. InitializeComponent
                // sets each Tag to the header's resource name, and a header without a Tag would
                // make ToString throw here.
                resources.ApplyResources(colHeader, colHeader.Tag.ToString());
            }
            #endregion
            #region 加载窗口界面
            if (languagetype == 0) this.Text = AssemblyTitle;
            else this.Text = AssemblyTrademark;
            #endregion
        }
        /// <summary>
        /// 修改为中文菜单点击
        /// </summary>
        private void tsmiZHS_Click(object sender, EventArgs e)
        {
            //语言修改
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("");//默认为中文
            // The help menu is shown only for Chinese; tsmiEnglish_Click hides it.
            helpToolStripMenuItem.Visible = true;
            languagetype = 0;
            // The culture is changed before ApplyResource, because ComponentResourceManager reads
            // CurrentUICulture. Afterwards the culture is copied to ClsGlobal and
            // Properties.Resources, so later message strings use the same language.
            ApplyResource();
            //语言修改保存
            ClsGlobal.AppCultureInfo = Thread.CurrentThread.CurrentUICulture;
            Properties.Resources.Culture = Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// 修改为英文菜单点击
        /// </summary>
        private void tsmiEnglish_Click(object sender, EventArgs e)
        {
            //语言修改
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            // English hides the help menu and selects AssemblyTrademark as the window title
            // through languagetype 1.
            helpToolStripMenuItem.Visible = false;
            languagetype = 1;
            ApplyResource();
            //语言修改保存
            ClsGlobal.AppCultureInfo = Thread.CurrentThread.CurrentUICulture;
            Properties.Resources.Culture = Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// 商品查询点击
        /// </summary>
        private void tsmiGoodsQuery_Click(object sender, EventArgs e)
        {
            // Only opens the database connection, and only when inserting into another program's
            // database without local query.
            if (ClsGlobal.isInsertSoftwareDB && (!ClsGlobal.isLocalQuery)) openconnect();
        }

        /// <summary>
        /// 下载点击
        /// </summary>
        private void tsbtnDownload_ButtonClick(object sender, EventArgs e)
        {
            // Clicking the main part of the split button just opens its drop-down, so the user
            // always picks one of its items.
            tsbtnDownload.ShowDropDown();
        }

        /// <summary>
        /// 条码支付
        /// </summary>
        /// <param name="objPayInfo"></param>
        /// <returns></returns>
        private string pay(ClsPayInfo objPayInfo)
        {
            // Builds a barcode payment request. The parameter string from getBarcodePayparam gets
            // "&key=" and the configured payment password appended, and its MD5 hash in upper case
            // becomes the signature inside the XML request. The password itself is not placed into
            // the XML by this method.
            objPayInfo.merid = ClsGlobal.defaultPaymerid;
            objPayInfo.subject = "祥付支付";
            objPayInfo.funname = "micropay";
            string sparam = objPayInfo.getBarcodePayparam();
            string stempParam = sparam + "&key=" + ClsGlobal.defaultPayPass;

            string md5Str = ClsEncryption.StringToMD5Hash(stempParam);
            md5Str = md5Str.ToUpper();
            sparam = objPayInfo.getBarcodeXML(md5Str);

            if (ClsGlobal.isDevelop)
            {
                ClsFormInfo.LogInfo(sparam);
                ShowInfo("开始支付");
            }

            // The XML is AES-encrypted with a fixed literal used as both key and IV, then posted
            // to the configured payment URL plus the entry path. The response is decrypted with
            // the same literal.
            string s64 = ClsEncryption.AesEncrypt(sparam, "PAY_AES_KEY_0000", "PAY_AES_KEY_0000");
            string sreturnStr = string.Empty;
            string URL = ClsGlobal.defaultPayURL + "/online/payEntry.do";
            int nresult = 0;
            try
            {
                ClsRunURL objrunURL = new ClsRunURL();
                // A thrown exception is reported as an unreachable payment site. A result below 1
                // is treated as no answer, and in that case the method returns a short text that
                // differs from the longer text stored in returnMessage.
                nresult = objrunURL.RunURL(URL, s64, ref sreturnStr);
            }
            catch (Exception ex)
            {
                ClsFormInfo.LogError(ex );
                ClsFormInfo.LogInfo(URL);
                objPayInfo.returnFlag = 0;
                objPayInfo.returnMessage = "访问支付网站失败";
                return objPayInfo.returnMessage;
            }

            // returnFlag starts at 0, so only a parsed "00" flag turns it into 1.
            objPayInfo.returnFlag = 0;
            if (nresult < 1)
            {
                objPayInfo.returnMessage = "支付网站无应答";
                return "无应答";
            }

            sreturnStr = ClsEncryption.AesDecrypt(sreturnStr, "PAY_AES_KEY_0000", "PAY_AES_KEY_0000");
            if (ClsGlobal.isDevelop) ShowInfo(nresult.ToString() + sreturnStr);

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(sreturnStr);
                XmlNodeList nList = doc.GetElementsByTagName("flag");
                // With flag "00" the message becomes the outtradeno value; otherwise it becomes
                // the msg value. When a tag is missing, the node list indexer yields null and
                // InnerText throws; the catch below then reports a data-format error.
                if (nList[0].InnerText.Equals("00"))
                {
                    objPayInfo.returnFlag = 1;
                    nList = doc.GetElementsByTagName("outtradeno");
                    objPayInfo.returnMessage = nList[0].InnerText;
                }
                else
                {
                    objPayInfo.returnFlag = 0;
                    nList = doc.GetElementsByTagName("msg");
                    objPayInfo.returnMessage = nList[0].InnerText;
                }

            }
            catch (Exception ex)
            {
                ClsFormInfo.LogError(ex);
                ClsFormInfo.LogInfo(sreturnStr);
                objPayInfo.returnFlag = 0;
                objPayInfo.returnMessage = "支付网站返回数据格式错误";
            }
            // On every path that gets past the no-answer check, the return value equals
            // objPayInfo.returnMessage.
            return objPayInfo.returnMessage;
        }

        /// <summary>
        /// 系统设置
        /// </summary>
        private void tsbtnSystemSetup_Click(object sender, EventArgs e)
        {
            // Shows the parameter dialog with the 433 setup form attached. The skin is swapped
            // only on OK and only when the skin name differs from the one the dialog started with.
            bool isFresh = false;

            Boundary.DORREVIK.Frm433Setup f1 = new Boundary.DORREVIK.Frm433Setup();    //加载窗体
            Boundary.BRATANIA.FrmParameterSample f2 = new Boundary.BRATANIA.FrmParameterSample();   //工具条的设置串口按钮
            f2.set433SetupForm(f1);
            f2.ShowDialog();

            if ((f2.DialogResult == DialogResult.OK) && (ClsGlobal.defaultSkinName != f2.OldSkinName))     //换肤
                skinEngine1.SkinFile = ClsGlobal.defaultSkinName;


            isFresh = f2.DialogResult == DialogResult.OK;

            // After OK, BaseStationNo is set to -1 and menu visibility is re-applied, because the
            // settings those depend on may have changed.
            if (isFresh)  //刷新
            {
                objDataControl.BaseStationNo = -1;
                this.setShowMenu();

                try
                {
                    // The send directory is created when missing. The inner catch reports a failed
                    // creation; the outer catch reports a failure of the existence check itself.
                    // In both cases the path is logged.
                    if (!Directory.Exists(ClsGlobal.ssFileSendDir))
                    {
                        try
                        {
                            Directory.CreateDirectory(ClsGlobal.ssFileSendDir);
                        }
                        catch (Exception ex)
                        {
                            ShowInfo("创建目录失败");
                            ClsFormInfo.LogError(ex);
                            ClsFormInfo.LogInfo(ClsGlobal.ssFileSendDir);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ShowInfo("判断目录失败");
                    ShowInfo(ClsGlobal.ssFileSendDir);
                    ClsFormInfo.LogError(ex);
                    ClsFormInfo.LogInfo(ClsGlobal.ssFileSendDir);
                }

            }
        }

        #region <market>

        /// <summary>
        /// 导入菜品数据到数据库
        /// </summary>
        private void tsmiImportFile_Click(object sender, EventArgs e)
        {
            tsbtnImport_Click(sender, e);
        }

        /// <summary>
        /// USB接收点击
        /// </summary>
        private void tsbtnReceiveUSB_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 下载机器程序和函数库
        /// </summary>
        private void tsmiDownFile_Click(object sender, EventArgs e)
        {
            // Passes type 1; downloadprogramnadlib looks at the type only on the 9800 system,
            // where a nonzero type selects the library download command.
            downloadprogramnadlib(1);
        }


        #endregion

        #region <host>

        /// <summary>
        /// 导出基础数据
        /// </summary>
        private void tsmiDownloadLocal_Click(object sender, EventArgs e)
        {
            // Regenerates the download files in the send directory: dishes, base data, and the
            // detail file only when isRetainsAllData is set. The returned number is shown as the
            // record count; receivedata treats -1, -2 and -3 from the same exporters as query,
            // produce and create failures. tsbtnImport_Click calls this after a successful import.
            string sDir = ClsGlobal.ssFileSendDir;          //导出目录
            string filePath = string.Empty;

            this.Cursor = Cursors.WaitCursor;
            ShowInfo("开始产生下载文件");
            filePath = sDir + "/" + ClsBLDataControl.FILEDishesPD;  //菜品数据文件
            int nResult = objDataQueryControl.get_DishesFile(true, sDir, filePath, string.Empty);     //数据导出到本地文件
            ShowInfo("菜品数据,记录数:" + nResult);
            filePath = sDir + "/" + ClsBLDataControl.FILEBaseDataPD;
            nResult = objDataQueryControl.get_BaseFile(true, sDir, filePath);     //数据导出到本地文件
            ShowInfo("基础数据,记录数:" + nResult);
            if (ClsGlobal.isRetainsAllData)
            {
                filePath = sDir + "/" + ClsBLDataControl.FILEDetailPD;
                nResult = objDataQueryControl.get_DetailFile(true, sDir, filePath);     //数据导出到本地文件
                ShowInfo("基础数据二,记录数:" + nResult);
            }
            ShowInfo("产生文件完成.");
            // Both the current cursor and the form cursor are reset, because the form cursor was
            // set to the wait cursor at the start.
            Cursor.Current = Cursors.Default;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 外部数据库查询
        /// </summary>
        private void tsmiDownloadDB_Click(object sender, EventArgs e)
        {
            //open des connect
            if (ClsGlobal.isInsertSoftwareDB && (!ClsGlobal.isLocalQuery)) openconnect();
        }

        /// <summary>
        /// 显示调试信息
        /// </summary>
        /// <param name="msg"></param>
        private bool ShowTestInfo(string msg)
        {
            // Same mechanism and row layout as ShowInfo. Callers use it mostly inside isDevelop
            // checks for protocol traces.
            try
            {
                if (this.listView2.InvokeRequired)
                {
                    ShowTestInfoCallback d = new ShowTestInfoCallback(ShowTestInfo);
                    this.Invoke(d, new object[] { msg });
                }
                else
                {
                    int i = this.listView2.Items.Count;
                    ListViewItem lvi = new ListViewItem(new string[] { i.ToString(), msg, DateTime.Now.ToString(ClsGlobal.dtFormat + ".ffff") });
                    this.listView2.Items.Add(lvi);
                }

            }

            catch (Exception ex)
            {
                ClsFormInfo.ShowError(this, Properties.CommResource.rsOPFail, ex);           //不能对已释放对象操作
                return false;
            }
            return true;
        }
        #endregion start or end

        #region   图文所用
        /// <summary>
        /// 初始化端口
        /// </summary>
        private void InitializeSerialPort()
        {
            // Configures 8 data bits, no parity, one stop bit and no handshake, with DTR and RTS
            // off. PortName is assigned only when it differs, because SerialPort refuses a new
            // PortName while the port is open; BaudRate can be changed on an open port.
            serialPort1.DataBits = 8;
            serialPort1.DtrEnable = false;
            serialPort1.Handshake = System.IO.Ports.Handshake.None;
            serialPort1.Parity = System.IO.Ports.Parity.None;
            serialPort1.RtsEnable = false;
            serialPort1.StopBits = System.IO.Ports.StopBits.One;
            if (serialPort1.PortName != ClsGlobal.defaultComPort) serialPort1.PortName = ClsGlobal.defaultComPort;
            serialPort1.BaudRate = ClsGlobal.defaultBaudRate;
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        private void tsbtnWIFIStart_Click(object sender, EventArgs e)
        {

            // Listening cannot start while BaseStationNo is negative, because that number names
            // the exchange files and must come back in MWMessage_NO.
            Boundary.BRATANIA.ClsFormInfo.LogInfo("start");
            //0. 前件验证
            if (objDataControl.BaseStationNo < 0) 
            {
                ShowInfo("基站端口数据未设置正常,请检查!"  + objDataControl.BaseStationNo.ToString());
                return;
            }
            openconnect();

			
			// Counts from zero again for each listening session.
			Unupdatedinsertcount = 0;	//未处理数据


            receivetype = 1;                                //设备操作
            try
            {
                // The port is configured before opening. If it is already open it stays open and
                // only the settings above are applied.
                InitializeSerialPort();                     //初始化端口
                serialPort1.RtsEnable = false;
                if (!(serialPort1.IsOpen)) serialPort1.Open();      //打开端口
                serialPort1.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);


                //发送端口启动命令
                m_nStartFlag = 0;
                serialPort1.RtsEnable = false;
                byte[] aStartOrder = new byte[5];
                // GetOpenCode fills a five-byte buffer, but only its first three bytes are
                // written.
                ClsCOMMonitorControl.GetOpenCode(aStartOrder);

                // The open code is sent three times, 300 ms apart. Application.DoEvents keeps the
                // UI responsive while receivedata, running on the port's event thread, counts
                // acknowledgments into m_nStartFlag. The whole exchange takes about 900 ms.
                for (int i = 0; i < 3; i++)
                {
                    serialPort1.Write(aStartOrder, 0, 3);
                    if (ClsGlobal.isDevelop)
                    {
                        ShowTestInfo("发送数据:" + ClsBitDataControl.GetAsciiString(aStartOrder,3));
                    }
                    Thread.Sleep(300);
                    Application.DoEvents();
                }
                // No acknowledgment after the three sends: the port name is shown, an error box
                // appears and the port is closed. The close call passes a null sender, so the
                // toolbar stays in edit mode.
                if (m_nStartFlag == 0)
                {
                    toolStripStatusLabel3.Text = Properties.Resources.rsOpenPortNoRespond + ":" + serialPort1.PortName;
                    ClsFormInfo.ShowError(this, Properties.Resources.rsRespond);
                    //端口关闭
                    tsbtnWIFIClose_Click(null, null);
                    return;
                }
                toolStripStatusLabel3.Text = Properties.Resources.rsOpenPortSuccess;
                setStateMode(true);
                // 3600000 ms is one hour. From then on timerReset_Tick resends the open code once
                // an hour while listening.
                timerReset.Interval = 3600000;
                timerReset.Enabled = true;


            }
            catch (Exception ed)
            {
                // On any exception while opening or sending, the handler is removed again and the
                // form returns to edit mode.
                serialPort1.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                setStateMode(false);
                ClsFormInfo.ShowError(this, Properties.Resources.rsOpenComError, ed);
            }

            // Reached after success and after an exception, but not after the no-response return
            // above.
            errorinsertcount = 0;
            toolStripStatusLabel1.Text = errorinsertcount.ToString();	//记录错误记录数


        }

        /// <summary>
        /// 结束监听
        /// </summary>
        private void tsbtnWIFIClose_Click(object sender, EventArgs e)
        {
            try
            {
                // The close code is sent only while the port is open; otherwise only the cleanup
                // after this block runs.
                if (serialPort1 != null && serialPort1.IsOpen)
                {

                    //发送端口结束命令
                    byte[] aEndOrder = new byte[7];
                    // GetCloseCode fills a seven-byte buffer, of which the first three bytes are
                    // sent.
                    ClsCOMMonitorControl.GetCloseCode(aEndOrder);

                    //发送传输终止命令
                    m_nEndFlag = 0;
                    // 发送三次结束命令
                    for (int i = 0; i < 3; i++)
                    {
                        // The close code is sent at most three times, 100 ms apart. The loop stops
                        // after the first send that is followed by an acknowledgment in
                        // m_nEndFlag.
                        serialPort1.Write(aEndOrder, 0, 3);
                        if (ClsGlobal.isDevelop)
                        {
                            ShowTestInfo("发送数据:" + ClsBitDataControl.GetAsciiString(aEndOrder, 3));
                        }
                        Thread.Sleep(100);
                        Application.DoEvents();

                        if (m_nEndFlag > 0) {
                            break;	//已收到应答就退出，可减少发送次数
                        }
                    }

                    serialPort1.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);

                    // A missing acknowledgment is only shown in the status bar. The port is closed
                    // anyway.
                    if (m_nEndFlag == 0)
                    {
                        toolStripStatusLabel3.Text = Properties.Resources.rsOpenPortNoRespond;
                    }

                    // The hourly reset stops before the port closes, so the timer cannot write to
                    // a closed port.
                    timerReset.Enabled = false;
                    try
                    {
                        if (serialPort1.IsOpen) serialPort1.Close();
                    }
                    catch (Exception ex)
                    {
                        ShowTestInfo(ex.Message);
                    }   //关闭端口
                }                
            }
            catch (Exception ex)
            {
                ClsFormInfo.LogError(ex);
            }
            if (threadrunflag)
            {
                threadrunflag = false;
                Thread.Sleep(300);
            }

            // DeleteFlaseData runs on every close, whether or not the port was open; its errors
            // are only logged.
            try
            {
                objDataQueryControl.DeleteFlaseData();
            }
            catch (Exception ex)
            {
                ClsFormInfo.LogError(ex);
            }

            receivetype = 0;	//设备操作

            // Only a user click (non-null sender) switches the toolbar back to edit mode and shows
            // the error count. Internal calls with null, from a failed start or a failed insert,
            // leave the toolbar as it is.
            if (sender != null)
            {
                setStateMode(false);	//设备操作

                toolStripStatusLabel1.Text = errorinsertcount.ToString();	//。记录错误记录数
            }

        }

        /// <summary>
        /// 显示接收到的数据
        /// </summary>
        /// <param name="info"></param>
        private bool ShowThreadInfo(string info)
        {

            // Same mechanism and row layout as ShowInfo; used for processing results that come
            // from the port thread.
            try
            {
                if (this.listView2.InvokeRequired)
                {
                    ShowThreadInfoCallback d = new ShowThreadInfoCallback(ShowThreadInfo);
                    this.Invoke(d, new object[] { info });
                }
                else
                {
                    int i = this.listView2.Items.Count;
                    ListViewItem lvi = new ListViewItem(new string[] { i.ToString(), info, DateTime.Now.ToString(ClsGlobal.dtFormat + ".ffff") });
                    this.listView2.Items.Add(lvi);
                }

            }

            catch (Exception ex)
            {
                ClsFormInfo.ShowError(this, Properties.CommResource.rsOPFail, ex);           //不能对已释放对象操作
                return false;
            }
            return true;
        }

        /// <summary>
        /// 显示重复的流水号
        /// </summary>
        /// <param name="serial"></param>
        private bool ShowRepeatInfo(int serial)
        {
            // Adds a row reading the repeat-transmission text, a colon and the serial, e.g. ":57"
            // after the text for serial 57.
            try
            {
                if (listView2.InvokeRequired)
                {
                    ShowRepeatInfoCallback d = new ShowRepeatInfoCallback(ShowRepeatInfo);
                    Invoke(d, new object[] { serial });
                }
                else
                {
                    int i = listView2.Items.Count;
                    ListViewItem lvi = new ListViewItem(new string[] { i.ToString(), Properties.Resources.rsTransRepeat + ":" + serial.ToString(), DateTime.Now.ToString(ClsGlobal.dtFormat + ".ffff") });
                    listView2.Items.Add(lvi);
                }

            }

            catch (Exception ex)
            {
                ClsFormInfo.ShowError(this, Properties.CommResource.rsOPFail, ex);           //不能对已释放对象操作
                return false;
            }
            return true;
        }


        private void tsmiBillsDiff_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 串口接收数据处理
        /// </summary>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on the secondary thread that SerialPort uses for DataReceived, not on the UI
            // thread.
            try
            {
                if (!(serialPort1.IsOpen)) return;
            }
            catch (Exception ex)
            {
                CloseonError(ex);
            }

            byte[] data;
            data = new byte[ReadLength];	//设置读取数据长度

            // Waits until BytesToRead stays the same over a 10 ms sleep, so a frame arriving in
            // several pieces is read as one burst. For example, 30 bytes pending and 42 after the
            // sleep loops again; 42 and then 42 ends the wait and 42 bytes are read.
            int nBytesCount = ReadLength;
            while (true)
            {
                try
                {
                    nBytesCount = serialPort1.BytesToRead;
                    Thread.Sleep(10);
                    if (nBytesCount == serialPort1.BytesToRead) break;
                }

                catch (Exception ex)
                {
                    CloseonError(ex);
                    return;
                }
            }

            //获取数据长度
            try
            {
                // A burst of ReadLength (1024) bytes or more is drained and dropped without
                // processing. With 2500 bytes pending, 1024 are read into data, then 1024 and 452
                // into a scratch buffer, and the method returns.
                if (nBytesCount >= ReadLength)
                {
                    int nBytesLength = nBytesCount;
                    nBytesCount = serialPort1.Read(data, 0, ReadLength);	//读取数据长度
                    nBytesLength -= nBytesCount;
                    byte[] dataTemp = new byte[ReadLength];
                    while (nBytesLength > 0)
                    {
                        if (nBytesLength > ReadLength)
                        {
                            serialPort1.Read(dataTemp, 0, ReadLength);	//在有释放数据，防止端口出现未处理数据
                            nBytesLength -= ReadLength;
                        }
                        else
                        {
                            serialPort1.Read(dataTemp, 0, nBytesLength);
                            nBytesLength = 0;
                        }
                    }
                    if (ClsGlobal.isDevelop)
                    {
                        ShowTestInfo("丢弃:" + nBytesCount.ToString() + ";" + ClsBitDataControl.GetAsciiString(data, nBytesCount));
                    }
                    return;
                }
                else
                {
                    // Smaller bursts are read completely into data; Read returns the number
                    // actually copied, and that count is passed on.
                    nBytesCount = serialPort1.Read(data, 0, nBytesCount);	//读取数据长度
                }
            }
            catch (Exception ex)
            {
                CloseonError(ex);
                return;
            }

            // An empty read produces no processing and no reply.
            if (nBytesCount < 1) return;

            try
            {
                // Exceptions from processing are logged together with a dump of the received
                // bytes, so the port keeps receiving.
                receivedata(data, nBytesCount);  //处理收到的数据
            }
            catch (Exception ex)
            {
                ClsFormInfo.LogError(ex);
                ClsFormInfo.LogInfo("收到数据:" + nBytesCount.ToString() + ";" + ClsBitDataControl.GetAsciiString(data, nBytesCount));
            }
        }

        /// <summary>
        /// 处理收到的数据并进行应答
        /// </summary>
        private void receivedata(byte[] data, int nBytesCount)
        {
            // CheckData returns one code for the whole frame. Open and close acknowledgments only
            // bump their counters. Setup, channel-register and channel-cancel answers and frames
            // with a bad check are ignored. Every other code falls through to the command handling
            // below.
            if (ClsGlobal.isDevelop)
            {
                ShowTestInfo("收到数据:" + nBytesCount.ToString() + ";" + ClsBitDataControl.GetAsciiString(data,nBytesCount));
            }
            int result = ClsCOMMonitorControl.CheckData(data, nBytesCount);

            bool isReturn = true;
            switch ((byte)result)
            {
                case ClsCOMMonitorControl.SHTP_OPEN:       //开始应答
                    m_nStartFlag++;
                    break;
                case ClsCOMMonitorControl.SHTP_CLOSE:         //结束应答
                    m_nEndFlag++;
                    if (ClsGlobal.isDevelop) ShowTestInfo("SHTP_CLOSE:" + m_nEndFlag.ToString());
                    break;
                case ClsCOMMonitorControl.SHTP_SETUPSYS:
                case ClsCOMMonitorControl.SHTP_REGCHANNEL:
                case ClsCOMMonitorControl.SHTP_CANCELCHANNEL:
                    break;
                case ClsCOMMonitorControl.DATA_ERRFORMAT:       //校验错误
                    if (ClsGlobal.isDevelop) ShowTestInfo("验证失败");
                    break;
                default:
                    isReturn = false;
                    break;
            }
            if (isReturn) return;

            int n = 0, lencommand = 0;
            int nPackFlag = 0;                      //包标识
            uint nSerial = 0;
            int nChanel = 0;
            byte command = (byte)result;

            // The data code is XORed with SHTP_DATACONVERT_FLAG to get the command number handled
            // below. A code equal to the flag XOR 2, for example, becomes command 2. Codes that
            // match none of those cases are XORed with SHTP_UCMDCONVERT_FLAG further down instead.
            command = (byte)(command ^ ClsCOMMonitorControl.SHTP_DATACONVERT_FLAG);
            isReturn = true;

            byte[] aEndOrder = new byte[10];        //开始结束命令
            string shtp_monitor, shtp_packge;
            string sRecNo = string.Empty;           //实况机记录号
            string sKitchenPrintNo = string.Empty;  //厨房机记录号
            string sReturnMessage = string.Empty;   //返回数据
            string sTempMessage = string.Empty;     //返回数据过度
            byte nflag = 0x00;                      //下载查询中的包标识
            byte nByte;
            int nMaxPacket, nCurPacket;
            int Result;                             //中间结果
            int isendflag = -1;                     //下载查询确认已经完成的记录号
            string sDir = ClsGlobal.ssFileSaveDir;
            string sFilePath = string.Empty;
            string sReceFilePath = string.Empty;
            // Delay before a stored reply is resent for a repeated request.
            int nWaitTime = 100;                    //重发等待时间
            int nQueryPacket;
            int nPacketLen;

            switch (command)
            {

                // Order record. The frame is parsed into objDishesInfo plus an optional list of
                // extra dish lines, and the reply header is placed in write. The device first gets
                // the start code, then after 100 ms the receipt built by ReturnData; the full
                // answer and the end code follow only when a request file is produced.
                case 1:      //app点菜
                    {
                        byte[] write = new byte[8 + 8];
                        Entity.DORREVIK.ClsDishesInfo objDishesInfo = new ClsDishesInfo();
                        objDishesInfo.nPort = ClsGlobal.defaultComPort;
                        bool bresult = false;
                        var multiDishesInfoList = new List<ClsDishesInfo>();
                        bresult = ClsBLRealTimeControl.AnalyseData(data, nBytesCount, false, write, ref objDishesInfo, multiDishesInfoList);   //点菜数据

                        //发送开始命令
                        int nwrite = ClsCOMMonitorControl.GetStartCode(aEndOrder);
                        if (ClsGlobal.isDevelop)
                        {
                            ShowTestInfo("开始处理:" + nwrite + ";" + ClsBitDataControl.GetAsciiString(aEndOrder, nwrite));
                        }
                        try
                        {
                            serialPort1.Write(aEndOrder, 0, nwrite);
                        }
                        catch (Exception ex)
                        {
                            CloseonError(ex);
                        }
                        Thread.Sleep(100);

                        //发送回复信息报文
                        nwrite = ClsBLRealTimeControl.ReturnData(write, 3, command, (byte)objDishesInfo.DataType, objDishesInfo.pdcode);
                        if (ClsGlobal.isDevelop)
                        {
                            ShowTestInfo("接收回复:" + nwrite + ";" + ClsBitDataControl.GetAsciiString(write, nwrite));
                        }
                        try
                        {
                            serialPort1.Write(write, 0, nwrite);
                        }
                        catch (Exception ex)
                        {
                            CloseonError(ex);
                        }

                        // Channel numbers above 99 are mapped to 1 so they stay inside
                        // psLastSerial.
                        if (objDishesInfo.nChannel > 99)
                        {
                            objDishesInfo.nChannel = 1;
                        }

                        objDishesInfo.dtReceive = System.DateTime.Now;      //系统时间必须设置

                        //判断流水号是否重复
                        if (psLastSerial[objDishesInfo.nChannel].nLaseSerial == (int)objDishesInfo.nSerial)
                        {
                            if (ClsGlobal.isDevelop)
                            {
                                ShowRepeatInfo((int)objDishesInfo.nSerial);
                            }
                            else
                            {
                                //重发上次的结果
                                Thread.Sleep(nWaitTime);
                                try
                                {
                                    serialPort1.Write(psLastSerial[objDishesInfo.nChannel].SendData, 0, psLastSerial[objDishesInfo.nChannel].querylen);
                                }
                                catch (Exception ex)
                                {
                                    CloseonError(ex);
                                }
                                break;
                            }
                        }

                        // The serial and operation time are stored before the data is checked, so
                        // a retransmission of a rejected frame counts as a repeat too.
                        psLastSerial[objDishesInfo.nChannel].nLaseSerial = (int)objDishesInfo.nSerial;
                        psLastSerial[objDishesInfo.nChannel].sOPTime = objDishesInfo.cOPTime;

                        if (!bresult)
                        {
                            if (ClsGlobal.isDevelop)
                            {
                                ShowTestInfo(Properties.Resources.rsErrorLength);
                            }
                        }
                        else
                        {
                            // DataType must be 0 to 15 and both pdcode and table number must be
                            // present. Otherwise the method returns after the receipt, without an
                            // answer or end code.
                            if (objDishesInfo.DataType < 0 || objDishesInfo.DataType > 0x0f || objDishesInfo.pdcode.Length < 1 || objDishesInfo.cTableNo.Length < 1)
                            {
                                if (ClsGlobal.isDevelop) ShowTestInfo("No complete data:" + objDishesInfo.Barcode);
                                return;
                            }
                            insertdata(objDishesInfo);
                            bool bSend = false;
                            // The request and reply file names are built from the save directory
                            // with no separator, e.g. ".../txt/T3.txt" and ".../txt/R3.txt" for
                            // station 3, so ssFileSaveDir must end with a slash.
                            sFilePath = sDir + "T" + objDataControl.BaseStationNo.ToString() + ".txt";
                            sReceFilePath = sDir + "R" + objDataControl.BaseStationNo.ToString() + ".txt";
                            switch (objDishesInfo.DataType)
                            {
                                case 0x00:
                                    // Type 0 carries several dish lines. With an empty list
                                    // nothing is exported and no answer is sent. Otherwise each
                                    // line is stored, the DC file is written, and a copy with "C"
                                    // appended to its name is made.
                                    if (multiDishesInfoList == null || multiDishesInfoList.Count == 0)
                                    {
                                        bSend = false;
                                    }
                                    else
                                    {
                                        foreach (Entity.DORREVIK.ClsDishesInfo cdi in multiDishesInfoList)
                                            insertdata(cdi);

                                        objDishesInfo.typecode = "DC";
                                        objFileControl.ExportTextDC(sFilePath, objDishesInfo, multiDishesInfoList);
                                        shtp_monitor = sFilePath + "C";
                                        // The old copy is deleted first because File.Copy without
                                        // the overwrite flag throws when the target exists.
                                        if (System.IO.File.Exists(shtp_monitor)) System.IO.File.Delete(shtp_monitor);
                                        System.IO.File.Copy(sFilePath, shtp_monitor);
                                        bSend = true;
                                    }

                                    break;
                                // Types 1 and 4 both use the TC exporter and differ only in
                                // typecode; type 2 also keeps a copy with "Z" appended. Types 5 to
                                // 15 pass validation but produce no request file and no answer.
                                case 0x01:
                                    objDishesInfo.typecode = "TC";
                                    objFileControl.ExportTextTC(sFilePath, objDishesInfo);
                                    bSend = true;
                                    break;
                                case 0x03:
                                    objDishesInfo.typecode = "LSC";
                                    objFileControl.ExportTextLSC(sFilePath, objDishesInfo);
                                    bSend = true;
                                    break;
                                case 0x02:
                                    objDishesInfo.typecode = "ZLQR";
                                    objFileControl.ExportTextZLQR(sFilePath, objDishesInfo);
                                    shtp_packge = sFilePath + "Z";
                                    if (System.IO.File.Exists(shtp_packge)) System.IO.File.Delete(shtp_packge);
                                    System.IO.File.Copy(sFilePath, shtp_packge);
                                    bSend = true;
                                    break;
                                case 0x04:  //zc
                                    objDishesInfo.typecode = "ZC";
                                    objFileControl.ExportTextTC(sFilePath, objDishesInfo);
                                    bSend = true;
                                    break;
                            }
                            if (bSend)
                            {
                                // Waits for the external program: the station number is posted,
                                // then MWMessage_NO is polled every 200 ms until it is set or
                                // waittime seconds have passed since dtTime. With waittime 10 that
                                // is about 50 polls. The reply message is handled by DefWndProc on
                                // the UI thread while this loop runs on the port thread.
                                MWMessage_NO = -1;
                                PostMWMessage(objDataControl.BaseStationNo);    //发送消息MWMessage_NO
                                DBAccess.BRATANIA.ClsGlobal.dtTime = System.DateTime.Now;
                                while (true)
                                {
                                    if (MWMessage_NO >= 0) break;
                                    Thread.Sleep(200);
                                    Application.DoEvents();
                                    if (System.DateTime.Now.AddSeconds(-1 * DBAccess.BRATANIA.ClsGlobal.waittime) > DBAccess.BRATANIA.ClsGlobal.dtTime) break;
                                }
                                bool bGetReturnMSG = false;
                                if (ClsGlobal.isDevelop)
                                {
                                    ShowThreadInfo("接收到消息:" + MWMessage_NO.ToString() + "  基站:" + objDataControl.BaseStationNo.ToString());
                                }
                                // The reply file is read only when the returned number equals this
                                // station. The answer text is then shortened (two phrases lose a
                                // word), full-width colon and exclamation marks become ASCII, and
                                // all spaces are removed.
                                if (MWMessage_NO == objDataControl.BaseStationNo)
                                {
                                    bGetReturnMSG = objDataControl.GetTextReturnMsg(sReceFilePath, objDishesInfo);
                                    objDishesInfo.returnMessage = objDishesInfo.returnMessage.Replace("本次点菜", "本次");
                                    objDishesInfo.returnMessage = objDishesInfo.returnMessage.Replace("累计点菜", "累计");
                                    objDishesInfo.returnMessage = objDishesInfo.returnMessage.Replace("：", ":");
                                    objDishesInfo.returnMessage = objDishesInfo.returnMessage.Replace("！", "!");
                                    objDishesInfo.returnMessage = objDishesInfo.returnMessage.Replace(" ", "");
                                }
                                else
                                    bGetReturnMSG = false;
                                // When no reply came or the file could not be read, the device
                                // gets flag 0 and a fixed "no answer" text.
                                if (!bGetReturnMSG)
                                {
                                    objDishesInfo.returnFlag = 0;
                                    objDishesInfo.returnMessage = "软件无应答!";
                                }
                                // The first four header bytes are copied, and ReturnDishInfo
                                // appends the answer after them and returns the total length. The
                                // result stays in SendData and querylen, so a repeated serial gets
                                // exactly these bytes again.
                                if (psLastSerial[objDishesInfo.nChannel].SendData == null) psLastSerial[objDishesInfo.nChannel].SendData = new byte[350];
                                for (int i = 0; i < 4; i++)
                                {
                                    psLastSerial[objDishesInfo.nChannel].SendData[i] = write[i];
                                }
                                psLastSerial[objDishesInfo.nChannel].querylen = 4;
                                psLastSerial[objDishesInfo.nChannel].querylen = ClsBLRealTimeControl.ReturnDishInfo(psLastSerial[objDishesInfo.nChannel].SendData, psLastSerial[objDishesInfo.nChannel].querylen, objDishesInfo);
                                ShowThreadInfo("处理结果:" + objDishesInfo.returnMessage);
                                if (ClsGlobal.isDevelop)
                                {
                                    ShowTestInfo("发送数据:" + psLastSerial[objDishesInfo.nChannel].querylen.ToString() + ";" + Control.DORREVIK.ClsBitDataControl.GetAsciiString(psLastSerial[objDishesInfo.nChannel].SendData, psLastSerial[objDishesInfo.nChannel].querylen));

                                }
                                try
                                {
                                    serialPort1.Write(psLastSerial[objDishesInfo.nChannel].SendData, 0, psLastSerial[objDishesInfo.nChannel].querylen);
                                }
                                catch (Exception ex)
                                {
                                    CloseonError(ex);
                                }

                                //发送结束命令
                                Thread.Sleep(100);
                                // The end code follows 100 ms after the answer and closes the
                                // exchange the start code opened.
                                nwrite = ClsCOMMonitorControl.GetEndCode(aEndOrder);
                                if (ClsGlobal.isDevelop)
                                {
                                    ShowTestInfo("结束处理:" + nwrite + ";" + ClsBitDataControl.GetAsciiString(aEndOrder, nwrite));
                                }
                                try
                                {
                                    serialPort1.Write(aEndOrder, 0, nwrite);
                                }
                                catch (Exception ex)
                                {
                                    CloseonError(ex);
                                }
                            }
                        }
                    }
                    break;

                // Block-wise file download. The parser returns the header length (negative on
                // error), the request kind n, the packet flag, channel, serial and in isendflag
                // the block number the device asks for.
                case 2:     // 下载并发应答处理
                    {
                        try
                        {
                            nflag = 0;
                            n = 0;
                            nSerial = 0;
                            nChanel = 0;
                            byte[] write = new byte[10];
                            sRecNo = string.Empty;
                            sKitchenPrintNo = string.Empty;

                            
                            lencommand = ClsBLRealTimeControl.AnalyseQueryDataDown(data, nBytesCount, write, ref n, ref nPackFlag, ref nChanel, ref nSerial, ref isendflag, ref sKitchenPrintNo, ref sRecNo, ref sTempMessage, ref sReturnMessage);
	
                            if (nChanel > 99)
                            {
                                nChanel = 1;
                            }
                            
                            nflag = (byte)nPackFlag;
                            if (ClsGlobal.isDevelop)
                            {
                                ShowTestInfo("包标识:" + nflag.ToString());
                                ShowTestInfo("序列号:" + nSerial.ToString());
                                if (lencommand < 0)
                                {
                                    ShowTestInfo("分析出错");
                                    return;
                                }
                            }
                            // A negative header length ends processing with nothing sent to the
                            // device.
                            if (lencommand < 0) return;
                            
                            // The header is copied to the start of SendData; returnlen marks where
                            // the request kind, serial and flag will be appended.
                            if (psLastSerial[nChanel].SendData == null) psLastSerial[nChanel].SendData = new byte[350];
                            for (int i = 0; i < lencommand; i++)
                            {
                                psLastSerial[nChanel].SendData[i] = write[i];
                            }
                            psLastSerial[nChanel].returnlen = lencommand;
                            //进行业务处理
                            if (psLastSerial[nChanel].nLaseQuerySerial == (int)nSerial)
                            {
                                if (ClsGlobal.isDevelop)
                                {
                                    ShowTestInfo("同一条件申请" + nSerial.ToString());
                                }
                            }
                            else
                            {
                                if (ClsGlobal.isDevelop)
                                {
                                    ShowTestInfo("不同条件申请" + nSerial.ToString());
                                }
                                psLastSerial[nChanel].recordno = -1;
                                psLastSerial[nChanel].recordcount = 1;
                                if (psLastSerial[nChanel].QueryDatas == null) psLastSerial[nChanel].QueryDatas = new byte[2048];
                                switch (n)
                                {
                                    case ClsBLDataControl.VOP_DOWNLOAD_DISHES:   //菜品信息下载申请
                                    case ClsBLDataControl.VOP_DOWNLOAD_BASEDATA:
                                    case ClsBLDataControl.VOP_DOWNLOAD_DETAILDATA:
                                        // Any file still open for this channel is closed before a
                                        // new one is exported, so each channel holds at most one
                                        // download stream.
                                        if (psLastSerial[nChanel].fs != null)
                                        {
                                            psLastSerial[nChanel].fs.Close();
                                            psLastSerial[nChanel].fs = null;
                                        }
                                        string FilePath = string.Empty;
                                        // Each channel exports into its own subfolder of the send
                                        // directory, so two devices downloading at once do not
                                        // overwrite each other's file.
                                        string sNowDownloadlDir = ClsGlobal.ssFileSendDir + "/" + nChanel.ToString();
                                        Result = -1;
                                        switch (n)
                                        {
                                            case ClsBLDataControl.VOP_DOWNLOAD_DISHES:  //菜品信息
                                                FilePath = sNowDownloadlDir + "/" + ClsBLDataControl.FILEDishesPD;
                                                Result = objDataQueryControl.get_DishesFile(true, sNowDownloadlDir, FilePath, string.Empty);     //数据导出到本地文件
                                                ShowInfo("机器" + nChanel.ToString() + "开始下载文件-菜品");
                                                break;
                                            case ClsBLDataControl.VOP_DOWNLOAD_BASEDATA:  //基础数据
                                                FilePath = sNowDownloadlDir + "/" + ClsBLDataControl.FILEBaseDataPD;
                                                Result = objDataQueryControl.get_BaseFile(true, sNowDownloadlDir, FilePath);     //数据导出到本地文件
                                                ShowInfo("机器" + nChanel.ToString() + "开始下载文件-基础数据一");
                                                break;
                                            case ClsBLDataControl.VOP_DOWNLOAD_DETAILDATA:
                                                FilePath = sNowDownloadlDir + "/" + ClsBLDataControl.FILEDetailPD;
                                                Result = objDataQueryControl.get_DetailFile(true, sNowDownloadlDir, FilePath);     //数据导出到本地文件
                                                ShowInfo("机器" + nChanel.ToString() + "开始下载文件-基础数据二");
                                                break;

                                        }
                                        // The exporter's negative results are shown as create,
                                        // produce or query failures; a result of 0 or less leads
                                        // to the no-records answer below.
                                        switch (Result)
                                        {
                                            case -3:
                                                ShowInfo("创建文件失败");
                                                break;
                                            case -2:
                                                ShowInfo("产生文件失败");
                                                break;
                                            case -1:
                                                ShowInfo("数据查询失败");
                                                break;
                                            default:
                                                break;
                                        }

                                        if (Result > 0)    //有数据,产生完成，产生pd文件
                                        {
                                            try
                                            {
                                                // The exported file is opened read-only. If opening
                                                // fails, fs stays null and the length below counts
                                                // as 0, which gives zero blocks.
                                                psLastSerial[nChanel].fs = new System.IO.FileStream(FilePath, System.IO.FileMode.Open,
                                                System.IO.FileAccess.Read);
                                            }
                                            catch (Exception ex)
                                            {
                                                ShowTestInfo("打开文件失败");
                                                ClsFormInfo.LogError(ex);
                                            }
                                            long lenfs = psLastSerial[nChanel].fs == null ? 0 : psLastSerial[nChanel].fs.Length;
                                            psLastSerial[nChanel].nPACKSERIAL = 0;
                                            // The file is split into blocks of DATA_RECORD_LENGTH.
                                            // With block length L, a file of 2L+100 bytes gives 3
                                            // blocks and a last block of 100 bytes; a file of
                                            // exactly 2L bytes gives 2 blocks and a full-length
                                            // last block.
                                            psLastSerial[nChanel].recordcount = (int)(lenfs / ClsCOMMonitorControl.DATA_RECORD_LENGTH);  //每个包940字节
                                            psLastSerial[nChanel].nPACKREMAINER = (int)(lenfs % ClsCOMMonitorControl.DATA_RECORD_LENGTH); //每个包余数
                                            if (psLastSerial[nChanel].nPACKREMAINER > 0)
                                            {
                                                psLastSerial[nChanel].recordcount++;
                                            }
                                            else
                                            {
                                                psLastSerial[nChanel].nPACKREMAINER = ClsCOMMonitorControl.DATA_RECORD_LENGTH;
                                            }
                                            ShowInfo("  传输包数:" + psLastSerial[nChanel].recordcount.ToString());
                                        }
                                        else
                                        {
                                            psLastSerial[nChanel].recordcount = 0;
                                            ShowInfo("记录数:0");
                                        }

                                        // Only the download kinds record the serial here; for
                                        // other kinds it is recorded after the answer is sent.
                                        psLastSerial[nChanel].nLaseQuerySerial = (int)nSerial;
                                        break;

                                }
                                
                                if (ClsGlobal.isDevelop)
                                {
                                    ShowTestInfo("查询数据长度:" + psLastSerial[nChanel].querylen.ToString());
                                    ShowTestInfo("查询数据:" + Control.DORREVIK.ClsBitDataControl.GetAsciiString(psLastSerial[nChanel].QueryDatas, psLastSerial[nChanel].querylen));
                                }
                            }

                            //没有记录,直接应答
                            if (psLastSerial[nChanel].recordcount == 0)
                            {
                                lencommand = psLastSerial[nChanel].returnlen;
                                psLastSerial[nChanel].SendData[lencommand] = (byte)n;
                                lencommand++;
                                psLastSerial[nChanel].SendData[lencommand] = (byte)nSerial;
                                lencommand++;
                                psLastSerial[nChanel].SendData[lencommand] = nflag;
                                lencommand++;
                                psLastSerial[nChanel].SendData[lencommand] = 1;
                                lencommand++;
                                psLastSerial[nChanel].SendData[lencommand] = 0;
                                lencommand++;
                                psLastSerial[nChanel].SendData[lencommand] = 0;
                                lencommand++;
                                psLastSerial[nChanel].SendData[lencommand] = 0;
                                lencommand++;
                                psLastSerial[nChanel].returnlen = lencommand;
                                try
                                {
                                    serialPort1.Write(psLastSerial[nChanel].SendData, 0, psLastSerial[nChanel].returnlen);
                                    if (ClsGlobal.isDevelop)
                                    {
                                        ShowTestInfo("记录为0,发送数据:" + psLastSerial[nChanel].returnlen.ToString() + ";" + Control.DORREVIK.ClsBitDataControl.GetAsciiString(psLastSerial[nChanel].SendData, psLastSerial[nChanel].returnlen));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    CloseonError(ex);
                                }
                                break;
                            }

                            //修正记录序号
                            if (isendflag > psLastSerial[nChanel].recordcount)
                            {
                                isendflag = psLastSerial[nChanel].recordcount;
                            }
                            if (isendflag <= 0)
                            {
                                isendflag = 1;
                            }

                            // When the serial and the block are the ones already loaded, or the
                            // kind is SHTP_DOWNDATA, the payload in QueryDatas is reused and only
                            // the packet flag moves on.
                            if (((psLastSerial[nChanel].nLaseQuerySerial == (int)nSerial) && (psLastSerial[nChanel].recordno == isendflag)) || n == ClsCOMMonitorControl.SHTP_DOWNDATA)    //块文件使用的
                            {
                                if (nflag == 0x00)       //判断发送包标识
                                {
                                    //计算发送长度的下一个包范围
                                    nQueryPacket = psLastSerial[nChanel].querylen / ClsCOMMonitorControl.DATA_USB_LENGTH;
                                    if (psLastSerial[nChanel].querylen % ClsCOMMonitorControl.DATA_USB_LENGTH > 0) nQueryPacket++;
                                    if (nQueryPacket == 0)
                                    {
                                        nflag = 0x00;
                                    }
                                    else
                                    {
                                        nflag = (byte)(nQueryPacket * 16 + 1);
                                    }
                                }
                                else
                                {
                                    // nMaxPacket takes the low nibble through the byte shifts
                                    // (0x32 becomes 0x20, then 0x02) and nCurPacket takes the high
                                    // nibble. When the high nibble is not above the low one, every
                                    // packet has been sent and nothing is answered. Otherwise the
                                    // low nibble goes up by one, so 0x31 becomes 0x32.
                                    nByte = nflag;
                                    nByte = (byte)(nByte << 4);
                                    nByte = (byte)(nByte >> 4);
                                    nMaxPacket = nByte;

                                    nByte = nflag;
                                    nByte = (byte)(nByte >> 4);
                                    nCurPacket = nByte;
                                    //判断当前包是否已经最大包号
                                    if (nCurPacket <= nMaxPacket) return;
                                    nflag = (byte)(nCurPacket * 16 + (nMaxPacket + 1));
                                }
                            }
                            else
                            {
                                if (psLastSerial[nChanel].QueryDatas == null) psLastSerial[nChanel].QueryDatas = new byte[2048];
                                //记录加载
                                switch (n)
                                {
                                    case ClsCOMMonitorControl.SHTP_DOWNDATA:
                                        break;

                                    case ClsBLDataControl.VOP_DOWNLOAD_DISHES:   //
                                    case ClsBLDataControl.VOP_DOWNLOAD_BASEDATA:   //基础数据
                                    case ClsBLDataControl.VOP_DOWNLOAD_DETAILDATA:
                                        // Without an open file, the payload is just a two-byte
                                        // zero block count.
                                        if (psLastSerial[nChanel].fs == null)
                                        {
                                            psLastSerial[nChanel].QueryDatas[0] = 0x00;
                                            psLastSerial[nChanel].QueryDatas[1] = 0x00;
                                            psLastSerial[nChanel].querylen = 2;
                                        }
                                        else
                                        {
                                            // The stream is positioned at (block - 1) ×
                                            // DATA_RECORD_LENGTH, and the last block reads only
                                            // the remainder. The payload starts with the block
                                            // count as two big-endian bytes (300 blocks gives
                                            // 0x01, 0x2C) followed by the block bytes, so
                                            // DATA_RECORD_LENGTH + 2 must fit in the 2048-byte
                                            // QueryDatas.
                                            int nfsLen = ClsCOMMonitorControl.DATA_RECORD_LENGTH;       //发送的最大包长度
                                            int nfsOffSet = (isendflag - 1) * ClsCOMMonitorControl.DATA_RECORD_LENGTH;  //定位流文件
                                            if (isendflag == psLastSerial[nChanel].recordcount)             //获取当前包长度,最后一个包
                                            {
                                                nfsLen = psLastSerial[nChanel].nPACKREMAINER;
                                            }
                                            psLastSerial[nChanel].fs.Seek(nfsOffSet, System.IO.SeekOrigin.Begin);
                                            psLastSerial[nChanel].QueryDatas[0] = (byte)(psLastSerial[nChanel].recordcount / 256);
                                            psLastSerial[nChanel].QueryDatas[1] = (byte)(psLastSerial[nChanel].recordcount % 256);
                                            psLastSerial[nChanel].fs.Read(psLastSerial[nChanel].QueryDatas, 2, nfsLen);
                                            psLastSerial[nChanel].recordno = isendflag;
                                            psLastSerial[nChanel].querylen = nfsLen + 2;
                                        }
                                        break;

                                }
                                if (ClsGlobal.isDevelop)
                                {
                                    ShowTestInfo("查询数据长度:" + psLastSerial[nChanel].querylen.ToString());
                                    ShowTestInfo("查询数据:" + Control.DORREVIK.ClsBitDataControl.GetAsciiString(psLastSerial[nChanel].QueryDatas, psLastSerial[nChanel].querylen));
                                }
                                //计算发送长度的下一个包范围
                                nQueryPacket = psLastSerial[nChanel].querylen / ClsCOMMonitorControl.DATA_USB_LENGTH;
                                if (psLastSerial[nChanel].querylen % ClsCOMMonitorControl.DATA_USB_LENGTH > 0) nQueryPacket++;
                                if (nQueryPacket == 0)
                                {
                                    nflag = 0x00;
                                }
                                else
                                {
                                    nflag = (byte)(nQueryPacket * 16 + 1);
                                }
                            }

                            if (ClsGlobal.isDevelop)
                            {
                                ShowTestInfo("处理后包标识:" + nflag.ToString());
                            }

                            // The request kind, the low byte of the serial and the new flag are
                            // appended after the header.
                            lencommand = psLastSerial[nChanel].returnlen;
                            psLastSerial[nChanel].SendData[lencommand] = (byte)n;
                            lencommand++;
                            psLastSerial[nChanel].SendData[lencommand] = (byte)nSerial;
                            lencommand++;
                            psLastSerial[nChanel].SendData[lencommand] = nflag;
                            lencommand++;

                            psLastSerial[nChanel].returnlen = lencommand;

                            psLastSerial[nChanel].packageType = nflag;
                            //查询数据发送
                            nByte = nflag;
                            nByte = (byte)(nByte << 4);
                            nByte = (byte)(nByte >> 4);
                            nMaxPacket = nByte;
                            nByte = nflag;
                            nByte = (byte)(nByte >> 4);
                            nCurPacket = nByte;

                            // Packet k covers the payload from (k - 1) × DATA_USB_LENGTH on. Its
                            // length is a full slice unless it is the last one, which gets the
                            // rest: with slice U and payload 2U+10, packet 3 sends 10 bytes
                            // starting at offset 2U. Header, three bytes and slice must all fit in
                            // the 350-byte SendData.
                            if (nMaxPacket != 0)
                            {
                                nPacketLen = 0;
                                if (psLastSerial[nChanel].querylen > nMaxPacket * ClsCOMMonitorControl.DATA_USB_LENGTH)
                                {
                                    nPacketLen = ClsCOMMonitorControl.DATA_USB_LENGTH;
                                }
                                else
                                {
                                    nPacketLen = psLastSerial[nChanel].querylen - (nMaxPacket - 1) * ClsCOMMonitorControl.DATA_USB_LENGTH;
                                }
                                for (int i = 0; i < nPacketLen; i++)
                                {
                                    psLastSerial[nChanel].SendData[lencommand + i] = psLastSerial[nChanel].QueryDatas[(nMaxPacket - 1) * ClsCOMMonitorControl.DATA_USB_LENGTH + i];
                                    psLastSerial[nChanel].returnlen = lencommand + nPacketLen;
                                }
                            }
                            try
                            {
                                serialPort1.Write(psLastSerial[nChanel].SendData, 0, psLastSerial[nChanel].returnlen);       //在此发送数据
                            }
                            catch (Exception ex)
                            {
                                CloseonError(ex);
                            }

                            if (ClsGlobal.isDevelop)
                            {
                                ShowTestInfo("发送数据:" + psLastSerial[nChanel].returnlen.ToString() + ";" + Control.DORREVIK.ClsBitDataControl.GetAsciiString(psLastSerial[nChanel].SendData, psLastSerial[nChanel].returnlen));
                                ShowTestInfo("记录序号:" + isendflag.ToString());
                            }

                            // Completion is reported when the last block's last packet has been
                            // sent, that is when the low nibble equals the high nibble on the
                            // final block.
                            if (n != ClsCOMMonitorControl.SHTP_DOWNDATA)
                            {
                                if ((isendflag == psLastSerial[nChanel].recordcount) && (nMaxPacket == nCurPacket))
                                {
                                    ShowInfo("下载文件完成:" + isendflag.ToString() + "/" + psLastSerial[nChanel].recordcount.ToString());
                                }
                            }
                            // Remembering the serial and block lets the next request with the same
                            // serial and block advance to the next packet without reading the file
                            // again.
                            psLastSerial[nChanel].nLaseQuerySerial = (int)nSerial;
                            psLastSerial[nChanel].recordno = isendflag;
                            
                        }
                        catch (Exception ex)
                        {
                            ClsFormInfo.LogError(ex);
                            ShowInfo("下载出错:");
                        }
                    }
                    break;

                // Single command. The frame is parsed into objCommandInfo with the reply header in
                // write, and the command type is mapped to a type code. The device gets the start
                // code and, after 100 ms, the receipt.
                case 3:      //命令处理
                    {
                        Entity.DORREVIK.ClsCommandInfo objCommandInfo = new ClsCommandInfo();
                        nSerial = 0;
                        nChanel = 0;
                        byte[] write = new byte[16];
                        lencommand = Control.DORREVIK.ClsBLRealTimeControl.AnalyseQueryDataSimple(data, nBytesCount, write, ref nPackFlag, ref objCommandInfo);
                        n = objCommandInfo.commandtype;
                        objCommandInfo.typecode = objDataControl.getTypeCode(n);
                        nSerial = objCommandInfo.nSerial;
                        nChanel = objCommandInfo.nChannel;
                        if (nChanel > 99)
                        {
                            nChanel = 1;
                        }

                        //发送开始命令
                        int nwrite = ClsCOMMonitorControl.GetStartCode(aEndOrder);
                        if (ClsGlobal.isDevelop)
                        {
                            ShowTestInfo("开始处理:" + nwrite + ";" + ClsBitDataControl.GetAsciiString(aEndOrder, nwrite));
                        }
                        try
                        {
                            serialPort1.Write(aEndOrder, 0, nwrite);
                        }
                        catch (Exception ex)
                        {
                            CloseonError(ex);
                        }
                        Thread.Sleep(100);

                        //发送回复信息报文
                        nwrite = ClsBLRealTimeControl.ReturnData(write, 3, command, (byte)objCommandInfo.commandtype, objCommandInfo.pdcode);
                        if (ClsGlobal.isDevelop)
                        {
                            ShowTestInfo("接收回复:" + nwrite + ";" + ClsBitDataControl.GetAsciiString(write, nwrite));
                        }
                        try
                        {
                            serialPort1.Write(write, 0, nwrite);
                        }
                        catch (Exception ex)
                        {
                            CloseonError(ex);
                        }

                        // A repeated serial gets the stored answer (querylen bytes of SendData)
                        // again after 100 ms, without the external program being asked and without
                        // an end code.
                        if (psLastSerial[nChanel].nLaseQuerySerial == (int)nSerial)
                        {
                            //重复请求,发送保留数据
                            if (ClsGlobal.isDevelop)
                            {
                                ShowRepeatInfo((int)nSerial);
                                ShowTestInfo("发送保留数据:" + psLastSerial[nChanel].querylen.ToString() + ";" + Control.DORREVIK.ClsBitDataControl.GetAsciiString(psLastSerial[nChanel].SendData, psLastSerial[nChanel].querylen));
                            }
                            Thread.Sleep(nWaitTime);
                            serialPort1.Write(psLastSerial[nChanel].SendData, 0, psLastSerial[nChanel].querylen);
                        }
                        else
                        {
                            // For a new serial the header is copied into SendData, and querylen
                            // marks where the answer will be appended.
                            if (psLastSerial[nChanel].SendData == null) psLastSerial[nChanel].SendData = new byte[350];
                            for (int i = 0; i < lencommand; i++)
                            {
                                psLastSerial[nChanel].SendData[i] = write[i];
                            }
                            psLastSerial[nChanel].querylen = lencommand;

                            sFilePath = sDir + "T" + objDataControl.BaseStationNo.ToString() + ".txt";
                            sReceFilePath = sDir + "R" + objDataControl.BaseStationNo.ToString() + ".txt";
                            bool bSec = false;

                            switch (n)
                            {
                                // Login and password requests write the DL file and wait for the
                                // reply, just like the order path. Login reads only a flag and
                                // puts the current time in front of the returned text.
                                case ClsCOMMonitorControl.SIMPLE_LOGIN:       //点餐编号获取
                                    objFileControl.ExportTextDL(sFilePath, objCommandInfo);    //产生文件
                                    MWMessage_NO = -1;
                                    PostMWMessage(objDataControl.BaseStationNo);    //发送消息MWMessage_NO
                                    DBAccess.BRATANIA.ClsGlobal.dtTime = System.DateTime.Now;
                                    while (true)
                                    {
                                        if (MWMessage_NO >= 0 )
                                        {
                                            break;
                                        }
                                        Thread.Sleep(200);
                                        Application.DoEvents();
                                        if (System.DateTime.Now.AddSeconds(-1 * DBAccess.BRATANIA.ClsGlobal.waittime) > DBAccess.BRATANIA.ClsGlobal.dtTime) break;
                                    }
                                    if (MWMessage_NO == objDataControl.BaseStationNo)
                                    {
                                        bSec = objDataControl.GetTextReturnFlag(sReceFilePath, objCommandInfo);
                                        objCommandInfo.returnMessage = System.DateTime.Now.ToString(DBAccess.BRATANIA.ClsGlobal.dtFormat) + objCommandInfo.returnMessage;
                                    }
                                    else
                                        bSec = false;
                                    break;
                                case ClsCOMMonitorControl.SIMPLE_PASSWORD:
                                    objFileControl.ExportTextDL(sFilePath, objCommandInfo);    //产生文件
                                    MWMessage_NO = -1;
                                    PostMWMessage(objDataControl.BaseStationNo);    //发送消息MWMessage_NO
                                    DBAccess.BRATANIA.ClsGlobal.dtTime = System.DateTime.Now;
                                    while (true)
                                    {
                                        if (MWMessage_NO >= 0 )
                                        {
                                            break;
                                        }
                                        Thread.Sleep(200);
                                        Application.DoEvents();
                                        if (System.DateTime.Now.AddSeconds(-1 * DBAccess.BRATANIA.ClsGlobal.waittime) > DBAccess.BRATANIA.ClsGlobal.dtTime) break;
                                    }
                                    if (MWMessage_NO == objDataControl.BaseStationNo)
                                    {
                                        bSec = objDataControl.GetTextReturnMsg(sReceFilePath, objCommandInfo);
                                    }
                                    else
                                        bSec = false;
                                    break;
                                // Create and modify-number requests write the KT file; the other
                                // table and print operations listed below write the generic file.
                                // All of them then wait for a reply that carries this station's
                                // number.
                                case ClsCOMMonitorControl.SIMPLE_CREATE:
                                case ClsCOMMonitorControl.SIMPLE_MODIFYNO:
                                    objFileControl.ExportTextKT(sFilePath, objCommandInfo);    //产生文件
                                    MWMessage_NO = -1;
                                    PostMWMessage(objDataControl.BaseStationNo);    //发送消息MWMessage_NO
                                    DBAccess.BRATANIA.ClsGlobal.dtTime = System.DateTime.Now;
                                    while (true)
                                    {
                                        if (MWMessage_NO >= 0)
                                        {
                                            break;
                                        }
                                        Thread.Sleep(200);
                                        Application.DoEvents();
                                        if (System.DateTime.Now.AddSeconds(-1 * DBAccess.BRATANIA.ClsGlobal.waittime) > DBAccess.BRATANIA.ClsGlobal.dtTime) break;
                                    }
                                    if (MWMessage_NO == objDataControl.BaseStationNo)
                                    {
                                        bSec = objDataControl.GetTextReturnMsg(sReceFilePath, objCommandInfo);
                                    }
                                    else
                                        bSec = false;
                                    break;
                                case ClsCOMMonitorControl.SIMPLE_CHENGE:
                                case ClsCOMMonitorControl.SIMPLE_MERGE:
                                case ClsCOMMonitorControl.SIMPLE_CANCEL:
                                case ClsCOMMonitorControl.SIMPLE_PRINTLIST:
                                case ClsCOMMonitorControl.SIMPLE_PRINTBILL:
                                case ClsCOMMonitorControl.SIMPLE_REMINDETABLE:
                                case ClsCOMMonitorControl.SIMPLE_REMINDEDISHES:
                                case ClsCOMMonitorControl.SIMPLE_REMINDETYPE:
                                case ClsCOMMonitorControl.SIMPLE_DESIGNATE:
                                case ClsCOMMonitorControl.SIMPLE_REACH:    //其他数据
                                    objFileControl.ExportText4(sFilePath, objCommandInfo);    //产生文件
                                    MWMessage_NO = -1;
                                    PostMWMessage(objDataControl.BaseStationNo);    //发送消息MWMessage_NO
                                    DBAccess.BRATANIA.ClsGlobal.dtTime = System.DateTime.Now;
                                    while (true)
                                    {
                                        if (MWMessage_NO >= 0)
                                        {
                                            break;
                                        }
                                        Thread.Sleep(200);
                                        Application.DoEvents();
                                        if (System.DateTime.Now.AddSeconds(-1 * DBAccess.BRATANIA.ClsGlobal.waittime) > DBAccess.BRATANIA.ClsGlobal.dtTime) break;
                                    }
                                    if (MWMessage_NO == objDataControl.BaseStationNo)
                                    {
                                        bSec = objDataControl.GetTextReturnMsg(sReceFilePath, objCommandInfo);
                                    }
                                    else
                                        bSec = false;
                                    break;
                                // Messages are written to the DX file and reported as sent after
                                // 200 ms, without waiting for the external program.
                                case ClsCOMMonitorControl.SIMPLE_MESSAGE:
                                    objFileControl.ExportTextDX(sFilePath, objCommandInfo);    //产生文件
                                    Thread.Sleep(200);
                                    objCommandInfo.returnMessage = "发送成功";
                                    objCommandInfo.returnFlag = 1;
                                    bSec = true;
                                    break;
                                case ClsCOMMonitorControl.SIMPLE_PAY:       //支付
                                    Entity.DORREVIK.ClsPayInfo objPayInfo = new Entity.DORREVIK.ClsPayInfo();
                                    // The order id is param6 with dashes removed. The charged
                                    // total is the fixed 0.01 set here; param5 is parsed only to
                                    // show the amount in the list. seperateNum 1 selects the zfb
                                    // barcode method and 2 selects wx; any other value shows an
                                    // error and gives a failed result.
                                    objPayInfo.orderid = objCommandInfo.param6.Replace("-", "");
                                    objPayInfo.totalfee = 0.01;
                                    try
                                    {
                                        double amount = 0d;
                                        amount = double.Parse(objCommandInfo.param5);
                                        ShowInfo("正确金额是:" + amount.ToString());
                                    }
                                    catch
                                    {
                                        ShowInfo("金额解析出错:" + objCommandInfo.param5);
                                    }
                                    ShowInfo("调试阶段无论输入金额多少,一律用0.01元进行支付测试.");
                                    objPayInfo.body = objCommandInfo.param4;
                                    objPayInfo.authno = objCommandInfo.param3;
                                    bSec = true;
                                    switch (objCommandInfo.seperateNum)
                                    {
                                        case 1:
                                            objPayInfo.paymethod = "zfb";
                                            objPayInfo.payway = "barcode";
                                            objPayInfo.zfbtwo = "zfbtwo";
                                            break;
                                        case 2:
                                            objPayInfo.paymethod = "wx";
                                            objPayInfo.payway = "";
                                            objPayInfo.zfbtwo = "";
                                            break;
                                        default:
                                            ShowInfo("错误的支付类型!");
                                            bSec = false;
                                            break;
                                    }
                                    if (bSec)
                                    {
                                        string sPayResult = pay(objPayInfo);
                                        ShowInfo(sPayResult);
                                        objCommandInfo.returnMessage = objPayInfo.returnMessage;
                                        objCommandInfo.returnFlag = objPayInfo.returnFlag;
                                        bSec = true;
                                    }
                                    break;

                                default:
                                    bSec = false;
                                    break;
                            }
                            
                            // A failed or unanswered command gets flag 0 and the fixed "no answer"
                            // text. For login, the time prefix is added here as well, so the
                            // device finds the time at the start in both cases.
                            if (!bSec)
                            {
                                objCommandInfo.returnFlag = 0;
                                objCommandInfo.returnMessage = "软件无应答!";
                                if (n == ClsCOMMonitorControl.SIMPLE_LOGIN) objCommandInfo.returnMessage = System.DateTime.Now.ToString(DBAccess.BRATANIA.ClsGlobal.dtFormat) + objCommandInfo.returnMessage;
                            }
                            // The text is trimmed and full-width colon and exclamation marks
                            // become ASCII before being packed.
                            objCommandInfo.returnMessage = objCommandInfo.returnMessage.Trim();
                            objCommandInfo.returnMessage = objCommandInfo.returnMessage.Replace("：", ":");
                            objCommandInfo.returnMessage = objCommandInfo.returnMessage.Replace("！", "!");

                            // ReturnCommandInfo4 appends the answer after the header and returns
                            // the new length. The stored bytes and length are what a repeated
                            // serial gets.
                            psLastSerial[nChanel].querylen = ClsBLRealTimeControl.ReturnCommandInfo4(psLastSerial[nChanel].SendData, psLastSerial[nChanel].querylen, objCommandInfo);
                            if (ClsGlobal.isDevelop)
                            {
                                ShowThreadInfo("回复信息:" + objCommandInfo.returnMessage);
                                ShowTestInfo("发送数据:" + psLastSerial[nChanel].querylen.ToString() + ";" + Control.DORREVIK.ClsBitDataControl.GetAsciiString(psLastSerial[nChanel].SendData, psLastSerial[nChanel].querylen));
                            }

                            //发送结果命令信息
                            try
                            {
                                serialPort1.Write(psLastSerial[nChanel].SendData, 0, psLastSerial[nChanel].querylen);
                            }
                            catch (Exception ex)
                            {
                                CloseonError(ex);
                            }
                            
                            //发送结束命令
                            Thread.Sleep(100);
                            nwrite = ClsCOMMonitorControl.GetEndCode(aEndOrder);
                            if (ClsGlobal.isDevelop)
                            {
                                ShowTestInfo("结束处理:" + nwrite + ";" + ClsBitDataControl.GetAsciiString(aEndOrder, nwrite));
                            }
                         
                            try
                            {
                                serialPort1.Write(aEndOrder, 0, nwrite);
                            }
                            catch (Exception ex)
                            {
                                CloseonError(ex);
                            }

                            // The serial is recorded after the answer and end code have been sent,
                            // and insertdata then logs the command and re-enables the list.
                            psLastSerial[nChanel].nLaseQuerySerial = (int)nSerial;
                            insertdata(objCommandInfo);
                        }
                    }
                    break;

                // Paged query. The start code is sent at once; the receipt is sent only when a new
                // query is started.
                case 4:     //多包查询处理
                    {
                        Entity.DORREVIK.ClsCommandInfo objCommandInfo = new ClsCommandInfo();
                        nSerial = 0;
                        nChanel = 0;
                        byte[] write = new byte[16];
                        lencommand = Control.DORREVIK.ClsBLRealTimeControl.AnalyseQueryDataSimple(data, nBytesCount, write, ref nPackFlag, ref objCommandInfo);
                        n = objCommandInfo.commandtype;
                        objCommandInfo.typecode = objDataControl.getTypeCode(n);
                        nSerial = objCommandInfo.nSerial;
                        nChanel = objCommandInfo.nChannel;
                        if (nChanel > 99)
                        {
                            nChanel = 1;
                        }

                        //发送开始命令
                        int nwrite = ClsCOMMonitorControl.GetStartCode(aEndOrder);
                        if (ClsGlobal.isDevelop)
                        {
                            ShowTestInfo("开始处理:" + nwrite + ";" + ClsBitDataControl.GetAsciiString(aEndOrder, nwrite));
                        }
                        try
                        {
                            serialPort1.Write(aEndOrder, 0, nwrite);
                        }
                        catch (Exception ex)
                        {
                            CloseonError(ex);
                        }

                        nflag = (byte)nPackFlag;

                        if (psLastSerial[nChanel].nLaseQuerySerial == (int)nSerial)
                        {
                            // A repeated serial with command type 0 or a query type in the
                            // QUERY_BILL to QUERY_SALED range means the device wants the next
                            // packet, so processing continues. Any other type gets the stored
                            // answer (returnlen bytes) again, without an end code.
                            bool isQuery = (n == 0) || (n >= ClsCOMMonitorControl.QUERY_BILL && n <= ClsCOMMonitorControl.QUERY_SALED);
                            if (!isQuery)
                            {
                                if (ClsGlobal.isDevelop)
                                {
                                    ShowRepeatInfo((int)nSerial);
                                    ShowTestInfo("发送保留数据:" + psLastSerial[nChanel].returnlen.ToString() + ";" + Control.DORREVIK.ClsBitDataControl.GetAsciiString(psLastSerial[nChanel].SendData, psLastSerial[nChanel].returnlen));
                                }
                                Thread.Sleep(nWaitTime);
                                serialPort1.Write(psLastSerial[nChanel].SendData, 0, psLastSerial[nChanel].returnlen);
                                break;
                            }
                        }
                        if (ClsGlobal.isDevelop)
                        {
                            ShowTestInfo("包标识:" + nflag.ToString());
                            ShowTestInfo("序列号:" + nSerial.ToString());
                        }

                        if (psLastSerial[nChanel].SendData == null) psLastSerial[nChanel].SendData = new byte[350];
                        for (int i = 0; i < lencommand; i++)
                        {
                            psLastSerial[nChanel].SendData[i] = write[i];
                        }
                        psLastSerial[nChanel].returnlen = lencommand;

                        bool bEnd = false;      //是否发送结束命令
                        switch (n)
                        {
                            case ClsCOMMonitorControl.QUERY_BILL:
                            case ClsCOMMonitorControl.QUERY_FREE:
                            case ClsCOMMonitorControl.QUERY_FREEBYTYPE:
                            case ClsCOMMonitorControl.QUERY_FREEBYTABLE:
                            case ClsCOMMonitorControl.QUERY_BOOKTOTAL:
                            case ClsCOMMonitorControl.QUERY_BOOKBYTABLE:
                            case ClsCOMMonitorControl.QUERY_SALED:
                                sFilePath = sDir + "T" + objDataControl.BaseStationNo.ToString() + ".txt";
                                sReceFilePath = sDir + "R" + objDataControl.BaseStationNo.ToString() + ".txt";
                                bool bSec = false;
                                // A new query sends the receipt, writes the generic request file
                                // and waits for a multi-line reply. The answer is then built in
                                // QueryDatas starting at offset 0, with one line and the "no
                                // answer" text when no reply came.
                                if (psLastSerial[nChanel].nLaseQuerySerial != (int)nSerial)
                                {
                                    if (psLastSerial[nChanel].QueryDatas == null) psLastSerial[nChanel].QueryDatas = new byte[2048];

                                    //发送回复信息报文
                                    Thread.Sleep(100);
                                    nwrite = ClsBLRealTimeControl.ReturnData(write, 3, command, (byte)objCommandInfo.commandtype, objCommandInfo.pdcode);
                                    if (ClsGlobal.isDevelop)
                                    {
                                        ShowTestInfo("接收回复:" + nwrite + ";" + ClsBitDataControl.GetAsciiString(write, nwrite));
                                    }
                                    try
                                    {
                                        serialPort1.Write(write, 0, nwrite);
                                    }
                                    catch (Exception ex)
                                    {
                                        CloseonError(ex);
                                    }

                                    objFileControl.ExportText4(sFilePath, objCommandInfo);    //产生文件
                                    MWMessage_NO = -1;
                                    PostMWMessage(objDataControl.BaseStationNo);    //发送消息MWMessage_NO
                                    DBAccess.BRATANIA.ClsGlobal.dtTime = System.DateTime.Now;
                                    while (true)
                                    {
                                        if (MWMessage_NO >= 0)
                                        {
                                            break;
                                        }
                                        Thread.Sleep(200);
                                        Application.DoEvents();
                                        if (System.DateTime.Now.AddSeconds(-1 * DBAccess.BRATANIA.ClsGlobal.waittime) > DBAccess.BRATANIA.ClsGlobal.dtTime) break;
                                    }
                                    if (MWMessage_NO == objDataControl.BaseStationNo)
                                    {
                                        bSec = objDataControl.GetTextReturnLines(sReceFilePath, objCommandInfo);
                                    }
                                    else
                                        bSec = false;

                                    if (!bSec)
                                    {
                                        objCommandInfo.returnFlag = 0;
                                        objCommandInfo.returnMessage = "软件无应答!";
                                        objCommandInfo.returnLineCount = 1;
                                    }
                                    objCommandInfo.returnMessage = objCommandInfo.returnMessage.Trim();

                                    psLastSerial[nChanel].querylen = ClsBLRealTimeControl.ReturnCommandInfo4(psLastSerial[nChanel].QueryDatas, 0, objCommandInfo);
                                    if (ClsGlobal.isDevelop)
                                    {
                                        ShowThreadInfo("回复信息:" + objCommandInfo.returnMessage);
                                        ShowTestInfo("查询数据长度:" + psLastSerial[nChanel].querylen.ToString());
                                        ShowTestInfo("查询数据:" + Control.DORREVIK.ClsBitDataControl.GetAsciiString(psLastSerial[nChanel].QueryDatas, psLastSerial[nChanel].querylen));
                                    }
                                    //计算发送长度的下一个包范围
                                    nQueryPacket = psLastSerial[nChanel].querylen / ClsCOMMonitorControl.DATA_USB_LENGTH;
                                    if (psLastSerial[nChanel].querylen % ClsCOMMonitorControl.DATA_USB_LENGTH > 0) nQueryPacket++;
                                    if (nQueryPacket == 0)
                                    {
                                        nflag = 0x00;
                                    }
                                    else
                                    {
                                        nflag = (byte)(nQueryPacket * 16 + 1);
                                    }
                                }
                                else
                                {
                                    // A repeat with a zero flag restarts the packets of the stored
                                    // answer; a nonzero flag advances the packet index exactly as
                                    // in the download path, returning with nothing sent once all
                                    // packets are out.
                                    if (nflag == 0x00)
                                    {
                                        nQueryPacket = psLastSerial[nChanel].querylen / ClsCOMMonitorControl.DATA_USB_LENGTH;
                                        if (psLastSerial[nChanel].querylen % ClsCOMMonitorControl.DATA_USB_LENGTH > 0) nQueryPacket++;
                                        if (nQueryPacket == 0)
                                        {
                                            nflag = 0x00;
                                        }
                                        else
                                        {
                                            nflag = (byte)(nQueryPacket * 16 + 1);
                                        }
                                    }
                                    else
                                    {
                                        nByte = nflag;
                                        nByte = (byte)(nByte << 4);
                                        nByte = (byte)(nByte >> 4);
                                        nMaxPacket = nByte;

                                        nByte = nflag;
                                        nByte = (byte)(nByte >> 4);
                                        nCurPacket = nByte;
                                        //判断当前包是否已经最大包号
                                        if (nCurPacket <= nMaxPacket) return;
                                        nflag = (byte)(nCurPacket * 16 + (nMaxPacket + 1));
                                    }
                                    Thread.Sleep(nWaitTime);
                                }

                                if (ClsGlobal.isDevelop)
                                {
                                    ShowTestInfo("处理后包标识:" + nflag.ToString());
                                }

                                // The header, request kind, low byte of the serial and flag are
                                // assembled in SendData exactly as in the download path.
                                lencommand = psLastSerial[nChanel].returnlen;
                                psLastSerial[nChanel].SendData[lencommand] = (byte)n;
                                lencommand++;
                                psLastSerial[nChanel].SendData[lencommand] = (byte)nSerial;
                                lencommand++;
                                psLastSerial[nChanel].SendData[lencommand] = nflag;
                                lencommand++;
                                psLastSerial[nChanel].returnlen = lencommand;
                                psLastSerial[nChanel].packageType = nflag;

                                nByte = nflag;
                                nByte = (byte)(nByte << 4);
                                nByte = (byte)(nByte >> 4);
                                nMaxPacket = nByte;
                                nByte = nflag;
                                nByte = (byte)(nByte >> 4);
                                nCurPacket = nByte;

                                // A zero flag means an empty answer, so only the header goes out,
                                // followed by the end code.
                                if (nMaxPacket == 0)
                                {
                                    bEnd = true;
                                }
                                else
                                {
                                    nPacketLen = 0;
                                    if (psLastSerial[nChanel].querylen > nMaxPacket * ClsCOMMonitorControl.DATA_USB_LENGTH)
                                    {
                                        nPacketLen = ClsCOMMonitorControl.DATA_USB_LENGTH;
                                    }
                                    else
                                    {
                                        nPacketLen = psLastSerial[nChanel].querylen - (nMaxPacket - 1) * ClsCOMMonitorControl.DATA_USB_LENGTH;
                                    }
                                    for (int i = 0; i < nPacketLen; i++)
                                    {
                                        psLastSerial[nChanel].SendData[lencommand + i] = psLastSerial[nChanel].QueryDatas[(nMaxPacket - 1) * ClsCOMMonitorControl.DATA_USB_LENGTH + i];
                                        psLastSerial[nChanel].returnlen = lencommand + nPacketLen;
                                    }
                                    // The end code follows the packet whose slice reaches the
                                    // payload length. With slice U and payload 2U+10, packet 3
                                    // gives 10 + 2U, which ends the exchange; packet 2 gives 2U,
                                    // which does not.
                                    if (nPacketLen + (nMaxPacket - 1) * ClsCOMMonitorControl.DATA_USB_LENGTH >= psLastSerial[nChanel].querylen)
                                    {
                                        bEnd = true;
                                    }
                                }
                                break;

                            default:
                                // Command types other than the queries are dropped here, after the
                                // start code has already been sent.
                                return;
                        }

                        try
                        {
                            serialPort1.Write(psLastSerial[nChanel].SendData, 0, psLastSerial[nChanel].returnlen);
                        }
                        catch (Exception ex)
                        {
                            CloseonError(ex);
                        }
                        if (ClsGlobal.isDevelop)
                        {
                            ShowTestInfo("发送数据:" + psLastSerial[nChanel].returnlen.ToString() + ";" + Control.DORREVIK.ClsBitDataControl.GetAsciiString(psLastSerial[nChanel].SendData, psLastSerial[nChanel].returnlen));
                        }
                        psLastSerial[nChanel].nLaseQuerySerial = (int)nSerial;

                        if (bEnd)
                        {
                            //发送结束命令
                            Thread.Sleep(100);
                            // The end code is built in write, which is free again because the
                            // receipt has already been sent.
                            nwrite = ClsCOMMonitorControl.GetEndCode(write);
                            if (ClsGlobal.isDevelop)
                            {
                                ShowTestInfo("结束处理:" + nwrite + ";" + ClsBitDataControl.GetAsciiString(write, nwrite));
                            }
                            try
                            {
                                serialPort1.Write(write, 0, nwrite);
                            }
                            catch (Exception ex)
                            {
                                CloseonError(ex);
                            }
                        }
                        // Runs for every packet request, so a query sent in three packets adds
                        // three rows and three local records.
                        insertdata(objCommandInfo);
                    }
                    break;

                // Commands 17 to 20 are accepted and ignored. isReturn stays true, so they are not
                // tried as USB commands below.
                case 17:
                    break;

                case 18:
                    break;

                case 19:
                    break;


                case 20:
                    break;

                default:
                    isReturn = false;
                    break;
            }
            if (isReturn) return;
			// Codes that were not data commands are XORed again with SHTP_UCMDCONVERT_FLAG to test
			// for the USB command set.
			command = (byte)result;
            command = (byte)(command ^ ClsCOMMonitorControl.SHTP_UCMDCONVERT_FLAG);
            isReturn = true;

            switch (command)
            {
                // Record sent over USB. It counts as a repeat only when both the serial and the
                // operation time match the channel's last ones. In developer mode a repeat is
                // shown and stored again; otherwise it is dropped. Nothing is written back to the
                // port on this path.
                case ClsCOMMonitorControl.UCMD_SEND:
                    {
                        byte[] write = new byte[4];
                        Entity.DORREVIK.ClsDishesInfo objDishesInfo = new ClsDishesInfo();
                        objDishesInfo.nPort = "USB";
                        bool bresult = false;
                        bresult = Control.DORREVIK.ClsBLRealTimeControl.AnalyseData2(data, nBytesCount, true, write, ref objDishesInfo);
                        objDishesInfo.dtReceive = System.DateTime.Now;
                        if (objDishesInfo.nChannel > 99)
                        {
                            objDishesInfo.nChannel = 1;
                        }
                        if ((psLastSerial[objDishesInfo.nChannel].nLaseSerial == (int)objDishesInfo.nSerial) && (psLastSerial[objDishesInfo.nChannel].sOPTime == objDishesInfo.cOPTime))
                        {
                            if (ClsGlobal.isDevelop)
                            {
                                ShowRepeatInfo((int)objDishesInfo.nSerial);
                            }
                            else
                            {
                                return;
                            }
                        }
                        psLastSerial[objDishesInfo.nChannel].nLaseSerial = (int)objDishesInfo.nSerial;
                        psLastSerial[objDishesInfo.nChannel].sOPTime = objDishesInfo.cOPTime;

                        // A parse failure stops processing only in developer mode. Otherwise the
                        // record is stored as it was parsed.
                        if (!bresult)
                        {
                            if (ClsGlobal.isDevelop)
                            {
                                ShowTestInfo(Properties.Resources.rsErrorLength);
                                return;
                            }
                        }
                        insertdata(objDishesInfo);
                    }
                    break;
            }
        }

        /// <summary>向数据库插入数据
        /// 若出错自动关闭串口并退出
        /// </summary>
        /// <param name="Aobj">点菜数据</param>
        private bool insertdata(Entity.DORREVIK.ClsDishesInfo Aobj)
        {
            // Counts the record, removes NUL characters from the text fields, and builds the list
            // row "type;code;table;item;amount;", for example "1;P01;A3;1002;2;".
            try
            {
                Unupdatedinsertcount++;	//未处理数据

                if (Aobj.Barcode != null) Aobj.Barcode = Aobj.Barcode.Replace("\0", "");
                if (Aobj.Code != null) Aobj.Code = Aobj.Code.Replace("\0", "");
                if (Aobj.pdcode != null) Aobj.pdcode = Aobj.pdcode.Replace("\0", "");
                if (Aobj.cOperator != null) Aobj.cOperator = Aobj.cOperator.Replace("\0", "");

                string sReceive = string.Empty;
                sReceive = sReceive + Aobj.DataType.ToString() + ";";
                sReceive = sReceive + Aobj.pdcode + ";";
                sReceive = sReceive + Aobj.cTableNo + ";";
                sReceive = sReceive + Aobj.Code + ";";
                sReceive = sReceive + Aobj.nAmount.ToString()+";";

                // Every stored record starts with the use flag "N" and the current time as its
                // receive time.
                Aobj.bUseFlag = "N";
                Aobj.dtReceive = System.DateTime.Now;

                // Local backup is optional. insertScanInfo returns 0 when saved, 1 for a repeat
                // and 2 for a failure, and the matching text is appended to the row.
                if (ClsGlobal.isLocalBackup)
                {

                    int nResult = 0;
                    nResult = objDataQueryControl.insertScanInfo(Aobj);
                    switch (nResult)
                    {
                        case 0:
                            sReceive += Properties.Resources.rsSaveLocal;
                            break;
                        case 1:
                            sReceive += Properties.Resources.rsSaveRepeat;
                            break;

                        case 2:
                            sReceive += Properties.Resources.rsSaveLocalFail;
                            break;
                    }
                }
                if (sReceive.Length == 0) sReceive += Properties.Resources.rsNoProcess;
                ShowThreadInfo(sReceive);
            }
            catch (Exception ex)
            {
                // On any exception the save error is shown and listening stops through
                // tsbtnWIFIClose_Click with a null sender, so the toolbar stays as it is.
                ClsFormInfo.ShowSaveFail(this, ex);
                tsbtnWIFIClose_Click(null, null);	//关闭端口
                return false;
            }
            return true;
        }

        /// <summary>向数据库插入数据
        /// 若出错自动关闭串口并退出
        /// </summary>
        /// <param name="Aobj">命令数据</param>
        private bool insertdata(Entity.DORREVIK.ClsCommandInfo Aobj)
        {
            // Same steps as the order overload, but the row holds the type code, pdcode and param3
            // to param8, and the receive counter is not touched.
            try
            {
                if (Aobj.pdcode != null) Aobj.pdcode = Aobj.pdcode.Replace("\0", "");
                if (Aobj.cOperator != null) Aobj.cOperator = Aobj.cOperator.Replace("\0", "");


                string sReceive = string.Empty;
                sReceive = sReceive + Aobj.typecode + ";";
                sReceive = sReceive + Aobj.pdcode + ";";
                sReceive = sReceive + Aobj.param3 + ";";
                sReceive = sReceive + Aobj.param4 + ";";
                sReceive = sReceive + Aobj.param5 + ";";
                sReceive = sReceive + Aobj.param6 + ";";
                sReceive = sReceive + Aobj.param7 + ";";
                sReceive = sReceive + Aobj.param8 + ";";


                Aobj.bUseFlag = "N";
                Aobj.dtReceive = System.DateTime.Now;

                if (ClsGlobal.isLocalBackup)
                {

                    int nResult = 0;
                    nResult = objDataQueryControl.insertScanInfo(Aobj);
                    switch (nResult)
                    {
                        case 0:
                            sReceive += Properties.Resources.rsSaveLocal;
                            break;
                        case 1:
                            sReceive += Properties.Resources.rsSaveRepeat;
                            break;

                        case 2:
                            sReceive += Properties.Resources.rsSaveLocalFail;
                            break;
                    }
                }
                if (sReceive.Length == 0) sReceive = Properties.Resources.rsNoProcess;
                // The list is ended and re-enabled on the UI thread through Invoke when called
                // from the port thread; the delegate captures the form's listView2 directly.
                MethodInvoker endUpdate = delegate
                {
                    listView2.EndUpdate();
                    listView2.Enabled = true;
                };
                if (listView2.InvokeRequired) Invoke(endUpdate); else endUpdate();
                ShowThreadInfo(sReceive);
            }
            catch (Exception ex)
            {
                ClsFormInfo.ShowSaveFail(this, ex);
                tsbtnWIFIClose_Click(null, null);	//关闭端口
                return false;
            }
            return true;
        }

        /// <summary>
        /// 错误处理方法
        /// </summary>
        /// <returns></returns>
        private bool CloseonError(Exception ex)
        {
            // Resets only the protocol flags; the port stays open and nothing is shown. Setting
            // m_nEndFlag to 1 makes a running close loop stop resending, as if acknowledged. The
            // exception is not used and the result is always true.
            m_nStartFlag = 0;
			m_nEndFlag = 1;
            threadrunflag = false;
            return true;
        }

        /// <summary>
        /// 每小时重置端口
        /// </summary>
        private void timerReset_Tick(object sender, EventArgs e)
        {
            //重置端口先开启先
            if (tsbtnWIFIClose.Enabled)
            {
                // Fires hourly once listening has started, and acts only while the close-listening
                // button is enabled, which setStateMode allows only in listening mode. It resends
                // the three-byte open code three times, 300 ms apart, on the UI thread, which
                // blocks the window for about 900 ms.
                byte[] aStartOrder = new byte[5];
                ClsCOMMonitorControl.GetOpenCode(aStartOrder);
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        serialPort1.Write(aStartOrder, 0, 3);
                    }
                    catch (Exception ex)
                    {
                        CloseonError(ex);
                    }
                    if (ClsGlobal.isDevelop)
                    {
                        ShowTestInfo("发送数据:" + Control.DORREVIK.ClsBitDataControl.GetAsciiString(aStartOrder, 3));
                    }
                    Thread.Sleep(300);
                    Application.DoEvents();
                }
                ShowTestInfo("重发命令");
            }
        }
        #endregion

        /// <summary>
        /// 主程序关闭
        /// </summary>
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            //用户退出数据接口
            ClsNote.PostMessage(ClsBLDataControl.WINDOW_HANDLER, 16, 0, 0);     //WM_CLOSE
        }

        /// <summary>
        /// 菜单切换
        /// </summary>
        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        private void tsDownload_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// 导入文件到基础数据表，并产生下载文件
        /// </summary>
        private void tsbtnImport_Click(object sender, EventArgs e)
        {
            // With isQuestData set, the external program is first asked (message 11) to provide
            // fresh data. The wait lasts up to 4.5 × waittime seconds, which is 45 s for a
            // waittime of 10, and counts as success only when 11 comes back.
            if (ClsGlobal.isQuestData)
            {
                MWMessage_NO = -1;
                PostMWMessage(11);    //发送消息MWMessage_NO
                DBAccess.BRATANIA.ClsGlobal.dtTime = System.DateTime.Now;
                ShowInfo("正在请求点菜服务提供下载数据(大概30秒,请耐心等候)...");
                while (true)
                {
                    if (MWMessage_NO >= 0)
                    {
                        break;
                    }
                    Thread.Sleep(200);
                    Application.DoEvents();
                    if (System.DateTime.Now.AddSeconds(-4.5 * DBAccess.BRATANIA.ClsGlobal.waittime) > DBAccess.BRATANIA.ClsGlobal.dtTime) break;
                }
                if (MWMessage_NO == 11)
                {
                    ShowInfo("请求成功");
                }
                else
                {
                    ShowInfo("请求失败");
                }
             }

            // File names are appended to this directory without a separator, as in receivedata.
            string sDir = ClsGlobal.ssFileSaveDir;
            ShowInfo(sDir);

            // The transaction starts before the try block, so a failure to begin it leaves this
            // handler without the rollback below.
            DBAccess.BRATANIA.ClsGlobal.objTempDataConnect.BeginTrans();

            try
            {
                // Each table is emptied before its import. An import that returns false only shows
                // the failure text; only an exception rolls back the transaction.
                objDataControl.DeleteData(ClsBLDataControl.TABLEDishes);              //删除历史菜品数据
                ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILEDishes);
                string sMsg = objDataControl.ImportTextDishes(sDir + ClsBLDataControl.FILEDishes) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                ShowInfo(sMsg);
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);

                objDataControl.DeleteData(ClsBLDataControl.TABLEBaseData);          //删除历史基础数据表
                if (ClsGlobal.isRetainsAllData)
                {

                    if (File.Exists(sDir + ClsBLDataControl.FILEHOTEL))
                    {
                        ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILEHOTEL);
                        // The first argument picks the target kind: 20, 21 and 22 for the three
                        // station-related files, and 1 to 7 for the numbered base files.
                        sMsg = objDataControl.ImportTextBaseData(20, sDir + ClsBLDataControl.FILEHOTEL) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                        ShowInfo(sMsg);
                    }
                }

                // The station file is imported whenever it exists, whatever isRetainsAllData says.
                if (File.Exists(sDir + ClsBLDataControl.FILESTATION))
                {
                    ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILESTATION);
                    sMsg = objDataControl.ImportTextBaseData(21, sDir + ClsBLDataControl.FILESTATION) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                    ShowInfo(sMsg);
                }

                if (ClsGlobal.isRetainsAllData)
                {
                    if (File.Exists(sDir + ClsBLDataControl.FILEMACHINE))
                    {
                        ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILEMACHINE);
                        sMsg = objDataControl.ImportTextBaseData(22, sDir + ClsBLDataControl.FILEMACHINE) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                        ShowInfo(sMsg);
                    }
                }

                if (ClsGlobal.isRetainsAllData)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                    // The first base file is imported without an existence check when
                    // isRetainsAllData is set.
                    ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILEBase1);
                    sMsg = objDataControl.ImportTextBaseData(1, sDir + ClsBLDataControl.FILEBase1) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                    ShowInfo(sMsg);
                }

                if (ClsGlobal.isRetainsAllData)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                    if (File.Exists(sDir + ClsBLDataControl.FILEBase2))
                    {
                        ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILEBase2);
                        sMsg = objDataControl.ImportTextBaseData(2, sDir + ClsBLDataControl.FILEBase2) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                        ShowInfo(sMsg);
                    }
                }

                objDataControl.DeleteData(ClsBLDataControl.TABLEPackageDetail);                //删除历史套餐内容
                if (ClsGlobal.isRetainsAllData)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                    if (File.Exists(sDir + ClsBLDataControl.FILEPackageDetail))
                    {
                        ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILEPackageDetail);
                        sMsg = objDataControl.ImportTextDetail(ClsBLDataControl.TABLEPackageDetail, sDir + ClsBLDataControl.FILEPackageDetail) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                        ShowInfo(sMsg);
                    }
                }

                if (ClsGlobal.isRetainsAllData)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                    if (File.Exists(sDir + ClsBLDataControl.FILEBase3))
                    {
                        ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILEBase3);
                        sMsg = objDataControl.ImportTextBaseData(3, sDir + ClsBLDataControl.FILEBase3) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                        ShowInfo(sMsg);
                    }
                }

                objDataControl.DeleteData(ClsBLDataControl.TABLErecommendDetail);                //删除历史推荐内容
                if (ClsGlobal.isRetainsAllData)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                    if (File.Exists(sDir + ClsBLDataControl.FILErecommendDetail))
                    {
                        ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILErecommendDetail);
                        sMsg = objDataControl.ImportTextDetail(ClsBLDataControl.TABLErecommendDetail, sDir + ClsBLDataControl.FILErecommendDetail) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                        ShowInfo(sMsg);
                    }
                }

                        // The fourth and fifth base files are imported whenever they exist,
                        // whatever isRetainsAllData says.
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                        if (File.Exists(sDir + ClsBLDataControl.FILEBase4))
                        {
                            ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILEBase4);
                            sMsg = objDataControl.ImportTextBaseData(4, sDir + ClsBLDataControl.FILEBase4) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                            ShowInfo(sMsg);
                        }
                        
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                        if (File.Exists(sDir + ClsBLDataControl.FILEBase5))
                        {
                            ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILEBase5);
                            sMsg = objDataControl.ImportTextBaseData(5, sDir + ClsBLDataControl.FILEBase5) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                            ShowInfo(sMsg);
                        }

                    if (ClsGlobal.isRetainsAllData)
                    {
                        if (File.Exists(sDir + ClsBLDataControl.FILEBase6))
                        {
                            ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILEBase6);
                            sMsg = objDataControl.ImportTextBaseData(6, sDir + ClsBLDataControl.FILEBase6) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                            ShowInfo(sMsg);
                        }
                    }

                    if (ClsGlobal.isRetainsAllData)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                        if (File.Exists(sDir + ClsBLDataControl.FILEBase7))
                        {
                            ShowInfo(Properties.Resources.rsImportStart + ClsBLDataControl.FILEBase7);
                            sMsg = objDataControl.ImportTextBaseData(7, sDir + ClsBLDataControl.FILEBase7) ? Properties.CommResource.rsImportSuccess : Properties.CommResource.rsImportFail;
                            ShowInfo(sMsg);
                        }
                    }

                    // Committed only when no step threw. BaseStationNo is then set to -1.
                    DBAccess.BRATANIA.ClsGlobal.objTempDataConnect.CommitTrans();
                    objDataControl.BaseStationNo = -1;

            }
            catch (Exception ed)
            {
                // Any exception rolls back all deletions and imports together and skips
                // regenerating the download files.
                DBAccess.BRATANIA.ClsGlobal.objTempDataConnect.RollBackTrans();
                ClsFormInfo.LogError(ed);
                ShowInfo("导入失败,请查看日志文件.");
                return;
            }

            // After a successful import, the download files are rebuilt from the new data.
            tsmiDownloadLocal_Click(null, null);
        }

        /// <summary>
        /// USB接收点击
        /// </summary>
        private void tsbtnUSBDown_Click(object sender, EventArgs e)
        {
            // Nothing is downloaded unless the USB link opens.
            if (!AttemptConnection()) return;

            string sDir = ClsGlobal.ssFileSendDir;
            string sFilePath = string.Empty;

            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();
            Thread.Sleep(100);

            ShowInfo("下载菜品");
            sFilePath = sDir + "/" + ClsBLDataControl.FILEDishesPD;  //菜品数据文件
            // For each file, DownloadCMD returning 0 means the device accepted it, and after 500
            // ms the file is transferred. -2 means no data and the next file follows. -1 or any
            // other value ends the whole sequence with the error message and restores the cursor.
            switch (clsDownLoadIntf.DownloadCMD(sFilePath, ClsBLDataControl.VOP_DOWNLOAD_DISHES))  //菜品下载
            {
                case 0:
                    Application.DoEvents();
                    Thread.Sleep(500);
                    downloadfile(sFilePath);
                    break;

                case -2:
                    ShowInfo(Properties.CommResource.rsNoData);
                    break;

                default:
                case -1:
                    ShowInfo(Properties.Resources.rsErrorRespond);
                    Cursor.Current = Cursors.Default;
                    this.Cursor = Cursors.Default;
                    return;
            }
            Application.DoEvents();
            Thread.Sleep(500);
            ShowInfo("下载基础数据");
            sFilePath = sDir + "/" + ClsBLDataControl.FILEBaseDataPD;
            switch (clsDownLoadIntf.DownloadCMD(sFilePath, ClsBLDataControl.VOP_DOWNLOAD_BASEDATA))
            {
                case 0:
                    Application.DoEvents();
                    Thread.Sleep(500);
                    downloadfile(sFilePath);
                    break;

                case -2:
                    ShowInfo(Properties.CommResource.rsNoData);
                    break;

                default:
                case -1:
                    ShowInfo(Properties.Resources.rsErrorRespond);
                    Cursor.Current = Cursors.Default;
                    this.Cursor = Cursors.Default;
                    return;
            }
            // The detail file follows only when isRetainsAllData is set.
            if (ClsGlobal.isRetainsAllData)
            {
                Application.DoEvents();
                Thread.Sleep(500);
                ShowInfo("下载基础数据二");
                sFilePath = sDir + "/" + ClsBLDataControl.FILEDetailPD;
                switch (clsDownLoadIntf.DownloadCMD(sFilePath, ClsBLDataControl.VOP_DOWNLOAD_DETAILDATA))
                {
                    case 0:
                        Application.DoEvents();
                        Thread.Sleep(500);
                        downloadfile(sFilePath);
                        break;

                    case -2:
                        ShowInfo(Properties.CommResource.rsNoData);
                        break;

                    default:
                    case -1:
                        ShowInfo(Properties.Resources.rsErrorRespond);
                        Cursor.Current = Cursors.Default;
                        this.Cursor = Cursors.Default;
                        return;
                }
            }
            Cursor.Current = Cursors.Default;
            this.Cursor = Cursors.Default;
            ShowInfo("下载所有文件操作完成.");
        }

        #region <>
        private void frmMain_Activated(object sender, EventArgs e)
        {
        }

        #region    下载并安装 创建函数
        /// <summary>
        /// The file is chosen before the USB link is opened, so cancelling the dialog never touches
        /// the device. A 3 s pause follows the connection.
        /// </summary>
        private void downloadprogramnadlib(int type)
        {
            string sfilename = string.Empty;

            if (DialogResult.OK != ofdProgram.ShowDialog()) return;
            sfilename = ofdProgram.FileName;


            if (!AttemptConnection()) return;

            Application.DoEvents();
            Thread.Sleep(3000);

            int nResult = -1;

            // On the 9800 system only a nonzero type sends command 146. With type 0 the result
            // stays -1, so on that system the program button always ends with the error message.
            // Other systems use FIREDownloadCMD whatever the type.
            if (ClsGlobal.defaultSystemNo.Equals(ClsGlobal.defaultSystemNo9800))
            {
                if (type != 0)    //下载到函数库
                {
                    nResult = Control.DORREVIK.clsDownLoadIntf.DownloadCMD(sfilename, 146);
                }
            }
            else
            {
                nResult = Control.DORREVIK.clsDownLoadIntf.FIREDownloadCMD(sfilename);
            }

            // The file is transferred only after the command is accepted with 0, and only after
            // another 3 s pause.
            if (nResult != 0)
            {
                ShowInfo(Properties.Resources.rsErrorRespond);
            }
            else
            {
                Application.DoEvents();
                Thread.Sleep(3000);
                downloadfile(sfilename);
            }



        }
        #endregion

        #region <!--下载程序并升级-->

        /// <summary>
        /// 下载程序并升级
        /// </summary>
        private void tsbtnProgram_Click(object sender, EventArgs e)
        {
            // Passes type 0, the program-upgrade case of downloadprogramnadlib.
            downloadprogramnadlib(0);
        }


        #endregion
        #endregion
    }
}
