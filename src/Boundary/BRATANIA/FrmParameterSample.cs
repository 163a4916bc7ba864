/*
 * Edits the program's settings through ClsParameterControl and can also send a system number to a
 * device on a serial port. On load, the stored values are read into the controls. Saving copies
 * the controls back into ClsParameterControl, writes them, then refreshes the globals. Several
 * combo boxes are used in pairs: one shows the choices, and the item at the same index in the
 * other list holds the value that is stored. The serial exchange runs on two threads: setupsys
 * writes a frame and waits, while serialPort1_DataReceived handles the reply and raises
 * m_nStartFlag to signal success.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;

using DBAccess.BRATANIA;
using Control.DORREVIK;
using SCANER.Properties;

namespace Boundary.BRATANIA
{
    public partial class FrmParameterSample : Form
    {
        /// <summary>
        /// Created once and shared: by getFormProcess or by FrmParameter_Load, whichever runs
        /// first.
        /// </summary>
        private ClsFormProcess2 pClsFormProcess;                       // 用于Form显示的流程控制
        /// <summary>
        /// Both Old values are public and are recorded in FrmParameter_Load right after the stored
        /// settings are loaded, so they hold what was in effect before any save.
        /// </summary>
        public string OldSkinName;
        public string OldUsedSoftware;

        /// <summary>
        /// Optional form set through set433SetupForm; btnSetup shows it only when it is not null.
        /// </summary>
        Form Frm433Setup;

        /// <summary>
        /// Used by SetTextBox to call itself again on the UI thread.
        /// </summary>
        private delegate void textBoxCallback(byte[] data);

        /// <summary>
        /// Written by both threads: setupsys resets it to 0 and polls it, and
        /// serialPort1_DataReceived makes it positive when a matching reply arrives.
        /// </summary>
        private int m_nStartFlag = 0;

        public FrmParameterSample()
        {
            InitializeComponent();
        }

        public ClsFormProcess2 getFormProcess()
        {
            if (pClsFormProcess == null)
                pClsFormProcess = new ClsFormProcess2(this, true);
            return pClsFormProcess;
        }

        private void FrmParameter_Load(object sender, EventArgs e)
        {
            if (pClsFormProcess == null)
                pClsFormProcess = new ClsFormProcess2(this, true);
            // The port list must be filled before button1_Click so the stored port name can be
            // found in it and selected.
            FillComPort();
            button1_Click(null, null);
            OldSkinName = ClsParameterControl.defaultSkinName;
            OldUsedSoftware = ClsParameterControl.defaultUsedSoftware;

            // The file format button is hidden every time the form loads.
            btnFileFormatSet.Visible = false;
        }

        public void set433SetupForm(Form frmsetup)
        {
            Frm433Setup = frmsetup;
        }

        private void FillComPort()
        {
            // Clearing the list also drops the current selection, so entering the combo box loses
            // the chosen port unless it is picked again.
            cmbdefaultComPort.Items.Clear();
            String[] sPorts = SerialPort.GetPortNames();
            for (int i = 0; i < sPorts.Length; i++)
            {
                cmbdefaultComPort.Items.Add(sPorts[i]);
            }
            // A port is selected automatically only when exactly one port exists; with none or
            // several, the user must choose.
            if (cmbdefaultComPort.Items.Count == 1)
                cmbdefaultComPort.SelectedIndex = 0;
        }
        // 保存
        private void button4_Click(object sender, EventArgs e)
        {
            // The form values are copied into ClsParameterControl after this refresh, so any field
            // this form does not edit keeps its refreshed value.
            ClsParameterControl.Freshvalues();
            ClsParameterControl.isLocalBackup = ckbisLocalBackup.Checked;
            ClsParameterControl.isQuestData = ckbisQuestData.Checked;



            ClsParameterControl.isAutoRunOnStart = ckbisAutoRunOnStart.Checked;
            ClsParameterControl.isBarcodeRepeat = ckbisBarcodeRepeat.Checked;

            ClsParameterControl.defaultComPort = cmbdefaultComPort.Text;
            if (cmbdefaultSkinName.SelectedIndex == -1)
                cmbdefaultSkinName.SelectedIndex = 0;
            // The skin name list is for display; the value stored is the item at the same index in
            // cmbdefaultSkinFile. An empty selection falls back to index 0.
            ClsParameterControl.defaultSkinName = cmbdefaultSkinFile.Items[cmbdefaultSkinName.SelectedIndex].ToString();

            if (cmbdefaultUsedSoftware.SelectedIndex == -1)
                cmbdefaultUsedSoftware.SelectedIndex = 0;
            // Stored in the same way: the index from cmbdefaultUsedSoftware picks the flag from
            // cmbdefaultUsedSoftwareFlag.
            ClsParameterControl.defaultUsedSoftware = cmbdefaultUsedSoftwareFlag.Items[cmbdefaultUsedSoftware.SelectedIndex].ToString();

            ClsParameterControl.isInsertSoftwareDB = ckbisInsertSoftwareDB.Checked;
            ClsParameterControl.defaultNumber = cmbdefaultNumber.SelectedIndex;
            string sver = cmbdefaultTransFileVer.Items[cmbdefaultUsedSoftware.SelectedIndex].ToString();
            string[] sverarr = sver.Split(new Char[] { ';' });

            ClsParameterControl.isLocalQuery = ckbisLocalQuery.Checked;
            ClsParameterControl.isInsertDB = ckbInsertDB.Checked;

            // The selected interface name is turned into a version string by using its index in
            // cmbdefaultinterfaceVer.
            ClsParameterControl.defaultinterfaceVer = cmbdefaultinterfaceVer.Items[cmbdefaultinterfaceName.SelectedIndex].ToString();

            ClsParameterControl.defaultPayURL = txtbPayURL.Text;
            ClsParameterControl.defaultPaymerid = txtbPaymerid.Text;
            ClsParameterControl.defaultPayPass = txtbPayPass.Text;
            // An empty box falls back to xmlConfigPath + "/" + defaultUsedSoftware.
            txtFileSaveDir.Text = txtFileSaveDir.Text.Trim();
            if (txtFileSaveDir.Text.Length > 0)
                ClsParameterControl.ssFileSaveDir = txtFileSaveDir.Text.Trim();
            else
                ClsParameterControl.ssFileSaveDir = ClsGlobal.xmlConfigPath + "/" + ClsGlobal.defaultUsedSoftware;
            // A '/' is added unless it is already the last character. For example, "C:/data" has
            // its last '/' at 2, which is less than 6, so it becomes "C:/data/". A path with no
            // '/' gives -1 and also gets one added.
            if (ClsParameterControl.ssFileSaveDir.LastIndexOf('/') < ClsParameterControl.ssFileSaveDir.Length - 1)
                ClsParameterControl.ssFileSaveDir += "/";
            if (txtFileSendDir.Text.Trim().Length > 0)
                ClsParameterControl.ssFileSendDir = txtFileSendDir.Text.Trim();
            else
                ClsParameterControl.ssFileSendDir = ClsGlobal.xmlConfigPath + "/" + ClsGlobal.defaultUsedSoftware;
            if (ClsParameterControl.ssFileSendDir.LastIndexOf('/') < ClsParameterControl.ssFileSendDir.Length - 1)
                ClsParameterControl.ssFileSendDir += "/";

            // If saving fails, a message is shown and the method returns before FreshGlobalValues
            // and DialogResult, so the form stays open. The finally block restores the cursor in
            // either case.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ClsParameterControl.Savevalues();
            }
            catch (Exception ex)
            {
                ClsFormInfo.ShowSaveFail(this, ex);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            ClsParameterControl.FreshGlobalValues();

            // When the form is shown with ShowDialog, setting DialogResult to OK closes it and
            // reports success to the caller.
            DialogResult = DialogResult.OK;

            ClsFormInfo.ShowEditSuccess(this);
        }
        // 退出
        private void button3_Click(object sender, EventArgs e)
        {
            Close();
        }
        // 初始化
        private void button1_Click(object sender, EventArgs e)
        {
            // Loads the stored settings into the controls. Any stored value not found in its list
            // gives an IndexOf of -1, which leaves that combo box with no selection.
            ClsParameterControl.initValues();
            ckbisAutoRunOnStart.Checked = ClsParameterControl.isAutoRunOnStart;
            ckbisBarcodeRepeat.Checked = ClsParameterControl.isBarcodeRepeat;
            cmbdefaultComPort.SelectedIndex = cmbdefaultComPort.Items.IndexOf(ClsParameterControl.defaultComPort);
            cmbdefaultSkinName.SelectedIndex = cmbdefaultSkinFile.Items.IndexOf(ClsParameterControl.defaultSkinName);

            cmbdefaultUsedSoftware.SelectedIndex = cmbdefaultUsedSoftwareFlag.Items.IndexOf(ClsParameterControl.defaultUsedSoftware);
            // Called directly because assigning an unchanged SelectedIndex raises no event, and
            // the connect button caption still has to match the software type.
            cmbdefaultUsedSoftware_SelectedIndexChanged(null, null);
            ckbisInsertSoftwareDB.Checked = ClsParameterControl.isInsertSoftwareDB;
            ckbisLocalBackup.Checked = ClsParameterControl.isLocalBackup;
            ckbisQuestData.Checked = ClsParameterControl.isQuestData;
            cmbdefaultNumber.SelectedIndex = ClsParameterControl.defaultNumber;

            // These two are set to fixed values every time, whatever was stored.
            ckbisLocalQuery.Checked = true;
            ckbInsertDB.Checked = false;

            // The stored version is looked up in the version list, and its index selects the
            // matching name. An unknown version selects the first name.
            int i = cmbdefaultinterfaceVer.Items.IndexOf(ClsParameterControl.defaultinterfaceVer);
            if (i >= 0)
                cmbdefaultinterfaceName.SelectedIndex = i;
            else
                cmbdefaultinterfaceName.SelectedIndex = 0;

            txtbPayURL.Text = ClsParameterControl.defaultPayURL;
            txtbPaymerid.Text = ClsParameterControl.defaultPaymerid;
            txtbPayPass.Text = ClsParameterControl.defaultPayPass;
            string ss = ClsParameterControl.ssFileSaveDir;
            if (ss.Length == 0)
                ss = ClsGlobal.xmlConfigPath + "/" + ClsGlobal.defaultUsedSoftware;
            txtFileSaveDir.Text = ss;
            ss = ClsParameterControl.ssFileSendDir;
            if (ss.Length == 0)
                ss = ClsGlobal.xmlConfigPath + "/" + ClsGlobal.defaultUsedSoftware;
            txtFileSendDir.Text = ss;
        }

        private void ckbisOutputCursorKey_CheckedChanged(object sender, EventArgs e)
        {

        }
        private void ckbisLocalBackup_CheckedChanged(object sender, EventArgs e)
        {
            // Barcode repeat can only be changed while local backup is on.
            ckbisBarcodeRepeat.Enabled = ckbisLocalBackup.Checked;
        }
        //连接登记系统数据库
        private void btnSetDBString_Click(object sender, EventArgs e)
        {
            if (cmbdefaultUsedSoftware.SelectedIndex < 0)
                return;
            string s = cmbdefaultUsedSoftwareFlag.Items[cmbdefaultUsedSoftware.SelectedIndex].ToString();

            // Substring(0, 3) needs a flag of at least three characters. Flags starting with "WEB"
            // do nothing here; any other flag replaces the global ClsGlobal.objDataConnect with a
            // new ClsDataConnect(true).
            if (s.Substring(0, 3).Equals("WEB"))
            {
            }
            else
            {
                ClsGlobal.objDataConnect = new ClsDataConnect(true);
            }
        }

        private void cmbdefaultUsedSoftware_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbdefaultUsedSoftware.SelectedIndex < 0)
                return;
            string s = cmbdefaultUsedSoftwareFlag.Items[cmbdefaultUsedSoftware.SelectedIndex].ToString();
            // Sets the button caption to a web or database connect text, using the same "WEB"
            // prefix test as btnSetDBString_Click.
            if (s.Substring(0, 3).Equals("WEB"))
            {
                btnSetDBString.Text = Resources.rsWebConnect;
            }
            else
            {
                btnSetDBString.Text = Resources.rsDBConnect;
            }
        }

        private void btnSetup_Click(object sender, EventArgs e)
        {

            if (Frm433Setup != null)
                Frm433Setup.ShowDialog();
        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        private void cmbdefaultNumber_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void ckbisInsertSoftwareDB_CheckedChanged(object sender, EventArgs e)
        {
            if (ckbisInsertSoftwareDB.Checked)
            {
            }
            else
            {
                // Turning off software DB insert forces local query and local backup on and DB
                // insert off. Checking local backup in turn enables barcode repeat through
                // ckbisLocalBackup_CheckedChanged.
                ckbisLocalQuery.Checked = true;
                ckbisLocalBackup.Checked = true;
                ckbInsertDB.Checked = false;
            }
        }

        private void ckbInsertDB_CheckedChanged(object sender, EventArgs e)
        {
            if (ckbisInsertSoftwareDB.Checked)
            {
            }
            else
            {
                // Keeps DB insert off while software DB insert is off. Unchecking here raises this
                // handler once more, which then finds nothing to change.
                ckbInsertDB.Checked = false;
            }
        }

        private void cmbdefaultComPort_Enter(object sender, EventArgs e)
        {
            // Enumerates the ports again each time the combo box gets focus, so devices plugged in
            // after load appear.
            FillComPort();
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void btnSelectDir_Click(object sender, EventArgs e)
        {
            // The dialog starts at the current text, or at the default config folder when the box
            // is empty. The text is replaced only when the user confirms with OK.
            if (txtFileSaveDir.Text.Length > 0)
                folderBrowserDialog1.SelectedPath = txtFileSaveDir.Text;
            else
                folderBrowserDialog1.SelectedPath = ClsGlobal.xmlConfigPath + "/" + ClsGlobal.defaultUsedSoftware;
            DialogResult dr = folderBrowserDialog1.ShowDialog();
            if (dr == DialogResult.OK)
                txtFileSaveDir.Text = folderBrowserDialog1.SelectedPath;
        }

        private void btnSelectDir2_Click(object sender, EventArgs e)
        {
            if (txtFileSendDir.Text.Length > 0)
                folderBrowserDialog1.SelectedPath = txtFileSendDir.Text;
            else
                folderBrowserDialog1.SelectedPath = ClsGlobal.xmlConfigPath + "/" + ClsGlobal.defaultUsedSoftware;
            DialogResult dr = folderBrowserDialog1.ShowDialog();
            if (dr == DialogResult.OK)
                txtFileSendDir.Text = folderBrowserDialog1.SelectedPath;
        }
        private void InitializeSerialPort()
        {
            // Sets 8 data bits, no parity, one stop bit and no handshake. The port name comes from
            // the combo text and the baud rate from ClsGlobal.defaultBaudRate.
            serialPort1.DataBits = 8;
            serialPort1.DtrEnable = false;
            serialPort1.Handshake = Handshake.None;
            serialPort1.Parity = Parity.None;
            serialPort1.RtsEnable = false;
            serialPort1.StopBits = StopBits.One;
            serialPort1.PortName = cmbdefaultComPort.Text;
            serialPort1.BaudRate = ClsGlobal.defaultBaudRate;
        }

        private void setupsys(bool isquery, int sysno)
        {
            // Any open port is closed first so the new settings can be applied. After this method
            // the port stays open until the next call or until the form closes.
            if (serialPort1 != null)
                if (serialPort1.IsOpen == true)
                    serialPort1.Close();

            serialPort1.RtsEnable = false;
            InitializeSerialPort();
            try
            {
                serialPort1.Open();
            }
            catch
            {
                ClsFormInfo.ShowError(this, Resources.rsOpenComError2);
                return;
            }
            //FD FC 01 0001
            byte[] txbuf = new byte[5];
            txbuf[0] = ClsCOMMonitorControl.SHTP_STX;
            txbuf[1] = ClsCOMMonitorControl.SHTP_CMD_FLAG;
            txbuf[2] = ClsCOMMonitorControl.SHTP_SETUPSYS;
            // The number is sent high byte first. For example, 63 gives 0x00, 0x3F, and 0 gives
            // 0x00, 0x00.
            txbuf[3] = (byte)(sysno / 256);
            txbuf[4] = (byte)(sysno % 256);
            toolStripStatusLabel1.Text = Resources.rsChangeSystemNo;
            m_nStartFlag = 0;
            // Sends the frame up to three times, 300 ms apart. DoEvents lets the UI thread process
            // the Invoke calls made from the receive thread, and the loop stops early once
            // m_nStartFlag is positive.
            for (int i = 0; i < 3; i++)
            {
                if (m_nStartFlag > 0)
                {
                    break;
                }
                serialPort1.Write(txbuf, 0, 5);
                //sleep
                System.Threading.Thread.Sleep(300);
                Application.DoEvents();
            }
            // If no matching reply raised the flag, the user is told that setup failed.
            if (m_nStartFlag == 0)
            {
                toolStripStatusLabel1.Text = "Ready";
                ClsFormInfo.ShowInformation(this, Resources.rsSetupFail);
            }
            else
            {
                toolStripStatusLabel1.Text = "OK";
            }
        }
        private void button2_Click(object sender, EventArgs e)
        {
            if (0 == textBox2.Text.Length)
            {
                ClsFormInfo.ShowWarning(this, Resources.rsInputSystemNo);
                return;
            }
            else
            {
                int nSystemno;
                try
                {
                    // Convert.ToInt32 throws on text that is not a number or is too large; both
                    // cases are handled as an invalid number.
                    nSystemno = Convert.ToInt32(textBox2.Text);
                }
                catch
                {
                    ClsFormInfo.ShowWarning(this, Resources.rsErrorSystemNo);
                    textBox2.Text = "";
                    textBox2.Focus();
                    return;
                }
                // Only 1 to 63 are accepted. For example, "64" is rejected and the box cleared,
                // while "12" calls setupsys(false, 12).
                if (nSystemno < 0x0001 || nSystemno > 0x003F)
                {
                    ClsFormInfo.ShowWarning(this, Resources.rsErrorSystemNo);
                    textBox2.Text = "";
                    textBox2.Focus();
                }
                else
                    setupsys(false, nSystemno);
            }
        }

        /// <summary>
        /// Runs on the serial port's event thread, not the UI thread, so every control update here
        /// is marshalled through Invoke.
        /// </summary>
        private void serialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                byte[] datareceieve = new byte[1024];
                Array.Clear(datareceieve, 0, datareceieve.Length);
                int n;
                // Waits until the count of waiting bytes stays the same over a 2 ms pause, which
                // treats the reply as complete.
                while (true)
                {
                    n = serialPort1.BytesToRead;
                    System.Threading.Thread.Sleep(2);
                    if (n == serialPort1.BytesToRead)
                        break;
                }
                // At 1024 or more bytes, the method reads 1024 of them and discards them.
                if (n >= 1024)
                {
                    //出错
                    serialPort1.Read(datareceieve, 0, 1024);
                    return;
                }
                // A short read ends the handling without any check.
                if (n != serialPort1.Read(datareceieve, 0, n))
                    return;
                int ntemp = ClsCOMMonitorControl.CheckData(datareceieve, n);

                // Only the low byte of CheckData's result is compared with the setup command code.
                byte result = (byte)ntemp;
                if (result == ClsCOMMonitorControl.SHTP_SETUPSYS)
                {
                    // SetTextBox resets m_nStartFlag to 0, and the increment that follows leaves
                    // it at 1; setupsys sees that as success.
                    SetTextBox(datareceieve);
                    m_nStartFlag++;
                    Invoke(new MethodInvoker(delegate { toolStripStatusLabel1.Text = Resources.rsSetupSucess; }));
                }
            }
            catch (Exception ex)
            {
                ClsFormInfo.ShowError(this, "操作失败!\n" + ex.Message);
            }
        }
        public void SetTextBox(byte[] data)
        {
            try
            {
                if (this.textBox2.InvokeRequired)
                {
                    textBoxCallback tBox = new textBoxCallback(SetTextBox);
                    this.Invoke(tBox, new object[] { data });
                }
                else
                {
                    // Combines the two bytes after the command code into one number, high byte
                    // first. For example, 0x00, 0x3F shows 63.
                    textBox2.Text = Convert.ToString(data[3] * 256 + data[4]);
                }
            }
            catch (Exception ex)
            {
                ClsFormInfo.ShowError(this, ex.Message);
            }
            // Runs after both branches, including the call that only marshalled to the UI thread.
            m_nStartFlag = 0;
        }

        private void button5_Click(object sender, EventArgs e)
        {
            // Sends system number 0. A matching reply writes the device's number into textBox2
            // through SetTextBox.
            setupsys(true, 0);
        }
        // 窗体关闭
        private void FrmParameterSample_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The port left open by setupsys is closed here when the form closes.
            if (serialPort1.IsOpen == true)
            {
                serialPort1.Close();
            }
        }
    }
}
