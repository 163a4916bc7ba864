/*
 * Runs SCANER.exe in an AppDomain of its own, against a copy of its config in a temporary program
 * folder, and checks the settings round trip from inside that domain. InProgram copies the config,
 * creates the domain with that copy as its ConfigurationFile, points ClsGlobal.xmlConfigPath at
 * the folder, and starts the program on an STA thread. It then waits for the main window, runs the
 * check, and reads back any failure text. Because static fields such as ClsGlobal's are separate
 * in each domain, every value crosses over through SetData and GetData, and the checks run through
 * DoCallBack. A second test drives the parameter dialog directly in the test domain.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Boundary.BRATANIA;
using Control.DORREVIK;
using DBAccess.BRATANIA;
using Xunit;

namespace SCANER.Tests
{
    /// <summary>
    /// SCANER finds SCANER.exe.config through its entry assembly: these tests run SCANER.exe in an
    /// AppDomain of its own, as SCANERLauncher does, and check its settings from inside it.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// The steps run in a fixed order. UseFolder must set the folder inside the new domain
        /// before the program starts, and the check may only run once WaitForMainWindow returns.
        /// </summary>
        static void InProgram(CrossAppDomainDelegate check)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            using (ProgramFolder p = new ProgramFolder())
            {
                // Copied so that anything the program saves lands in the temporary folder, leaving
                // the config in the test bin folder unchanged.
                File.Copy(Path.Combine(bin, "SCANER.exe.config"), p.Dir + "/SCANER.exe.config");
                AppDomainSetup setup = new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = p.Dir + "/SCANER.exe.config" };
                AppDomain domain = AppDomain.CreateDomain("SCANER", null, setup);
                domain.SetData("dir", p.Dir);
                domain.DoCallBack(UseFolder);
                // ExecuteAssembly does not return until the program's Main ends, so it gets a
                // thread of its own. WinForms needs that thread to be STA.
                Thread program = new Thread(() => domain.ExecuteAssembly(Path.Combine(bin, "SCANER.exe")));
                program.SetApartmentState(ApartmentState.STA);
                program.Start();
                try
                {
                    domain.DoCallBack(WaitForMainWindow);
                    domain.SetData("check", check);
                    domain.DoCallBack(RunCheck);
                    // A null failure means the check passed. Otherwise the failure holds the
                    // exception text, which Assert.True shows as its message.
                    string failure = (string)domain.GetData("failure");
                    Assert.True(failure == null, failure);
                }
                finally
                {
                    // Closing the window lets Main return, so Join normally ends early rather than
                    // after its 10-second limit. Only then is the domain unloaded.
                    domain.DoCallBack(CloseMainWindow);
                    program.Join(10000);
                    AppDomain.Unload(domain);
                }
            }
        }

        /// <summary>
        /// Runs inside the program's domain. The exception is kept as a string, so it is handed
        /// back through GetData instead of being thrown across the domain boundary.
        /// </summary>
        static void RunCheck()
        {
            try
            {
                ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData("check"))();
            }
            catch (Exception ex)
            {
                AppDomain.CurrentDomain.SetData("failure", ex.ToString());
            }
        }

        static void UseFolder()
        {
            ClsGlobal.xmlConfigPath = (string)AppDomain.CurrentDomain.GetData("dir");
        }

        static void WaitForMainWindow()
        {
            // Polls at most 200 times at 50 ms each, which is about 10 seconds.
            for (int i = 0; i < 200 && ClsGlobal.objTempDataConnect == null; i++) Thread.Sleep(50);   // set at the end of frmMain_Load
            // Invoke returns only after the window's own thread has run DoEvents, so the check
            // starts once that thread is handling messages.
            Application.OpenForms[0].Invoke(new MethodInvoker(Application.DoEvents));
        }

        static void CloseMainWindow()
        {
            // Close must run on the window's thread, so it goes through Invoke. If no form is
            // open, nothing is done.
            if (Application.OpenForms.Count > 0) Application.OpenForms[0].Invoke(new MethodInvoker(Application.OpenForms[0].Close));
        }

        /// <summary>
        /// Runs inside the program's domain, where the config path points at the temporary copy.
        /// </summary>
        static void SaveAndReadBack()
        {
            string config = ClsGlobal.xmlConfigPath + "/SCANER.exe.config";
            Assert.Equal(38400, ClsGlobal.defaultBaudRate);          // read at the start from SCANER.exe.config
            Assert.True(ClsGlobal.isLocalBackup);

            ClsParameterControl.Freshvalues();
            ClsParameterControl.defaultComPort = "/dev/ttyUSB3";
            ClsParameterControl.defaultBaudRate = 9600;
            ClsParameterControl.isAutoRunOnStart = true;
            ClsParameterControl.isLocalBackup = false;
            ClsParameterControl.Savevalues();
            string text = File.ReadAllText(config);
            Assert.Contains("<add key=\"defaultComPort\" value=\"/dev/ttyUSB3\" />", text);
            Assert.Contains("<add key=\"defaultBaudRate\" value=\"9600\" />", text);
            Assert.Contains("<add key=\"isAutoRunOnStart\" value=\"Y\" />", text);
            Assert.Contains("<add key=\"isLocalBackup\" value=\"N\" />", text);

            // These values are cleared so that the checks below can only pass if Freshvalues and
            // FreshGlobalValues read the saved file back.
            ClsParameterControl.defaultComPort = "";
            ClsParameterControl.defaultBaudRate = 0;
            ClsParameterControl.isAutoRunOnStart = false;
            ClsParameterControl.isLocalBackup = true;
            ClsParameterControl.Freshvalues();
            ClsParameterControl.FreshGlobalValues();
            Assert.Equal("/dev/ttyUSB3", ClsGlobal.defaultComPort);
            Assert.Equal(9600, ClsGlobal.defaultBaudRate);
            Assert.True(ClsGlobal.isAutoRunOnStart);
            Assert.False(ClsGlobal.isLocalBackup);

            ClsParameterControl.savevalue("defaultAppTitle", "Table service");
            Assert.Equal("Table service", ClsDataConnect.ReadConfigString("defaultAppTitle"));

            // missing values: empty text, 0, N
            File.WriteAllText(config, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings /></configuration>");
            // With an empty appSettings, each missing key reads as empty text, 0 or false.
            ClsParameterControl.Freshvalues();
            Assert.Equal("", ClsParameterControl.defaultComPort);
            Assert.Equal(0, ClsParameterControl.defaultBaudRate);
            Assert.False(ClsParameterControl.isAutoRunOnStart);
            ClsParameterControl.savevalue("ssFileSendDir", "/tmp/out/");
            Assert.Equal("/tmp/out/", ClsDataConnect.ReadConfigString("ssFileSendDir"));   // a missing key is added
        }

        /// <summary>
        /// A stored software name that is not in the list leaves the combo box with no selection.
        /// Clicking the button then leaves objDataConnect null.
        /// </summary>
        [Fact]
        public void ConnectWithNoKnownSoftwareDoesNothing()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (FrmParameterSample dialog = new FrmParameterSample())
            {
                ClsGlobal.defaultUsedSoftware = "gone";          // stored, but not in the list
                try
                {
                    dialog.Show();
                    Assert.Equal(-1, Ui.Get<ComboBox>(dialog, "cmbdefaultUsedSoftware").SelectedIndex);
                    Ui.Call(dialog, "btnSetDBString_Click", null, EventArgs.Empty);
                    Assert.Null(ClsGlobal.objDataConnect);
                }
                finally
                {
                    // ClsGlobal is static and shared across tests, so the name is put back even if
                    // an assert fails.
                    ClsGlobal.defaultUsedSoftware = "default";
                }
            }
        }

        [Fact]
        public void SettingsAreSavedToTheConfigAndReadBack()
        {
            InProgram(SaveAndReadBack);
        }
    }
}
