/*
 * Database-layer support code: an exception hierarchy whose specific types build their message by
 * prefixing a resource string to caller-supplied table text, static helpers in ClsCommon, and a
 * reader for XML configuration files. ClsCommon turns values into SQL literal text and
 * binary-searches DataTables that callers have already sorted by one to five key columns. It also
 * validates user input, pads integers, converts between DateTime and second-based timestamps
 * measured from a shared local-time epoch, and runs a stored procedure that raises
 * ClsRecordCanNotDeletedException when its flag comes back Y. ClsGetConfig loads its file in the
 * constructor and keeps the reader open; callers then query values by tag and call Close.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace DBAccess.BRATANIA
{
    /// <summary>
    /// 异常类基类
    /// </summary>
    public class ClsBRATENOException : ApplicationException
    {
        /// <summary>
        /// 异常类基类
        /// </summary>
        /// <param name="Message"></param>
        public ClsBRATENOException(string Message)
            : base(Message)
        {
        }
    }

    /// <summary>
    /// 数据库操作异常类
    /// </summary>
    public class ClsDBOperationException : ClsBRATENOException
    {
        /// <summary>
        /// 数据库操作异常类
        /// </summary>
        /// <param name="Message"></param>
        public ClsDBOperationException(string Message) : base(Message) { }
    }

    /// <summary>
    /// 记录已经存在异常类
    /// </summary>
    public class ClsRecordIsExistException : ClsDBOperationException
    {
        /// <summary>
        /// 记录已经存在异常类
        /// </summary>
        /// <param name="AtableInfo"></param>
        public ClsRecordIsExistException(string AtableInfo) : base(SCANER.Properties.CommResource.rsAddExist + AtableInfo) { }
    }

    /// <summary>
    /// 记录不存在异常类
    /// </summary>
    public class ClsRecordNoExistException : ClsDBOperationException
    {
        /// <summary>
        /// 记录不存在异常类
        /// </summary>
        /// <param name="AtableInfo"></param>
        public ClsRecordNoExistException(string AtableInfo) : base(SCANER.Properties.CommResource.rsNoRecord + AtableInfo) { }
    }

    /// <summary>
    /// 记录被使用无法删除异常类
    /// </summary>
    public class ClsRecordCanNotDeletedException : ClsDBOperationException
    {
        /// <summary>
        /// 记录被使用无法删除异常类
        /// </summary>
        /// <param name="AtableInfo"></param>
        public ClsRecordCanNotDeletedException(string AtableInfo) : base(SCANER.Properties.CommResource.rsRecordIsUsed + AtableInfo) { }
        /// <summary>
        /// 记录被使用无法删除异常类
        /// </summary>
        /// <param name="AUsedMessage"></param>
        /// <param name="AtableInfo"></param>
        public ClsRecordCanNotDeletedException(string AUsedMessage, string AtableInfo) : base(AUsedMessage + AtableInfo) { }
    }

    /// <summary>
    /// 记录被主表使用异常类
    /// </summary>
    public class ClsRecordLostFKException : ClsDBOperationException
    {
        /// <summary>
        /// 记录被主表使用异常类
        /// </summary>
        /// <param name="AtableInfo"></param>
        public ClsRecordLostFKException(string AtableInfo) : base(SCANER.Properties.CommResource.rsValueLostinReferenceTable + AtableInfo) { }
        /// <summary>
        /// 记录被主表使用异常类
        /// </summary>
        /// <param name="Amessage1"></param>
        /// <param name="Amessage2"></param>
        public ClsRecordLostFKException(string Amessage1, string Amessage2) : base(Amessage1 + Amessage2) { }
    }

    /// <summary>
    /// 数据检查异常类
    /// </summary>
    public class ClsDataCheckException : ClsDBOperationException
    {
        /// <summary>
        /// 数据检查异常类
        /// </summary>
        /// <param name="message"></param>
        public ClsDataCheckException(string message) : base(message) { }
    }

    /// <summary>
    /// 公共方法类
    /// </summary>
    public class ClsCommon
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ClsCommon()
        {
        }

        /// <summary>
        /// 将用于SQL语句的字符串内容调整正确
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static string GetSqlString(int Value)
        {
            // Integers go into SQL unquoted, as the number's text in the current culture; for
            // example, 42 becomes 42.
            return Value.ToString();
        }

        /// <summary>
        /// 将用于SQL语句的字符串内容调整正确
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static string GetSqlString(long Value)
        {
            // Same as the int overload: long values are emitted unquoted.
            return Value.ToString();
        }

        /// <summary>
        /// 将用于SQL语句的字符串内容调整正确
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static string GetSqlString(double Value)
        {
            // Fixed-point format with exactly four decimals and no group separators, rounding the
            // value; for example, 3.14159 gives 3.1416 and 2 gives 2.0000. The decimal separator
            // comes from the current culture.
            string vTemp = Value.ToString("f4");
            // A dot in the text means the culture already writes a dot as its decimal separator,
            // so the number is kept as it is apart from removing commas.
            if (vTemp.IndexOf(".") >= 0)
            {
                vTemp = vTemp.Replace(",", "");
            }
            else
            {
                // Otherwise the culture's separator is a comma, so for example 2,5000 becomes
                // 2.5000, which is the dot form that SQL numeric literals use.
                vTemp = vTemp.Replace(",", ".");
            }
            return vTemp;
        }

        /// <summary>
        /// 将用于SQL语句的字符串内容调整正确
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static string GetSqlString(string Value)
        {
            // A null reference becomes the unquoted keyword null, so the statement stores SQL NULL
            // rather than text.
            if (Value == null) return "null";
            // Surrounding whitespace is dropped and every single quote is doubled before the value
            // is wrapped in quotes. For example, " it's " yields 'it''s', so the embedded quote
            // cannot end the literal.
            string vTemp = Value.Trim();
            vTemp = vTemp.Replace("'", "''");
            return "'" + vTemp + "'";
        }

        /// <summary>
        /// 将用于SQL语句的日期内容调整正确
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static string GetSqlString(DateTime Value)
        {
            // A DateTime with zero ticks, which equals DateTime.MinValue, is treated as no date
            // and written as SQL null.
            if (System.DateTime.Equals(Value, new System.DateTime(0))) return "null";
            // Every other value is quoted using the shared format string ClsGlobal.dtFormat.
            return "'" + Value.ToString(ClsGlobal.dtFormat) + "'";
        }

        /// <summary>
        /// 将用于SQL语句的日期内容调整正确
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="DateFormat"></param>
        /// <returns></returns>
        public static string GetSqlString(DateTime Value, string DateFormat)
        {
            // Same zero-ticks rule as the overload above, but here the caller chooses the format,
            // for example "yyyy-MM-dd".
            if (System.DateTime.Equals(Value, new System.DateTime(0))) return "null";
            return "'" + Value.ToString(DateFormat) + "'";
        }

        /// <summary>
        /// 在一个已经按单一字段字符串排序的数据集中查找单一字符串字段值符合要求的记录号集，规则是从KeyValue开始，后面连续相同的数据按记录号正序排列
        /// </summary>
        /// <param name="SortTable"></param>
        /// <param name="KeyField"></param>
        /// <param name="KeyValue"></param>
        /// <returns></returns>
        public static int FindKeyValueBySortDataset(DataTable SortTable, string KeyField, string KeyValue)
        {
            // Binary search over rows that the caller has already sorted ascending on KeyField, in
            // an order consistent with case-insensitive String.Compare; no sorting is done here.
            DataRowCollection vRows = SortTable.Rows;
            int vLowPos = 0;
            // On an empty table vHighPos is -1, the loop is skipped, and 0 is returned even though
            // no row exists, so callers must check Rows.Count first. A one-row table returns 0
            // without any comparison.
            int vHighPos = vRows.Count - 1;
            int vMaxPos = 0;
            // The Max and Min clamps below keep both bounds inside the current range, so the loop
            // ends when the bounds meet, and the row at that final position is never compared.
            while (vLowPos < vHighPos)
            {
                vMaxPos = (vLowPos + vHighPos) / 2;
                // Equality uses ordinal, case-sensitive ==, while the direction test below is
                // case-insensitive. A matching midpoint is returned at once, and it need not be
                // the first of several equal rows.
                if (vRows[vMaxPos][KeyField].ToString() == KeyValue)
                {
                    return vMaxPos;
                }
                else
                {
                    // A row greater than the key means the key lies to the left; otherwise the
                    // search moves right.
                    if (String.Compare(vRows[vMaxPos][KeyField].ToString(), KeyValue, true) > 0)
                    {
                        vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                    }
                    else
                    {
                        vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                    }
                }
            }
            // This is reached only without a match: it is the position where the bounds met, which
            // may hold a smaller or larger key, so the caller must test the row. For keys A, C, E,
            // searching D visits mid 1 (C < D), sets low to 2 and returns 2 (E); searching B sets
            // high to 0 and returns 0 (A).
            return vLowPos;
        }

        /// <summary>
        /// 单一字符串字段值排序的数据集中查找符合要求的记录号集
        /// </summary>
        /// <param name="SortTable"></param>
        /// <param name="KeyField"></param>
        /// <param name="KeyValue"></param>
        /// <returns></returns>
        public static int FindKeyValueBySortDataset(DataTable SortTable, string KeyField, int KeyValue)
        {
            // Same search as the string overload, but each cell is read through ToString and
            // int.Parse, so the table must be sorted numerically. A cell that does not parse, such
            // as DBNull with its empty text, throws FormatException.
            DataRowCollection vRows = SortTable.Rows;
            int vLowPos = 0;
            int vHighPos = vRows.Count - 1;
            int vMaxPos = 0;
            while (vLowPos < vHighPos)
            {
                vMaxPos = (vLowPos + vHighPos) / 2;
                if (int.Parse(vRows[vMaxPos][KeyField].ToString()) == KeyValue)
                {
                    return vMaxPos;
                }
                else
                {
                    if (int.Parse(vRows[vMaxPos][KeyField].ToString()) > KeyValue)
                    {
                        vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                    }
                    else
                    {
                        vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                    }
                }
            }
            // Without a match this is the meeting position, not a hit; for example, keys 10, 20,
            // 30 searched for 25 visit mid 1 (20 < 25), set low to 2 and return row 2 (30).
            return vLowPos;
        }

        /// <summary>
        /// 二个字符串字段值排序的数据集中查找符合要求的记录号集
        /// </summary>
        /// <param name="SortTable"></param>
        /// <param name="KeyField1"></param>
        /// <param name="KeyField2"></param>
        /// <param name="KeyValue1"></param>
        /// <param name="KeyValue2"></param>
        /// <returns></returns>
        public static int FindKeyValueBySortDataset(DataTable SortTable, string KeyField1, string KeyField2, string KeyValue1, string KeyValue2)
        {
            // Rows must be sorted by KeyField1 and then by KeyField2. The comparison is
            // lexicographic, so KeyField2 only decides the direction when KeyField1 ties
            // case-insensitively.
            DataRowCollection vRows = SortTable.Rows;
            int vLowPos = 0;
            int vHighPos = vRows.Count - 1;
            int vMaxPos = 0;
            while (vLowPos < vHighPos)
            {
                vMaxPos = (vLowPos + vHighPos) / 2;
                // A hit needs both fields equal under case-sensitive ==.
                if (vRows[vMaxPos][KeyField1].ToString() == KeyValue1 && vRows[vMaxPos][KeyField2].ToString() == KeyValue2)
                {
                    return vMaxPos;
                }
                else
                {
                    if (System.String.Compare(vRows[vMaxPos][KeyField1].ToString(), KeyValue1, true) > 0)
                    {
                        vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                    }
                    else if (System.String.Compare(vRows[vMaxPos][KeyField1].ToString(), KeyValue1, true) == 0)
                    {
                        // Ties on the first field fall to the second field; a second field that is
                        // not greater than KeyValue2 moves the search right.
                        if (System.String.Compare(vRows[vMaxPos][KeyField2].ToString(), KeyValue2, true) > 0)
                        {
                            vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                        }
                        else
                        {
                            vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                        }
                    }
                    else
                    {
                        vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                    }
                }
            }
            // The no-match result is the meeting position, as in the single-key overload. For
            // example, rows (A,1), (A,3), (B,1) searched for (A,2): mid 1 has an equal A and 3 >
            // 2, so high becomes 0 and row 0 (A,1) is returned.
            return vLowPos;
        }

        /// <summary>
        /// 二个字符串字段值及整数字段值排序的数据集中查找符合要求的记录号集
        /// </summary>
        /// <param name="SortTable"></param>
        /// <param name="KeyField1"></param>
        /// <param name="KeyField2"></param>
        /// <param name="KeyValue1"></param>
        /// <param name="KeyValue2"></param>
        /// <returns></returns>
        public static int FindKeyValueBySortDataset(DataTable SortTable, string KeyField1, string KeyField2, string KeyValue1, int KeyValue2)
        {
            // Same lexicographic search, with a string first key and an integer second key parsed
            // from each cell with int.Parse.
            DataRowCollection vRows = SortTable.Rows;
            int vLowPos = 0;
            int vHighPos = vRows.Count - 1;
            int vMaxPos = 0;
            while (vLowPos < vHighPos)
            {
                vMaxPos = (vLowPos + vHighPos) / 2;
                if (vRows[vMaxPos][KeyField1].ToString() == KeyValue1 && int.Parse(vRows[vMaxPos][KeyField2].ToString()) == KeyValue2)
                {
                    return vMaxPos;
                }
                else
                {
                    if (System.String.Compare(vRows[vMaxPos][KeyField1].ToString(), KeyValue1, true) > 0)
                    {
                        vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                    }
                    else if (System.String.Compare(vRows[vMaxPos][KeyField1].ToString(), KeyValue1, true) == 0)
                    {
                        // This is reached only when KeyField1 ties. The numeric comparison means
                        // the second column must be sorted as numbers, so 9 precedes 10.
                        if (int.Parse(vRows[vMaxPos][KeyField2].ToString()) > KeyValue2)
                        {
                            vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                        }
                        else
                        {
                            vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                        }
                    }
                    else
                    {
                        vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                    }
                }
            }
            return vLowPos;
        }

        /// <summary>
        /// 整数及字符串字段值排序的数据集中查找符合要求的记录号集
        /// </summary>
        /// <param name="SortTable"></param>
        /// <param name="KeyField1"></param>
        /// <param name="KeyField2"></param>
        /// <param name="KeyValue1"></param>
        /// <param name="KeyValue2"></param>
        /// <returns></returns>
        public static int FindKeyValueBySortDataset(DataTable SortTable, string KeyField1, string KeyField2, int KeyValue1, string KeyValue2)
        {
            // Integer first key and string second key. KeyField1 cells are parsed up to three
            // times per step, and every visited cell must be a valid integer.
            DataRowCollection vRows = SortTable.Rows;
            int vLowPos = 0;
            int vHighPos = vRows.Count - 1;
            int vMaxPos = 0;
            while (vLowPos < vHighPos)
            {
                vMaxPos = (vLowPos + vHighPos) / 2;
                if (int.Parse(vRows[vMaxPos][KeyField1].ToString()) == KeyValue1 && vRows[vMaxPos][KeyField2].ToString() == KeyValue2)
                {
                    return vMaxPos;
                }
                else
                {
                    if (int.Parse(vRows[vMaxPos][KeyField1].ToString()) > KeyValue1)
                    {
                        vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                    }
                    else if (int.Parse(vRows[vMaxPos][KeyField1].ToString()) == KeyValue1)
                    {
                        // Within a group with an equal integer, the string field is compared
                        // case-insensitively to pick the side.
                        if (System.String.Compare(vRows[vMaxPos][KeyField2].ToString(), KeyValue2, true) > 0)
                        {
                            vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                        }
                        else
                        {
                            vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                        }
                    }
                    else
                    {
                        vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                    }
                }
            }
            return vLowPos;
        }

        /// <summary>
        /// 二个整数字段值排序的数据集中查找符合要求的记录号集
        /// </summary>
        /// <param name="SortTable"></param>
        /// <param name="KeyField1"></param>
        /// <param name="KeyField2"></param>
        /// <param name="KeyValue1"></param>
        /// <param name="KeyValue2"></param>
        /// <returns></returns>
        public static int FindKeyValueBySortDataset(DataTable SortTable, string KeyField1, string KeyField2, int KeyValue1, int KeyValue2)
        {
            // Both keys are integers, so the sort must be numeric on KeyField1 and then on
            // KeyField2.
            DataRowCollection vRows = SortTable.Rows;
            int vLowPos = 0;
            int vHighPos = vRows.Count - 1;
            int vMaxPos = 0;
            while (vLowPos < vHighPos)
            {
                vMaxPos = (vLowPos + vHighPos) / 2;
                if (int.Parse(vRows[vMaxPos][KeyField1].ToString()) == KeyValue1 && int.Parse(vRows[vMaxPos][KeyField2].ToString()) == KeyValue2)
                {
                    return vMaxPos;
                }
                else
                {
                    if (int.Parse(vRows[vMaxPos][KeyField1].ToString()) > KeyValue1)
                    {
                        vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                    }
                    else if (int.Parse(vRows[vMaxPos][KeyField1].ToString()) == KeyValue1)
                    {
                        if (int.Parse(vRows[vMaxPos][KeyField2].ToString()) > KeyValue2)
                        {
                            vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                        }
                        else
                        {
                            vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                        }
                    }
                    else
                    {
                        vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                    }
                }
            }
            // This is the meeting position when no row matches both integers. For example, rows
            // (1,5), (2,1), (2,7) searched for (2,3): mid 1 is (2,1), the first keys tie and 1 <
            // 3, so low becomes 2 and row 2 (2,7) is returned.
            return vLowPos;
        }

        /// <summary>
        /// 三个字符串字段值排序的数据集中查找符合要求的记录号集
        /// </summary>
        /// <param name="SortTable"></param>
        /// <param name="KeyField1"></param>
        /// <param name="KeyField2"></param>
        /// <param name="KeyField3"></param>
        /// <param name="KeyValue1"></param>
        /// <param name="KeyValue2"></param>
        /// <param name="KeyValue3"></param>
        /// <returns></returns>
        public static int FindKeyValueBySortDataset(DataTable SortTable, string KeyField1, string KeyField2, string KeyField3, string KeyValue1, string KeyValue2, string KeyValue3)
        {
            // Three string keys are compared lexicographically, each case-insensitively for the
            // direction and case-sensitively for the match.
            DataRowCollection vRows = SortTable.Rows;
            int vLowPos = 0;
            int vHighPos = vRows.Count - 1;
            int vMaxPos = 0;
            while (vLowPos < vHighPos)
            {
                vMaxPos = (vLowPos + vHighPos) / 2;
                if (vRows[vMaxPos][KeyField1].ToString() == KeyValue1 && vRows[vMaxPos][KeyField2].ToString() == KeyValue2 && vRows[vMaxPos][KeyField3].ToString() == KeyValue3)
                {
                    return vMaxPos;
                }
                else
                {
                    if (System.String.Compare(vRows[vMaxPos][KeyField1].ToString(), KeyValue1, true) > 0)
                    {
                        vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                    }
                    else if (System.String.Compare(vRows[vMaxPos][KeyField1].ToString(), KeyValue1, true) == 0)
                    {
                        if (System.String.Compare(vRows[vMaxPos][KeyField2].ToString(), KeyValue2, true) > 0)
                        {
                            vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                        }
                        else if (System.String.Compare(vRows[vMaxPos][KeyField2].ToString(), KeyValue2, true) == 0)
                        {
                            // The third key decides only when the first two tie; a value that is
                            // not greater moves the search right.
                            if (System.String.Compare(vRows[vMaxPos][KeyField3].ToString(), KeyValue3, true) > 0)
                            {
                                vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                            }
                            else
                            {
                                vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                            }
                        }
                        else
                        {
                            vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                        }
                    }
                    else
                    {
                        vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                    }
                }
            }
            return vLowPos;
        }

        /// <summary>
        /// 整数及四个字符串字段值排序的数据集中查找符合要求的记录号集
        /// </summary>
        /// <param name="SortTable"></param>
        /// <param name="KeyField1"></param>
        /// <param name="KeyField2"></param>
        /// <param name="KeyField3"></param>
        /// <param name="KeyField4"></param>
        /// <param name="KeyField5"></param>
        /// <param name="KeyValue1"></param>
        /// <param name="KeyValue2"></param>
        /// <param name="KeyValue3"></param>
        /// <param name="KeyValue4"></param>
        /// <param name="KeyValue5"></param>
        /// <returns></returns>
        public static int FindKeyValueBySortDataset(DataTable SortTable, string KeyField1, string KeyField2, string KeyField3, string KeyField4, string KeyField5, int KeyValue1, string KeyValue2, string KeyValue3, string KeyValue4, string KeyValue5)
        {
            // Integer first key followed by four string keys. The nesting below extends the same
            // lexicographic rule by one level per key, and a match needs all five equal.
            DataRowCollection vRows = SortTable.Rows;
            int vLowPos = 0;
            int vHighPos = vRows.Count - 1;
            int vMaxPos = 0;
            while (vLowPos < vHighPos)
            {
                vMaxPos = (vLowPos + vHighPos) / 2;
                if (int.Parse(vRows[vMaxPos][KeyField1].ToString()) == KeyValue1 && vRows[vMaxPos][KeyField2].ToString() == KeyValue2 && vRows[vMaxPos][KeyField3].ToString() == KeyValue3 && vRows[vMaxPos][KeyField4].ToString() == KeyValue4 && vRows[vMaxPos][KeyField5].ToString() == KeyValue5)
                {
                    return vMaxPos;
                }
                else
                {
                    if (int.Parse(vRows[vMaxPos][KeyField1].ToString()) > KeyValue1)
                    {
                        vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                    }
                    else if (int.Parse(vRows[vMaxPos][KeyField1].ToString()) == KeyValue1)
                    {
                        if (System.String.Compare(vRows[vMaxPos][KeyField2].ToString(), KeyValue2, true) > 0)
                        {
                            vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                        }
                        else if (System.String.Compare(vRows[vMaxPos][KeyField2].ToString(), KeyValue2, true) == 0)
                        {
                            if (System.String.Compare(vRows[vMaxPos][KeyField3].ToString(), KeyValue3, true) > 0)
                            {
                                vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                            }
                            else if (System.String.Compare(vRows[vMaxPos][KeyField3].ToString(), KeyValue3, true) == 0)
                            {
                                if (System.String.Compare(vRows[vMaxPos][KeyField4].ToString(), KeyValue4, true) > 0)
                                {
                                    vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                                }
                                else if (System.String.Compare(vRows[vMaxPos][KeyField4].ToString(), KeyValue4, true) == 0)
                                {
                                    // Deepest level: with the first four keys tied, a fifth field
                                    // that is not greater than KeyValue5 moves the search right,
                                    // including a value that differs only in letter case.
                                    if (System.String.Compare(vRows[vMaxPos][KeyField5].ToString(), KeyValue5, true) > 0)
                                    {
                                        vHighPos = Math.Max((vMaxPos - 1), vLowPos);
                                    }
                                    else
                                    {
                                        vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                                    }
                                }
                                else
                                {
                                    vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                                }
                            }
                            else
                            {
                                vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                            }
                        }
                        else
                        {
                            vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                        }
                    }
                    else
                    {
                        vLowPos = Math.Min((vMaxPos + 1), vHighPos);
                    }
                }
            }
            // This is the meeting position when the five-key match fails, so callers must still
            // test that row.
            return vLowPos;
        }

        /// <summary>
        /// 数字类型验证
        /// </summary>
        /// <param name="InputString"></param>
        /// <returns></returns>
        public static bool CheckIsDigit(string InputString)
        {
            // Trim throws NullReferenceException on a null argument. Empty or whitespace-only
            // input is rejected before any parsing.
            if (InputString.Trim().Length == 0) return false;
            else
            {
                try
                {
                    // int.Parse uses the current culture; it accepts a leading sign and rejects
                    // decimals and values outside Int32. For example, "-12" passes, while "12.5"
                    // and "3000000000" fail. Any exception becomes false.
                    int.Parse(InputString.Trim());
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// double类型验证
        /// </summary>
        /// <param name="InputString"></param>
        /// <returns></returns>
        public static bool CheckIsDouble(string InputString)
        {
            if (InputString.Trim().Length == 0) return false;
            else
            {
                try
                {
                    // double.Parse uses the current culture with its default float and thousands
                    // styles, so "1e3" passes, and so does "1,000.5" in a culture that groups with
                    // commas.
                    double.Parse(InputString.Trim());
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 验证E-Mail地址输入
        /// </summary>
        /// <param name="MailAddress"></param>
        /// <returns></returns>
        public static bool CheckMailAddressInput(string MailAddress)
        {
            string vInputStr = MailAddress;
            int vAtPos = -1;
            int vDotPos = -1;

            if (vInputStr.Length < 5) return false;

            for (int i = 0; i < vInputStr.Length; i++)
            {
                // Only ASCII letters, digits, underscore, @ and dot are allowed, so a hyphen or a
                // space fails at once. The loop keeps the index of the last dot and of the last @.
                char ChrI = vInputStr[i];
                if (!((ChrI >= 'a' && ChrI <= 'z') || (ChrI <= 'Z' && ChrI >= 'A') || (ChrI >= '0' && ChrI <= '9') || ChrI == '_' || ChrI == '@' || ChrI == '.'))
                {
                    return false;
                }
                if (ChrI == '.') vDotPos = i;
                if (ChrI == '@') vAtPos = i;
            }
            // Both characters must be present, and neither may sit at index 0.
            if (vDotPos < 1 || vAtPos < 1) return false;
            if (vInputStr.Length - vDotPos < 3 || vInputStr.Length - vAtPos < 4) return false;

            return true;
        }

        /// <summary>
        /// 对输入的字符串进行MD5的32位字符串加密处理
        /// </summary>
        /// <param name="rs"></param>
        /// <returns></returns>
        public static string EncryptMD5Hash(string rs)
        {
            // The result comes entirely from ClsEncryption.StringToMD5Hash; this method adds
            // nothing.
            return ClsEncryption.StringToMD5Hash(rs);
        }

        /// <summary>
        /// 对输入的字符串进行MD5的16位字符串加密处理
        /// </summary>
        /// <param name="rs"></param>
        /// <returns></returns>
        public static string EncryptMD5Hash16(string rs)
        {
            // Delegates unchanged to ClsEncryption.StringToMD5Hash16.
            return ClsEncryption.StringToMD5Hash16(rs);
        }

        /// <summary>
        /// 将整型数值按照长度要求转换成字符串
        /// </summary>
        /// <param name="InputInt"></param>
        /// <param name="InputLen"></param>
        /// <returns></returns>
        public static string GetIntLenStr(int InputInt, int InputLen)
        {
            // Pads the decimal text of InputInt with leading zeros up to InputLen characters. Text
            // that is already that long or longer is returned unchanged and is never cut.
            string vTempStr = InputInt.ToString().Trim();
            string OutputStr = vTempStr;

            if (vTempStr.Length >= InputLen) return vTempStr;

            // The loop runs InputLen minus the current length times; for example, 42 with length 5
            // adds three zeros, giving 00042.
            for (int i = 0; i <= (InputLen - vTempStr.Length - 1); i++)
            {
                OutputStr = "0" + OutputStr;
            }

            return OutputStr;
        }

        /// <summary>
        /// 检查记录是否被其他表引用，被引用时抛出异常
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="idvalue"></param>
        public static void check_FKUSED(string tablename, string idvalue)
        {

            // Asks the stored procedure sp_check_keyUsed whether idvalue in tablename is still
            // referenced. The connection comes from ClsGlobal.objDataConnect, and the using block
            // disposes only the command.
            using (OleDbCommand check_FKUSEDCommand = new OleDbCommand("sp_check_keyUsed", ClsGlobal.objDataConnect.getConnection()))
            {
                check_FKUSEDCommand.CommandType = CommandType.StoredProcedure;
                ClsGlobal.objDataConnect.setTransaction(check_FKUSEDCommand);

                // OleDb binds parameters by position, not by name, so these Add calls must stay in
                // the procedure's parameter order: table name, code value, then the flag.
                OleDbParameter params_tablename = check_FKUSEDCommand.Parameters.Add("@table_name", OleDbType.VarChar, 50);
                params_tablename.Direction = ParameterDirection.Input;
                params_tablename.Value = tablename;
                OleDbParameter params_codevalue = check_FKUSEDCommand.Parameters.Add("@code_value", OleDbType.VarChar, 50);
                params_codevalue.Direction = ParameterDirection.Input;
                params_codevalue.Value = idvalue;
                // One-character output flag that the procedure fills in; its value is read only
                // after ExecuteNonQuery.
                OleDbParameter params_flag = check_FKUSEDCommand.Parameters.Add("@flag", OleDbType.VarChar, 1);
                params_flag.Direction = ParameterDirection.Output;
                params_flag.Value = string.Empty;
                check_FKUSEDCommand.ExecuteNonQuery();
                // Only the exact string Y throws, with resource message rsRecordIsUsed2 and empty
                // table info. Any other flag, including DBNull, returns normally and lets the
                // caller continue.
                if (params_flag.Value.Equals("Y")) throw new ClsRecordCanNotDeletedException(SCANER.Properties.CommResource.rsRecordIsUsed2, "");
            }
        }

        /// <summary>
        /// 选择下拉框离开焦点事件处理
        /// </summary>
        /// <param name="inputCombox"></param>
        /// <param name="warningstr"></param>
        public static void comboxLeave(System.Windows.Forms.ComboBox inputCombox, string warningstr)
        {
            // Acts only when no item is selected; an existing selection is left alone.
            if (inputCombox.SelectedIndex < 0)
            {
                string inputStr = inputCombox.Text.Trim();
                // Empty text is accepted silently, leaving the box with no selection.
                if (inputStr.Length == 0) return;

                // Items.IndexOf looks for an item equal to the trimmed text, so it finds string
                // items with exactly that text and case.
                int vIndex = inputCombox.Items.IndexOf(inputStr);
                if (vIndex < 0)
                {
                    // For unknown text, the method warns, returns focus to the box and selects its
                    // text so the user can retype.
                    System.Windows.Forms.MessageBox.Show(warningstr, SCANER.Properties.CommResource.rsWarning, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    inputCombox.Focus();
                    inputCombox.SelectAll();
                }
                else
                {
                    // Known text becomes the selection, so SelectedIndex and SelectedItem agree
                    // with what was typed.
                    inputCombox.SelectedIndex = vIndex;
                }
            }
        }

        /// <summary>
        /// 1970年1月1日
        /// </summary>
        public static DateTime dtStartTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

        /// <summary>
        /// 将时间戳转换为标准时间
        /// </summary>      
        /// <returns></returns>
        public static DateTime GetTime(string timeStamp)
        {
            // The timestamp is in whole seconds. Appending seven zeros multiplies it by
            // 10,000,000, the number of ticks per second; for example, "90" becomes 900000000
            // ticks, which is 90 seconds. Non-numeric text throws FormatException.
            long ticks = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(ticks);
            // The span is added to dtStartTime, the 1970-01-01 epoch converted to the machine's
            // local time once, when the class initializes.
            return dtStartTime.Add(toNow);
        }

        /// <summary>
        /// 将标准时间转换为时间戳（秒）
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static long GetTimeSeconds(DateTime time)
        {
            // Inverse of GetTime: the seconds elapsed since dtStartTime, with the cast truncating
            // toward zero. For example, 90.9 seconds gives 90, and times before the epoch give
            // negative values.
            return (long)(time - dtStartTime).TotalSeconds;
        }

        /// <summary>
        /// 将标准时间转换为时间戳（毫秒）
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static long GetTimeMilliSeconds(DateTime time)
        {
            // Same as GetTimeSeconds but in milliseconds, dropping fractions of a millisecond.
            return (long)(time - dtStartTime).TotalMilliseconds;
        }
    }

    /// <summary>
    /// 读取配置文件数据
    /// </summary>
    public class ClsGetConfig
    {
        /// <summary>
        /// 数据连接配置文件参数
        /// </summary>
        public string sProvider;

        /// <summary>
        /// 数据连接配置文件参数
        /// </summary>
        public string sDatabaseName;

        /// <summary>
        /// 数据连接配置文件参数
        /// </summary>
        public string sDatabaseServer;

        /// <summary>
        /// 数据连接配置文件参数
        /// </summary>
        public string sDatabaseUser;

        /// <summary>
        /// 数据连接配置文件参数
        /// </summary>
        public string sDatabasePassword;

        /// <summary>
        /// 读取XML的类
        /// </summary>
        public System.Xml.XmlDocument doc;

        /// <summary>
        /// 读取XML的类
        /// </summary>
        public System.Xml.XmlTextReader reader;

        /// <summary>
        /// 读取XML的类
        /// </summary>
        public System.Xml.XmlNodeList list;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="configType"></param>
        public ClsGetConfig(string configType)
        {
            // The path is built from ClsGlobal.xmlConfigPath and configType; for example,
            // configType db reads xmlConfigPath/ini/dbconfig.xml.
            string sFilePath;
            //配置文件路径

            sFilePath = ClsGlobal.xmlConfigPath + "/ini/" + configType + "config.xml";

            doc = new System.Xml.XmlDocument();
            reader = new System.Xml.XmlTextReader(sFilePath);
            // A null resolver stops the reader from fetching external DTDs or entities that the
            // file may reference.
            reader.XmlResolver = null;
            // If loading fails, the reader is closed and the original exception is rethrown with
            // its stack. On success the reader stays open until Close is called.
            try
            {
                doc.Load(reader);
            }
            catch
            {
                reader.Close();
                throw;
            }
        }

        /// <summary>
        /// 关闭XML读取类
        /// </summary>
        public void Close()
        {
            // Releases the file reader. Because doc is already in memory, the lookup methods still
            // work after Close.
            reader.Close();
        }

        /// <summary>
        /// 获取数据库参数信息
        /// </summary>
        public void GetDatabaseConfig()
        {
            // Each setting is the inner text of the first element with that tag anywhere in the
            // file. A missing tag gives a null list item and a NullReferenceException. The shared
            // list field is overwritten on every lookup.
            list = doc.GetElementsByTagName("provider");
            sProvider = list[0].InnerText;

            list = doc.GetElementsByTagName("server");
            sDatabaseServer = list[0].InnerText;

            list = doc.GetElementsByTagName("database");
            sDatabaseName = list[0].InnerText;

            list = doc.GetElementsByTagName("user");
            sDatabaseUser = list[0].InnerText;

            list = doc.GetElementsByTagName("password");
            sDatabasePassword = list[0].InnerText;
        }

        /// <summary>
        /// 获取配置文件中某配置项的参数
        /// </summary>
        /// <param name="sTagName"></param>
        public string GetConfigByName(string sTagName)
        {
            // The initial value is always replaced. The tag name is trimmed and matched
            // case-sensitively against the first matching element, and a missing tag throws
            // NullReferenceException, as in GetDatabaseConfig.
            string sValues = " ";

            list = doc.GetElementsByTagName(sTagName.Trim());
            sValues = list[0].InnerText;

            return sValues;
        }
    }
}
