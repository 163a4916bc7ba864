/*
 * Starts the Windows Forms app. It sends unhandled UI-thread exceptions to the error log, stores
 * the command-line arguments in ClsGlobal.args, takes an optional window handle from the first
 * argument, then runs frmMain.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using DBAccess.BRATANIA;
using Control.DORREVIK;

namespace SCANER
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CustomExceptionHandler handler = new CustomExceptionHandler();
            // Attached before Application.Run, so UI-thread exceptions are logged in place of the
            // default error dialog.
            Application.ThreadException += new ThreadExceptionEventHandler(handler.OnThreadException);

            ClsGlobal.args = args;       //命令行参数

            if (args.Length > 0)
            {
                try
                {
                    // args[0] is parsed as a decimal Int32; a non-numeric value leaves the handle
                    // zero.
                    ClsBLDataControl.WINDOW_HANDLER = (IntPtr)Int32.Parse(args[0]);
                }
                catch
                {
                    ClsBLDataControl.WINDOW_HANDLER = IntPtr.Zero;
                }
            }

            Application.Run(new frmMain());

        }



        /// <summary>
        /// 自定义异常处理
        /// </summary>
        internal class CustomExceptionHandler
        {
            public void OnThreadException(object sender, ThreadExceptionEventArgs t)
            {
                ClsGlobal.objErrorControl.WriteErrorLog("EUProgram", "error log", t.Exception.Message, ClsGlobal.ConfigTypeName);
            }
        }
    }
}
