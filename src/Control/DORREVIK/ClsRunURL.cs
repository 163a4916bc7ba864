/*
 * Sends an HTTP POST to a URL and returns the start of the reply as text, and declares entry
 * points of a native HID device library so managed code can call them. ClsRunURL reuses one
 * 512-byte buffer per instance for every reply, so the bytes from one call stay in rsByte until
 * the next call clears them.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;

namespace Control.DORREVIK
{
    public class ClsRunURL
    {
        /// <summary>
        /// Receives the reply body, which caps the decoded reply at 512 bytes; it is public, so
        /// callers can read the raw bytes after RunURL returns.
        /// </summary>
        public byte[] rsByte = new byte[512];
        public ClsRunURL()
        {

        }
        /// <summary>
        /// 运行URL
        /// </summary>
        /// <param name="url">访问连接，应包含参数</param>
        /// <param name="param"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public int RunURL(string url, string param, ref string info)
        {
            Array.Clear(rsByte, 0, rsByte.Length);
            HttpWebRequest web = (HttpWebRequest)HttpWebRequest.Create(url);
            web.Accept = "text/html, application/xhtml+xml, */*";//向服务器表示可以接受文本，html格式和任意类型格式
            web.Method = "POST";
            // With an empty param the POST has ContentLength 0 and no body; otherwise the body is
            // the UTF-8 bytes of param and ContentLength is their count, e.g. "a=1" sends 3 bytes.
            if (param.Length > 0)
            {
                byte[] requestBytes = System.Text.Encoding.UTF8.GetBytes(param);
                web.ContentLength = requestBytes.Length;
                Stream requestStream = web.GetRequestStream();
                requestStream.Write(requestBytes, 0, requestBytes.Length);
                requestStream.Close();
            }
            else
            {
                web.ContentLength = 0;
            }
            // Creating the request, sending the body and getting the response all happen outside
            // the try below, so their exceptions reach the caller; only reading the body is
            // caught.
            HttpWebResponse response = (HttpWebResponse)web.GetResponse();
            Stream streamResponse = response.GetResponseStream();
            int bytesRead = 0;
            try
            {
                // A single Read returns at most 512 bytes and may return fewer than the reply
                // holds; that count is the return value, and only those bytes are decoded as
                // ASCII, so non-ASCII bytes come out as '?'.
                bytesRead = streamResponse.Read(rsByte, 0, rsByte.Length);
                info = System.Text.Encoding.ASCII.GetString(rsByte, 0, bytesRead).ToString();
                return bytesRead;
            }
            catch (Exception eerr)
            {
                // On a read error, info holds the exception text and the result is -1; the finally
                // block still closes the stream and the response.
                Boundary.BRATANIA.ClsFormInfo.LogError(eerr);
                info = eerr.ToString();
                return -1;
            }
            finally
            {
                streamResponse.Close();
                response.Close();
            }
        }
    }

/// <summary>
/// Only declarations: each method calls the export of the same name in OBMSLABHIDDevice.dll, using
/// default marshalling.
/// </summary>
public class clsDownLoadIntf
{
    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern void USB_Close();

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int AttemptConnection();

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int BillDataDownloadCMD(string filename);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int LotDownloadCMD(string filename);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int IndexDownloadCMD(string filename);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int ItemDownloadCMD(string filename);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int FIREDownloadCMD(string filename);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int DownloadCMD(string filename, Byte CMD_TYPE);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int ItemUploadCMD();

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int UploadCMD(Byte CMD_TYPE);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int DownloadDATABILL(int length);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int DownloadDATAMACHINE(int length);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int DownloadDATACOMPANY(int length);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int DownloadDATA(int length, Byte CMD_TYPE);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int Transferfile(string filename);

    /// <summary>
    /// EntryPoint binds the lower-case managed names listener and listener2 to the exports Listener
    /// and Listener2.
    /// </summary>
    [DllImport("OBMSLABHIDDevice.dll", EntryPoint = "Listener")]
    public static extern int listener(byte[] data);

    [DllImport("OBMSLABHIDDevice.dll", EntryPoint = "Listener2")]
    public static extern int listener2(byte[] data);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int ListenerPOS(byte[] data, int serialpos);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int ListenerUSBCMD(byte[] data);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int TransmitToDevice(byte[] data, int nBytesCount);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int ImportTextBase(string filename, int hastitle, string strSeparator, byte CMD_TYPE);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int ImportTextBill(string filename, int hastitle, string strSeparator, byte CMD_TYPE, byte BILL_TYPE);

    [DllImport("OBMSLABHIDDevice.dll")]
    public static extern int ImportTextCMDX7(string filename, int hastitle, string strSeparator, byte CMD_ITEM, byte CMD_INDX);
}
}
