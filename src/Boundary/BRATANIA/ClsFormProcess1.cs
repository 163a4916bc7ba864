/*
 * Sets up WinForms forms and grids for the application. Passing a form to a constructor centers
 * it, turns on key preview, hooks an Enter-key handler that moves focus to the next control, and
 * assigns the resource icon; the one-argument constructor also maximizes the form. Static helpers
 * colour DataGrid and DataGridView controls from the grid colours in ClsGlobal, blank the text,
 * combo and list boxes in a container, and open MDI child forms so that each form type is shown
 * once. The seven permission flags all start true and are only stored and returned here.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using SCANER.Properties;
namespace Boundary.BRATANIA
{
    #region COMMENT
    //***************************************************************
    // File			:	ClsProcess1
    // Description	:	普通文件处理类，带菜单
    //***************************************************************
    #endregion
    public class ClsFormProcess1
    {
        #region 变量
        /// <summary>
        /// All seven flags default to true, so every action counts as allowed until a caller turns
        /// it off through the matching Fis property.
        /// </summary>
        private bool pIsAdd = true;
        private bool pIsEdit = true;
        private bool pIsDelete = true;
        private bool pIsConfirm = true;
        private bool pIsPreview = true;
        private bool pIsPrint = true;
        private bool pIsExport = true;
        /// <summary>
        /// Set by the form-taking constructors here and in ClsFormProcess2, and read by
        /// Form_KeyPress; the parameterless constructor leaves it null.
        /// </summary>
        protected Form PForm;
        #endregion

        #region 属性
        public  bool FisAdd
        {
            get { return pIsAdd; }
            set { pIsAdd = value; }
        }
        public  bool FisEdit
        {
            get { return pIsEdit; }
            set { pIsEdit = value; }
        }
        public  bool FisDelete
        {
            get { return pIsDelete; }
            set { pIsDelete = value; }
        }
        public  bool FisConfirm
        {
            get { return pIsConfirm; }
            set { pIsConfirm = value; }
        }
        public  bool FisPreview
        {
            get { return pIsPreview; }
            set { pIsPreview = value; }
        }
        public  bool FisPrint
        {
            get { return pIsPrint; }
            set { pIsPrint = value; }
        }
        public  bool FisExport
        {
            get { return pIsExport; }
            set { pIsExport = value; }
        }

        #endregion



       /// <summary>
       /// Wires nothing and leaves PForm null; ClsFormProcess2's constructors run this one
       /// implicitly and then do their own setup.
       /// </summary>
       public ClsFormProcess1()
        {
        }

        /// <summary>
        /// Controls intital
        /// </summary>
        /// <param name="AForm">Form</param>
        public ClsFormProcess1(Form AForm)
        {
            PForm = AForm;
            PForm.StartPosition = FormStartPosition.CenterParent;
            PForm.WindowState = FormWindowState.Maximized;
            // KeyPreview lets the form see key presses before the focused child control does,
            // which is how Form_KeyPress catches Enter wherever the focus is.
            PForm.KeyPreview = true;
            PForm.KeyPress += new KeyPressEventHandler(Form_KeyPress);
            PForm.Icon =CommResource.form_Icon;
        }

        /// <summary>
        /// Does the same wiring as the one-argument constructor but does not maximize the form, and
        /// sets the icon only when AsetIcon is true.
        /// </summary>
        public ClsFormProcess1(Form AForm, bool AsetIcon)
        {
            PForm = AForm;
            PForm.KeyPreview = true;
            PForm.KeyPress += new KeyPressEventHandler(Form_KeyPress);
            PForm.StartPosition = FormStartPosition.CenterParent;
            if (AsetIcon)
            {
                PForm.Icon = CommResource.form_Icon;
            }
        }


        /// <summary>
        /// Makes Enter act like Tab: focus moves to the next control, a TextBox that receives focus
        /// gets its whole text selected, and the key is consumed; other keys pass through
        /// untouched.
        /// </summary>
        protected void Form_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // The arguments mean forward order, tab-stop controls only, nested child controls
                // included, and wrap from the last control back to the first.
                PForm.SelectNextControl(PForm.ActiveControl, true, true, true, true);
                PForm.ActiveControl.Focus();
                // The comparison uses the exact type name, so only a plain TextBox is matched; a
                // class derived from TextBox does not get its text selected.
                if (PForm.ActiveControl.GetType().ToString().Equals("System.Windows.Forms.TextBox"))
                    ((TextBox)PForm.ActiveControl).SelectAll();
                // Marks the key as consumed so the control that had focus does not also process
                // the Enter character.
                e.Handled = true;
            }
        }

        /// <summary>
        /// To set the attributes of DataGrid
        /// </summary>
        /// <param name="ADataGrid">DataGrid</param>
        public static void SetupDataGrid(DataGrid ADataGrid)
        {
            // The grid must already have a parent, because its background colour is copied from
            // the parent's BackColor.
            ADataGrid.ReadOnly = true;
            ADataGrid.CaptionVisible = false;
            ADataGrid.Dock = DockStyle.Fill;
            ADataGrid.BackColor = ADataGrid.Parent.BackColor;
        }

        /// <summary>
        /// To set the colors of DataGrid
        /// </summary>
        /// <param name="ADataGrid">DataGrid</param>
        public static void SetupDataGridDetail(DataGrid ADataGrid)
        {
            // Writes to TableStyles[0], so at least one table style must be added to the grid
            // before this call or the index fails.
            ADataGrid.TableStyles[0].BackColor = DBAccess.BRATANIA.ClsGlobal.defaultDBGridBackColor;
            ADataGrid.TableStyles[0].AlternatingBackColor = DBAccess.BRATANIA.ClsGlobal.defaultDBGridAlternatingBackColor;
            ADataGrid.TableStyles[0].HeaderBackColor = DBAccess.BRATANIA.ClsGlobal.defaultDBGridHeaderBackColor;
            ADataGrid.SelectionBackColor = DBAccess.BRATANIA.ClsGlobal.defaultDBGridSelectionBackColor;
            ADataGrid.GridLineColor = DBAccess.BRATANIA.ClsGlobal.defaultDBGridHeaderBackColor;
        }

        /// <summary>
        /// Needs a parent already set, like SetupDataGrid. With AutoGenerateColumns off, the caller
        /// must define the columns before binding, or bound data shows no columns.
        /// </summary>
        public static void SetupDataGridView(DataGridView ADataGrid)
        {
            ADataGrid.DefaultCellStyle.BackColor = ADataGrid.Parent.BackColor;
            ADataGrid.Dock = DockStyle.Fill;
            ADataGrid.AutoGenerateColumns = false;
            ADataGrid.RowsDefaultCellStyle.BackColor = DBAccess.BRATANIA.ClsGlobal.defaultDBGridBackColor;
            ADataGrid.AlternatingRowsDefaultCellStyle.BackColor = DBAccess.BRATANIA.ClsGlobal.defaultDBGridAlternatingBackColor;
            ADataGrid.ColumnHeadersDefaultCellStyle.BackColor = DBAccess.BRATANIA.ClsGlobal.defaultDBGridHeaderBackColor;
            ADataGrid.RowHeadersDefaultCellStyle.BackColor = DBAccess.BRATANIA.ClsGlobal.defaultDBGridHeaderBackColor;
            ADataGrid.GridColor = DBAccess.BRATANIA.ClsGlobal.defaultDBGridHeaderBackColor;
            ADataGrid.AutoGenerateColumns = false;
        }

        /// <summary>
        /// To Clear all Controls in the container AControl
        /// </summary>
        /// <param name="AControl">Container</param>
        public static void ClearControls(System.Windows.Forms.Control AControl)
        {
            // Visits only direct children; controls inside nested panels or group boxes are left
            // as they are. The exact type-name checks skip derived classes: a ComboBox is cleared
            // by selecting nothing and then blanking its text, and a ListBox loses all its items.
            foreach (System.Windows.Forms.Control ctl in AControl.Controls)
            {
                string ctlType = ctl.GetType().ToString();
                if (ctlType.Equals("System.Windows.Forms.TextBox"))
                {
                    ((TextBox)ctl).Text = "";
                }
                else if (ctlType.Equals("System.Windows.Forms.ComboBox"))
                {
                    ((ComboBox)ctl).SelectedIndex = -1;
                    ((ComboBox)ctl).Text = "";
                }
                else if (ctlType.Equals("System.Windows.Forms.ListBox"))
                {
                    ((ListBox)ctl).Items.Clear();
                }
            }
        }




        ///<summary>
        ///从主菜单打开子菜单窗体 
        ///</summary>
        /// <param name="MDIForm">主窗体</param>
        /// <param name="ChildForm">子窗体</param>
        public static void ActionChildForm(Form MDIForm, Form ChildForm)
        {
            Form frm;
            Form[] arrayForm = MDIForm.MdiChildren;
            for (int j = 0; j < arrayForm.Length; j++)
            {
                frm = (Form)arrayForm[j];
                // Matches by runtime type, so a second instance of a form class is never opened;
                // the passed-in ChildForm is dropped without being shown, and the open one is
                // maximized and brought to the front.
                if (ChildForm.GetType() == frm.GetType())//窗口没有重复打开
                {
                    ChildForm = null;
                    frm.WindowState = FormWindowState.Maximized;
                    frm.Show();
                    frm.Activate();
                    return;
                }
            }
            // No open child has this type, so the new form is maximized, attached to the MDI
            // parent and shown.
            ChildForm.WindowState = FormWindowState.Maximized;
            ChildForm.MdiParent = MDIForm;
            ChildForm.Show();
        }

        ///<summary>
        ///从主菜单打开子菜单窗体 只能开启一个子窗体
        ///</summary>
        /// <param name="MDIForm">主窗体</param>
        /// <param name="ChildForm">子窗体</param>
        public static void ActionSingleChildForm(Form MDIForm, Form ChildForm)
        {
            // Leaves at most the requested form type open. Example: children A and B are open and
            // a new B-type form is passed; A is closed, the open B is maximized and activated, and
            // the new form is never shown.
            Form frm;
            Form[] arrayForm = MDIForm.MdiChildren;
            for (int j = 0; j < arrayForm.Length; j++)
            {
                frm = (Form)arrayForm[j];
                // After the first match ChildForm is null, so every later child, even one of the
                // same type, falls to the else branch and is closed.
                if (ChildForm != null && ChildForm.GetType() == frm.GetType())//窗口没有重复打开
                {
                    ChildForm = null;
                    frm.WindowState = FormWindowState.Maximized;
                    frm.Show();
                    frm.Activate();
                }
                else
                {
                    frm.Close();
                }
            }
            // ChildForm is still set only when no open child shared its type.
            if (ChildForm != null)
            {
                ChildForm.WindowState = FormWindowState.Maximized;
                ChildForm.MdiParent = MDIForm;
                ChildForm.Show();
            }
        }

    }

}
