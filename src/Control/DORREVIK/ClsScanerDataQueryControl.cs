/*
 * Stores scanned dish records and command records in local tables through
 * ClsGlobal.objTempDataConnect, and turns three queries on that connection into packed binary
 * files. get_Datas picks the query by a type code. get_DetailFile, get_BaseFile and get_DishesFile
 * each call it, prepare the target path, then stream the rows to disk as integers written high
 * byte first and strings encoded with Encoding.Default. The two grouped writers build a header, a
 * fixed-size index and a string body for each SheetID group, and flush a group when the SheetID
 * changes. The dishes writer emits one variable-length segment per row and keeps segments from
 * crossing ClsCOMMonitorControl.DATA_BLOCK_SAVELENGTH boundaries.
 */
using System;
using System.Text;
using Entity.DORREVIK;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DBAccess.BRATANIA;
using System.Data.SqlClient;
using Boundary.BRATANIA;
namespace Control.DORREVIK
{
    /// <summary>
    /// Holds no fields of its own; every method goes through the static ClsGlobal connection,
    /// format and flags, so results depend on how ClsGlobal is configured at call time.
    /// </summary>
    public class ClsScanerDataQueryControl
    {
        #region 扫描文件数据插入
        /// <summary>
        /// 扫描文件数据插入
        /// </summary>
        /// <param name="Aobj"></param>
        /// <returns>0</returns>
        public int insertScanInfo(Entity.DORREVIK.ClsDishesInfo Aobj)
        {
            // Declared outside the try so the catch block can log whichever statement was being
            // built or run when the failure happened.
            string strSQL = string.Empty;
            try
            {

                //重复条码检查
                if (!ClsGlobal.isBarcodeRepeat)
                {
                    // Runs only when ClsGlobal.isBarcodeRepeat is false; it totals the qty already
                    // stored for the same DataType and seqno pair.
                    strSQL = "select sum(qty) from DishesInfo  where DataType=" + ClsCommon.GetSqlString(Aobj.DataType) + " and seqno=" + ClsCommon.GetSqlString(Aobj.cSeqno);
                    DataTable t = ClsGlobal.objTempDataConnect.DataQuery(strSQL);
                    // SUM over no matching rows still returns one row, holding a database NULL
                    // whose ToString is empty, so the length test treats "nothing stored yet" as
                    // no duplicate.
                    if (t.Rows.Count > 0 && t.Rows[0][0] != null && t.Rows[0][0].ToString().Length > 0)
                    {
                        double m = double.Parse(t.Rows[0][0].ToString());
                        // The product of the stored total and the new amount is tested, not either
                        // value alone. A stored 1 with a new amount of 1 gives 1 and returns 1
                        // without inserting. A stored 0.5 with amount 1 gives 0.5 and the insert
                        // goes ahead. A negative total with a negative amount also gives a
                        // positive product.
                        if (m * Aobj.nAmount >= 1) return 1;
                    }
                }


                // The column list and the values appended below must stay in the same order; each
                // value is passed through ClsCommon.GetSqlString before being concatenated into
                // the statement.
                strSQL = "Insert into DishesInfo (DataType,code,barcode,name,tableno,qty,price,CountingQty,CustomerQty,nUnitFlag,dtReceive,unit,pdcode,iswait,packageno,seqno,oper,optime,bUseFlag) ";
                strSQL += "values ( ";
                strSQL += ClsCommon.GetSqlString(Aobj.DataType) + ", ";//typeCode
                strSQL += ClsCommon.GetSqlString(Aobj.Code) + ", ";//Code
                strSQL += ClsCommon.GetSqlString(Aobj.Barcode) + ", ";//Barcode
                strSQL += ClsCommon.GetSqlString(Aobj.cName) + ", ";//cName
                strSQL += ClsCommon.GetSqlString(Aobj.cTableNo) + ", ";//cTableNo
                strSQL += ClsCommon.GetSqlString(Aobj.nAmount) + ", ";//Amount
                strSQL += ClsCommon.GetSqlString(Aobj.nPrice) + ", ";//nPrice
                strSQL += ClsCommon.GetSqlString(Aobj.nCountingQty) + ", ";//CountingQty
                strSQL += ClsCommon.GetSqlString(Aobj.nCustomerQty) + ", ";//CustomerQty
                strSQL += ClsCommon.GetSqlString(Aobj.nUnitFlag) + ", ";//nUnitFlag
                // The receive time is formatted with ClsGlobal.dtFormat before quoting, so the
                // stored text follows that shared format string.
                strSQL += ClsCommon.GetSqlString(Aobj.dtReceive.ToString(ClsGlobal.dtFormat)) + ", ";//Receive
                strSQL += ClsCommon.GetSqlString(Aobj.cUnit) + ", ";//unit
                strSQL += ClsCommon.GetSqlString(Aobj.pdcode) + ", ";//pdcode
                strSQL += ClsCommon.GetSqlString(Aobj.iswait) + ", ";//wait
                strSQL += ClsCommon.GetSqlString(Aobj.cPackageNo) + ", ";//package
                strSQL += ClsCommon.GetSqlString(Aobj.cSeqno) + ", ";//seqno
                strSQL += ClsCommon.GetSqlString(Aobj.cOperator) + ", ";//Operator
                strSQL += ClsCommon.GetSqlString(Aobj.cOPTime) + ", ";//OpTime
                strSQL += ClsCommon.GetSqlString(Aobj.bUseFlag);
                strSQL += ")";
                // Return codes: 0 after the insert runs, 1 when the duplicate check rejects the
                // record, 2 when any step throws.
                ClsGlobal.objTempDataConnect.DataExecute(strSQL);
            }
            catch (Exception ex)
            {
                // Both the exception and the partly or fully built SQL text are logged before 2 is
                // returned, so a failed statement can be read back from the log.
                ClsFormInfo.LogError(ex);
                ClsFormInfo.LogInfo(strSQL);
                return 2;
            }
            return 0;
        }
        /// <summary>
        /// 插入周期信息
        /// </summary>
        /// <param name="Aobj"></param>
        /// <returns></returns>
        public int insertScanInfo(Entity.DORREVIK.ClsCommandInfo Aobj )
        {
            // Same pattern as the dish overload: the statement is kept outside the try for
            // logging, and the method returns 0 on success or 2 on any exception, with no
            // duplicate check.
            string strSQL = string.Empty;
            try
            {
                // The pdcode property is written into the machineno column; the remaining values
                // map by position to the listed columns.
                strSQL = "Insert into CommandInfo (typecode,machineno,param3,param4,param5,param6,param7,param8,commandtype,dtReceive,oper,optime,bUseFlag) ";
                strSQL += "values ( ";
                strSQL += ClsCommon.GetSqlString(Aobj.typecode) + ", ";
                strSQL += ClsCommon.GetSqlString(Aobj.pdcode) + ", ";
                strSQL += ClsCommon.GetSqlString(Aobj.param3) + ", ";
                strSQL += ClsCommon.GetSqlString(Aobj.param4) + ", ";
                strSQL += ClsCommon.GetSqlString(Aobj.param5) + ", ";
                strSQL += ClsCommon.GetSqlString(Aobj.param6) + ", ";
                strSQL += ClsCommon.GetSqlString(Aobj.param7) + ", ";
                strSQL += ClsCommon.GetSqlString(Aobj.param8) + ", ";
                strSQL += ClsCommon.GetSqlString(Aobj.commandtype) + ", ";
                // Uses the same ClsGlobal.dtFormat conversion as the dish insert, so both tables
                // store receive times in one format.
                strSQL += ClsCommon.GetSqlString(Aobj.dtReceive.ToString(ClsGlobal.dtFormat)) + ", ";
                strSQL += ClsCommon.GetSqlString(Aobj.cOperator) + ", ";
                strSQL += ClsCommon.GetSqlString(Aobj.cOPTime) + ", ";
                strSQL += ClsCommon.GetSqlString(Aobj.bUseFlag);
                strSQL += ")";
                ClsGlobal.objTempDataConnect.DataExecute(strSQL);
            }
            catch (Exception ex)
            {
                ClsFormInfo.LogError(ex);
                ClsFormInfo.LogInfo(strSQL);
                return 2;
            }
            return 0;
        }
        #endregion
        #region 查找记录数
        /// <summary>
        /// 查找记录数
        /// </summary>
        /// <returns></returns>
        public DataTable getRecordCount()
        {
            // Returns a one-row table whose qty column is the number of rows in Dishes; there is
            // no try block, so a query exception reaches the caller.
            string strSql = "select count(*) as qty  from Dishes ";
            return ClsGlobal.objTempDataConnect.DataQuery(strSql);
        }
        /// <summary>
        /// 清除前一次保存失败数据
        /// </summary>
        /// <returns></returns>
        public bool DeleteFlaseData()
        {
            string strSql = "delete from DishesInfo  where 1>1 ";
            ClsGlobal.objTempDataConnect.DataExecute(strSql);
            // Returns true once DataExecute returns; an exception from that call is not caught
            // here.
            return true;
        }
        #endregion

        /// <summary>
        /// 条码下载
        /// </summary>
        /// <returns></returns>
        public DataTable get_Datas(int type)
        {
            string strSql = string.Empty;
            try
            {
                // Type 0 selects the dish list, 10 the package and recommend detail rows, and any
                // other value the base data rows.
                switch (type)
                {
                    case 0:
                        // Sorting by length before value puts shorter barcodes and codes first, so
                        // "9" comes before "10". Equal barcode and code pairs end up next to each
                        // other, which the adjacent-duplicate skip in get_DishesFile relies on.
                        strSql = " select * from Dishes where 1=1 order by length(barcode),barcode,length(code),code";
                        break;
                    case 10:
                        // PackageDetail rows are tagged SheetID 138 and recommendDetail rows 139.
                        // Ordering by SheetID keeps each group contiguous, which get_DetailFile
                        // needs because it starts a new group whenever SheetID changes. UNION also
                        // drops identical rows within each source.
                        strSql = "select * from ( select 138 as SheetID,p.* from PackageDetail p where 1=1 union select 139 as SheetID,p.* from recommendDetail p where 1=1 ) a order by SheetID,dishescode";
                        break;
                    default:
                        // SheetID is the BaseData type, limited to values under 20, and rows come
                        // grouped by type for get_BaseFile.
                        strSql = "select type as SheetID, t.* from BaseData t where type<20   order by type, code";
                        break;
                }
                // The table returned here is what every file writer iterates over.
                DataTable objDataTable = ClsGlobal.objTempDataConnect.DataQuery(strSql);
                return objDataTable;
            }
            catch (Exception ex)
            {
                // On failure the error and the SQL are logged and the method falls through to
                // return null, which every file writer turns into -1.
                ClsFormInfo.LogError(ex);
                ClsFormInfo.LogInfo(strSql);
            }
            finally
            {
            }
            return null;
        }

        /// <summary>
        /// Writes the type-10 detail rows as one section per SheetID, one after another. Each
        /// section has an 8-byte header, a 20-byte index entry per row and a body of unit, class
        /// code, dish code and group number strings. Returns -1 if the query fails, -3 if the path
        /// cannot be prepared, -2 if writing throws, otherwise the row count.
        /// </summary>
        public int get_DetailFile(bool isLocal, string path, string filepathname)
        {
            DataTable t = null;
            t = get_Datas(10);
            // A null table means get_Datas already logged the failure.
            if (t == null) return -1;
            try
            {
                // An existing file is deleted; only when no file exists is the directory checked
                // and created. Any failure in either step is logged and gives -3.
                if (File.Exists(filepathname)) File.Delete(filepathname);
                else if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch (Exception ex)
                    {
                        ClsFormInfo.LogError(ex);
                        ClsFormInfo.LogInfo(path);
                        return -3;
                    }
                }
            }
            catch (Exception ex)
            {
                ClsFormInfo.LogError(ex);
                ClsFormInfo.LogInfo(filepathname);
                return -3;
            }
            Encoding encoding = Encoding.Default;
            // Opened outside the try blocks, so an exception while opening reaches the caller
            // instead of becoming a return code. FileMode.Create truncates any file left in place.
            FileStream fStream = new FileStream(filepathname, FileMode.Create);
            byte[] lenb;
            // head1 holds the section header, head2 the index entries and body the concatenated
            // string bytes. All three are reused and cleared for each SheetID group.
            byte[] head1 = new byte[1024];
            // Index and body space is sized for every row of the query, so one group always fits.
            // A string that encodes past the estimate runs off the array, the
            // IndexOutOfRangeException is caught below, and the method returns -2.
            byte[] head2 = new byte[Math.Max(40960, t.Rows.Count * 20)];     //每条记录20字节
            byte[] body = new byte[Math.Max(81920, t.Rows.Count * 1020)];   //每条记录最多4个字段，每字段最多255字节

            // Running lengths of the header, index and body for the group being built; their sum
            // is the section size written on flush.
            int headLen_1 = 0;
            int headLen_2 = 0;
            int bodyLen = 0;
            byte[] lenCuBuff = new byte[6];

            int headLen = 0;
            int recordCount = 0;
            int ipos = 0;
            int cu_fileno = 0;
            double qty = 0;
            double price = 0;
            string classcode = string.Empty;
            string code = string.Empty;
            string fileno = string.Empty;
            string subcode = string.Empty;
            string groupno = string.Empty;
            string isdefault = string.Empty;
            string unit = string.Empty;
            int recordCount1 = 0;
            int recordCount2 = 0;
            string last_fileno = string.Empty;
            DataRow objRow = null;
            bool isSaveRecord = false;
            bool isNewFile = false;
            try
            {
                // The loop runs one step past the last row. That extra pass, with no row, only
                // flushes the group still in memory and then breaks.
                for (int i = 0; i <= t.Rows.Count; i++)
                {
                    isSaveRecord = false;
                    isNewFile = false;
                    // For an empty table this pass flushes buffers of zero length, so nothing is
                    // written and the method returns 0.
                    if (i == t.Rows.Count)
                    {
                        isSaveRecord = true;
                    }
                    else
                    {
                        objRow = t.Rows[i];
                        fileno = string.Empty;
                        if (objRow["SheetID"] != null)
                        {
                            fileno = objRow["SheetID"].ToString();
                        }
                        try
                        {
                            // A SheetID that is not an integer is logged, and cu_fileno keeps the
                            // value from the previous row, or 0 for the first row.
                            cu_fileno = int.Parse(fileno);
                        }
                        catch (Exception ex)
                        {
                            ClsFormInfo.LogInfo("error type data:" + fileno);
                            ClsFormInfo.LogError(ex);
                        }
                        // A change of SheetID opens a new group. The very first row also counts,
                        // since last_fileno starts empty.
                        if (!last_fileno.Equals(fileno))
                        {
                            isNewFile = true;
                        }
                        // The previous group is flushed only if one exists, which the non-empty
                        // last_fileno shows. The flush must happen before the isNewFile reset
                        // below clears the buffers.
                        if (!last_fileno.Equals(fileno) && last_fileno.Length > 0)
                        {
                            isSaveRecord = true;
                        }
                    }
                    if (isSaveRecord)
                    {
                        // Total section size, stored high byte first at header offset 4. For
                        // example, 3 rows with 10 body bytes give 8 + 60 + 10 = 78.
                        headLen = headLen_1 + headLen_2 + bodyLen;
                        ipos = 4;
                        lenb = BitConverter.GetBytes(headLen);
                        // Reversing BitConverter output writes the value high byte first on a
                        // little-endian host. The same byte order is used for every integer in
                        // these files.
                        head1[ipos] = lenb[3]; head1[ipos + 1] = lenb[2]; head1[ipos + 2] = lenb[1]; head1[ipos + 3] = lenb[0];

                        // Each index entry was written with a body offset relative to the start of
                        // the body. Here header plus index length is added to each one, so offsets
                        // count from the start of the section. With 3 rows, a body offset of 0
                        // becomes 8 + 60 = 68.
                        recordCount2 = headLen_2 / 20;
                        headLen = headLen_1 + headLen_2;
                        for (int j = 0; j < recordCount2; j++)
                        {
                            ipos = j * 20;
                            recordCount = head2[ipos] * 256 * 256 * 256 + head2[ipos + 1] * 256 * 256 + head2[ipos + 2] * 256 + head2[ipos + 3];
                            recordCount += headLen;
                            lenb = BitConverter.GetBytes(recordCount);
                            head2[ipos] = lenb[3]; head2[ipos + 1] = lenb[2]; head2[ipos + 2] = lenb[1]; head2[ipos + 3] = lenb[0];
                        }

                        // Sections are written back to back with no padding between them; only
                        // get_BaseFile pads to block length.
                        fStream.Write(head1, 0, headLen_1);
                        fStream.Write(head2, 0, headLen_2);
                        fStream.Write(body, 0, bodyLen);
                        // On the sentinel pass, objRow still points at the last row, so this break
                        // keeps that row from being encoded a second time.
                        if (i == t.Rows.Count) { break; }
                    }
                    // Resets the buffers and writes the 8-byte header: three bytes of 153, the low
                    // byte of the SheetID, then four bytes reserved for the section length filled
                    // in at flush time.
                    if (isNewFile)
                    {
                        headLen_1 = 0;
                        headLen_2 = 0;
                        bodyLen = 0;
                        recordCount2 = 0;
                        Array.Clear(head1, 0, head1.Length);
                        Array.Clear(head2, 0, head2.Length);
                        Array.Clear(body, 0, body.Length);
                        last_fileno = fileno;
                        ipos = headLen_1;
                        head1[ipos] = 153;
                        ipos++;
                        head1[ipos] = 153;
                        ipos++;
                        head1[ipos] = 153;
                        ipos++;
                        head1[ipos] = (byte)cu_fileno;
                        ipos++;
                        ipos += 4;
                        headLen_1 = ipos;
                    }
                    classcode = string.Empty;
                    code = string.Empty;
                    qty = 0;
                    price = 0;
                    subcode = string.Empty;
                    isdefault = string.Empty;
                    unit = string.Empty;
                    // Missing values stay empty or zero, so each row still produces a full index
                    // entry even when columns are blank.
                    if (objRow["classcode"] != null)
                    {
                        classcode = objRow["classcode"].ToString();
                    }
                    if (objRow["dishescode"] != null)
                    {
                        code = objRow["dishescode"].ToString();
                    }
                    // qty and price are scaled by 100 and later rounded to whole integers by
                    // Convert.ToInt32. For example, a price of 12.5 is stored as 1250.
                    if (objRow["qty"] != null && objRow["qty"].ToString().Length > 0)
                    {
                        qty = double.Parse(objRow["qty"].ToString());
                        qty = qty * 100;
                    }
                    if (objRow["price"] != null && objRow["price"].ToString().Length > 0)
                    {
                        price = double.Parse(objRow["price"].ToString());
                        price = price * 100;
                    }
                    if (objRow["groupno"] != null)
                    {
                        subcode = objRow["groupno"].ToString();
                    }
                    if (objRow["isdefault"] != null)
                    {
                        isdefault = objRow["isdefault"].ToString();
                    }
                    if (objRow["unit"] != null)
                    {
                        unit = objRow["unit"].ToString();
                    }

                    // Index entry layout: body offset (4 bytes), SheetID byte, unit, class code,
                    // code and group number lengths, default flag, a zero remark byte, price×100
                    // (4 bytes) and qty×100 (4 bytes). That is 19 bytes; the 20th stays zero from
                    // the buffer clear.
                    ipos = headLen_2;
                    recordCount = bodyLen;
                    lenb = BitConverter.GetBytes(recordCount);
                    head2[ipos] = lenb[3];
                    head2[ipos + 1] = lenb[2];
                    head2[ipos + 2] = lenb[1];
                    head2[ipos + 3] = lenb[0];
                    ipos += 4;
                    head2[ipos] = (byte)cu_fileno;
                    ipos++;
                    // Lengths are first stored as character counts cast to byte, which keeps only
                    // the low 8 bits of lengths over 255.
                    head2[ipos] = (byte)unit.Length;
                    // Remembers where the unit length byte sits so it can be replaced with the
                    // encoded byte count once the unit is written.
                    int cu_unitleng = ipos;
                    ipos++;
                    head2[ipos] = (byte)classcode.Length;
                    ipos++;
                    head2[ipos] = (byte)code.Length;
                    ipos++;
                    head2[ipos] = (byte)subcode.Length;
                    ipos ++;
                    if (isdefault.Equals("1")) head2[ipos] = 1;
                    else head2[ipos] = 0;
                    ipos++;
                    head2[ipos] = 0;//remark
                    ipos++;
                    recordCount = Convert.ToInt32(price);
                    lenb = BitConverter.GetBytes(recordCount);
                    head2[ipos] = lenb[3];
                    head2[ipos + 1] = lenb[2]; head2[ipos + 2] = lenb[1]; head2[ipos + 3] = lenb[0];
                    ipos += 4;
                    recordCount = Convert.ToInt32(qty);
                    lenb = BitConverter.GetBytes(recordCount);
                    head2[ipos] = lenb[3]; head2[ipos + 1] = lenb[2]; head2[ipos + 2] = lenb[1]; head2[ipos + 3] = lenb[0];
                    ipos += 4;
                    headLen_2 += 20;

                    // String bytes for the row are appended to the body in the fixed order unit,
                    // class code, code, group number. A reader finds each one from the offset plus
                    // the preceding lengths.
                    ipos = bodyLen;
                    if( unit.Length>0)
                    {
                        lenb = encoding.GetBytes(unit);
                        for (int j = 0; j < lenb.Length; j++)
                        {
                            body[ipos + j] = lenb[j];
                        }
                        ipos += lenb.Length;
                        // Only the unit length is replaced with the encoded byte count. The class
                        // code, code and group number entries keep their character counts, which
                        // differ from byte counts for multi-byte characters.
                        head2[cu_unitleng] = (byte)lenb.Length;
                    }
                    if (classcode.Length > 0)
                    {
                        lenb = encoding.GetBytes(classcode);
                        for (int j = 0; j < lenb.Length; j++)
                        {
                            body[ipos + j] = lenb[j];
                        }
                        ipos += lenb.Length;
                    }
                    if (code.Length > 0)
                    {
                        lenb = encoding.GetBytes(code);
                        for (int j = 0; j < lenb.Length; j++)
                        {
                            body[ipos + j] = lenb[j];
                        }
                        ipos += lenb.Length;
                    }
                    if (subcode.Length > 0)
                    {
                        lenb = encoding.GetBytes(subcode);
                        for (int j = 0; j < lenb.Length; j++)
                        {
                            body[ipos + j] = lenb[j];
                        }
                        ipos += lenb.Length;
                    }
                    // The next row's body offset starts where this row's strings end.
                    bodyLen = ipos;
                    recordCount1++;
                    recordCount2++;
                }
            }
            catch (Exception ex)
            {
                // Any exception while building or writing returns -2. The finally block still
                // flushes and closes whatever part of the file was already written.
                ClsFormInfo.LogError(ex);
                return -2;
            }
            finally
            {
                fStream.Flush();
                fStream.Close();
            }
            // The result is the total number of query rows across all groups.
            return t.Rows.Count;
        }
        /// <summary>
        /// Writes base data as one section per BaseData type, using 8-byte index entries that point
        /// to zjf, code and name strings. Each section except the last is zero-padded to a multiple
        /// of ClsCOMMonitorControl.DATA_BLOCK_SAVELENGTH. Return codes match get_DetailFile.
        /// </summary>
        public int get_BaseFile(bool isLocal, string path, string filepathname)
        {
            DataTable t = null;
            // Any type other than 0 or 10 selects the BaseData query; 1 is used here.
            t = get_Datas(1);
            if (t == null) return -1;
            try
            {
                if (File.Exists(filepathname)) File.Delete(filepathname);
                else if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch (Exception ex)
                    {
                        ClsFormInfo.LogError(ex);
                        ClsFormInfo.LogInfo(path);
                        return -3;
                    }
                }
            }
            catch (Exception ex)
            {
                ClsFormInfo.LogError(ex);
                ClsFormInfo.LogInfo(filepathname);
                return -3;
            }
            Encoding encoding = Encoding.Default;
            FileStream fStream = new FileStream(filepathname, FileMode.Create);
            byte[] lenb;
            byte[] head1 = new byte[1024];
            // Sizes follow the 8-byte entry and three-string layout. Overflowing strings throw and
            // give -2, as in get_DetailFile.
            byte[] head2 = new byte[Math.Max(51200, t.Rows.Count * 8)];      //每条记录8字节
            byte[] body = new byte[Math.Max(102400, t.Rows.Count * 765)];   //每条记录最多3个字段，每字段最多255字节

            int headLen_1 = 0;
            int headLen_2 = 0;
            int bodyLen = 0;
            int headLen = 0;
            int recordCount = 0;
            int ipos = 0;
            int cu_fileno = 0;
            string code = string.Empty;
            string name = string.Empty;
            string zjf = string.Empty;
            string last_fileno = string.Empty;
            int recordCount1 = 0;
            int recordCount2 = 0;
            string fileno = string.Empty;
            DataRow objRow = null;
            bool isSaveRecord = false;
            bool isNewFile = false;
            try
            {
                for (int i = 0; i <= t.Rows.Count; i++)
                { 
                    isSaveRecord = false;
                    isNewFile = false;
                    if (i == t.Rows.Count)
                    { 
                        isSaveRecord = true;
                    }
                    else
                    { 
                        objRow = t.Rows[i];
                        fileno = string.Empty;
                        if (objRow["SheetID"] != null)
                        {
                            fileno = objRow["SheetID"].ToString();
                        }
                        try
                        {
                            cu_fileno = int.Parse(fileno);
                        }
                        catch (Exception ex)
                        {
                            ClsFormInfo.LogInfo("error type data:" + fileno);
                            ClsFormInfo.LogError(ex);
                        }
                        // The stored file number is the type plus 153, so type 2 is written as 155
                        // in both the header and each index entry. The string compare on fileno
                        // still uses the raw type.
                        cu_fileno = cu_fileno + 153;
                        if (!last_fileno.Equals(fileno))
                        {
                            isNewFile = true;
                        }
                        if (!last_fileno.Equals(fileno) && last_fileno.Length > 0)
                        { 
                            isSaveRecord = true;
                        }
                    }
                    if (isSaveRecord)
                    {
                        // Unlike get_DetailFile, header offset 4 holds the number of rows in the
                        // group (recordCount1), not the section length.
                        ipos = 4;
                        lenb = BitConverter.GetBytes(recordCount1);
                        head1[ipos] = lenb[3]; head1[ipos + 1] = lenb[2]; head1[ipos + 2] = lenb[1]; head1[ipos + 3] = lenb[0];
                        ipos += 4;
                        
                        // Index offsets are rebased by header plus index length in the same way as
                        // the detail file, but with 8-byte entries.
                        recordCount2 = headLen_2 / 8;
                        headLen = headLen_1 + headLen_2;
                        for (int j = 0; j < recordCount2; j++)
                        {
                            ipos = j * 8;
                            recordCount = head2[ipos] * 256 * 256 * 256 + head2[ipos + 1] * 256 * 256 + head2[ipos + 2] * 256 + head2[ipos + 3];
                            recordCount += headLen;
                            lenb = BitConverter.GetBytes(recordCount);
                            head2[ipos] = lenb[3]; head2[ipos + 1] = lenb[2]; head2[ipos + 2] = lenb[1]; head2[ipos + 3] = lenb[0];
                        }
                        fStream.Write(head1, 0, headLen_1);
                        fStream.Write(head2, 0, headLen_2);
                        fStream.Write(body, 0, bodyLen);
                        // The last section breaks out here before padding, so the file ends right
                        // after its final body byte.
                        if (i == t.Rows.Count) { break; }
                        headLen = headLen_1 + headLen_2 + bodyLen;
                        // Pads by block length minus the remainder. For example, with a 512-byte
                        // block and a 700-byte section, the remainder is 188 and 324 zero bytes
                        // follow. A section that already fills whole blocks gets a full block of
                        // zeros.
                        recordCount = headLen % ClsCOMMonitorControl.DATA_BLOCK_SAVELENGTH;
                        for (int j = 0; j < ClsCOMMonitorControl.DATA_BLOCK_SAVELENGTH - recordCount; j++)
                        {
                            fStream.WriteByte(0);
                        }
                    }
                    if (isNewFile)
                    {
                        headLen_1 = 0;
                        headLen_2 =0; 
                        bodyLen = 0;
                        // The per-group row counter restarts so the header count covers only this
                        // type.
                        recordCount1 = 0;
                        Array.Clear(head1, 0, head1.Length);
                        Array.Clear(head2, 0, head2.Length);
                        Array.Clear(body, 0, body.Length);
                        last_fileno = fileno;
                        ipos = headLen_1;
                        head1[ipos] = 153;
                        ipos++;
                        head1[ipos] = 153;
                        ipos++;
                        head1[ipos] = 153;
                        ipos++;
                        head1[ipos] = (byte)cu_fileno;
                        ipos++;
                        ipos += 4;
                        headLen_1 = ipos; 
                    }
                    code = string.Empty;
                    name = string.Empty;
                    zjf = string.Empty;
                    if (objRow["code"] != null)
                    {
                        code = objRow["code"].ToString();
                    }
                    if (objRow["name"] != null)
                    {
                        name = objRow["name"].ToString();
                    }
                    if (objRow["zjf"] != null)
                    {
                        zjf = objRow["zjf"].ToString();
                    }

                    // Index entry layout: body offset (4 bytes), file number byte, then zjf, code
                    // and name lengths, in that order.
                    ipos = headLen_2;
                    recordCount = bodyLen;
                    lenb = BitConverter.GetBytes(recordCount);
                    head2[ipos] = lenb[3]; head2[ipos + 1] = lenb[2]; head2[ipos + 2] = lenb[1]; head2[ipos + 3] = lenb[0];
                    ipos += 4;
                    head2[ipos] = (byte)cu_fileno;
                    ipos++;
                    head2[ipos] = (byte)zjf.Length;
                    // The zjf and name length positions are remembered so those two bytes can be
                    // replaced with encoded byte counts; the code length stays a character count.
                    int cu_zjflength = ipos;
                    ipos++;
                    head2[ipos] = (byte)code.Length;
                    ipos++;
                    head2[ipos] = (byte)name.Length;
                    int cu_namelength = ipos;
                    ipos++;
                    headLen_2 += 8;

                    // Body order is zjf, code, name, with no separators; readers rely on the
                    // stored lengths.
                    ipos = bodyLen;
                    if (zjf.Length > 0)
                    {
                        lenb = encoding.GetBytes(zjf);
                        for (int j = 0; j < lenb.Length; j++)
                        {
                            body[ipos + j] = lenb[j];
                        }
                        ipos += lenb.Length;
                        head2[cu_zjflength] = (byte)lenb.Length;
                    }
                    if (code.Length > 0)
                    {
                        lenb = encoding.GetBytes(code);
                        for (int j = 0; j < lenb.Length; j++)
                        {
                            body[ipos + j] = lenb[j];
                        }
                        ipos += lenb.Length;
                    }
                    if (name.Length > 0)
                    {
                        lenb = encoding.GetBytes(name);
                        for (int j = 0; j < lenb.Length; j++)
                        {
                            body[ipos + j] = lenb[j];
                        }
                        ipos += lenb.Length;
                        head2[cu_namelength] = (byte)lenb.Length;
                    }
                    // The body length becomes the next row's offset before rebasing.
                    bodyLen = ipos;
                    recordCount1++;
                    recordCount2++;
                }
            }
            catch (Exception ex)
            {
                ClsFormInfo.LogError(ex);
                return -2;
            }
            finally
            {
                fStream.Flush();
                fStream.Close();
            }
            // Same result convention as get_DetailFile; the count includes rows of every type.
            return t.Rows.Count;
        }
        /// <summary>
        /// Writes the dish list as one variable-length segment per row. Each segment has a 20-byte
        /// fixed header followed by zero-terminated strings, and segments are kept from crossing
        /// ClsCOMMonitorControl.DATA_BLOCK_SAVELENGTH boundaries. Return codes match the other
        /// writers, except that write errors go through ClsGlobal.objErrorControl.
        /// </summary>
        public int get_DishesFile(bool isLocal, string path, string filepathname, string shopcode)
        {

            DataTable t = null;
            // Relies on the barcode-then-code ordering from query type 0 so that equal rows are
            // adjacent.
            t = get_Datas(0);
            if (t == null) return -1;
            try
            {
                if (File.Exists(filepathname)) File.Delete(filepathname);
                else if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch (Exception ex)
                    {
                        ClsFormInfo.LogError(ex);
                        ClsFormInfo.LogInfo(path);
                        return -3;
                    }
                }
            }
            catch (Exception ex)
            {
                ClsFormInfo.LogError(ex);
                ClsFormInfo.LogInfo(filepathname);
                return -3;
            }
            Encoding encoding = Encoding.Default;
            FileStream fStream = new FileStream(filepathname, FileMode.Create);
            int iipos = 0;
            int codeQipos;
            int barcodeQipos;
            int unitQipos;
            int typecodeQipos;
            int nameQipos;
            int weigQipos;
            int wayQipos;
            int zjfQipos;

            double price = 0;
            string barcode = string.Empty;
            string code = string.Empty;
            string name = string.Empty;
            string typecode = string.Empty;
            string iscommented = string.Empty;
            string unit = string.Empty;
            string weightunit = string.Empty;
            string zjf = string.Empty;
            string way =string.Empty;

            byte[] lenBytes;
            // Each segment is rebuilt from a cleared 1024-byte buffer. A row whose encoded strings
            // push it past that size throws and gives -2.
            byte[] segment = new byte[1024];

            int i = 0;
            int blocks = 0;
            // blockstart is the write position inside the current block, bufLen the overall file
            // offset, and current_FileNo the index of the current block.
            int blockstart = 0;
            int bufLen = 0;
            String last_barcode = string.Empty;
            String last_code = string.Empty;
            int current_FileNo = 0;
            try
            {
                foreach (DataRow objRow in t.Rows)
                {
                    iipos = 0;
                    barcode = string.Empty;
                    code = string.Empty;
                    name = string.Empty;
                    typecode = string.Empty;
                    iscommented = string.Empty;
                    unit = string.Empty;
                    weightunit = string.Empty;
                    zjf = string.Empty;
                    way = string.Empty;
                    Array.Clear(segment, 0, segment.Length);


                    price = 0;
                    //barcode
                    if (ClsGlobal.isRetainsBarcode)
                    {
                        if (objRow["barcode"] != null)
                        {
                            barcode = objRow["barcode"].ToString();
                            // Strings are trimmed only when isLocal is false; local output keeps
                            // any padding from the database.
                            if (!isLocal)
                                barcode = barcode.Trim();
                        }
                    }
                    //code
                    if (objRow["code"] != null)
                    {
                        code = objRow["code"].ToString();
                        if (!isLocal)
                            code = code.Trim();
                    }
                    //name
                    if (objRow["name"] != null)
                    {
                        name = objRow["name"].ToString();
                        if (!isLocal)
                            name = name.Trim();
                    }
                    //typeCode
                    if (objRow["typecode"] != null)
                    {
                        typecode = objRow["typecode"].ToString();
                        if (!isLocal)
                            typecode = typecode.Trim();
                    }
                    //iscommented
                    if (objRow["iscommented"] != null)
                    {
                        iscommented = objRow["iscommented"].ToString();
                        if (!isLocal)
                            iscommented = iscommented.Trim();
                    }
                    //Unit
                    if (objRow["unit"] != null)
                    {
                        unit = objRow["unit"].ToString();
                        if (!isLocal)
                            unit = unit.Trim();
                    }
                    //weightunit
                    if (objRow["weightunit"] != null)
                    {
                        weightunit = objRow["weightunit"].ToString();
                        if (!isLocal)
                            weightunit = weightunit.Trim();
                    }
                    //zjf
                    if (objRow["zjf"] != null)
                    {
                        zjf = objRow["zjf"].ToString();
                        if (!isLocal)
                            zjf = zjf.Trim();
                    }
                    //wayname
                    if (ClsGlobal.isRetainsWay)
                    {
                        if (objRow["way"] != null)
                        {
                            way = objRow["way"].ToString();
                            if (!isLocal)
                                way = way.Trim();
                        }
                    }
                    //price
                    if (objRow["price"] != null && objRow["price"].ToString().Length > 0)
                    {
                        // Scaled by 100 and rounded by Convert.ToInt32 further down, so 8.8 is
                        // stored as 880.
                        price = double.Parse(objRow["price"].ToString());
                        price = price * 100;
                    }
                    //条码、编码与上一条相同时跳过
                    if (barcode.Equals(last_barcode)
                        && code.Equals(last_code))
                    {
                        // A row whose barcode and code both equal the previous written row's is
                        // skipped. It is still counted in the value returned at the end.
                        continue;
                    }
                    else
                    {
                        i++;
                    }
                    if (barcode.Equals(last_barcode)
                        && code.Equals(last_code))
                    {
                        continue;
                    }
                    //商品块
                    segment[iipos] = 192;
                    //块标志
                    segment[iipos] ^= (byte)code.Length;
                    // Header layout: eight length bytes (code, barcode, type code, name, unit,
                    // weight unit, way, zjf), the order flag, three zero bytes, a 4-byte pointer
                    // and a 4-byte price. Strings start at offset 20.
                    codeQipos = iipos; iipos++;
                    //条码前缀
                    segment[iipos] = (byte)barcode.Length;
                    barcodeQipos = iipos; iipos++;
                    //商品类别
                    segment[iipos] = (byte)typecode.Length;
                    typecodeQipos = iipos; iipos++;
                    //商品名称
                    segment[iipos] = (byte)name.Length;
                    nameQipos = iipos; iipos++;
                    //主单位
                    segment[iipos] = (byte)unit.Length;
                    unitQipos = iipos; iipos++;
                    //从单位
                    segment[iipos] = (byte)weightunit.Length;
                    weigQipos = iipos; iipos++;
                    //系列
                    segment[iipos] = (byte)way.Length;
                    wayQipos = iipos; iipos++;
                    //自编码
                    segment[iipos] = (byte)zjf.Length;
                    zjfQipos = iipos; iipos++;
                    //允许点菜
                    if (iscommented.Equals("1"))
                        segment[iipos] = 1;
                    else
                        segment[iipos] = 0;
                    iipos++;
                    //折扣
                    segment[iipos] = 0; iipos++;
                    //方法
                    segment[iipos] = 0; iipos++;
                    //保留
                    segment[iipos] = 0; iipos++;
                    //本次文件指针
                    lenBytes = BitConverter.GetBytes(bufLen);
                    // Stores bufLen, the file offset just past the previous segment as tracked
                    // below, high byte first.
                    segment[iipos] = lenBytes[3]; segment[iipos + 1] = lenBytes[2]; segment[iipos + 2] = lenBytes[1]; segment[iipos + 3] = lenBytes[0]; iipos += 4;
                    //价格数据块
                    Int32 charge = Convert.ToInt32(price);
                    // Price×100 stored as a 4-byte integer, high byte first.
                    lenBytes = BitConverter.GetBytes(charge);
                    segment[iipos] = lenBytes[3]; segment[iipos + 1] = lenBytes[2]; segment[iipos + 2] = lenBytes[1]; segment[iipos + 3] = lenBytes[0]; iipos += 4;
                    if (code.Length > 0)
                    {
                        lenBytes = encoding.GetBytes(code);
                        // The code length byte is 192 XOR (encoded length + 1), the +1 covering
                        // the zero terminator. For example, a 3-byte code gives 192 ^ 4 = 196. An
                        // empty code leaves 192 ^ 0 = 192.
                        segment[codeQipos] = 192;
                        segment[codeQipos] ^= (byte)(lenBytes.Length + 1);
                        for (int k = 0; k < lenBytes.Length; k++)
                        {
                            segment[iipos + k] = lenBytes[k];
                        }
                        iipos += lenBytes.Length;
                        // Each non-empty string is followed by a zero byte. Its length byte then
                        // counts encoded bytes plus that terminator, replacing the character count
                        // written above; empty strings keep 0.
                        segment[iipos] = 0; iipos++;
                    }
                    if (barcode.Length > 0)
                    {
                        lenBytes = encoding.GetBytes(barcode);
                        segment[barcodeQipos] = (byte)(lenBytes.Length + 1);
                        for (int k = 0; k < lenBytes.Length; k++)
                        {
                            segment[iipos + k] = lenBytes[k];
                        }
                        iipos += lenBytes.Length;
                        segment[iipos] = 0; iipos++;
                    }
                    if (typecode.Length > 0)
                    {
                        lenBytes = encoding.GetBytes(typecode);
                        segment[typecodeQipos] = (byte)(lenBytes.Length + 1);
                        for (int k = 0; k < lenBytes.Length; k++)
                        {
                            segment[iipos + k] = lenBytes[k];
                        }
                        iipos += lenBytes.Length;
                        segment[iipos] = 0; iipos++;
                    }
                    if (name.Length > 0)
                    {
                        lenBytes = encoding.GetBytes(name);
                        segment[nameQipos] = (byte)(lenBytes.Length + 1);
                        for (int k = 0; k < lenBytes.Length; k++)
                        {
                            segment[iipos + k] = lenBytes[k];
                        }
                        iipos += lenBytes.Length;
                        segment[iipos] = 0; iipos++;
                    }
                    if (unit.Length > 0)
                    {
                        lenBytes = encoding.GetBytes(unit);
                        segment[unitQipos] = (byte)(lenBytes.Length + 1);
                        for (int k = 0; k < lenBytes.Length; k++)
                        {
                            segment[iipos + k] = lenBytes[k];
                        }
                        iipos += lenBytes.Length;
                        segment[iipos] = 0; iipos++;
                    }
                    if (weightunit.Length > 0)
                    {
                        lenBytes = encoding.GetBytes(weightunit);
                        segment[weigQipos] = (byte)(lenBytes.Length + 1);
                        for (int k = 0; k < lenBytes.Length; k++)
                        {
                            segment[iipos + k] = lenBytes[k];
                        }
                        iipos += lenBytes.Length;
                        segment[iipos] = 0; iipos++;
                    }
                    if (way.Length > 0)
                    {
                        lenBytes = encoding.GetBytes(way);
                        segment[wayQipos] = (byte)(lenBytes.Length + 1);
                        for (int k = 0; k < lenBytes.Length; k++)
                        {
                            segment[iipos + k] = lenBytes[k];
                        }
                        iipos += lenBytes.Length;
                        segment[iipos] = 0; iipos++;
                    }
                    if (zjf.Length > 0)
                    {
                        lenBytes = encoding.GetBytes(zjf);
                        segment[zjfQipos] = (byte)(lenBytes.Length + 1);
                        for (int k = 0; k < lenBytes.Length; k++)
                        {
                            segment[iipos + k] = lenBytes[k];
                        }
                        iipos += lenBytes.Length;
                        segment[iipos] = 0; iipos++;
                    }
                    // These become the comparison values for the next row's duplicate check.
                    blocks++;
                    last_code = code;
                    last_barcode = barcode;
                    // A segment that would run past the end of the current block is moved to the
                    // start of the next block, so no segment straddles a boundary.
                    if (blockstart + iipos > ClsCOMMonitorControl.DATA_BLOCK_SAVELENGTH)
                    {
                        // Fills the rest of the current block with zeros. For example, with a
                        // 512-byte block, blockstart 500 and a 30-byte segment, 12 zero bytes are
                        // written first.
                        for (int k = 0; k < ClsCOMMonitorControl.DATA_BLOCK_SAVELENGTH - blockstart; k++)
                        {
                            fStream.WriteByte(0);
                        }
                        fStream.Write(segment, 0, iipos);
                        // The segment now starts the new block. In the example, blockstart becomes
                        // 30, current_FileNo goes from 0 to 1 and bufLen becomes 1 × 512 + 30 =
                        // 542.
                        blockstart = iipos;
                        current_FileNo++;
                        bufLen = current_FileNo * ClsCOMMonitorControl.DATA_BLOCK_SAVELENGTH + blockstart;
                    }
                    else
                    {
                        // A segment that fits is appended directly, and both the in-block position
                        // and the file offset advance by its length.
                        fStream.Write(segment, 0, iipos);
                        blockstart += iipos;
                        bufLen += iipos;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while building or writing is logged through the shared error
                // control with a fixed code, and -2 is returned after the finally block closes the
                // file.
                ClsGlobal.objErrorControl.WriteErrorLog("EU0001071", "写文件出错！", ex.Message, ClsGlobal.ConfigTypeName);
                return -2;
            }
            finally
            {
                fStream.Flush();
                fStream.Close();
            }
            // The result is the query's row count, which includes skipped duplicates, not the
            // number of segments written.
            return t.Rows.Count;
        }
    }
}
