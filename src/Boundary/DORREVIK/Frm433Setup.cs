/*
 * Builds a centred form holding only a close button, with no settings controls.
 */
using System.Windows.Forms;

namespace Boundary.DORREVIK
{
    /// <summary>
    /// 433M无线设备设置窗体
    /// </summary>
    public class Frm433Setup : Form
    {
        public Frm433Setup()
        {
            Text = "433M设置";
            StartPosition = FormStartPosition.CenterParent;
            Button btnClose = new Button { Text = "关闭", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(btnClose);
            // Esc clicks this button, which closes a modal form with Cancel.
            CancelButton = btnClose;
        }
    }
}
