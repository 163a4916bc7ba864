/*
 * Appends error records to a daily text file in the log subfolder of ClsGlobal.xmlConfigPath.
 * WriteErrorLog stores the three message fields on the instance, then WriteLog reads them back. A
 * shared instance therefore must not be called from several threads at once.
 */
using System;
using System.IO;
using System.Configuration;

namespace DBAccess.BRATANIA
{
    /// <summary>
    /// 错误处理类
    /// </summary>
    public class ClsErrorControl
    {
        private string sId;       //错误号
        private string sMessage;  //错误信息
        private string sSourceMessage;  //原始错误信息
        private string logfilename = null;

        public ClsErrorControl()
        {

        }


        /// <summary>
        /// 向错误日志中写入信息
        /// </summary>
        /// <param name="ErrorID">错误号</param>
        /// <param name="ErrorMessage">错误信息</param>
        /// <param name="SourceMessage">原始错误信息</param>
        public void WriteErrorLog(string ErrorID, string ErrorMessage, string SourceMessage, string configType)
        {
            sId = ErrorID;
            sMessage = ErrorMessage;
            sSourceMessage = SourceMessage;
            WriteLog(configType);
        }


        /// <summary>
        /// 向错误日志中写入信息
        /// </summary>
        private void WriteLog(string configType)
        {

            try
            {
                // The cached name is rebuilt when it is null or does not start with configType
                // plus today's yyyyMMdd, so each day and each configType gets its own file.
                if (logfilename == null || !logfilename.StartsWith(configType + DateTime.Now.ToString("yyyyMMdd")))
                {
                    string filename = System.Configuration.ConfigurationManager.AppSettings["logfilename"];
                    // A missing, empty or whitespace-only setting falls back to the default file
                    // name.
                    if (filename == null || filename.Trim().Equals(""))
                        filename = "Expection.txt";
                    logfilename = configType + DateTime.Now.ToString("yyyyMMdd") + filename;
                }
                string dir = ClsGlobal.xmlConfigPath;
                if (!System.IO.Directory.Exists(ClsGlobal.xmlConfigPath + "/log"))
                    System.IO.Directory.CreateDirectory(ClsGlobal.xmlConfigPath + "/log");
                // AppendText creates the file if needed, and the using block closes it after each
                // record.
                using (StreamWriter stream = File.AppendText(dir + "/log/" + logfilename))
                {
                    stream.WriteLine("错误号:{0}错误发生时间:{1}错误信息:{2}错误原始信息:{3}", sId, DateTime.Now.ToString(), sMessage, sSourceMessage);//写入日志
                }
            }
            catch (Exception e)
            {
                // Failures are caught and dropped, so a logging error never reaches the caller.
                string error = e.Message;
                //不记录日志
            }
        }

    }
}
