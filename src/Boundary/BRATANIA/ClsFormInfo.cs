/*
 * Shows modal message boxes owned by the given form, with captions and texts from CommResource,
 * and writes exception messages to the shared error log held in ClsGlobal.objErrorControl. The
 * success helpers route through ShowInformation, the failure helpers through the three-argument
 * ShowError, and the data-entry helpers through ShowWarning, so changing a base method changes the
 * caption, buttons and icon for its whole group. ShowConfirm returns the user's choice; the other
 * methods return once the box is dismissed.
 */
using System;
using System.Windows.Forms;

namespace Boundary.BRATANIA
{
    /// <summary>
    /// Summary description for ClsFormInfo.
    /// </summary>
    public class ClsFormInfo
    {
        public ClsFormInfo()
        {
        }
        /// <summary>
        /// The box has only an OK button and the Asterisk icon, and the call blocks until the user
        /// closes it.
        /// </summary>
        public static void ShowInformation(Form AForm, string showinfo)
        {
            MessageBox.Show(AForm, showinfo, global::SCANER.Properties.CommResource.rsInformation, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static void ShowAddSuccess(Form AForm)
        {
            ClsFormInfo.ShowInformation(AForm, global::SCANER.Properties.CommResource.rsAddSuccess);
        }

        public static void ShowEditSuccess(Form AForm)
        {
            ClsFormInfo.ShowInformation(AForm, global::SCANER.Properties.CommResource.rsEditSuccess);
        }

        public static void ShowDeleteSuccess(Form AForm)
        {
            ClsFormInfo.ShowInformation(AForm, global::SCANER.Properties.CommResource.rsDeleteSuccess);
        }

        public static void ShowOPSuccess(Form AForm)
        {
            ClsFormInfo.ShowInformation(AForm, global::SCANER.Properties.CommResource.rsOPSuccess);
        }

        public static void ShowConfirmSuccess(Form AForm)
        {
            ClsFormInfo.ShowInformation(AForm, global::SCANER.Properties.CommResource.rsConfirmSuccess);
        }

        public static void ShowError(Form AForm, string showinfo)
        {
            MessageBox.Show(AForm, showinfo, global::SCANER.Properties.CommResource.rsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        /// <summary>
        /// A ClsDBOperationException shows its own Message, ignores showinfo and is not logged. Any
        /// other non-null exception is first logged under the save-fail log number and title, then
        /// showinfo is shown instead of the exception text. A null ex only shows showinfo.
        /// </summary>
        public static void ShowError(Form AForm, string showinfo, Exception ex)
        {
            if (ex is DBAccess.BRATANIA.ClsDBOperationException)
                MessageBox.Show(AForm, ex.Message, global::SCANER.Properties.CommResource.rsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            else
            {
                if (ex != null)
                    DBAccess.BRATANIA.ClsGlobal.objErrorControl.WriteErrorLog(global::SCANER.Properties.CommResource.rsSaveFailLogNo, global::SCANER.Properties.CommResource.rsSaveFailLog, ex.Message, DBAccess.BRATANIA.ClsGlobal.ConfigTypeName);
                MessageBox.Show(AForm, showinfo, global::SCANER.Properties.CommResource.rsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// ShowSaveFail, ShowDeleteFail, ShowOPFail and ShowConrirmFail differ only in the resource
        /// text passed as showinfo, so all of them follow the logging rules of the three-argument
        /// ShowError.
        /// </summary>
        public static void ShowSaveFail(Form AForm, Exception ex)
        {
            ClsFormInfo.ShowError(AForm, global::SCANER.Properties.CommResource.rsSaveFail, ex);
        }

        public static void ShowDeleteFail(Form AForm, Exception ex)
        {
            ClsFormInfo.ShowError(AForm, global::SCANER.Properties.CommResource.rsDeleteFailLog, ex);
        }

        public static void ShowOPFail(Form AForm, Exception ex)
        {
            ClsFormInfo.ShowError(AForm, global::SCANER.Properties.CommResource.rsOPFail, ex);
        }

        public static void ShowConrirmFail(Form AForm, Exception ex)
        {
            ClsFormInfo.ShowError(AForm, global::SCANER.Properties.CommResource.rsConfirmFail, ex);
        }


        /// <summary>
        /// Button2 is the default, so Cancel is preselected and pressing Enter returns
        /// DialogResult.Cancel. Callers should go ahead only on DialogResult.OK; closing the box
        /// also yields Cancel.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowConfirm(Form AForm, string showinfo)
        {
            System.Windows.Forms.DialogResult dr = MessageBox.Show(AForm, showinfo, global::SCANER.Properties.CommResource.rsConfirmation, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            return dr;
        }
        public static System.Windows.Forms.DialogResult ShowDeleteConfirm(Form AForm)
        {
            return ShowConfirm(AForm, global::SCANER.Properties.CommResource.rsDelete);
        }

        public static void ShowWarning(System.Windows.Forms.Form AForm, string showinfo)
        {
            MessageBox.Show(AForm, showinfo, global::SCANER.Properties.CommResource.rsWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public static void ShowErrorDataFormat(System.Windows.Forms.Form AForm)
        {
            ClsFormInfo.ShowWarning(AForm, global::SCANER.Properties.CommResource.rsErrorNumberFormat);
        }

        public static void ShowEmptyData(System.Windows.Forms.Form AForm)
        {
            ClsFormInfo.ShowWarning(AForm, global::SCANER.Properties.CommResource.rsEmptyData);
        }

        /// <summary>
        /// Writes the same log entry that ShowError writes for non-database exceptions, but shows
        /// no box; a null ex writes nothing.
        /// </summary>
        public static void LogError(Exception ex)
        {
            if (ex != null)
                DBAccess.BRATANIA.ClsGlobal.objErrorControl.WriteErrorLog(global::SCANER.Properties.CommResource.rsSaveFailLogNo, global::SCANER.Properties.CommResource.rsSaveFailLog, ex.Message, DBAccess.BRATANIA.ClsGlobal.ConfigTypeName);
        }

        /// <summary>
        /// Logs free text under the literal code and title "error" instead of the resource strings
        /// used by LogError, passing info through as the message.
        /// </summary>
        public static void LogInfo(String info)
        {
            DBAccess.BRATANIA.ClsGlobal.objErrorControl.WriteErrorLog("error", "error", info, DBAccess.BRATANIA.ClsGlobal.ConfigTypeName);
        }
    }
}
