/*
 * Drives frmMain with handheld frames built by Frames and checks the rows in DishesInfo and
 * CommandInfo, the T1.txt file written for the ordering software, and the text the form shows. The
 * ordering software's answer is simulated by writing R1.txt before the frame arrives and pointing
 * ClsBLDataControl.WINDOW_HANDLER at the form itself. Later tests call CheckData, AnalyseData,
 * AnalyseQueryDataSimple, the Return* builders and the T/R file readers directly. WINDOW_HANDLER
 * and the ClsGlobal fields are static, so tests that point the handle at the form set it back to
 * IntPtr.Zero at their end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Control.DORREVIK;
using DBAccess.BRATANIA;
using Entity.DORREVIK;
using Xunit;

namespace SCANER.Tests
{
    public class BaseStationTests
    {
        [Fact]
        public void OrderIsStoredHandedOnAndAnswered()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                f.Show();                                // its start reads the test host's config: set what SCANER.exe.config sets
                ClsGlobal.ssFileSaveDir = p.SaveDir;
                ClsGlobal.isLocalBackup = true;
                ClsGlobal.isBarcodeRepeat = true;
                // With this BaseData row present, the test expects the handed-on file to be T1.txt
                // and the answer to come from R1.txt.
                ClsGlobal.objTempDataConnect.DataExecute("insert into BaseData (code,name,Type) values ('1','COM9',21)");
                ClsBLDataControl.WINDOW_HANDLER = f.Handle;      // the ordering software's message comes back to SCANER itself
                // The answer file exists before the frame arrives; its header DC   101 names the
                // same type and order number as the frame, which GetTextReturnMsg requires (see
                // OrderFileAndAnswerFile).
                File.WriteAllText(p.SaveDir + "R1.txt", "DC   101\r\n点菜成功\r\n本次点菜: 2 道\r\n", Encoding.Default);

                // The arguments are order number 101, table 8 and serial 7, then each dish's code,
                // preparation note and quantity: 10001 with no note ×2 and 10002 少辣 ×1.5.
                byte[] frame = Frames.Order("101", "8", 7, "10001", "", 2.0, "10002", "少辣", 1.5);
                Ui.Call(f, "receivedata", frame, frame.Length);

                DataTable rows = ClsGlobal.objTempDataConnect.DataQuery("select * from DishesInfo order by code");
                Assert.Equal(3, rows.Rows.Count);                 // the order and its two dishes
                Assert.Equal("10002", rows.Rows[2]["code"]);
                Assert.Equal(1.5, Convert.ToDouble(rows.Rows[2]["qty"]));
                string[] t = File.ReadAllLines(p.SaveDir + "T1.txt", Encoding.Default);
                Assert.Equal("DC   101", t[0]);
                // t[2] is the first dish: table 8 padded to 7 columns, a space, code 10001 padded
                // to 5, a space, then quantity 2 padded to 5.
                Assert.StartsWith("8       10001 2    ", t[2]);
                Assert.Contains("处理结果:点菜成功本次:2道", Ui.Messages(f));
                ClsBLDataControl.WINDOW_HANDLER = IntPtr.Zero;
            }
        }

        /// <summary>
        /// A frame from a USB handheld is stored as one DishesInfo row. Code, table and order
        /// number come from the ASCII tail, while price 28 and quantity 2 are not in that text and
        /// so come from the binary head.
        /// </summary>
        [Fact]
        public void UsbHandheldFrameIsStored()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                List<byte> frame = new List<byte> { 0x01, 0x00, 0x03, 1, 0, 0x05, 1, 0, 0, 0, 1, 0x30, 0, 2, 0, 9, 0x0A, 0xF0, 0x00, 0xC8 };
                frame.AddRange(Encoding.ASCII.GetBytes("10001" + "8" + "101"));     // code, table, order number
                Ui.Call(f, "receivedata", frame.ToArray(), frame.Count);

                DataTable rows = ClsGlobal.objTempDataConnect.DataQuery("select * from DishesInfo");
                Assert.Equal(1, rows.Rows.Count);
                Assert.Equal("10001", rows.Rows[0]["code"]);
                Assert.Equal("8", rows.Rows[0]["tableno"]);
                Assert.Equal("101", rows.Rows[0]["pdcode"]);
                Assert.Equal(28.0, Convert.ToDouble(rows.Rows[0]["price"]));
                Assert.Equal(2.0, Convert.ToDouble(rows.Rows[0]["qty"]));
            }
        }

        /// <summary>
        /// An order is followed by a dish-list download request from the same handheld; the export
        /// is expected as FILEDishesPD in subfolder 1 of the send folder.
        /// </summary>
        [Fact]
        public void HandheldThatOrderedCanDownload()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                ClsGlobal.objTempDataConnect.DataExecute("insert into Dishes (code,typecode,name,price,unit) values "
                    + "('10001','01','宫保鸡丁',28,'份'),('10002','01','鱼香肉丝',26.5,'份'),('20001','02','米饭',2,'碗')");
                ClsBLDataControl.WINDOW_HANDLER = f.Handle;      // no R1.txt: the order is answered 软件无应答
                byte[] order = Frames.Order("301", "12", 5, "10001", "", 2.0);
                Ui.Call(f, "receivedata", order, order.Length);
                ClsBLDataControl.WINDOW_HANDLER = IntPtr.Zero;

                byte[] request = Frames.Download(ClsBLDataControl.VOP_DOWNLOAD_DISHES, 6, 0, 1);
                Ui.Call(f, "receivedata", request, request.Length);

                Assert.True(File.Exists(p.SendDir + "/1/" + ClsBLDataControl.FILEDishesPD));
                Assert.Contains("下载文件完成:1/1", Ui.Messages(f));
                Assert.DoesNotContain("下载出错:", Ui.Messages(f));
            }
        }

        [Theory]
        [InlineData(3, 178, "KT   102\r\n开台成功\r\n", "开台成功")]    // a command: open table 8
        [InlineData(4, 192, "ZDCX 102\r\n台号：8\r\n------------------------\r\n鸡  x2\r\n", "台号:8\n鸡 x2")]    // a query: the bill's lines
        public void CommandIsHandedOnStoredAndAnswered(byte type, int code, string answer, string shown)
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                ClsGlobal.isDevelop = true;                      // as the config's develop setting: the answer is shown
                ClsGlobal.objTempDataConnect.DataExecute("insert into BaseData (code,name,Type) values ('1','COM9',21)");
                ClsBLDataControl.WINDOW_HANDLER = f.Handle;
                File.WriteAllText(p.SaveDir + "R1.txt", answer, Encoding.Default);

                // Frames.Simple takes frame type, command type, serial, flag, split count and
                // order number, then the values stored from param3 on (see CommandFrameIsParsed);
                // here serial 1, order 102 and param3 table 8.
                byte[] frame = Frames.Simple(type, code, 1, 0, 0, "102", "8");
                Ui.Call(f, "receivedata", frame, frame.Length);

                // SCANER's T1.txt header must equal the answer's first 8 characters: the type code
                // padded to 5 plus the order number, as in KT   102 or ZDCX 102, so command 178 is
                // written as KT and 192 as ZDCX.
                Assert.Equal(answer.Substring(0, 8), File.ReadAllLines(p.SaveDir + "T1.txt", Encoding.Default)[0]);
                DataTable rows = ClsGlobal.objTempDataConnect.DataQuery("select * from CommandInfo");
                Assert.Equal(code, Convert.ToInt32(rows.Rows[0]["commandtype"]));
                Assert.Equal("8", rows.Rows[0]["param3"]);
                Assert.Contains("回复信息:" + shown, Ui.Messages(f));
                ClsBLDataControl.WINDOW_HANDLER = IntPtr.Zero;
            }
        }

        [Fact]
        public void QueriesOfTwoHandheldsAreAnsweredApart()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                ClsGlobal.isDevelop = true;
                ClsGlobal.objTempDataConnect.DataExecute("insert into BaseData (code,name,Type) values ('1','COM9',21)");
                ClsBLDataControl.WINDOW_HANDLER = f.Handle;
                foreach (string order in new[] { "102", "103" })
                {
                    File.WriteAllText(p.SaveDir + "R1.txt", "ZDCX " + order + "\r\n单号：" + order + "\r\n", Encoding.Default);
                    // Both frames carry serial 1 and differ only in channel, 2 for order 102 and 3
                    // for 103.
                    byte[] frame = Frames.OnChannel((byte)(order == "102" ? 2 : 3), Frames.Simple(4, 192, 1, 0, 0, order, "8"));   // each counts its own serial numbers
                    Ui.Call(f, "receivedata", frame, frame.Length);
                    Assert.Equal("ZDCX " + order, File.ReadAllLines(p.SaveDir + "T1.txt", Encoding.Default)[0]);
                }
                Assert.Contains("回复信息:单号:103", Ui.Messages(f));
                ClsBLDataControl.WINDOW_HANDLER = IntPtr.Zero;
            }
        }

        /// <summary>
        /// receivedata runs on a worker thread, as the serial port raises its data event off the UI
        /// thread, with cross-thread checks switched on.
        /// </summary>
        [Fact]
        public void CommandFromTheSerialThreadIsStored()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                f.Show();                                // as in OrderIsStoredHandedOnAndAnswered
                ClsGlobal.ssFileSaveDir = p.SaveDir;
                ClsGlobal.isLocalBackup = true;
                ClsGlobal.objTempDataConnect.DataExecute("insert into BaseData (code,name,Type) values ('1','COM9',21)");
                // The arguments are frame type 3, command 187, serial 1 and order 102, then table
                // 8 and the text 加水 as param3 and param4.
                byte[] frame = Frames.Simple(3, 187, 1, 0, 0, "102", "8", "加水");     // a short message: answered without the ordering software
                Exception error = null;
                System.Threading.Thread serial = new System.Threading.Thread(() =>
                {
                    // Any exception, including a cross-thread access error, is kept for the assert
                    // below instead of being lost on the worker.
                    try { Ui.Call(f, "receivedata", frame, frame.Length); }
                    catch (Exception ex) { error = ex; }
                });
                System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true;     // as Windows checks under a debugger
                try
                {
                    // The join waits in 10 ms steps while pumping messages, so work the form
                    // marshals back to this UI thread can run instead of deadlocking against the
                    // waiting test.
                    serial.Start();
                    while (!serial.Join(10)) Application.DoEvents();
                }
                finally
                {
                    System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
                }
                Assert.Null(error);
                Assert.Equal(1, ClsGlobal.objTempDataConnect.DataQuery("select * from CommandInfo").Rows.Count);
                // The shown line starts with the type code DX, then order 102, table 8 and the
                // text, all separated by semicolons.
                Assert.Contains("DX;102;8;加水;;;;;已保存到本地", Ui.Messages(f));
            }
        }

        [Fact]
        public void CheckDataTellsFramesApart()
        {
            Assert.Equal(0xFF, ClsCOMMonitorControl.CheckData(new byte[] { 0xFD, 0xFC, 0xFF }, 3));      // open answer
            Assert.Equal(0x00, ClsCOMMonitorControl.CheckData(new byte[] { 0xFD, 0xFC, 0x00 }, 3));      // close answer
            Assert.Equal(0x01, ClsCOMMonitorControl.CheckData(new byte[] { 0xFD, 0xFC, 0x01, 0, 5 }, 5)); // system number
            Assert.Equal(0xF5, ClsCOMMonitorControl.CheckData(new byte[] { 0xFD, 0xFC, 0x08 }, 3));      // not an answer
            Assert.Equal(0xF5, ClsCOMMonitorControl.CheckData(new byte[] { 0xFD, 0xFC }, 2));            // too short
            Assert.Equal(0xF5, ClsCOMMonitorControl.CheckData(new byte[] { 0xAA, 0xFA, 0x01 }, 3));      // no start byte
            Assert.Equal(0x83, ClsCOMMonitorControl.CheckData(new byte[] { 0x01, 0x05, 0x03 }, 3));      // USB handheld

            byte[] order = Frames.Order("101", "8", 1, "10001", "", 1.0);
            Assert.Equal(0x41, ClsCOMMonitorControl.CheckData(order, order.Length));
            byte[] command = Frames.Simple(3, 178, 1, 0, 0, "102", "8");
            Assert.Equal(0x43, ClsCOMMonitorControl.CheckData(command, command.Length));
            byte[] query = Frames.Simple(4, 192, 1, 0, 0, "102", "8");
            Assert.Equal(0x44, ClsCOMMonitorControl.CheckData(query, query.Length));

            order[order.Length - 1]++;
            Assert.Equal(0xFE, ClsCOMMonitorControl.CheckData(order, order.Length));   // wrong checksum
            // Though the checksum is still wrong, an unknown type at index 4 yields 0xF5, not
            // 0xFE.
            order[4] = 0x30;
            Assert.Equal(0xF5, ClsCOMMonitorControl.CheckData(order, order.Length));   // unknown data type
        }

        [Fact]
        public void OrderFrameIsParsedIntoDishes()
        {
            // Serial 258 does not fit in one byte, so the assert on nSerial shows the serial is
            // read wider than a byte.
            byte[] frame = Frames.Order("101", "12", 258, "10001", "", 2.0, "10002", "少辣", 0.5);
            ClsDishesInfo order = new ClsDishesInfo();
            List<ClsDishesInfo> dishes = new List<ClsDishesInfo>();
            byte[] reply = new byte[16];

            Assert.True(ClsBLRealTimeControl.AnalyseData(frame, frame.Length, false, reply, ref order, dishes));

            Assert.Equal("101", order.pdcode);
            Assert.Equal("12", order.cTableNo);
            Assert.Equal(258u, order.nSerial);
            Assert.Equal(0, order.DataType);
            Assert.Equal(2.0, order.nAmount);               // the order counts its dishes
            Assert.Equal(2, dishes.Count);
            Assert.Equal("10001", dishes[0].Code);
            Assert.Equal(2.0, dishes[0].nAmount);
            Assert.Equal("少辣", dishes[1].cWay);
            Assert.Equal(0.5, dishes[1].nAmount);
            // reply[3] carries the frame type: 1 for this order, and 3 for the command in
            // CommandFrameIsParsed.
            Assert.Equal(new byte[] { 0xFD, 0xFA, 1, 1 }, new[] { reply[0], reply[1], reply[2], reply[3] });

            // Only the first 16 bytes are kept; a fresh dish list keeps the earlier result out of
            // this check.
            byte[] cut = Sub(frame, 0, 16);
            Assert.False(ClsBLRealTimeControl.AnalyseData(cut, cut.Length, false, reply, ref order, new List<ClsDishesInfo>()));  // cut short
        }

        [Fact]
        public void CommandFrameIsParsed()
        {
            // The arguments are type 3, command 188, serial 9, flag 0x21, split count 2 and order
            // 105, then four values that land in param3 to param6 in order.
            byte[] frame = Frames.Simple(3, 188, 9, 0x21, 2, "105", "1234567890", "午餐", "58.5", "A-001");
            ClsCommandInfo c = new ClsCommandInfo();
            int flag = 0;
            byte[] reply = new byte[16];

            Assert.Equal(4, ClsBLRealTimeControl.AnalyseQueryDataSimple(frame, frame.Length, reply, ref flag, ref c));

            Assert.Equal(188, c.commandtype);
            Assert.Equal(9u, c.nSerial);
            Assert.Equal(0x21, flag);
            Assert.Equal(2, c.seperateNum);
            Assert.Equal("105", c.pdcode);
            Assert.Equal(new[] { "1234567890", "午餐", "58.5", "A-001" }, new[] { c.param3, c.param4, c.param5, c.param6 });
            Assert.Equal(new byte[] { 0xFD, 0xFA, 1, 3 }, new[] { reply[0], reply[1], reply[2], reply[3] });
        }

        [Fact]
        public void RepliesAreBuilt()
        {
            byte[] b = new byte[64];
            b[0] = 0xFD; b[1] = 0xFA; b[2] = 1;
            // Each Return* method writes from the given offset and returns the offset after its
            // last byte: 3 plus 7 written bytes gives 10.
            Assert.Equal(10, ClsBLRealTimeControl.ReturnData(b, 3, 1, 0, "12"));
            Assert.Equal(new byte[] { 0xFD, 0xFA, 1, 9, 1, 0, 0xFF, (byte)'1', (byte)'2', 0x20 }, Sub(b, 0, 10));

            ClsDishesInfo d = new ClsDishesInfo { returnFlag = 1, returnMessage = "成功" };
            // Lengths come from Encoding.Default bytes, not characters, so the expected values
            // hold for any code page.
            byte[] msg = Encoding.Default.GetBytes("成功");
            // The layout is the message's byte length, then returnFlag, then the message bytes; 4
            // + 2 + length is the next free offset.
            Assert.Equal(4 + 2 + msg.Length, ClsBLRealTimeControl.ReturnDishInfo(b, 4, d));
            Assert.Equal(msg.Length, b[4]);                 // the message's length in bytes
            Assert.Equal(1, b[5]);
            Assert.Equal(msg, Sub(b, 6, msg.Length));

            ClsCommandInfo c = new ClsCommandInfo { pdcode = "105", returnFlag = 0, returnMessage = "无应答" };
            msg = Encoding.Default.GetBytes("无应答");
            // Three head bytes (3, the message length, returnFlag 0) come first, then the three
            // digits of order 105, then the message.
            Assert.Equal(3 + 3 + msg.Length, ClsBLRealTimeControl.ReturnCommandInfo4(b, 0, c));
            Assert.Equal(new byte[] { 3, (byte)msg.Length, 0, (byte)'1', (byte)'0', (byte)'5' }, Sub(b, 0, 6));

            c.returnLineCount = 4;                          // a query's answer counts lines
            ClsBLRealTimeControl.ReturnCommandInfo4(b, 0, c);
            // With returnLineCount set, b[1] holds that count instead of the message length.
            Assert.Equal(4, b[1]);
        }

        [Fact]
        public void OrderFileAndAnswerFile()
        {
            using (ProgramFolder p = new ProgramFolder())
            {
                ClsDishesInfo order = new ClsDishesInfo { typecode = "DC", pdcode = "101", cTableNo = "8", cSeqno = "" };
                List<ClsDishesInfo> dishes = new List<ClsDishesInfo> {
                    new ClsDishesInfo { cTableNo = "8", Code = "10001", nAmount = 2, cWay = "少辣", cPackageNo = "", cSeqno = "", nCountingQty = 1 } };
                string t = p.SaveDir + "T1.txt";
                Assert.True(new ClsBLFileControl().ExportTextDC(t, order, dishes));
                string[] lines = File.ReadAllLines(t, Encoding.Default);
                Assert.Equal("DC   101", lines[0]);
                // The dish line is table 8 padded to 7, code 10001 padded to 5, quantity 2, and
                // way 少辣 padded to 12 by FillString, then the remaining fixed columns.
                Assert.Equal(ClsBitDataControl.FillString("8", 7) + " " + ClsBitDataControl.FillString("10001", 5) + " 2    "
                    + ClsBitDataControl.FillString("少辣", 12) + "    0          1    0 ", lines[2]);

                ClsBLDataControl control = new ClsBLDataControl();
                string r = p.SaveDir + "R1.txt";
                // Answer lines after the blank line are not read: the message joins only 点菜成功 and
                // 单号:101, with no separator.
                File.WriteAllText(r, "DC   101\r\n点菜成功\r\n单号:101\r\n\r\n不读\r\n", Encoding.Default);
                Assert.True(control.GetTextReturnMsg(r, order));
                Assert.Equal("点菜成功单号:101", order.returnMessage);
                Assert.Equal(1, order.returnFlag);

                ClsDishesInfo other = new ClsDishesInfo { typecode = "DC", pdcode = "102" };
                // The type is the same, but order 102 does not match the header's 101, so the
                // answer is refused.
                Assert.False(control.GetTextReturnMsg(r, other));           // an answer to another order
                Assert.False(control.GetTextReturnMsg(p.SaveDir + "R9.txt", other));   // no answer

                ClsCommandInfo login = new ClsCommandInfo { typecode = "DL", pdcode = "106" };
                // Trailing spaces after 106 still match; the leading 1 of the second line becomes
                // returnFlag and the rest becomes the message.
                File.WriteAllText(r, "DL   106  \r\n1 登录成功\r\n", Encoding.Default);
                Assert.True(control.GetTextReturnFlag(r, login));
                Assert.Equal(1, login.returnFlag);
                Assert.Equal("登录成功", login.returnMessage);

                ClsCommandInfo bill = new ClsCommandInfo { typecode = "ZDCX", pdcode = "101" };
                File.WriteAllText(r, "ZDCX 101\r\n台号：8\r\n------------------------\r\n鸡  x2\r\n", Encoding.Default);
                // The dashed line is dropped, the full-width colon is turned ASCII and the double
                // space is closed up; each kept line is prefixed with a line feed and counted, 2
                // here.
                Assert.True(control.GetTextReturnLines(r, bill));
                Assert.Equal(2, bill.returnLineCount);
                Assert.Equal("\n台号:8\n鸡 x2", bill.returnMessage);
            }
        }

        /// <summary>
        /// Copies len bytes from start; Array.Copy throws if that runs past the end of b.
        /// </summary>
        static byte[] Sub(byte[] b, int start, int len)
        {
            byte[] r = new byte[len];
            Array.Copy(b, start, r, 0, len);
            return r;
        }
    }
}
