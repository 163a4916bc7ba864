using System;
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
                Application.DoEvents();
                Assert.True(f.Visible);

                Assert.Equal("SCANER 无线点菜接口", f.Text);
                Assert.NotNull(ClsGlobal.objTempDataConnect.DataQuery("select * from Dishes"));

                Ui.Call(f, "ShowInfo", "x");
                Ui.Call(f, "tsbtnClear_Click", null, EventArgs.Empty);
                Assert.Empty(Ui.Messages(f));

                Ui.Call(f, "tsbtnExit_Click", null, EventArgs.Empty);
                Assert.True(f.IsDisposed);
            }
        }
    }
}
