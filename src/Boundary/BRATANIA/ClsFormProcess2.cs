/*
 * Derives from ClsFormProcess1 and does the same form setup in its constructors, but takes the
 * icon from ClsGlobal.appicon instead of the resource icon. The flags, the Enter-key handler and
 * the static grid and MDI helpers are inherited unchanged.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Drawing;
using DBAccess.BRATANIA;
namespace Boundary.BRATANIA
{
    #region COMMENT
    //***************************************************************
    // File			:	ClsProcess2
    // Description	:	活动菜单文件处理类，不带菜单
    //***************************************************************
    #endregion
    public class ClsFormProcess2 : ClsFormProcess1
    {
        /// <summary>
        /// Controls intital
        /// </summary>
        /// <param name="AForm">Form</param>
        public ClsFormProcess2(Form AForm)
        {
            // The base parameterless constructor runs first and does nothing, so all wiring is
            // repeated here.
            PForm = AForm;
            PForm.StartPosition = FormStartPosition.CenterParent;
            PForm.WindowState = FormWindowState.Maximized;
            PForm.KeyPreview = true;
            PForm.KeyPress += new KeyPressEventHandler(Form_KeyPress);
            PForm.Icon = ClsGlobal.appicon;
        }

        /// <summary>
        /// Mirrors the base two-argument constructor: no maximize, and the icon is set only when
        /// AsetIcon is true.
        /// </summary>
        public ClsFormProcess2(Form AForm, bool AsetIcon)
        {
            PForm = AForm;
            PForm.KeyPreview = true;
            PForm.KeyPress += new KeyPressEventHandler(Form_KeyPress);
            PForm.StartPosition = FormStartPosition.CenterParent;
            if (AsetIcon)
            {
                PForm.Icon = ClsGlobal.appicon;
            }
        }
    }
}
