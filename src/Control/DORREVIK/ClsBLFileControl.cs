/*
 * Writes fixed-width text command files: each ExportText method overwrites filename with a header
 * line, mostly typecode at 4 bytes and pdcode at 3, then one or more data lines. Every field goes
 * through ClsBitDataControl.FillString, which pads or cuts it to a byte width taken from the slen
 * array, and fields are joined by single spaces; the index i walks slen in step with the fields,
 * so appends and widths must stay in the same order. Widths depend on
 * ClsGlobal.defaultinterfaceVer, the command type or the DataType. Exceptions inside the try are
 * logged through ClsFormInfo.LogError and turn into a false result.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace Control.DORREVIK
{
    /// <summary>
    /// 文件操作类
    /// </summary>
    public class ClsBLFileControl
    {

        /// <summary>
        /// Writes a single line with no typecode header: name cut or padded to 4 bytes, a space,
        /// then pass at 8 bytes. For example name "ab" and pass "123456789" give "ab   12345678".
        /// </summary>
        public bool ExportTextDLSoft(string filename, string name, string pass)
        {
            // Opening with append set to false truncates any existing file. The writer is created
            // before the try, so a path that cannot be opened throws to the caller instead of
            // being logged and returned as false; every method in this class opens its writer the
            // same way.
            StreamWriter sw = new StreamWriter(filename, false);
            try
            {
                int[] slen;
                string key;
                string temprow;
                int i;
                // slen lists field widths in output order and i points at the next one; each field
                // is followed by i++ so the next FillString call reads its own width.
                slen = new int[] { 4, 8 };
                temprow = string.Empty;
                i = 0;
                key = name;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;

                temprow += " ";

                key = pass;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;


                sw.WriteLine(temprow);
            }
            catch (Exception ex)
            {
                // A null field makes Encoding.GetBytes inside FillString throw, which lands here;
                // the caller only sees false and the message goes to the error log.
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
                return false;
            }
            finally
            {
                // The finally block also runs after the catch's return, so the file is flushed and
                // closed in both paths, keeping any lines written before a failure.
                sw.Flush();
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// Writes only the header line: typecode at 4 bytes and pdcode at 3, so "KJ" and "01"
        /// become "KJ   01 ", the last field carrying a padding space from FillString.
        /// </summary>
        public bool ExportTextKJ(string filename, Entity.DORREVIK.ClsCommandInfo Aobj)
        {
            StreamWriter sw = new StreamWriter(filename, false);
            try
            {

                int[] slen;
                string key;
                string temprow;
                int i;
                slen = new int[] { 4, 3 };
                temprow = string.Empty;
                i = 0;

                key = Aobj.typecode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.pdcode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;


                sw.WriteLine(temprow);

            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
                return false;
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// Writes the header, then for every interface version except BL6_1A a table line from
        /// Aobj, then one line per entry of ADishes; Aobj supplies the header and table line,
        /// ADishes only the dish lines.
        /// </summary>
        public bool ExportTextDC(string filename, Entity.DORREVIK.ClsDishesInfo Aobj, List<Entity.DORREVIK.ClsDishesInfo> ADishes)
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false);
            try
            {

                int[] slen;
                string key;
                string temprow;
                int i;
                slen = new int[] { 4, 3 };
                temprow = string.Empty;
                i = 0;

                key = Aobj.typecode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.pdcode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;


                sw.WriteLine(temprow);


                // The empty branch means BL6_1A gets no table line, only the header and the dish
                // lines.
                if (DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerBL6_1A))
                {
                }
                else
                {
                    // 设定每次发送比较长度的字段
                    if (DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerBL6_5))
                    {
                        // Table-line widths in field order: table number, a blank, price, a blank
                        // package field, sequence number, then four blanks, of which index 7 is
                        // written only when its width is above zero. BL6_5 gives the price slot 6
                        // bytes but fills it with spaces.
                        slen = new int[] { 7, 4, 6, 12, 4, 8, 4, 1, 2 };
                    }
                    else if (DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerBL6_6))
                    {
                        // BL6_6 widens the blank package field from 12 to 18 bytes and writes the
                        // real price in 6 bytes.
                        slen = new int[] { 7, 4, 6, 18, 4, 8, 4, 1, 2 };
                    }
                    else
                    {
                        // Other versions set index 7 to 0, dropping that field and its separator,
                        // so the line is table(7) blank(5) price(4) package(12) seq(4) blank(8)
                        // blank(4) blank(2): 46 bytes of fields plus 7 spaces, 53 in all.
                        slen = new int[] { 7, 5, 4, 12, 4, 8, 4, 0, 2 };
                    }

                    temprow = string.Empty;
                    i = 0;
                    key = Aobj.cTableNo;
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";

                    key = "";
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";
                    //PRICE
                    if (DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerBL6_5))
                    {
                        // BL6_5 writes one space padded to the 6-byte price width, so this line
                        // never carries the price in that version.
                        key = " ";
                        temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                        i++;
                        temprow += " ";
                    }
                    else
                    {
                        // Price text longer than the width keeps only its leading bytes; at the
                        // default width of 4, "123.45" becomes "123.".
                        key = Aobj.nPrice.ToString();
                        temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                        i++;
                        temprow += " ";
                    }
                    //PACKAGE
                    key = "";
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";
                    //CSEQNO
                    key = Aobj.cSeqno;
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";

                    key = "";
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";

                    key = "";
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";

                    // With a width of 0 neither the field nor its space is written, but i still
                    // advances so the final field reads slen[8].
                    if (slen[i] > 0)
                    {
                        key = "";
                        temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                        i++;
                        temprow += " ";
                    }
                    else
                    {
                        i++;
                    }


                    key = "";
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;

                    // The last field has no space after it, so the line ends with the padded final
                    // blank.
                    sw.WriteLine(temprow);

                }



                // 设定每次发送比较长度的字段
                if (DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerBL6_5))
                {
                    // Dish-line widths in field order: table number, Code, nAmount, cWay,
                    // cPackageNo, iswait, cSeqno, nCountingQty, an optional field at index 8, and
                    // nCustomerQty. BL6_6 widens cWay to 18 bytes, and versions other than BL6_5
                    // and BL6_6 set index 8 to 0 so that field is dropped.
                    slen = new int[] { 7, 5, 4, 12, 2, 1, 8, 4, 1, 2 };
                }
                else if (DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerBL6_6))
                {
                    slen = new int[] { 7, 5, 4, 18, 2, 1, 8, 4, 1, 2 };
                }
                else
                {
                    slen = new int[] { 7, 5, 4, 12, 2, 1, 8, 4, 0, 2 };
                }


                // An empty ADishes writes no dish lines and still returns true; a null list throws
                // on Count, so the method returns false with the earlier lines already in the
                // file.
                for (int j = 0; j < ADishes.Count; j++)
                {
                    temprow = string.Empty;
                    i = 0;
                    key = ADishes[j].cTableNo;
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";

                    key = ADishes[j].Code;
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";

                    key = ADishes[j].nAmount.ToString();
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";

                    key = ADishes[j].cWay;
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";

                    key = ADishes[j].cPackageNo;
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";

                    // The width here is 1, so only the first byte of iswait's text is kept.
                    key = ADishes[j].iswait.ToString();
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";

                    key = ADishes[j].cSeqno;
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";

                    key = ADishes[j].nCountingQty.ToString();
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";
                    // Index 8 is written only for BL6_5 and BL6_6, in 1 byte: BL6_6 puts
                    // nCustomerQty there and BL6_5 puts nUnitFlag. Every other version skips it
                    // with no separator.
                    if (slen[i] > 0)
                    {
                        if (DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerBL6_6))
                        {
                            key = ADishes[j].nCustomerQty.ToString();
                            temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                        }
                        else
                        {
                            key = ADishes[j].nUnitFlag.ToString();
                            temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                        }
                        i++;
                        temprow += " ";
                    }
                    else
                    {
                        i++;
                    }

                    // Both branches write nCustomerQty at 2 bytes as the last field with no
                    // trailing space, so a value whose text is "123" becomes "12".
                    if (DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerBL6_6))
                    {
                        key = ADishes[j].nCustomerQty.ToString();
                        temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    }
                    else
                    {
                        key = ADishes[j].nCustomerQty.ToString();
                        temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    }

                    i++;

                    sw.WriteLine(temprow);

                }

            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
                return false;
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// Writes the header, then one line for the dish in Aobj whose widths depend on whether the
        /// version is BL6_5 or BL6_6 and on Aobj.DataType.
        /// </summary>
        public bool ExportTextTC(string filename, Entity.DORREVIK.ClsDishesInfo Aobj)
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false);
            try
            {
                int[] slen;
                string key;
                string temprow;
                int i;
                slen = new int[] { 4, 3 };
                temprow = string.Empty;
                i = 0;

                key = Aobj.typecode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.pdcode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;


                sw.WriteLine(temprow);

                // BL6_5 and BL6_6 give nAmount 6 bytes and a 1-byte unit flag; other versions give
                // nAmount 8 bytes and set the unit flag width to 0 so it is dropped. DataType 4
                // sets the cWay width to 0 in both groups.
                if (DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerBL6_5) || DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerBL6_6))
                {
                    // Only DataType 1 and 4 are handled. For any other value slen keeps the two
                    // header widths, reading slen[2] for nAmount throws an index exception, and
                    // the method returns false with only the header written.
                    switch (Aobj.DataType)
                    {
                        case 1: slen = new int[] { 7, 10, 6, 1, 4, 10, 7, 8 }; break;
                        case 4: slen = new int[] { 7, 10, 6, 1, 4, 0, 7, 8 }; break;
                    }
                }
                else
                {
                    switch (Aobj.DataType)
                    {
                        case 1: slen = new int[] { 7, 10, 8, 0, 4, 10, 7, 8 }; break;
                        case 4: slen = new int[] { 7, 10, 8, 0, 4, 0, 7, 8 }; break;
                    }
                }


                // With BL6_6 and DataType 4 the line is table(7) Code(10) nAmount(6) unit flag(1)
                // nCountingQty(4) cMachineNo(7) cSeqno(8), with cWay skipped.
                temprow = string.Empty;
                i = 0;
                key = Aobj.cTableNo;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.Code;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.nAmount.ToString();
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";
                if (slen[i] > 0)
                {

                    // A unit flag of 0 is written as "1", so this field never carries 0 when it is
                    // present.
                    if (Aobj.nUnitFlag == 0)
                        key = "1";
                    else
                        key = Aobj.nUnitFlag.ToString();
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    i++;
                    temprow += " ";
                }
                else
                {
                    i++;
                }

                key = Aobj.nCountingQty.ToString();
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";
                if (slen[i] > 0)
                {
                    key = Aobj.cWay;
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    temprow += " ";
                }
                // i moves past the cWay width whether or not cWay was written, keeping cMachineNo
                // on slen[6] and cSeqno on slen[7].
                i++;
                key = Aobj.cMachineNo;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key =  Aobj.cSeqno;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;

                sw.WriteLine(temprow);
            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
                return false;
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// Uses the same header layout, except that the first field is the literal "LSC", padded to
        /// "LSC ", instead of Aobj.typecode. The data line has one fixed set of widths for every
        /// interface version.
        /// </summary>
        public bool ExportTextLSC(string filename, Entity.DORREVIK.ClsDishesInfo Aobj)
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false);
            try
            {

                int[] slen;
                string key;
                string temprow;
                int i;
                slen = new int[] { 4, 3 };
                temprow = string.Empty;
                i = 0;

                key = "LSC";
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.pdcode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;

                sw.WriteLine(temprow);

                // Widths map in order to table number 7, Code 5, cUnit 4, nAmount 14, nPrice 4,
                // iswait 4, cWay 1, cMachineNo 12 and cSeqno 7.
                slen = new int[] { 7, 5, 4, 14, 4, 4, 1, 12, 7, 8 };

                temprow = string.Empty;
                i = 0;
                key = Aobj.cTableNo;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.Code;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";
                key = Aobj.cUnit;

                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key =  Aobj.nAmount.ToString();
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";
                key = Aobj.nPrice.ToString();
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key =  Aobj.iswait.ToString();
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";
                key = Aobj.cWay;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";
                key = Aobj.cMachineNo;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.cSeqno;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;

                // The line ends with cSeqno and no trailing space.
                sw.WriteLine(temprow);
            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
                return false;
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// Writes the header and one line for Aobj; widths chosen per interface version switch
        /// optional fields off by setting them to zero.
        /// </summary>
        public bool ExportTextZLQR(string filename, Entity.DORREVIK.ClsDishesInfo Aobj)
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false);
            try
            {

                int[] slen;
                string key;
                string temprow;
                int i;
                slen = new int[] { 4, 3 };
                temprow = string.Empty;
                i = 0;

                key = Aobj.typecode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.pdcode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;


                sw.WriteLine(temprow);
                // 设定每次发送比较长度的字段
                if (DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerSYX))
                {
                    // SYX writes only the table number, Code, cSeqno at 10 bytes and nAmount at 8.
                    slen = new int[] { 7, 5, 10, 8, 0, 0, 0 };
                }
                else if (DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerBL4_0))
                {
                    // BL4_0 widens the table number to 12 bytes and writes Code(6), nAmount(8) and
                    // cUnit(2), dropping cSeqno and cMachineNo.
                    slen = new int[] { 12, 6, 0, 8, 0, 0, 2 };
                }
                else
                {
                    // Other versions write table, Code, cSeqno at 10 bytes, nAmount, cMachineNo at
                    // 7 and cSeqno again at 8 bytes, and drop cUnit.
                    slen = new int[] { 7, 5, 10, 8, 7, 8, 0 };
                }

                temprow = string.Empty;
                i = 0;
                key =  Aobj.cTableNo;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.Code;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                // Each optional field appends its own trailing space, and nAmount is always
                // followed by one, so in every version the line ends with a space.
                if (slen[i] > 0)
                {
                    key =  Aobj.cSeqno;
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    temprow += " ";
                }
                // i advances outside the if, so a skipped field still consumes its width and later
                // fields read the right slen entry.
                i++;

                key =  Aobj.nAmount.ToString();
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                if (slen[i] > 0)
                {
                    key =  Aobj.cMachineNo;
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    temprow += " ";
                }
                i++;

                if (slen[i] > 0)
                {
                    key =  Aobj.cSeqno;
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    temprow += " ";
                }
                i++;
                if (slen[i] > 0)
                {
                    key =  Aobj.cUnit;
                    temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                    temprow += " ";
                }
                i++;

                sw.WriteLine(temprow);
            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
                return false;
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// Writes the header, then one parameter line for the login and password commands: param3,
        /// param4 and param5 at 10, 4 and 8 bytes for SIMPLE_LOGIN, or at 8, 8 and 7 for
        /// SIMPLE_PASSWORD.
        /// </summary>
        public bool ExportTextDL(string filename, Entity.DORREVIK.ClsCommandInfo Aobj)
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false);
            try
            {

                int[] slen;
                string key;
                string temprow;
                int i;
                slen = new int[] { 4, 3 };
                temprow = string.Empty;
                i = 0;

                key = Aobj.typecode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.pdcode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;


                sw.WriteLine(temprow);


                // Any other commandtype leaves slen at the two header widths, so reading the width
                // for param5 throws and the method returns false after the header is written.
                switch (Aobj.commandtype)
                {
                    case ClsCOMMonitorControl.SIMPLE_LOGIN: slen = new int[] { 10, 4, 8 }; break;
                    case ClsCOMMonitorControl.SIMPLE_PASSWORD: slen = new int[] { 8, 8, 7 }; break;
                }
                temprow = string.Empty;
                i = 0;

                key = Aobj.param3;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.param4;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.param5;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;

                sw.WriteLine(temprow);
            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
                return false;
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// Writes the header and a five-field line of param3, seperateNum, param4, param5 and
        /// param6. SIMPLE_CREATE gives param3 4 bytes and SIMPLE_MODIFYNO gives it 7; the others
        /// use 2, 5, 7 and 8 bytes.
        /// </summary>
        public bool ExportTextKT(string filename, Entity.DORREVIK.ClsCommandInfo Aobj)
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false);
            try
            {

                int[] slen;
                string key;
                string temprow;
                int i;
                slen = new int[] { 4, 3 };
                temprow = string.Empty;
                i = 0;

                key = Aobj.typecode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.pdcode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;

                sw.WriteLine(temprow);

                // Any other commandtype keeps the header widths; reading the width for param4
                // throws and the method returns false after the header is written.
                switch (Aobj.commandtype)
                {
                    case ClsCOMMonitorControl.SIMPLE_CREATE: slen = new int[] { 4, 2, 5, 7, 8 }; break;
                    case ClsCOMMonitorControl.SIMPLE_MODIFYNO: slen = new int[] { 7, 2, 5, 7, 8 }; break;
                }
                temprow = string.Empty;
                i = 0;

                key =  Aobj.param3;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";
                // seperateNum is cut to 2 bytes, so a value of 100 is written as "10".
                key =  Aobj.seperateNum.ToString();
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.param4;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";
                key = Aobj.param5;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.param6;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;

                sw.WriteLine(temprow);
            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
                return false;
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// Writes the header, then a line of param3 to param6 whose widths depend on commandtype. A
        /// zero width makes FillString return an empty string but the separating spaces remain, so
        /// for SIMPLE_PRINTLIST the line ends with the padded param4 followed by two spaces.
        /// </summary>
        public bool ExportText4(string filename, Entity.DORREVIK.ClsCommandInfo Aobj)
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false);
            try
            {
                int[] slen;
                string key;
                string temprow;
                int i;
                slen = new int[] { 4, 3 };
                temprow = string.Empty;
                i = 0;

                key = Aobj.typecode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.pdcode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;

                sw.WriteLine(temprow);

                // Commands in the same case share a layout, and QUERY_BILL drops param4 under the
                // SYX version. An unlisted commandtype keeps the header widths, fails on the third
                // width and returns false after the header is written.
                switch (Aobj.commandtype)
                {
                    case ClsCOMMonitorControl.SIMPLE_CHENGE:
                    case ClsCOMMonitorControl.SIMPLE_MERGE:
                        slen = new int[] { 7, 7, 7, 8 }; break;
                    case ClsCOMMonitorControl.SIMPLE_CANCEL:
                        slen = new int[] { 7, 7, 8, 0 }; break;
                    case ClsCOMMonitorControl.SIMPLE_PRINTLIST:
                    case ClsCOMMonitorControl.SIMPLE_PRINTBILL:
                    case ClsCOMMonitorControl.SIMPLE_REMINDETABLE:
                        slen = new int[] { 7, 7, 0, 0 }; break;
                    case ClsCOMMonitorControl.SIMPLE_REMINDEDISHES:
                    case ClsCOMMonitorControl.SIMPLE_DESIGNATE:
                        slen = new int[] { 7, 5, 7, 0, 0 }; break;
                    case ClsCOMMonitorControl.QUERY_BILL:
                        if (DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVer.Equals(DBAccess.BRATANIA.ClsGlobal.defaultinterfaceVerSYX))
                            slen = new int[] { 7, 0, 0, 0 };
                        else
                            slen = new int[] { 7, 7, 0, 0 };
                        break;
                    case ClsCOMMonitorControl.QUERY_FREE: slen = new int[] { 7, 0, 0, 0 }; break;
                    case ClsCOMMonitorControl.QUERY_FREEBYTYPE: slen = new int[] { 2, 7, 0, 0 }; break;
                    case ClsCOMMonitorControl.QUERY_FREEBYTABLE: slen = new int[] { 4, 7, 0, 0 }; break;
                    case ClsCOMMonitorControl.QUERY_BOOKTOTAL: slen = new int[] { 7, 0, 0, 0 }; break;
                    case ClsCOMMonitorControl.QUERY_BOOKBYTABLE: slen = new int[] { 4, 7, 0, 0 }; break;
                    case ClsCOMMonitorControl.QUERY_SALED: slen = new int[] { 7, 0, 0, 0 }; break;
                    case ClsCOMMonitorControl.SIMPLE_REMINDETYPE: slen = new int[] { 7, 10, 7, 0 }; break;
                    case ClsCOMMonitorControl.SIMPLE_REACH: slen = new int[] { 1, 7, 7, 8 }; break;
                }
                temprow = string.Empty;
                i = 0;

                key = Aobj.param3;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";
                key = Aobj.param4;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.param5;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";
                key = Aobj.param6;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;

                sw.WriteLine(temprow);
            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
                return false;
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }
            return true;
        }
        /// <summary>
        /// Writes the header, then a second line with param3 at 3 bytes, a space, and param4
        /// appended as it is, without padding or cutting, so only this field has a free length; a
        /// null param4 adds nothing, since string concatenation treats null as empty.
        /// </summary>
        public bool ExportTextDX(string filename, Entity.DORREVIK.ClsCommandInfo Aobj)
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false);
            try
            {
                int[] slen;
                string key;
                string temprow;
                int i;
                slen = new int[] { 4, 3 };
                temprow = string.Empty;
                i = 0;

                key = Aobj.typecode;
                temprow = Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";

                key = Aobj.pdcode;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;

                sw.WriteLine(temprow);

                slen = new int[] { 3 };
                temprow = string.Empty;
                i = 0;

                key = Aobj.param3;
                temprow += Control.DORREVIK.ClsBitDataControl.FillString(key, slen[i]);
                i++;
                temprow += " ";
                key = Aobj.param4;
                temprow += key;
                i++;
                sw.WriteLine(temprow);
            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
                return false;
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }
            return true;
        }
    }
}
