/*
 * Drives the data import end to end and checks the two files built from it for the handheld. Each
 * test opens a ProgramFolder first, because everything else reads and writes through
 * ClsGlobal.objTempDataConnect. WriteExports lays down fixed-width export files. Clicking the
 * import button then loads them into the Dishes and BaseData tables and writes the download files
 * into SendDir. The remaining tests call ClsBLDataControl and ClsScanerDataQueryControl directly:
 * field cutting, goods copying, transaction isolation, and the byte layout of the dishes and base
 * data files.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using Control.DORREVIK;
using DBAccess.BRATANIA;
using Xunit;

namespace SCANER.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Byte width of each field in a dishes export line. The nine widths match the nine values
        /// in each row WriteExports gives. Name, price and zjf are read from fields 2, 3 and 8.
        /// </summary>
        static readonly int[] DishWidths = { 5, 2, 20, 9, 4, 4, 1, 45, 10 };

        /// <summary>
        /// Writes three dishes, one station row, two Base4 rows and one Base5 row. The import keeps
        /// the station as BaseData Type 21, and the other three rows stay below Type 20.
        /// </summary>
        static void WriteExports(ProgramFolder p)
        {
            p.WriteExport(ClsBLDataControl.FILEDishes, DishWidths,
                new[] { "10001", "01", "宫保鸡丁", "28.00", "份", "", "1", "", "GBJD" },
                new[] { "10002", "01", "鱼香肉丝", "26.5", "份", "", "1", "", "YXRS" },
                new[] { "20001", "02", "米饭", "2", "碗", "", "0", "", "MF" });
            p.WriteExport(ClsBLDataControl.FILESTATION, new[] { 2, 20 }, new[] { "1", "/dev/ttyUSB0" });
            p.WriteExport(ClsBLDataControl.FILEBase4, new[] { 3, 16, 4 }, new[] { "001", "少辣", "SL" }, new[] { "002", "不要葱", "BYC" });
            p.WriteExport(ClsBLDataControl.FILEBase5, new[] { 2, 20 }, new[] { "01", "上菜太慢" });
        }

        [Fact]
        public void ImportFillsTablesAndWritesDownloadFiles()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                WriteExports(p);
                // This row is not in the export, so after the import it shows that the Dishes
                // table was emptied first rather than added to.
                ClsGlobal.objTempDataConnect.DataExecute("insert into Dishes (code,name) values ('99999','旧菜')");

                Ui.Call(f, "tsbtnImport_Click", null, EventArgs.Empty);

                DataTable dishes = ClsGlobal.objTempDataConnect.DataQuery("select * from Dishes order by code");
                // Only the three exported dishes remain; the pre-inserted '99999' is gone. Ordered
                // by code they are 10001, 10002, 20001, so row 1 carries the price text "26.5"
                // read as 26.5.
                Assert.Equal(3, dishes.Rows.Count);
                Assert.Equal("宫保鸡丁", dishes.Rows[0]["name"]);
                Assert.Equal(26.5, Convert.ToDouble(dishes.Rows[1]["price"]));
                Assert.Equal("MF", dishes.Rows[2]["zjf"]);
                DataTable station = ClsGlobal.objTempDataConnect.DataQuery("select * from BaseData where Type=21");
                Assert.Equal("/dev/ttyUSB0", station.Rows[0]["name"]);
                Assert.Equal(3, ClsGlobal.objTempDataConnect.DataQuery("select * from BaseData where Type<20").Rows.Count);

                Assert.Contains("菜品数据,记录数:3", Ui.Messages(f));
                Assert.Contains("基础数据,记录数:3", Ui.Messages(f));
                Assert.True(File.Exists(p.SendDir + "/" + ClsBLDataControl.FILEDishesPD));
                Assert.True(File.Exists(p.SendDir + "/" + ClsBLDataControl.FILEBaseDataPD));
            }
        }

        [Fact]
        public void MissingDishesFileFailsThatFileOnly()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                WriteExports(p);
                // With the dishes file gone, only that file fails; the station and base data files
                // still import.
                File.Delete(p.SaveDir + ClsBLDataControl.FILEDishes);

                Ui.Call(f, "tsbtnImport_Click", null, EventArgs.Empty);

                var messages = Ui.Messages(f);
                // The failure line comes right after the start line naming the missing file.
                int i = messages.IndexOf("开始导入:" + ClsBLDataControl.FILEDishes);
                Assert.Equal("导入失败", messages[i + 1]);
                Assert.Equal(1, ClsGlobal.objTempDataConnect.DataQuery("select * from BaseData where Type=21").Rows.Count);
                Assert.Contains("菜品数据,记录数:0", messages);
            }
        }

        [Fact]
        public void MultiPriceDishesKeepTheirPricesAndUnits()
        {
            using (ProgramFolder p = new ProgramFolder())
            using (frmMain f = new frmMain())
            {
                // Switches to the BL6_6 layout, whose 14 fields carry a second price and a second
                // unit.
                ClsGlobal.defaultinterfaceVer = ClsGlobal.defaultinterfaceVerBL6_6;
                p.WriteExport(ClsBLDataControl.FILEDishes, new[] { 5, 2, 18, 8, 8, 8, 8, 4, 4, 4, 4, 1, 75, 5 },
                    new[] { "10001", "01", "宫保鸡丁", "28", "15", "0", "0", "份", "盘", "", "", "0", "", "GBJD" });

                Ui.Call(f, "tsbtnImport_Click", null, EventArgs.Empty);

                DataRow dish = ClsGlobal.objTempDataConnect.DataQuery("select * from Dishes").Rows[0];
                Assert.Equal(new object[] { 28.0, 15.0, "份", "盘", "GBJD" },
                    new[] { Convert.ToDouble(dish["price"]), Convert.ToDouble(dish["price2"]), dish["unit"], dish["unit2"], dish["zjf"] });
            }
        }

        [Fact]
        public void GoodsTakeNameAndPriceOfTheirBarcode()
        {
            using (ProgramFolder p = new ProgramFolder())
            {
                ClsBLDataControl control = new ClsBLDataControl();
                ClsGlobal.objTempDataConnect.DataExecute("insert into Goods (cgoodsID,cbarcode,cgoodsname,famount,foutprice_2) values ('6901','6901','可乐',12,3.5)");
                // Each pair is a barcode and a new goods id. For 6901, a copy named A01 gets the
                // name and price of the row with that barcode. Both calls return 0.
                Assert.Equal(0, control.updateGoodsInfo(new[] { "6901", "A01" }));
                Assert.Equal(0, control.updateGoodsInfo(new[] { "6902", "" }));     // an unknown barcode is its own number

                DataTable goods = ClsGlobal.objTempDataConnect.DataQuery("select * from Goods order by cgoodsID");
                Assert.Equal(new object[] { "6901", "6902", "A01" }, new[] { goods.Rows[0]["cgoodsID"], goods.Rows[1]["cgoodsID"], goods.Rows[2]["cgoodsID"] });
                Assert.Equal("可乐", goods.Rows[2]["cgoodsname"]);
                Assert.Equal(3.5, Convert.ToDouble(goods.Rows[2]["foutprice_2"]));
            }
        }

        [Fact]
        public void ImportTransactionStaysOnItsOwnConnection()
        {
            using (ProgramFolder p = new ProgramFolder())
            {
                ClsSQLiteDataHepler other = new ClsSQLiteDataHepler();
                ClsGlobal.objTempDataConnect.DataExecute("insert into Dishes (code,name) values ('10001','鸡')");
                ClsGlobal.objTempDataConnect.BeginTrans();
                ClsGlobal.objTempDataConnect.DataExecute("delete from Dishes");
                // The delete is still uncommitted on objTempDataConnect, so a separate
                // ClsSQLiteDataHepler still sees the row. The rollback then restores the row on
                // the import's own connection.
                Assert.Equal(1, other.DataQuery("select * from Dishes").Rows.Count);    // outside the import's transaction
                ClsGlobal.objTempDataConnect.RollBackTrans();
                Assert.Equal(1, ClsGlobal.objTempDataConnect.DataQuery("select * from Dishes").Rows.Count);
            }
        }

        [Fact]
        public void FieldsAreCutByBytesAndTrimmed()
        {
            string[] values = null;
            // The line is 3 + 16 + 2 bytes. The third width is 4, so "BY" fills only part of its
            // slot, and the fourth field has no bytes left and comes back empty. The result is 4,
            // one per width, with padding trimmed.
            string line = ClsBitDataControl.FillString("001", 3) + ClsBitDataControl.FillString("不要葱", 16) + "BY";
            int n = new ClsBLDataControl().GetDataFormatDatas(new[] { 3, 16, 4, 2 }, line, ref values);
            Assert.Equal(4, n);
            Assert.Equal(new[] { "001", "不要葱", "BY", "" }, values);
        }

        [Fact]
        public void DishesFileRecordLayout()
        {
            using (ProgramFolder p = new ProgramFolder())
            {
                ClsGlobal.objTempDataConnect.DataExecute("insert into Dishes (code,barcode,typecode,name,price,unit,weightunit,iscommented,way,zjf) values ('10001','10001','01','鸡',28.5,'份','','1','','JD')");
                ClsGlobal.objTempDataConnect.DataExecute("insert into Dishes (code,barcode,typecode,name,price,unit,weightunit,iscommented,way,zjf) values ('2','2','02','饭',2,'','','0','','F')");
                string file = p.SendDir + "/" + ClsBLDataControl.FILEDishesPD;
                // Returns the number of dishes written, here 2.
                Assert.Equal(2, new ClsScanerDataQueryControl().get_DishesFile(true, p.SendDir, file, ""));

                byte[] b = File.ReadAllBytes(file);               // shorter barcodes first: "2" then "10001"
                Assert.Equal(0xC0 ^ 2, b[0]);                     // block flag with the code's length + 1
                // Each text field is stored with a closing zero byte, and its length counts that
                // zero, so "02" gives 3. The last byte is 1 only for a dish whose iscommented is
                // '1', as b[39] shows for the second record.
                Assert.Equal(new byte[] { 0, 3, 4, 0, 0, 0, 2, 0 }, Sub(b, 1, 8));   // barcode, type, name, units, way, zjf lengths; not orderable
                Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0xC8 }, Sub(b, 12, 8));  // offset of this record, price 200
                Assert.Equal("2\0" + "02\0" + "饭\0" + "F\0", Encoding.Default.GetString(b, 20, 11));
                // The first record takes 20 header bytes plus 11 text bytes, so the second record
                // starts at 31. Its code "10001" has length 5, so the flag is 0xC0 ^ 6.
                Assert.Equal(0xC0 ^ 6, b[31]);
                Assert.Equal(1, b[39]);
                Assert.Equal(new byte[] { 0, 0, 0, 31, 0, 0, 0x0B, 0x22 }, Sub(b, 43, 8));  // offset 31, price 2850, big-endian
                Assert.Equal("10001\0" + "01\0" + "鸡\0" + "份\0" + "JD\0", Encoding.Default.GetString(b, 51, 20));
                // 31 + 20 header bytes + 20 text bytes = 71, with nothing after the last record.
                Assert.Equal(71, b.Length);
            }
        }

        [Fact]
        public void BaseDataFileHasOneBlockEachType()
        {
            using (ProgramFolder p = new ProgramFolder())
            {
                ClsGlobal.objTempDataConnect.DataExecute("insert into BaseData (code,name,Type,zjf) values ('001','少辣',4,'SL')");
                ClsGlobal.objTempDataConnect.DataExecute("insert into BaseData (code,name,Type,zjf) values ('002','葱',4,'')");
                ClsGlobal.objTempDataConnect.DataExecute("insert into BaseData (code,name,Type,zjf) values ('01','慢',5,'')");
                ClsGlobal.objTempDataConnect.DataExecute("insert into BaseData (code,name,Type,zjf) values ('1','/dev/ttyUSB0',21,'')");
                string file = p.SendDir + "/" + ClsBLDataControl.FILEBaseDataPD;
                // Four rows exist, but the result counts only the three of Types 4 and 5; the Type
                // 21 station row is left out.
                Assert.Equal(3, new ClsScanerDataQueryControl().get_BaseFile(true, p.SendDir, file));

                byte[] b = File.ReadAllBytes(file);
                // A block opens with 153, 153, 153 and 153 plus the type, then a four-byte count,
                // here the two Type 4 rows.
                Assert.Equal(new byte[] { 153, 153, 153, 153 + 4, 0, 0, 0, 2 }, Sub(b, 0, 8));
                Assert.Equal(new byte[] { 0, 0, 0, 24, 153 + 4, 2, 3, 6 }, Sub(b, 8, 8));   // body offset, type, zjf, code, name lengths
                // Text in the body is not zero-terminated: zjf and code follow each other
                // directly, "SL" then "001".
                Assert.Equal("SL001", Encoding.ASCII.GetString(b, 24, 5));
                // The Type 5 block starts at 4096, so each type's block begins on a 4096-byte
                // boundary.
                Assert.Equal(new byte[] { 153, 153, 153, 153 + 5, 0, 0, 0, 1 }, Sub(b, 4096, 8));
            }
        }

        /// <summary>
        /// Copies len bytes from start, so a test can compare a slice of the file with
        /// Assert.Equal.
        /// </summary>
        static byte[] Sub(byte[] b, int start, int len)
        {
            byte[] r = new byte[len];
            Array.Copy(b, start, r, 0, len);
            return r;
        }
    }
}
