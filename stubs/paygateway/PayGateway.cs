// Stand-in for the barcode payment gateway (a billing service). A small HTTP server on
// 127.0.0.1 (port from the first argument, 8089 by default) for SCANER's
// <defaultPayURL>/online/payEntry.do: it decrypts the request (AES, as SCANER encrypts it),
// prints the order, amount, method and barcode it reads, and always answers in the gateway's
// format (AES over <xml><flag>..</flag><msg>..</msg></xml>) that the payment was not made,
// naming the order it was asked about. It never takes a payment.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace PayGateway
{
    public static class Program
    {
        const string Key = "PAY_AES_KEY_0000";

        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "8089";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/online/");
            listener.Start();
            Console.WriteLine("payment gateway on http://127.0.0.1:" + port + "/online/payEntry.do");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string answer;
                try
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    XmlDocument request = new XmlDocument();
                    request.LoadXml(Aes(body, false));
                    string order = Field(request, "orderid");
                    Console.WriteLine("request: order " + order + ", amount " + Field(request, "totalfee") + ", method " + Field(request, "paymethod")
                        + ", barcode " + Field(request, "authno") + ", merchant " + Field(request, "merid") + ", sign " + Field(request, "sign"));
                    answer = "<xml><flag>01</flag><orderid>" + order + "</orderid><msg>订单" + order + "未支付</msg></xml>";
                }
                catch (Exception ex)
                {
                    Console.WriteLine("unreadable request: " + ex.Message);
                    answer = "<xml><flag>99</flag><msg>请求格式错误</msg></xml>";
                }
                Console.WriteLine("answer: " + answer);
                byte[] reply = Encoding.ASCII.GetBytes(Aes(answer, true));
                context.Response.ContentLength64 = reply.Length;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        static string Field(XmlDocument doc, string name)
        {
            XmlNodeList list = doc.GetElementsByTagName(name);
            return list.Count > 0 ? list[0].InnerText : "";
        }

        static string Aes(string text, bool encrypt)
        {
            using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
            {
                aes.Key = Encoding.ASCII.GetBytes(Key);
                aes.IV = Encoding.ASCII.GetBytes(Key);
                byte[] input = encrypt ? Encoding.UTF8.GetBytes(text) : Convert.FromBase64String(text);
                ICryptoTransform t = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
                byte[] output = t.TransformFinalBlock(input, 0, input.Length);
                return encrypt ? Convert.ToBase64String(output) : Encoding.UTF8.GetString(output);
            }
        }
    }
}
