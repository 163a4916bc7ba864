/*
 * Decodes binary order and query frames from a device channel into ClsDishesInfo and
 * ClsCommandInfo objects, and encodes reply fields into byte buffers. AnalyseData and AnalyseData2
 * read dish frames, and AnalyseQueryDataSimple and AnalyseQueryDataDown read query frames. Each of
 * the four parsers writes a four-byte reply header into SendData, then walks the frame with a
 * running index, using length fields to size the text fields that follow. ReturnCommandInfo4,
 * ReturnDishInfo and ReturnData write into a caller buffer from a start index and return the next
 * free index, so they can be chained after that header. Parse exceptions are logged and reported
 * as false or -1.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using Entity.DORREVIK;
using Boundary.DORREVIK;
using Control.BRATANIA;
using DBAccess.BRATANIA;

namespace Control.DORREVIK
{
    /// <summary>
    /// Static helpers only. The base class ClsCOMMonitorControl supplies the SHTP_STX and
    /// SHTP_DATA_FLAG constants used as reply header bytes.
    /// </summary>
    public class ClsBLRealTimeControl:ClsCOMMonitorControl
    {
        /// <summary>
        /// Parses a frame holding a table header and nDishNumber dish entries. Aobj receives the
        /// header fields and is reused as scratch space for each entry. For DataType 0, every entry
        /// is copied into a new object and appended to objDishesnfos, and Aobj ends as a summary.
        /// For DataType above 0, the loop stops after the first entry, adds nothing to the list,
        /// and Aobj keeps that entry.
        /// </summary>
        public static bool AnalyseData(byte[] data, int nBytesCount, bool isUSBUPLoad, byte[] SendData, ref ClsDishesInfo Aobj, List<ClsDishesInfo> objDishesnfos)
        {
            try
            {
                // USB upload frames carry the channel one byte later, at index 3 instead of 2.
                int offset = 1;
                if (isUSBUPLoad)
                    offset = 1;
                else
                    offset = 0;
                int nCh = data[2 + offset];
                if (isUSBUPLoad)
                    offset = -2;
                else
                    offset = 0;
                byte command = data[3 + offset];
                int strlen_tableno = 0;
                int strlen_keylabel = 0;
                int strlen_packindex = 0;
                int strlen_seqno = 0;
                // With offset -1 the field walk starts at index 4 for USB frames and at index 5
                // otherwise.
                if (isUSBUPLoad)
                    offset = -1;
                else
                    offset = 0;
                // Reply header: start byte, data flag, echoed channel, then 0x01.
                SendData[0] = SHTP_STX;
                SendData[1] = SHTP_DATA_FLAG;
                SendData[2] = (byte)nCh;
                SendData[3] = 0x01;
                Aobj.nSerial = 0;

                string tmp;
                byte w;
                int nTemp;
                Encoding c = Encoding.Default;
                // The left 5 then right 5 shift on a byte keeps bits 0-2 as the data type, because
                // the cast to byte drops the high bits. For 0x2B, <<5 gives 0x60 and >>5 gives 3.
                int count = 5 + offset;
                w = data[count];
                w = (byte)(w << 5);
                w = (byte)(w >> 5);
                Aobj.DataType = w;
                Aobj.nChannel = nCh;
                Aobj.cOPTime =DateTime.Now.ToString(ClsGlobal.dtFormat);


                // The upper five bits give the table number length, 0-31. For 0x2B, >>3 gives 5.
                w =  data[count];
                w = (byte)(w >> 3);//column no length
                nTemp = w;

                count++;
                // pdcode is a fixed 3-byte field right after the type byte, so the else branch
                // below is not reached.
                strlen_tableno = 3;
                if (strlen_tableno > 0)
                {
                    Aobj.pdcode = c.GetString(data, count, strlen_tableno);
                    Aobj.pdcode = Aobj.pdcode.Trim() ;
                    count += strlen_tableno;
                }
                else
                    Aobj.pdcode = string.Empty;
                // The table number uses the length from the type byte. A length of zero yields an
                // empty string and consumes no bytes.
                if (nTemp > 0)
                {
                    Aobj.cTableNo = c.GetString(data, count, nTemp);
                    Aobj.cTableNo = Aobj.cTableNo.Trim();
                    count += nTemp;
                }
                else
                    Aobj.cTableNo = string.Empty;

                // Number of dish entries. It sets the loop count, and for DataType 0 it becomes
                // Aobj.nAmount at the end.
                int nDishNumber = data[count];
                count++;

                Aobj.nCountingQty = data[count];
                count++;


                //dish order group number
                Aobj.nSerial = data[count] * 256u + data[count + 1];
                count = count+2;

                bool withpackage,withseqcode;
               
                // Bit 0 of the flag byte says whether a 10-byte package number follows.
                w = data[count];
                w = (byte)(w << 7);
                w = (byte)(w >> 7);
                nTemp = w;
                withpackage = (nTemp == 1);
                 
                // Bit 1 is isolated by shifting it to the top and back down: 0x02 <<6 is 0x80, and
                // >>7 gives 1. It says whether an 8-byte sequence number follows.
                w = data[count];
                w = (byte)(w << 6);
                w = (byte)(w >> 7);
                nTemp = w;
                withseqcode = (nTemp == 1);

                count++;
                
                // The package and sequence fields take fixed widths and are consumed only when
                // their flag is set, so later offsets depend on both flags.
                if (withpackage)
                {
                    strlen_packindex = 10;
                    Aobj.cPackageNo = c.GetString(data, count, strlen_packindex);
                    Aobj.cPackageNo = Aobj.cPackageNo.Trim();
                    count =count+ strlen_packindex;
                }
                else
                    Aobj.cPackageNo = string.Empty;
                if (withseqcode)
                {
                    strlen_seqno = 8;
                    Aobj.cSeqno = c.GetString(data, count, strlen_seqno);
                    Aobj.cSeqno = Aobj.cSeqno.Trim();
                    count =count+ strlen_seqno;
                }
                else
                    Aobj.cSeqno = string.Empty;

                int i = 0;
                bool withiswait;
                bool withqty;
                ClsDishesInfo newobj;

                // Each entry is a flag byte, a 5-byte code, the cooking way text, an optional
                // one-character wait digit and an optional 2-byte quantity. The index advances
                // through all of them in that order.
                for (; i < nDishNumber; i++)
                {
                w = data[count];
                w = (byte)(w << 7);
                w = (byte)(w >> 7);
                nTemp = w;
                withiswait = (nTemp == 1);

                w = data[count];
                w = (byte)(w << 6);
                w = (byte)(w >> 7);
                nTemp = w;
                withqty = (nTemp == 1);

                 // The upper nibble is the length of the way text, 0-15. Bits 0 and 1 are the wait
                 // and quantity flags read above.
                 w = data[count];
                 w = (byte)(w >> 4);
                 nTemp = w;
                count++;

                strlen_keylabel = 5;
                if (strlen_keylabel > 0)
                {
                    Aobj.Code = c.GetString(data, count, strlen_keylabel);
                    Aobj.Code = Aobj.Code.Trim();
                    count += strlen_keylabel;
                }
                else
                    Aobj.Code = string.Empty;

                if (nTemp > 0)
                {
                    Aobj.cWay = c.GetString(data, count, nTemp);
                    Aobj.cWay = Aobj.cWay.Trim();
                    count += nTemp;
                }
                else
                    Aobj.cWay = string.Empty;

                if (withiswait)
                {
                    // The wait value is one text character parsed as an integer. A non-digit makes
                    // int.Parse throw, and the value falls back to 0.
                    tmp = c.GetString(data, count, 1);
                    try
                    {
                        Aobj.iswait = int.Parse(tmp);
                    }
                    catch
                    {
                        Aobj.iswait = 0;
                    }
                    count++;
                }
                else
                    Aobj.iswait = 0;

                if (withqty)
                {
                    // Quantity in hundredths, high byte first. For example 0x01,0xF4 is 500, which
                    // becomes 5.
                    Aobj.nAmount = data[count] * 256 +
                        data[count + 1];
                    Aobj.nAmount = Aobj.nAmount / 100;
                    count = count +2;
                }
                else
                    Aobj.nAmount = 1;



                // Per-entry defaults replace the counting quantity read from the header.
                Aobj.nCountingQty = 1;
                Aobj.cUnit =string.Empty;
                Aobj.nPrice = 0;
                // Package detail frames leave here before the copy, so Aobj keeps the first
                // entry's values and the list is unchanged.
                if (Aobj.DataType > 0)//pkgdetail
                {
                    break;
                }
           
                // A new object is built because Aobj is overwritten by the next entry. Fields this
                // method does not set, such as typecode, Barcode, cOperator or nPort, are copied
                // from whatever Aobj held on entry.
                newobj = new ClsDishesInfo()
                {
                    DataType = Aobj.DataType,
                    pdcode = Aobj.pdcode,
                    typecode = Aobj.typecode,
                    Barcode = Aobj.Barcode, 
                    cMachineNo = Aobj.cMachineNo,
                    Code = Aobj.Code,
                    cOperator = Aobj.cOperator,
                    cOPTime = Aobj.cOPTime, 
                    cPackageNo = Aobj.cPackageNo,
                    cSeqno = Aobj.cSeqno,
                    cTableNo = Aobj.cTableNo,
                    cUnit = Aobj.cUnit,
                    cWay = Aobj.cWay, 
                    dtReceive = Aobj.dtReceive,
                    iswait =Aobj.iswait,
                    nAmount = Aobj.nAmount,
                    nChannel = Aobj.nChannel,
                    nCountingQty  = Aobj.nCountingQty,
                    nCustomerQty = Aobj.nCustomerQty,
                    nDiscount= Aobj.nDiscount,
                    nPort = Aobj.nPort ,
                    nPrice = Aobj.nPrice ,
                    nSerial = Aobj.nSerial ,
                    nUnitFlag = Aobj.nUnitFlag 
                };

                objDishesnfos.Add(newobj);
                 

                }
                // For ordinary orders Aobj becomes a summary: item fields are cleared, the
                // discount is set to 1, and nAmount holds the entry count.
                if (Aobj.DataType == 0)
                {

                    Aobj.Barcode =string.Empty;
                    Aobj.Code = string.Empty;
                    Aobj.cPackageNo = string.Empty;
                    Aobj.cUnit = string.Empty;
                    Aobj.cWay = string.Empty;
                    Aobj.iswait = 0;
                    Aobj.nAmount = nDishNumber;
                    Aobj.nCountingQty = 0;
                    Aobj.nDiscount = 1;
                    Aobj.nPrice = 0;
                    Aobj.nUnitFlag = 0; 

                }




            }
            catch (Exception ex)
            {
                // A short frame throws an index exception, which lands here. Aobj and the list may
                // already be partly filled when false is returned.
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Parses a single-item frame in which a block of length bytes precedes all text fields,
        /// unlike the flag-driven layout of AnalyseData. The numeric fields follow: customer count,
        /// 2-byte serial, and price and amount in hundredths. The text fields come last.
        /// </summary>
        public static bool AnalyseData2(byte[] data, int nBytesCount, bool isUSBUPLoad, byte[] SendData, ref ClsDishesInfo Aobj)
        {
            try
            {
                int offset = 1;
                if (isUSBUPLoad)
                    offset = 1;
                else
                    offset = 0;
                int nCh = data[2 + offset];
                if (isUSBUPLoad)
                    offset = -2;
                else
                    offset = 0;
                byte command = data[3 + offset];
                int strlen_tableno = 0;
                int strlen_keylabel = 0;
                int strlen_way = 0;
                int strlen_pdcode = 0;
                int strlen_packindex = 0;
                int strlen_seqno = 0;
                int strlen_unit = 0;
                if (isUSBUPLoad)
                    offset = -1;
                else
                    offset = 0;
                Aobj.nSerial = 0;

                byte w,w2;
                int count = 5 + offset;
               w= data[ count];
                
                // The low nibble of the first byte is the data type. It is kept in w and stored
                // into Aobj.DataType only at the end.
                w = (byte)(w << 4);
                w = (byte)(w >> 4);
              
                count++;
                // The upper nibble of the next byte goes into nCountingQty, and its low nibble is
                // the key label length, 0-15.
                w2 = data[count];
                w2 = (byte)(w2 >> 4);
                Aobj.nCountingQty = w2;

                w2 = data[count];
                w2 = (byte)(w2 << 4);
                w2 = (byte)(w2 >> 4);
                strlen_keylabel = w2;
                count++;

                // Table, way, package and sequence lengths are each a full byte, so each field can
                // be up to 255 bytes.
                strlen_tableno = data[count];
                count++;

                strlen_way = data[count];
                count++;

                strlen_packindex = data[count];
                count++;

                strlen_seqno = data[count];
                count++;

                // The full counting quantity byte replaces the nibble value stored above.
                Aobj.nCountingQty = data[count];
                count++;

                // One byte packs two lengths: the upper nibble for pdcode, the lower for the unit
                // text.
                w2 = data[count];
                w2 = (byte)(w2 >> 4);
                strlen_pdcode = w2;
                w2 = data[count];
                w2 = (byte)(w2 << 4);
                w2 = (byte)(w2 >> 4);
                strlen_unit = w2;
                count++;



                // Same four-byte reply header as AnalyseData.
                SendData[0] = SHTP_STX;
                SendData[1] = SHTP_DATA_FLAG;
                SendData[2] = (byte)nCh;
                SendData[3] = 0x01;

                // Bit 7 gives iswait directly as 0 or 1, rather than as a text digit.
                w2 = data[count];
                w2 = (byte)(w2 >> 7);
                Aobj.iswait = w2;

                 w2 = data[count];
                w2 = (byte)(w2 << 1);
                w2 = (byte)(w2 >> 1);
                int nCode = w2;

                count++;
                Aobj.nCustomerQty = data[count];
                count++;
                // The serial, price and amount are each two bytes, high byte first. Price and
                // amount are scaled from hundredths, so 0x04,0xB0 = 1200 becomes 12.
                Aobj.nSerial = data[count]*256u + data[count+1];
                count += 2;
                Aobj.nPrice = data[count] * 256 + data[count + 1];
                Aobj.nPrice = Aobj.nPrice / 100;
                count += 2;

                Aobj.nAmount = data[count] * 256 + data[count + 1];
                Aobj.nAmount = Aobj.nAmount / 100;
                count += 2;

                // The text fields are read in this order: code, table, way, package, sequence,
                // unit, pdcode. This differs from the order of their length bytes, so a layout
                // change must keep both orders aligned.
                Encoding c = Encoding.Default;
                if (strlen_keylabel > 0)
                {
                    Aobj.Code = c.GetString(data, count, strlen_keylabel);
                    Aobj.Code = Aobj.Code.Trim();
                    count += strlen_keylabel;
                }
                else
                    Aobj.Code = string.Empty;



                
                if (strlen_tableno > 0)
                {
                    Aobj.cTableNo = c.GetString(data, count, strlen_tableno);
                    Aobj.cTableNo = Aobj.cTableNo.Trim();
                    count +=strlen_tableno;
                }
                else
                    Aobj.cTableNo = string.Empty;




                
                if (strlen_way > 0)
                {
                    Aobj.cWay = c.GetString(data, count, strlen_way);
                    Aobj.cWay = Aobj.cWay.Trim();
                   count +=strlen_way;

                }
                else
                    Aobj.cWay = string.Empty;



                
                if (strlen_packindex > 0)
                {
                    Aobj.cPackageNo = c.GetString(data, count, strlen_packindex);
                    Aobj.cPackageNo = Aobj.cPackageNo.Trim();
                    count +=strlen_packindex;

                }
                else
                    Aobj.cPackageNo = string.Empty;

                
                if (strlen_seqno > 0)
                {
                    Aobj.cSeqno = c.GetString(data, count, strlen_seqno);
                    Aobj.cSeqno = Aobj.cSeqno.Trim();
                    count +=strlen_seqno;
                }
                else
                    Aobj.cSeqno = string.Empty;

                 
                if (strlen_unit> 0)
                {
                    Aobj.cUnit = c.GetString(data, count, strlen_unit);
                    Aobj.cUnit = Aobj.cUnit.Trim();
                    count +=strlen_unit;

                }
                else
                    Aobj.cUnit = string.Empty;

                 
                if (strlen_pdcode> 0)
                {
                    Aobj.pdcode = c.GetString(data, count, strlen_pdcode);
                    Aobj.pdcode = Aobj.pdcode.Trim();
                    count += strlen_pdcode;
                }
                else
                    Aobj.pdcode = string.Empty;

                // Because the data type is assigned last, a failure earlier in the frame leaves
                // the previous DataType on Aobj.
                Aobj.DataType = w;

                Aobj.nChannel = nCh;

                Aobj.cOPTime = DateTime.Now.ToString(ClsGlobal.dtFormat);

            }
            catch (Exception ex)
            {
                Boundary.BRATANIA.ClsFormInfo.LogError(ex);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Writes a pdcode length byte, a line count byte, a flag byte, the pdcode bytes and the
        /// message bytes, and returns the index after the last byte written. Lengths are cast to
        /// byte, so values above 255 wrap.
        /// </summary>
        public static int ReturnCommandInfo4(byte[] data, int start,
          ClsCommandInfo Aobj )
        {


            int offset = start;

            // The length is counted in Encoding.Default bytes so that it matches the bytes copied
            // below, even when a character encodes to more than one byte.
            data[offset] = (byte)Encoding.Default.GetByteCount(Aobj.pdcode);
            offset ++;
            // A returnLineCount of -1 means the count byte carries the message length instead. It
            // is first set from the character count and corrected below to the encoded byte count.
            if (Aobj.returnLineCount == -1)
            {
                data[offset] = (byte)Aobj.returnMessage.Length;
            }
            else
            {
                data[offset] = (byte)Aobj.returnLineCount;
            }
            // The position is remembered so the count byte can be overwritten after the message is
            // encoded.
            int linecountindex = offset;
                offset++;
            data[offset] = (byte)Aobj.returnFlag;
            offset++;
            byte[] bytes;
            int i;
            // An empty pdcode writes no bytes, and its length byte above is 0.
            if ( Aobj.pdcode.Length > 0)
            {
                bytes = Encoding.Default.GetBytes(Aobj.pdcode);
                for (i = 0; i < bytes.Length; i++)
                {
                    data[offset + i] = bytes[i];
                }
                offset += bytes.Length;
            }

            
            if ( Aobj.returnMessage.Length > 0)
            {
                bytes = Encoding.Default.GetBytes(Aobj.returnMessage);

                if(Aobj.returnLineCount == -1)
                {
                    data[linecountindex] = (byte)bytes.Length;
                }
                    for (i = 0; i < bytes.Length; i++)
                {
                    data[offset + i] = bytes[i]; 
                }
                offset += bytes.Length;
            }

            return offset;
        }

        /// <summary>
        /// Writes a length byte, a flag byte and the message bytes, and returns the next free
        /// index. The length byte ends as the encoded byte count when a message is present, and 0
        /// when it is empty.
        /// </summary>
        public static int ReturnDishInfo(byte[] data, int start,
                ClsDishesInfo Aobj)
        {


            int offset = start;
            data[offset] = (byte)Aobj.returnMessage.Length;
            int linecountindex = offset;
            offset++;
            data[offset] = (byte)Aobj.returnFlag;
            offset++;


            if (Aobj.returnMessage.Length > 0)
            {
                byte[] bytes = Encoding.Default.GetBytes(Aobj.returnMessage);

                data[linecountindex] = (byte)bytes.Length;

                for (int i = 0; i < bytes.Length; i++)
                    {
                        data[offset + i] = bytes[i];
                    }
                    offset += bytes.Length;
            }

            return offset;
        }
        /// <summary>
        /// Writes the 4-byte prefix 0x09, master command, sub command, 0xff, then pdcode, and
        /// returns the next free index.
        /// </summary>
        public static int ReturnData(byte[] data, int start,
            byte masterCMD,byte subCMD,
            string pdcode)
        {
            int offset = start;

            data[offset] = 0x09;
            offset++;
            data[offset] = masterCMD;
            offset++;
            data[offset] = subCMD;
            offset++;
            data[offset] = 0xff;
            offset++;
             

            byte[] bytes = Encoding.Default.GetBytes(pdcode);
            for (int i = 0; i < bytes.Length; i++)
            {
                data[offset + i] = bytes[i];

            }

            offset += bytes.Length; 
            // Pads pdcode with spaces to at least 3 bytes. For "7", one byte is written and the
            // loop runs for i2 = 3 and 2, adding two spaces. Longer codes are not cut.
            for (int i2 = 3; i2 > bytes.Length; i2--)
            {
                data[offset] = 0x20;
                offset++;
            }
          
            return offset;
        }
        /// <summary>
        /// Decodes a query frame laid out as follows: channel at index 2, master command at 5,
        /// one-byte serial at 6, data type at 7, a nibble-packed byte, four more length bytes, then
        /// five text fields. Returns 4, the number of SendData header bytes it filled, or -1 after
        /// logging a failure.
        /// </summary>
        public static int AnalyseQueryDataSimple(byte[] data,
            int nBytesCount, byte[] SendData,
            ref int nDataType,
            ref ClsCommandInfo Aobj)
        {
            int offset = 0;
            try
            {
                Aobj.nChannel = data[2 + offset];
                byte codelen = data[3 + offset];
                Aobj.nSerial = 0;
                byte mastercmd;
                int index = 6 + offset;
                int index2 = 6 + offset;
                mastercmd = data[5 + offset];
                // The reply header echoes request bytes 0-2 and takes byte 4 as its fourth byte.
                for (int i = 0; i < 3; i++)
                {
                    SendData[i] = data[i + offset];
                }
                SendData[3] = data[4 + offset];



                index2 = index;
                Aobj.nSerial = data[index2];
                index2 = index2 + 1;
                byte w = 0;
                int strlen1 = 0;
                int strlen2 = 0;
                int strlen3 = 0;
                int strlen4 = 0;
                int strlen5 = 0;
                Encoding c = Encoding.Default;

                w = data[index2];
                index2 = index2 + 1;
                Aobj.commandtype = mastercmd;
                nDataType = w;
                // The upper nibble fills seperateNum and the lower nibble is the pdcode length,
                // 0-15. The other four lengths are full bytes.
                w = data[index2];
                w = (byte)(w >> 4);
                Aobj.seperateNum = w;
                w = data[index2];
                w = (byte)(w << 4);
                w = (byte)(w >> 4);
                strlen1 = w;
                index2 = index2 + 1;

                strlen2 = data[index2];
                index2 = index2 + 1;
                strlen3 = data[index2];
                index2 = index2 + 1;
                strlen4 = data[index2];
                index2 = index2 + 1;
                strlen5 = data[index2];
                index2 = index2 + 1;

                // Each text field is trimmed of whitespace and then has NUL characters removed, so
                // NUL padding does not reach the stored value.
                Aobj.pdcode = c.GetString(data, index2, strlen1);
                Aobj.pdcode = Aobj.pdcode.Trim();
                Aobj.pdcode = Aobj.pdcode.Replace("\0", "");
                index2 = index2 + strlen1;

                Aobj.param3 = c.GetString(data, index2, strlen2);
                Aobj.param3 = Aobj.param3.Trim();
                Aobj.param3 = Aobj.param3.Replace("\0", "");
                index2 = index2 + strlen2;

                Aobj.param4 = c.GetString(data, index2, strlen3);
                Aobj.param4 = Aobj.param4.Trim();
                Aobj.param4 = Aobj.param4.Replace("\0", "");
                index2 = index2 + strlen3;

                Aobj.param5 = c.GetString(data, index2, strlen4);
                Aobj.param5 = Aobj.param5.Trim();
                Aobj.param5 = Aobj.param5.Replace("\0", "");
                index2 = index2 + strlen4;

                Aobj.param6 = c.GetString(data, index2, strlen5);
                Aobj.param6 = Aobj.param6.Trim();
                Aobj.param6 = Aobj.param6.Replace("\0", "");
                index2 = index2 + strlen5;



            } catch (Exception exception) {
                Boundary.BRATANIA.ClsFormInfo.LogError(exception);
                return -1;
            }
            return 4;
        }
        /// <summary>
        /// Same header walk as AnalyseQueryDataSimple, but it returns results through ref
        /// parameters and decodes text as UTF-8. Between the data type and the lengths it reads a
        /// 2-byte record number, and it has four full-byte lengths. Returns 4 or -1.
        /// </summary>
        public static int AnalyseQueryDataDown(byte[] data,
            int nBytesCount, byte[] SendData,

            ref int nType,
             ref int nDataType,
            ref int nChannel,
            ref uint nSerial,
             ref int recordno,
            ref string strparam1,
            ref string strparam2,
            ref string strparam3,

            ref string strparam4 )
        {
            int offset = 0;
            try
            {
                nChannel = data[2 + offset];
                byte codelen = data[3 + offset];
                nSerial = 0;
                byte mastercmd;
                int index = 6 + offset;
                int index2 = 6 + offset;
                mastercmd = data[5 + offset];
                for (int i = 0; i < 3; i++)
                {
                    SendData[i] = data[i + offset];
                }
                SendData[3] = data[4 + offset];



                index2 = index;
                nSerial = data[index2];
                index2 = index2 + 1;
                byte w = 0;
                int strlen1 = 0;
                int strlen2 = 0;
                int strlen3 = 0;
                int strlen4 = 0;
                // UTF-8 is used here, while the other parsers use Encoding.Default, so the sender
                // must match each frame type.
                Encoding c = Encoding.UTF8;

                w = data[index2];
                index2 = index2 + 1;
                // Record number, high byte first. For example 0x00,0x0A gives 10.
                recordno = data[index2]* 256 + data[index2+1];
                index2 = index2 + 2;
                nType = mastercmd;
                nDataType = w;

                strlen1 = data[index2];
                index2 = index2 + 1;
                strlen2 = data[index2];
                index2 = index2 + 1;
                strlen3 = data[index2];
                index2 = index2 + 1;
                strlen4 = data[index2];
                index2 = index2 + 1;

                // The four parameters follow the length bytes back to back. Each is trimmed and
                // stripped of NUL characters as in the simple query parser.
                strparam1 = c.GetString(data, index2, strlen1);
                strparam1 = strparam1.Trim();
                strparam1 = strparam1.Replace("\0", "");
                index2 = index2 + strlen1;

                strparam2 = c.GetString(data, index2, strlen2);
                strparam2 = strparam2.Trim();
                strparam2 = strparam2.Replace("\0", "");
                index2 = index2 + strlen2;

                strparam3 = c.GetString(data, index2, strlen3);
                strparam3 = strparam3 .Trim();
                strparam3 = strparam3 .Replace("\0", "");
                index2 = index2 + strlen3;

                strparam4 = c.GetString(data, index2, strlen4);
                strparam4 = strparam4.Trim();
                strparam4 = strparam4.Replace("\0", "");
                index2 = index2 + strlen4;

            }
            catch (Exception exception)
            {
                Boundary.BRATANIA.ClsFormInfo.LogError(exception);
                return -1;
            }
            return 4;
        }
        
        
    }
}
