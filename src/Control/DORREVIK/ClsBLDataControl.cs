/*
 * Loads fixed-width text files into local tables and reads reply files back into command objects.
 * Each import opens a file with the system default encoding and cuts every line into fields with
 * GetDataFormatDatas. The field widths are chosen by data type or interface version, and the
 * fields go to an insert method that builds SQL for ClsGlobal.objTempDataConnect. Imports stop at
 * the first empty line and report false if any record's insert returned a non-zero code. The reply
 * readers check a header line against the caller's typecode and pdcode before copying message text
 * into that object. BaseStationNo caches a station number read from BaseData rows of Type 21, the
 * rows ImportTextBaseData writes when given type 21.
 */
using DBAccess.BRATANIA;
using Boundary.BRATANIA;
using System;
using System.Windows.Forms;
using System.IO;  
using System.Text;
using System.Linq;
using System.Data;
using Entity.DORREVIK;
using Control.BRATANIA;

namespace Control.DORREVIK
{
    /// <summary>
    /// Apart from the cached station number, instances keep no state; the connection and settings
    /// used here come from ClsGlobal, so any instance behaves the same.
    /// </summary>
    public class ClsBLDataControl
    {
        /// <summary>
        /// Fixed-width source file names; the Import methods in this class take the file name as a
        /// parameter rather than reading these fields.
        /// </summary>
        public static string FILEDishes = "菜品表.TXT";
        public static string FILEBase1 = "菜品类别表.TXT";
        public static string FILEBase2 = "菜品套餐表.TXT";
        public static string FILEBase3 = "推荐菜品表.TXT";
        public static string FILEBase4 = "客户要求表.TXT";
        public static string FILEBase5 = "退菜理由表.TXT";
        public static string FILEBase6 = "短信息表.TXT";
        public static string FILEBase7 = "包房名称表.TXT";
        public static string FILEPackageDetail = "菜品套餐内容表.TXT";
        public static string FILErecommendDetail = "推荐菜品内容表.TXT";
        public static string FILEHOTEL = "酒店名称.TXT";
        public static string FILESTATION = "基站.TXT";
        public static string FILEMACHINE = "点菜机.TXT";

        /// <summary>
        /// Local table names; ImportTextDetail compares its filetype with TABLEPackageDetail to
        /// pick the seven-field layout, and any other value gets five fields.
        /// </summary>
        public static string TABLEDishes = "Dishes";
        public static string TABLEBaseData = "BaseData";
        public static string TABLEPackageDetail = "PackageDetail";
        public static string TABLErecommendDetail = "recommendDetail";
        public static string FILEDishesPD = "Dishes.DLF";
        public static string FILEBaseDataPD = "BaseData.DLF";
        public static string FILEDetailPD = "Detail.DLF";

        /// <summary>
        /// Set in Program.Main from the first command-line argument; stays IntPtr.Zero when there
        /// is no argument or it does not parse as an Int32.
        /// </summary>
        public static IntPtr WINDOW_HANDLER = System.IntPtr.Zero;
        public const Int32 WMA_InterPro = 0x0500;
        /// <summary>
        /// Byte copies of ClsCOMMonitorControl's download codes; being const, they are fixed at
        /// compile time from those constants.
        /// </summary>
        public const byte VOP_DOWNLOAD_DISHES = ClsCOMMonitorControl.SHTP_DOWNDISHES;
        public const byte VOP_DOWNLOAD_BASEDATA = ClsCOMMonitorControl.SHTP_DOWNBASE;
        public const byte VOP_DOWNLOAD_DETAILDATA = ClsCOMMonitorControl.SHTP_DOWNDETAIL;

        /// <summary>
        /// -1 means not yet fetched; while the value is negative, the getter calls getStationNo
        /// again on every read.
        /// </summary>
        private int iBaseStationNo = -1;
        /// <summary>
        /// 基站号
        /// </summary>
        public int BaseStationNo
        {
            get
            {                
                if (ClsGlobal.defaultinterfaceVer.Equals(ClsGlobal.defaultinterfaceVerSYX))     // 收银机模式，基站号直接为1，不从设备管理核心上取
                {
                    iBaseStationNo = 1;
                    
                }
                else
                {
                    // A failed lookup returns -1, -2 or -3 and stays negative, so the next read
                    // retries instead of caching the failure.
                    if (iBaseStationNo < 0)
                    {
                        // getStationNo also writes the port name into ClsGlobal.defaultComPort, so
                        // the first successful read of this property has that side effect.
                        iBaseStationNo = getStationNo(ref ClsGlobal.defaultComPort);
                    }
                }
                return iBaseStationNo;
            }
            // A value of 0 or more stops the lookup, but when defaultinterfaceVer equals
            // defaultinterfaceVerSYX the getter overwrites it with 1 on each read.
            set { iBaseStationNo = value; }
        }


        /// <summary>
        /// 获取基站号
        /// </summary>
        /// <returns></returns>
        public int getStationNo( ref string com)
        {
            // Only the first Type 21 row is used: its name column is taken as the COM port and its
            // code column as the station number.
            string strSql = "select * from BaseData where Type=21";
            DataTable dt = ClsGlobal.objTempDataConnect.DataQuery(strSql);
            // -1 means the query returned null, and -2 means no Type 21 row exists.
            if (dt == null) return -1;
            if (dt.Rows.Count == 0) return -2;
            try
            {
                // com is assigned before code is parsed, so the caller's string is updated even
                // when the method returns -3.
                com = dt.Rows[0]["name"].ToString(); 
                return int.Parse(dt.Rows[0]["code"].ToString());
            }
            catch
            {
                return -3;
            }
        }

        /// <summary>
        /// 类型数字转为库存数据的数据库表类型
        /// </summary>
        /// <param name="ctype"></param>
        /// <returns></returns>
        public string getTypeCode(int ctype)
        {
            // Codes with no case fall through the switch and yield an empty string.
            string types = string.Empty;
            // Case labels must be distinct constants, so each ClsCOMMonitorControl code listed
            // maps to exactly one string.
            switch (ctype)
            {
                case ClsCOMMonitorControl.SIMPLE_LOGIN:
                    types = "DL";
                    break;
                case ClsCOMMonitorControl.SIMPLE_PASSWORD:
                    types = "XGMM";  //修改密码
                    break;
                case ClsCOMMonitorControl.SIMPLE_CREATE:
                    types = "KT";  //开台
                    break;
                case ClsCOMMonitorControl.SIMPLE_MODIFYNO:
                    types = "XGTT";   //修改台台
                    break;
                case ClsCOMMonitorControl.SIMPLE_CHENGE:
                    types = "HT";   //换台
                    break;
                case ClsCOMMonitorControl.SIMPLE_MERGE:
                    types = "BT";   //并台
                    break;
                case ClsCOMMonitorControl.SIMPLE_CANCEL:
                    types = "CT";  //拆台
                    break;
                case ClsCOMMonitorControl.SIMPLE_PRINTLIST:
                    types = "DXFD";  //点菜分单
                    break;
                case ClsCOMMonitorControl.SIMPLE_REMINDETABLE:
                    types = "ZZCC";  //转桌查桌
                    break;
                case ClsCOMMonitorControl.SIMPLE_REMINDEDISHES:
                    types = "CPCC";  //查菜
                    break;
                case ClsCOMMonitorControl.SIMPLE_PRINTBILL:
                    types = "DJZD";
                    break;
                case ClsCOMMonitorControl.SIMPLE_MESSAGE:
                    types = "DX";   //短信
                    break;
                case ClsCOMMonitorControl.SIMPLE_REMINDETYPE:
                    types = "CLCC";   //查菜
                    break;
                case ClsCOMMonitorControl.SIMPLE_DESIGNATE:
                    types = "GT";
                    break;
                case ClsCOMMonitorControl.SIMPLE_REACH:
                    types = "YDDD";
                    break;
                case ClsCOMMonitorControl.QUERY_BILL:
                    types = "ZDCX";
                    break;
                case ClsCOMMonitorControl.QUERY_FREE:
                    types = "KXHZ";
                    break;
                case ClsCOMMonitorControl.QUERY_FREEBYTYPE:
                    types = "LBKX";
                    break;
                case ClsCOMMonitorControl.QUERY_FREEBYTABLE:
                    types = "THKX";
                    break;
                case ClsCOMMonitorControl.QUERY_BOOKTOTAL:
                    types = "YDHZ";
                    break;
                case ClsCOMMonitorControl.QUERY_BOOKBYTABLE:
                    types = "THYD";
                    break;
                case ClsCOMMonitorControl.QUERY_SALED:
                    types = "GQLB";
                    break;
            }
            return types;
        }

        /// <summary>
        /// 取定长字符串中的内容
        /// </summary>
        /// <param name="fieldlen">定长字符长度数组</param>
        /// <param name="strData">字符串</param>
        /// <param name="values">返回数值引用</param>
        /// <returns></returns>
        public int GetDataFormatDatas(int[] fieldlen, string strData, ref string[] values)
        {
            // Empty input or an empty width table returns 0 and leaves values as the caller passed
            // it; callers treat 0 as no fields.
            if (strData == null || strData.Length == 0) return 0;
            if (fieldlen.Length == 0) return 0;

            // The array is always sized to the width table, so even a short line yields
            // fieldlen.Length entries, and j ends equal to fieldlen.Length.
            values = new string[fieldlen.Length];
            int j = 0;
            int iLength;
            int istart = 0;
            for (int i = 0; i < fieldlen.Length; i++)
            {
                iLength = fieldlen[i];
                string strTemp = ClsBitDataControl.getSubString(strData, istart, iLength);
                strTemp = strTemp.Trim();   //去除空格
                values[j] = strTemp;
                // Slices are consecutive. For widths {2, 20} the fields start at offsets 0 and 2,
                // and for {5, 3} at 0 and 5. A width of 0, as in type 20's {0, 20}, takes a
                // zero-length slice and leaves the next field at the same offset.
                istart = istart + iLength;
                j = j + 1;
            }
            return j;
        }
        #region 导入文本文件
        /// <summary>
        /// 删除本地的某类型的表的数据
        /// </summary>
        /// <param name="filetype">表名</param>
        public bool DeleteData(string filetype)
        {
            // Removes every row of the named table. The result of DataExecute is not checked, and
            // true is returned regardless.
            string strSql = "delete from " + filetype;
            ClsGlobal.objTempDataConnect.DataExecute(strSql);
            return true;
        }
        /// <summary>
        /// 删除本地的某类型的表的数据
        /// </summary>
        /// <param name="filetype">表名</param>
        public bool DeleteData(int datatype, string filetype)
        {
            // Deletes only rows whose Type matches datatype; for example, DeleteData(21,
            // TABLEBaseData) clears the station rows that getStationNo reads.
            string strSql = "delete from  " + filetype + " where Type=" + ClsCommon.GetSqlString(datatype);
            ClsGlobal.objTempDataConnect.DataExecute(strSql);
            return true;
        }

        /// <summary>
        /// 如果当前盘点基数据校验失败，则将该试剂管数据的盘点状态清0
        /// </summary>
        /// <param name="barcode">试剂编码</param>
        public bool UpdateNullScanInfo(string barcode, string sefid, string goodsname, double stockqty)
        {
            string strSql;
            // Only rows for this barcode still flagged 'N' are touched, and each becomes 'Y', so a
            // second identical call finds nothing to change. IIf keeps a non-empty cSelfID and
            // fills it from sefid only when it is null or empty, while cgoodsname and nSumAmount
            // are always overwritten.
            strSql = " update  ScanInfo set bUpdateFlag='Y', cSelfID = IIf(cSelfID is null or cSelfID='',"
                + ClsCommon.GetSqlString(sefid) + ",cSelfID) ,cgoodsname=" + ClsCommon.GetSqlString(goodsname)
               + ", nSumAmount=" + ClsCommon.GetSqlString(stockqty)
               + " where cBarcode= " + ClsCommon.GetSqlString(barcode)
               + " and bUpdateFlag='N'";
            ClsGlobal.objTempDataConnect.DataExecute(strSql);
            return true;
        }

        /// <summary>
        /// 插入基础数据
        /// </summary>
        /// <param name="type">基础数据类型，具体见过程说明</param>
        /// <param name="values">数据值</param>
        /// <returns></returns>
        public int insertBaseData(int type, string[] values)
        {
            // Returns 1 for an empty array and 2 when building or running the statement threw,
            // after logging the exception and the SQL; otherwise it returns 0.
            if (values.Length == 0) return 1;
            string strSql = string.Empty;

            try
            {
                strSql = "Insert into BaseData (code,name,Type,zjf,remark) ";
                strSql = strSql + "values ( "
                   + ClsCommon.GetSqlString(values[0]) + "," + ClsCommon.GetSqlString(values[1]) + "," + ClsCommon.GetSqlString(type);
                // A third field becomes zjf. The type 4 layout {3, 16, 4} stores its 4-wide third
                // field there, while two-field layouts store an empty zjf that updateZJF can fill
                // later.
                if (values.Length > 2)
                    strSql = strSql + "," + ClsCommon.GetSqlString(values[2]);
                else
                    strSql += ",''";
                // remark is always written empty.
                strSql += ",'')";
                ClsGlobal.objTempDataConnect.DataExecute(strSql);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                ClsFormInfo.LogInfo(strSql);
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// 插入基础数据
        /// </summary>
        /// <param name="values">数据值</param>
        /// <returns></returns>
        public int insertdishes(string[] values)
        {
            // Uses the same return codes as insertBaseData: 1 for an empty array, 2 when an
            // exception was caught, 0 otherwise.
            if (values.Length == 0) return 1;
            string strSql = string.Empty;

            try
            {
                double price;
                try
                {
                    // A price that does not parse, including a blank slice, is stored as 0 instead
                    // of failing the record.
                    price = double.Parse(values[3]);
                }
                catch
                {
                    price = 0.00;
                }
                // values[0] fills both code and barcode. The nine fields follow the default widths
                // {5, 2, 20, 9, 4, 4, 1, 45, 10} from ImportTextDishes, so values[3] is the 9-wide
                // price and values[8] the 10-wide zjf.
                strSql = "Insert into Dishes (code,barcode,typecode,name,price,unit,weightunit,iscommented,way,zjf) ";
                strSql = strSql + "values ( "
                   + ClsCommon.GetSqlString(values[0]) + "," + ClsCommon.GetSqlString(values[0]) + "," + ClsCommon.GetSqlString(values[1])
                   + "," + ClsCommon.GetSqlString(values[2]) + "," + ClsCommon.GetSqlString(price)
                   + "," + ClsCommon.GetSqlString(values[4]) + "," + ClsCommon.GetSqlString(values[5]) + "," + ClsCommon.GetSqlString(values[6])
                   + "," + ClsCommon.GetSqlString(values[7])+","+ClsCommon.GetSqlString(values[8])+")";

                ClsGlobal.objTempDataConnect.DataExecute(strSql);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                ClsFormInfo.LogInfo(strSql);
                return 2;
            }
            return 0;
        }
        /// <summary>
        /// 插入基础数据
        /// </summary>
        /// <param name="values">数据值</param>
        /// <returns></returns>
        public int insertdishesUnits(string[] values)
        {
            if (values.Length == 0) return 1;
            string strSql = string.Empty;

            try
            {
                // Each of the four prices falls back to 0 on its own, so one bad price leaves the
                // others intact.
                double price;
                try
                {
                    price = double.Parse(values[3]);
                }
                catch
                {
                    price = 0.00;
                }
                double price2;
                try
                {
                    price2 = double.Parse(values[4]);
                }
                catch
                {
                    price2 = 0.00;
                }
                double price3;
                try
                {
                    price3 = double.Parse(values[5]);
                }
                catch
                {
                    price3 = 0.00;
                }
                double price4;
                try
                {
                    price4 = double.Parse(values[6]);
                }
                catch
                {
                    price4 = 0.00;
                }
                // The order matches the 14-field layouts in ImportTextDishes: values[3] to
                // values[6] are prices 1 to 4, values[7] to values[10] are units 1 to 4, and
                // weightunit is always written empty.
                strSql = "Insert into Dishes (code,barcode,typecode,name,price,price2,price3,price4,unit,unit2,unit3,unit4,weightunit,iscommented,way,zjf) ";
                // values[11] goes to iscommented, and an empty value is stored as "0"; the BL6_5
                // layout gives that field width 0. values[12] is way and values[13] is zjf.
                strSql = strSql + "values ( "
                   + ClsCommon.GetSqlString(values[0]) + "," + ClsCommon.GetSqlString(values[0]) + "," + ClsCommon.GetSqlString(values[1])
                   + "," + ClsCommon.GetSqlString(values[2]) + "," + ClsCommon.GetSqlString(price)
                   + "," + ClsCommon.GetSqlString(price2) + "," + ClsCommon.GetSqlString(price3) + "," + ClsCommon.GetSqlString(price4)
                   + "," + ClsCommon.GetSqlString(values[7]) + "," + ClsCommon.GetSqlString(values[8]) + "," + ClsCommon.GetSqlString(values[9])
                   + "," + ClsCommon.GetSqlString(values[10]) + ",''," + ClsCommon.GetSqlString(values[11].Length == 0 ? "0":values[11]) + "," + ClsCommon.GetSqlString(values[12])
                   + "," + ClsCommon.GetSqlString(values[13]) + ")";

                ClsGlobal.objTempDataConnect.DataExecute(strSql);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                ClsFormInfo.LogInfo(strSql);
                return 2;
            }
            return 0;
        }
        /// <summary>
        /// 插入基础数据
        /// </summary>
        /// <param name="values">数据值</param>
        /// <returns></returns>
        public int insertDetail(string filetype,string[] values)
        {
            if (values.Length == 0) return 1;
            string strSql = string.Empty;

            try
            {
                double Qty;
                // Blank or unparsable numbers become 0 so that the record is still inserted.
                try { Qty = double.Parse(values[3]); }
                catch { Qty = 0; }
                double price;
                try { price = double.Parse(values[2]); }
                catch { price = 0; }

                // filetype is the target table, passed through from ImportTextDetail.
                strSql = "Insert into " + filetype + "  (classcode,dishescode,Qty,price,unit,isdefault,groupno) ";
                strSql = strSql + "values ( "
                   + ClsCommon.GetSqlString(values[0]) + "," + ClsCommon.GetSqlString(values[1])
                   + "," + ClsCommon.GetSqlString(price)
                   + "," + ClsCommon.GetSqlString(Qty)
                   + "," + ClsCommon.GetSqlString(values[4]);
                // Five-field records get isdefault '0' and groupno ''; the seven-field package
                // layout supplies both values.
                if (values.Length > 5)
                    strSql = strSql + "," + ClsCommon.GetSqlString(values[5]);
                else strSql += ",'0'";
                if (values.Length > 6)
                    strSql = strSql + "," + ClsCommon.GetSqlString(values[6]);
                else strSql += ",''";
                strSql += ")";

                ClsGlobal.objTempDataConnect.DataExecute(strSql);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                ClsFormInfo.LogInfo(strSql);
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// 插入更新商品信息数据（购物比扫，自动匹配复制商品名称、价格）
        /// </summary>
        /// <param name="values">商品条码、自编号</param>
        /// <returns></returns>
        public int updateGoodsInfo(string[] values)
        {
            if (values.Length == 0) return 1;
            string strSql = string.Empty;

            string barcode;
            // values[0] is the barcode and values[1] the self ID, which may be empty.
            string cgoodsID = values[1];
            barcode = values[0];
            try
            {
                string goodsname;
                // Looks up the barcode in Goods so that the new row can copy its name, amount and
                // price.
                DataTable dt = ClsGlobal.objTempDataConnect.DataQuery("select * from Goods where cbarcode=" + ClsCommon.GetSqlString(barcode));
                double stockqty, fprice;
                if (dt.Rows.Count > 0)
                {//存在，取品名和价格

                    // When a Goods row exists and the ID equals the barcode, nothing is inserted
                    // and 0 is returned.
                    if (cgoodsID.Equals(barcode))    //与试剂管自编号相同时，说明是新增的条目
                        return 0;
                    goodsname = dt.Rows[0]["cgoodsname"].ToString();
                    string sstock = dt.Rows[0]["famount"].ToString();
                    try
                    {
                        stockqty = double.Parse(sstock);
                    }
                    catch
                    {
                        stockqty = 0.00;
                    }

                    sstock = dt.Rows[0]["foutprice_2"].ToString();
                    try
                    {
                        fprice = double.Parse(sstock);
                    }
                    catch
                    {
                        fprice = 0.00;
                    }
                    // An empty ID is replaced by the barcode, so the inserted row always has a
                    // cgoodsID.
                    if (cgoodsID.Length == 0)   //自编号如果没有(试剂)，则用条码=自编号
                        cgoodsID = barcode;
                }
                else
                {
                    // An unknown barcode still gets a row, with an empty name and zero amount and
                    // price.
                    if (cgoodsID.Length == 0)
                        cgoodsID = barcode;
                    goodsname = string.Empty;
                    stockqty = 0;
                    fprice = 0;
                }

                // This is an insert, not an update, so each call that reaches it adds a row; any
                // failure is caught below and returns 2.
                strSql = "Insert into Goods (cgoodsID,cbarcode,cgoodsname,famount,foutprice_2) ";
                strSql = strSql + "values ( "
                   + ClsCommon.GetSqlString(cgoodsID) + "," + ClsCommon.GetSqlString(barcode) + "," + ClsCommon.GetSqlString(goodsname)
                   + "," + ClsCommon.GetSqlString(stockqty) + "," + ClsCommon.GetSqlString(fprice)
                   + ")";

                ClsGlobal.objTempDataConnect.DataExecute(strSql);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                ClsFormInfo.LogInfo(strSql);
                return 2;
            }

            return 0;
        }


        /// <summary>
        /// 导入基础数据的文本文件
        /// </summary>
        /// <param name="type">1:菜品类别表,2:客户要求表 3:退菜理由表 4:短信息 5:包房名称表</param>
        /// <param name="filename">文本文件名称</param>
        /// <returns></returns>
        public bool ImportTextBaseData(int type, string filename)
        {
            // An open failure is logged and returns false before any record is read.
            Encoding fileEncoding = Encoding.Default;
            StreamReader sRead = null;
            try
            {
                sRead = new StreamReader(filename, fileEncoding);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
           //菜品类别表
            int[] iFieldslen = null;
            // Most types use {2, 20}, meaning a 2-wide code and a 20-wide name. Type 4 adds a
            // 4-wide third field stored as zjf, type 20 has a zero-width code, and types with no
            // case, such as 3, fall to the default {4, 10}.
            switch (type)
            {
                case 1:
                    iFieldslen = new int[] { 2, 20 };
                    break;
                case 2:
                    iFieldslen = new int[] { 2, 20 };  //套餐
                    break;
                case 6:
                    iFieldslen = new int[] { 2, 20 };  //推荐菜品
                    break;
                case 4:
                    iFieldslen = new int[] { 3, 16, 4 };  //客户要求
                    break;
                case 5:
                    iFieldslen = new int[] { 2, 20 };   //退菜理由
                    break;
                case 7:
                    iFieldslen = new int[] { 4, 10 };  //包房名称表
                    break;
                case 20:
                   iFieldslen = new int[] { 0, 20 };  //推荐菜品类目
                   break;
               case 21:
                    iFieldslen = new int[] { 2, 20 };  //基站设备
                    break;
               case 22:
                    iFieldslen = new int[] { 4, 1 };  //点菜机设备
                    break;
                default:
                    iFieldslen = new int[] { 4, 10 };    //包房名称表
                    break;
            }


            string s = string.Empty;
            int j;
            string[] values = new string[1];
            int err = 0;
            int cursum = 0;
            int bytedate = 0;
            s = sRead.ReadLine();

            try
            {
                // Reading stops at end of file or at the first empty line, so records after a
                // blank line are ignored.
                while (s != null && s.Length > 0)
                {
                    // Pumps the message loop on the 1st, 101st, 201st record and so on, so UI
                    // events can run in the middle of the import.
                    if (bytedate % 100 == 0)
                    {
                        Application.DoEvents();
                    }
                    j = GetDataFormatDatas(iFieldslen, s, ref values);
                    if (j > 0)
                    {
                        // cursum counts records whose insert returned 1 or 2, and err counts those
                        // that returned 0.
                        if (insertBaseData(type, values) > 0)
                            cursum++;
                        else err++;
                    }
                    bytedate++;
                    s = sRead.ReadLine();
                }
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            finally
            {
                sRead.Close();
            }

            // Returns true only when every record was inserted. With 50 records and one failing,
            // cursum is 1 and the result is false, while the other 49 rows stay in the table.
            if (cursum > 0)
                return false;
            return true;
        }

        /// <summary>
        /// 导入菜品档案的文本文件
        /// </summary>
        /// <param name="filename">文本文件名称</param>
        /// <returns></returns>
        public bool ImportTextDishes(string filename)
        {
            Encoding fileEncoding = Encoding.Default;
            StreamReader sRead = null;
            try
            {
                sRead = new StreamReader(filename, fileEncoding);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            //菜品表
            int[] iFieldslen = new int[] { 5, 2, 20, 9, 4, 4, 1, 45, 10 };
            // The default nine-field layout is 100 characters wide. BL6_5 and BL6_6 switch to 14
            // fields, 107 and 154 characters wide, with four prices and four units. Those same
            // versions are routed to insertdishesUnits below, so the width table and the insert
            // method must change together.
            if(ClsGlobal.defaultinterfaceVer.Equals(ClsGlobal.defaultinterfaceVerBL6_5))
                iFieldslen = new int[] { 5, 2, 18, 8, 8, 8, 8, 4, 4, 4, 4, 0,30,4 };
            else if(ClsGlobal.defaultinterfaceVer.Equals(ClsGlobal.defaultinterfaceVerBL6_6))  //商品编码5，种类2，商品名称18，价格1-8，价格2-8，价格3-8，价格4-8，单位1-4，单位2-4，单位3-4，单位4-4，报价（是否需要口述价格，秤类商品）1
                iFieldslen = new int[] { 5, 2, 18, 8, 8, 8, 8, 4, 4, 4, 4, 1, 75, 5 };
            string s = string.Empty;
            int j;
            string[] values = new string[1];
            int err = 0;
            int cursum = 0;
            int bytedate = 0;
            int iret = 0;
            s = sRead.ReadLine();

            try
            {
                while (s != null && s.Length > 0)
                {
                     
                    if (bytedate % 100 == 0)
                    {
                        Application.DoEvents();
                    }
                    j = GetDataFormatDatas(iFieldslen, s, ref values);
                    if (j > 0)
                    {
                        //调用根据代码考虑使用哪类插入方法
                        if (ClsGlobal.defaultinterfaceVer.Equals(ClsGlobal.defaultinterfaceVerBL6_5) || ClsGlobal.defaultinterfaceVer.Equals(ClsGlobal.defaultinterfaceVerBL6_6))
                        {
                            iret = insertdishesUnits(values);
                        }
                        else
                        {
                            iret = insertdishes(values);
                        }
                        
                        // As in ImportTextBaseData, any non-zero insert result makes the method
                        // return false.
                        if (iret > 0)
                            cursum++;
                        else err++;
                    }
                    bytedate++;
                    s = sRead.ReadLine();
                }
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            finally
            {
                sRead.Close();
            }

            if (cursum > 0)
                return false;
            return true;
        }

        /// <summary>
        /// 生成拼音缩写
        /// </summary>
        /// <param name="filetype">表名</param>
        /// <returns></returns>
        public int updateZJF(string filetype, string fieldname, string field2name)
        {
            // Only rows with a null or empty zjf are processed, so rows that got a zjf from the
            // import file keep it.
            string strSql = "select * from " + filetype + " where zjf is null or zjf='' ";
            DataTable dt = ClsGlobal.objTempDataConnect.DataQuery(strSql);
            // -1 means the query returned null.
            if (dt == null)
                return -1;
            string zjf = string.Empty;
            string id = string.Empty;
            string name = string.Empty;
            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    id = dr[fieldname].ToString();
                    name = dr[field2name].ToString();
                    // The value is built from the field2name column by
                    // ClsChSFirstControl.GetChineseSpell. It is written to every row whose
                    // fieldname column equals this row's key, so rows sharing a key all receive
                    // it.
                    zjf = ClsChSFirstControl.GetChineseSpell(name);
                    strSql = "update " + filetype + " set zjf=" + ClsCommon.GetSqlString(zjf)
                        + " where " + fieldname + "=" + ClsCommon.GetSqlString(id);
                    ClsGlobal.objTempDataConnect.DataExecute(strSql);
                }
            }
            catch (Exception e)
            {
                // An exception stops the loop and returns 2; rows already updated keep their new
                // zjf.
                ClsFormInfo.LogError(e);
                return 2;
            }
            return 0;
        }
        /// <summary>
        /// 生成拼音全大写
        /// </summary>
        /// <param name="filetype">表名</param>
        /// <returns></returns>
        public int updateDX(string filetype, string filename)
        {
            try
            {
                // filename here is a column name; ucase upper-cases that column in every row of
                // the table.
                string strSql = "update " + filetype + " set " + filename + " = ucase(" + filename + ")";
                ClsGlobal.objTempDataConnect.DataExecute(strSql);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// 导入统一的文本文件
        /// </summary>
        /// <param name="filetype">表名</param>
        /// <param name="filename">文本文件名称</param>
        /// <returns></returns>
        public bool ImportTextDetail(string filetype, string filename)
        {
            Encoding fileEncoding = Encoding.Default;
            StreamReader sRead = null;
            try
            {
                sRead = new StreamReader(filename, fileEncoding);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            int[] iFieldslen = null;
            // Package records carry two extra fields after the shared {2, 5, 9, 9, 4} prefix: a
            // 1-wide isdefault and a 2-wide groupno. Every other table uses five fields and gets
            // defaults in insertDetail.
            if (filetype.Equals(TABLEPackageDetail))
                iFieldslen  = new int[]{2,5,9,9,4,1,2};
            else
                iFieldslen = new int[] { 2, 5, 9, 9, 4 };



            string s = string.Empty;
            int j;
            string[] values = new string[1];
            int err = 0;
            int cursum = 0;
            int bytedate = 0;
            s = sRead.ReadLine();

            try
            {
                while (s != null && s.Length > 0)
                {
                    if (bytedate % 100 == 0)
                    {
                        Application.DoEvents();
                    }
                    j = GetDataFormatDatas(iFieldslen, s, ref values);
                    if (j > 0)
                    {
                        if (insertDetail(filetype, values) > 0)
                            cursum++;
                        else err++;
                    }
                    bytedate++;
                    s = sRead.ReadLine();
                }
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            finally
            {
                sRead.Close();
            }

            // As in the other imports, a single failed insert makes the result false.
            if (cursum > 0)
                return false;
            return true;
        }
        #endregion

        /// <summary>
        /// 取回传的信息--wxms_up.exe里的判定内容
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="Aobj"></param>
        /// <returns></returns>
        public bool GetTextReturnMsg(string filename, ClsDishesInfo Aobj)
        {
            Encoding fileEncoding = Encoding.Default;
            StreamReader sRead = null;
            try
            {
                sRead = new StreamReader(filename, fileEncoding);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            string s = string.Empty;
            int err = 0;

            //包头返回
            s = sRead.ReadLine();
            try
            {
                // An empty file makes s null, so s.Length throws; the catch logs it and returns
                // false, just as a header shorter than 8 characters returns false.
                if (s.Length < 8) return false;
                int[] iFieldslen;
                int j;
                string[] values;
                // The header is a 5-wide type code followed by a 3-wide code. After trimming, both
                // must equal Aobj.typecode and Aobj.pdcode, or false is returned.
                iFieldslen = new int[] { 5, 3 };
                values = new string[1];
                j = GetDataFormatDatas(iFieldslen, s, ref values);
                if (j > 1)
                {
                    if (Aobj.typecode.Equals(values[0]) && Aobj.pdcode.Equals(values[1]))
                    {

                    }
                    else return false;
                }  //包类型，返回判定结果
                else return false;



                Aobj.returnMessage = string.Empty;      //返回0成功，非0，失败
                s = sRead.ReadLine();
                // The second line starts the message, and later lines are appended with no
                // separator until a blank line or end of file. If only the header exists,
                // returnMessage becomes null and the IndexOf check throws, which ends in false.
                Aobj.returnMessage = s;
                s = sRead.ReadLine();
                while (s != null && s.Length > 0)
                {
                    Aobj.returnMessage += s;     //错误信息文本行（不能和正常处理混在一起） 
                    s = sRead.ReadLine();
                }
                // returnFlag is set to 1 only when the message contains either marker text;
                // otherwise it keeps whatever value Aobj already had.
                if (Aobj.returnMessage.IndexOf("成功") >= 0 || Aobj.returnMessage.IndexOf("正常") >= 0)
                    Aobj.returnFlag = 1;

            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            finally
            {
                sRead.Close();
            }

            if (err > 0)
                return false;
            return true;
        }

        /// <summary>
        /// 取回传的信息--wxms.exe里的判定内容
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string GetTextReturnData(string filename)
        {
            Encoding fileEncoding = Encoding.Default;
            StreamReader sRead = null;
            try
            {
                sRead = new StreamReader(filename, fileEncoding);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return string.Empty;
            }
            string s = string.Empty;
            string s2 = string.Empty;

            //包头返回
            s = sRead.ReadLine();
            try
            {
                // Joins lines with no separator until a blank line or end of file, and keeps the
                // header line in the result. A file whose first line is blank returns an empty
                // string, the same value as an open or read failure.
                while (s != null && s.Length > 0)
                {
                    s2 += s;     //错误信息文本行（不能和正常处理混在一起） 
                    s = sRead.ReadLine();
                }
                return s2;
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return string.Empty;
            }
            finally
            {
                sRead.Close();
            }

        }


        /// <summary>
        /// 取回传的信息--wxms.exe里的判定内容
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="Aobj"></param>
        /// <returns></returns>
        public bool GetTextReturnFlag(string filename, ClsCommandInfo Aobj)
        {
            Encoding fileEncoding = Encoding.Default;
            StreamReader sRead = null;
            try
            {
                sRead = new StreamReader(filename, fileEncoding);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            string s = string.Empty;

            //包头返回
            s = sRead.ReadLine();
            try
            {
                if (s.Length < 8) return false;
                int[] iFieldslen;
                int j;
                string[] values;
                // Here the second header field is 5 wide, 10 characters in all, where the
                // ClsDishesInfo reader and GetTextReturnLines use 3.
                iFieldslen = new int[] { 5, 5 };
                values = new string[1];
                ClsFormInfo.LogInfo("1:" + s);
                j = GetDataFormatDatas(iFieldslen, s, ref values);
                if (j > 1)
                {
                    if (Aobj.typecode.Equals(values[0]) && Aobj.pdcode.Equals(values[1]))
                    {

                    }
                    else return false;
                }  //包类型，返回判定结果
                else return false;

                s = sRead.ReadLine();
                // A missing second line throws at s.Length and ends in false through the catch.
                if (s.Length < 1) return false;

                // The status line holds a 2-wide numeric flag followed by up to 30 characters of
                // message; a line starting "00" gives returnFlag 0 with the trimmed rest as
                // returnMessage.
                iFieldslen = new int[] { 2, 30 };
                j = GetDataFormatDatas(iFieldslen, s, ref values);
                ClsFormInfo.LogInfo("1:" + s);
                if (j > 1)
                {
                    try
                    {
                        Aobj.returnFlag = int.Parse(values[0]);
                        Aobj.returnMessage = values[1];     //返回0成功，非0，失败
                        return true;
                    }
                    catch
                    {
                        // A non-numeric flag still counts as a reply: the flag becomes 0, the
                        // whole untrimmed line becomes the message, and the method returns true.
                        Aobj.returnFlag = 0;
                        Aobj.returnMessage = s;     //返回0成功，非0，失败
                        return true;
                    }
                }

                return false;

            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            finally
            {
                sRead.Close();
            }

        }
        /// <summary>
        /// 取回传的信息--wxms.exe里的判定内容
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="Aobj"></param>
        /// <returns></returns>
        public bool GetTextReturnMsg(string filename, ClsCommandInfo Aobj)
        {
            Encoding fileEncoding = Encoding.Default;
            StreamReader sRead = null;
            try
            {
                sRead = new StreamReader(filename, fileEncoding);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            string s = string.Empty;
            int err = 0;

            //包头返回
            s = sRead.ReadLine();
            try
            {
                if (s.Length < 8) return false;
                int[] iFieldslen;
                int j;
                string[] values;
                // Follows the same flow as the ClsDishesInfo overload, but with a 5-wide second
                // header field.
                iFieldslen = new int[] { 5, 5 };
                values = new string[1];
                j = GetDataFormatDatas(iFieldslen, s, ref values);
                if (j > 1)
                {
                    if (Aobj.typecode.Equals(values[0]) && Aobj.pdcode.Equals(values[1]))
                    {

                    }
                    else return false;
                }  //包类型，返回判定结果
                else return false;



                Aobj.returnMessage = string.Empty;      //返回0成功，非0，失败
                // returnLineCount is reset here but not counted by this method.
                Aobj.returnLineCount = 0;
                s = sRead.ReadLine();
                Aobj.returnMessage = s;
                s = sRead.ReadLine();
                while (s != null && s.Length > 0)
                {
                    Aobj.returnMessage += s;     //错误信息文本行（不能和正常处理混在一起） 
                    s = sRead.ReadLine();
                }
                if (Aobj.returnMessage.IndexOf("成功") >= 0 || Aobj.returnMessage.IndexOf("正常") >= 0)
                    Aobj.returnFlag = 1;

            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            finally
            {
                sRead.Close();
            }

            if (err > 0)
                return false;
            return true;
        }


        /// <summary>
        /// 减少返回的数据
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="Aobj"></param>
        /// <returns></returns>
        public bool GetTextReturnLines(string filename, ClsCommandInfo Aobj)
        {
            Encoding fileEncoding = Encoding.Default;
            StreamReader sRead = null;
            try
            {
                sRead = new StreamReader(filename, fileEncoding);
            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            string s = string.Empty;
            int err = 0;

            //包头返回
            s = sRead.ReadLine();
            try
            {
                if (s.Length < 8) return false;
                int[] iFieldslen;
                int j;
                string[] values;
                iFieldslen = new int[] { 5, 3 };
                values = new string[1];
                j = GetDataFormatDatas(iFieldslen, s, ref values);
                if (j > 1)
                {
                    if (Aobj.typecode.Equals(values[0]) && Aobj.pdcode.Equals(values[1]))
                    {

                    }
                    else return false;
                }  //包类型，返回判定结果
                else return false;



                Aobj.returnMessage = string.Empty;      //返回0成功，非0，失败
                // Each kept line is added after a "\n", so the message starts with a newline; two
                // kept lines A and B give "\nA\nB" and a count of 2.
                Aobj.returnLineCount = 0;
                s = sRead.ReadLine();

                while (s != null && s.Length > 0)
                {
                    // Lines containing the dashed separator are dropped and not counted.
                    if (s.IndexOf("------------------------") >= 0)
                    {
                        //对于一菜一行的情况来的特殊数据，单独处理，返回时  不处理
                        //直接跳过
                    }
                    else
                    {
                        // Full-width colon, exclamation mark and parentheses become their ASCII
                        // forms.
                        s = s.Replace("：", ":");
                        s = s.Replace("！", "!");
                        s = s.Replace("（", "(");
                        s = s.Replace("）", ")");
                        int imast = s.Length;
                        int ik;
                        // Each Replace pass shrinks a run of n spaces to ceil(n/2): 8 becomes 4,
                        // then 2, then 1, and a pass with no length change breaks out. Ten passes
                        // bring runs of up to 1024 spaces down to one, while longer runs keep
                        // extra spaces.
                        for (ik = 0; ik < 10; ik++)
                        {
                            s = s.Replace("  ", " ");
                            if (imast == s.Length)
                            {
                                break;
                            }
                            imast = s.Length;
                        }

                        Aobj.returnMessage = Aobj.returnMessage + "\n" + s;     //错误信息文本行（不能和正常处理混在一起） 
                        Aobj.returnLineCount++;
                    }
                    
                    s = sRead.ReadLine();
                }

                
                // Any reply whose header matches ends with returnFlag 1, whatever the text says.
                Aobj.returnFlag = 1;

            }
            catch (Exception e)
            {
                ClsFormInfo.LogError(e);
                return false;
            }
            finally
            {
                sRead.Close();
            }

            if (err > 0)
                return false;
            return true;
        }
    }
}
