/*
 * Checks the main window's own behaviour, not its data handling: opening, the message list,
 * language switching, saving the list and exiting. Each test opens a ProgramFolder before creating
 * frmMain, and private handlers are invoked by name through Ui.Call. Ui.Messages reads back what
 * ShowInfo put into the list.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DBAccess.BRATANIA;
using Xunit;

namespace SCANER.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowOpensClearsAndExits()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                f.Show();
                // Lets the window handle pending messages so it is actually visible before the
                // check.
                Application.DoEvents();
                Assert.True(f.Visible);

                Assert.Equal("SCANER 无线点菜接口", f.Text);
                // Creating the form must already have opened the temporary database, so querying
                // Dishes returns a table.
                Assert.NotNull(ClsGlobal.objTempDataConnect.DataQuery("select * from Dishes"));

                Ui.Call(f, "ShowInfo", "x");
                Ui.Call(f, "tsbtnClear_Click", null, EventArgs.Empty);
                // Clear removes the message added just above, leaving the list empty.
                Assert.Empty(Ui.Messages(f));

                Ui.Call(f, "tsbtnExit_Click", null, EventArgs.Empty);
                Assert.True(f.IsDisposed);
            }
        }

        [Fact]
        public void LanguageSwitchesToEnglishAndBack()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                f.Show();
                // The window is shown first, so the language change applies to controls that are
                // already visible.
                Ui.Call(f, "tsmiEnglish_Click", null, EventArgs.Empty);
                Assert.Equal("SCANER Wireless Ordering Interface", f.Text);
                Assert.Equal("&File", Ui.Get<ToolStripMenuItem>(f, "fileToolStripMenuItem").Text);
                Assert.Equal("Start", Ui.Get<ToolStripButton>(f, "tsbtnWIFIStart").Text);
                Assert.Equal("Build Download Files", Ui.Get<ToolStripMenuItem>(f, "tsmiDownloadLocal").Text);
                Assert.Equal("Message", Ui.Get<ListView>(f, "listView2").Columns[1].Text);

                Ui.Call(f, "tsmiZHS_Click", null, EventArgs.Empty);
                Assert.Equal("SCANER 无线点菜接口", f.Text);
                Assert.Equal("文件(&F)", Ui.Get<ToolStripMenuItem>(f, "fileToolStripMenuItem").Text);
                Assert.Equal("开始监听", Ui.Get<ToolStripButton>(f, "tsbtnWIFIStart").Text);
                Assert.Equal("信息", Ui.Get<ListView>(f, "listView2").Columns[1].Text);
            }
        }

        [Fact]
        public void SaveWritesTheListWithItsTitles()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                // Created beforehand so the save has a folder to write into; the file is then
                // found there by its listview.txt ending.
                Directory.CreateDirectory(p.SendDir);
                Ui.Call(f, "ShowInfo", "开始导入:菜品表.TXT");
                Ui.Call(f, "ShowInfo", "导入成功");
                Ui.Call(f, "tsmiSave_Click", null, EventArgs.Empty);

                string[] lines = File.ReadAllLines(Directory.GetFiles(p.SendDir, "*listview.txt")[0], Encoding.UTF8);
                // A title line plus one line per message. The second message comes back on the
                // third line with number 1, fields joined by ';' and the time last.
                Assert.Equal(3, lines.Length);
                Assert.Equal("序号;信息;时间", lines[0]);
                Assert.StartsWith("1;导入成功;", lines[2]);
            }
        }
    }
}
