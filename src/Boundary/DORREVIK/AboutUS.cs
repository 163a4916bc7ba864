/*
 * Builds a centred form that shows only the application's product name and version.
 */
using System.Windows.Forms;

namespace Boundary.DORREVIK
{
    /// <summary>
    /// 关于窗体
    /// </summary>
    public class AboutUS : Form
    {
        public AboutUS()
        {
            Text = "关于";
            StartPosition = FormStartPosition.CenterParent;
            // Docked to Fill, the label spans the whole form.
            Controls.Add(new Label { Text = Application.ProductName + " " + Application.ProductVersion, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
        }
    }
}
