/*
 * Checks payments against a local HTTP gateway built in each test. Gateway serves exactly one
 * request. It decrypts the request body with Key, parses it as XML and keeps it, then writes back
 * a canned answer. Each test therefore points ClsGlobal.defaultPayURL at a fresh Gateway, or at a
 * port with no listener, before each call to the form's pay method. The tests cover a payment
 * command arriving as a base station frame, the parameter string and XML built by ClsPayInfo, the
 * MD5 signature, and each kind of answer.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using DBAccess.BRATANIA;
using Entity.DORREVIK;
using Xunit;

namespace SCANER.Tests
{
    public class PaymentTests
    {
        /// <summary>
        /// The gateway decrypts requests with this value as both AES key and IV, so Request only
        /// parses if the program encrypts the same way. Answers are encrypted with it too.
        /// </summary>
        const string Key = "PAY_AES_KEY_0000";

        /// <summary>A gateway on 127.0.0.1 that keeps the request it decrypts and sends one answer.</summary>
        sealed class Gateway : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            public string Url;
            public XmlDocument Request;

            public Gateway(string answer)
            {
                // A random port between 20000 and 39999, under the /online/ path that the program
                // posts to.
                int port = new Random().Next(20000, 40000);
                Url = "http://127.0.0.1:" + port;
                listener.Prefixes.Add(Url + "/online/");
                listener.Start();
                // Handles only the first request, then the thread ends; a second call to the same
                // Gateway gets no answer.
                new Thread(() =>
                {
                    HttpListenerContext c = listener.GetContext();
                    // Request is filled before the reply is written, so once the call under test
                    // has its answer, Field can read it.
                    Request = new XmlDocument();
                    Request.LoadXml(ClsEncryption.AesDecrypt(new StreamReader(c.Request.InputStream).ReadToEnd(), Key, Key));
                    byte[] b = Encoding.ASCII.GetBytes(answer);
                    c.Response.ContentLength64 = b.Length;
                    c.Response.OutputStream.Write(b, 0, b.Length);
                    c.Response.Close();
                }) { IsBackground = true }.Start();
            }

            public string Field(string name)
            {
                // Returns the text of the first element with that name; it throws if the request
                // had no such element.
                return Request.GetElementsByTagName(name)[0].InnerText;
            }

            public void Dispose()
            {
                listener.Close();
            }
        }

        static ClsPayInfo Order(string method)
        {
            // Only zfb orders get payway "barcode" and zfbtwo. For wx both stay empty, which
            // leaves them out of the request.
            return new ClsPayInfo { orderid = "A1001", totalfee = 0.01, body = "午餐", authno = "1300012345678", paymethod = method, payway = method == "zfb" ? "barcode" : "", zfbtwo = method == "zfb" ? "zfbtwo" : "" };
        }

        [Fact]
        public void PaymentCommandReachesTheGatewayAndItsAnswerIsStored()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (Gateway g = new Gateway(ClsEncryption.AesEncrypt("<xml><flag>01</flag><msg>订单A1001未支付</msg></xml>", Key, Key)))
            using (frmMain f = new frmMain())
            {
                ClsGlobal.defaultPayURL = g.Url;
                ClsGlobal.defaultPaymerid = "M1001";
                ClsGlobal.defaultPayPass = "secret";
                byte[] frame = Frames.Simple(3, 188, 5, 0, 1, "105", "1300012345678", "午餐", "58.5", "A-1001");
                // Passes the frame as if it came from the base station: a type 3 command with code
                // 188, payment method 1, order number "105" and four parameters.
                Ui.Call(f, "receivedata", frame, frame.Length);

                Assert.Equal("A1001", g.Field("orderid"));
                Assert.Equal("0.01", g.Field("totalfee"));
                // Payment method 1 in the frame reaches the gateway as zfb.
                Assert.Equal("zfb", g.Field("paymethod"));
                Assert.Equal("1300012345678", g.Field("authno"));
                Assert.Contains("订单A1001未支付", Ui.Messages(f));
                DataTable rows = ClsGlobal.objTempDataConnect.DataQuery("select * from CommandInfo");
                Assert.Equal("188", rows.Rows[0]["commandtype"].ToString());
                // The command is also stored, with parameter 6 exactly as sent.
                Assert.Equal("A-1001", rows.Rows[0]["param6"]);
            }
        }

        [Fact]
        public void RequestParametersAndXml()
        {
            ClsPayInfo zfb = Order("zfb");
            zfb.merid = "M1001"; zfb.subject = "祥付支付"; zfb.funname = "micropay";
            // Parameters are sorted by name and joined with '&'.
            Assert.Equal("authno=1300012345678&body=午餐&funname=micropay&merid=M1001&orderid=A1001&paymethod=zfb&payway=barcode&subject=祥付支付&totalfee=0.01&zfbtwo=zfbtwo", zfb.getBarcodePayparam());
            Assert.Equal("<xml><authno>1300012345678</authno><body>午餐</body><funname>micropay</funname><merid>M1001</merid><orderid>A1001</orderid><paymethod>zfb</paymethod><payway>barcode</payway><sign>S</sign><subject>祥付支付</subject><totalfee>0.01</totalfee><zfbtwo>zfbtwo</zfbtwo></xml>", zfb.getBarcodeXML("S"));

            ClsPayInfo wx = Order("wx");
            wx.merid = ""; wx.subject = "s"; wx.funname = "f";
            // Empty values are dropped: merid, payway and zfbtwo do not appear for this wx order.
            Assert.Equal("authno=1300012345678&body=午餐&funname=f&orderid=A1001&paymethod=wx&subject=s&totalfee=0.01", wx.getBarcodePayparam());
        }

        [Fact]
        public void SignatureIsTheUpperCaseMd5OfTheParametersAndKey()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (Gateway g = new Gateway(ClsEncryption.AesEncrypt("<xml><flag>00</flag><outtradeno>T9</outtradeno></xml>", Key, Key)))
            using (frmMain f = new frmMain())
            {
                ClsGlobal.defaultPayURL = g.Url;
                ClsGlobal.defaultPaymerid = "M1001";
                ClsGlobal.defaultPayPass = "secret";
                ClsPayInfo pay = Order("wx");
                Ui.Call(f, "pay", pay);
                // pay fills merid from defaultPaymerid and sets subject and funname itself, so
                // they appear here although Order left them unset.
                string param = "authno=1300012345678&body=午餐&funname=micropay&merid=M1001&orderid=A1001&paymethod=wx&subject=祥付支付&totalfee=0.01";
                // The signature is the upper-case MD5 of the parameter string followed by "&key="
                // and the pay password.
                Assert.Equal(ClsEncryption.StringToMD5Hash(param + "&key=secret").ToUpper(), g.Field("sign"));
                // Flag 00 counts as paid: returnFlag becomes 1 and returnMessage takes outtradeno.
                Assert.Equal(1, pay.returnFlag);                  // paid: the trade number comes back
                Assert.Equal("T9", pay.returnMessage);
            }
        }

        [Fact]
        public void AnswersThatAreNotAPayment()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                ClsPayInfo pay = Order("zfb");
                using (Gateway g = new Gateway(ClsEncryption.AesEncrypt("<xml><flag>01</flag><msg>余额不足</msg></xml>", Key, Key)))
                {
                    ClsGlobal.defaultPayURL = g.Url;
                    // Flag 01 returns the gateway's msg and leaves returnFlag at 0.
                    Assert.Equal("余额不足", Ui.Call(f, "pay", pay));
                    Assert.Equal(0, pay.returnFlag);
                }
                // A new Gateway for each call, because each one answers only once.
                using (Gateway g = new Gateway(ClsEncryption.AesEncrypt("not xml", Key, Key)))
                {
                    ClsGlobal.defaultPayURL = g.Url;
                    // The answer decrypts, but it is not XML.
                    Assert.Equal("支付网站返回数据格式错误", Ui.Call(f, "pay", pay));
                }
                ClsGlobal.defaultPayURL = "http://127.0.0.1:1";       // nothing listens there
                // When the connection fails, pay returns its own message instead of throwing.
                Assert.Equal("访问支付网站失败", Ui.Call(f, "pay", pay));
            }
        }
    }
}
