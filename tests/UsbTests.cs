/*
 * Drives the main window's USB download button against a folder set through OBMSLABHID_DEVICE_DIR.
 * It runs three times: with no folder, which reports a failed connection; with an empty send
 * folder, which reports no data for each file; and with both files present, which copies them into
 * the folder and logs the download command.
 */
using System;
using System.IO;
using Control.DORREVIK;
using DBAccess.BRATANIA;
using Xunit;

namespace SCANER.Tests
{
    public class UsbTests
    {
        [Fact]
        public void UsbDownloadSendsEachFileOrSaysWhyNot()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                string cradle = p.Dir + "/cradle";
                // The variable names a folder that does not exist yet, which makes the first click
                // fail to connect.
                Environment.SetEnvironmentVariable("OBMSLABHID_DEVICE_DIR", cradle);
                Directory.CreateDirectory(p.SendDir);

                Ui.Call(f, "tsbtnUSBDown_Click", null, EventArgs.Empty);            // no device
                Assert.Equal(new[] { "连接USB设备失败" }, Ui.Messages(f).ToArray());

                Directory.CreateDirectory(cradle);
                // The message list is cleared before each later click, so Messages returns the
                // lines of that run only.
                Ui.Call(f, "tsbtnClear_Click", null, EventArgs.Empty);
                Ui.Call(f, "tsbtnUSBDown_Click", null, EventArgs.Empty);            // nothing in the send folder
                Assert.Equal(new[] { "连接USB设备成功", "下载菜品", "没有数据", "下载基础数据", "没有数据", "下载所有文件操作完成." }, Ui.Messages(f).ToArray());

                File.WriteAllText(p.SendDir + "/" + ClsBLDataControl.FILEDishesPD, "dishes");
                File.WriteAllText(p.SendDir + "/" + ClsBLDataControl.FILEBaseDataPD, "base");
                Ui.Call(f, "tsbtnClear_Click", null, EventArgs.Empty);
                Ui.Call(f, "tsbtnUSBDown_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "连接USB设备成功", "下载菜品", "下载成功", "下载基础数据", "下载成功", "下载所有文件操作完成." }, Ui.Messages(f).ToArray());
                Assert.Equal("dishes", File.ReadAllText(cradle + "/" + ClsBLDataControl.FILEDishesPD));
                Assert.Equal("base", File.ReadAllText(cradle + "/" + ClsBLDataControl.FILEBaseDataPD));
                // The log line carries the source path in the send folder.
                Assert.Contains("DownloadCMD " + p.SendDir + "/Dishes.DLF 0x91", File.ReadAllText(cradle + "/commands.log"));
                // Environment variables apply to the whole process, so this one is cleared for the
                // tests that follow.
                Environment.SetEnvironmentVariable("OBMSLABHID_DEVICE_DIR", null);
            }
        }
    }
}
