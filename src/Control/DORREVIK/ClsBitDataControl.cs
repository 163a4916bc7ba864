/*
 * Converts between strings and fixed-width byte fields: a hex dump of received bytes, a prefix
 * compare of a command string against a byte buffer, right or left padding to a byte width, and a
 * substring taken by byte offset. Widths and offsets count bytes of Encoding.Default, or of ASCII
 * in the compare, rather than characters.
 */
using System;
namespace Control.DORREVIK
{
    /// <summary>
    /// 二进制转换类
    /// </summary>
    public class ClsBitDataControl
    {
        /// <summary>
        /// 获取字节数组的十六进制字符串
        /// </summary>
        public static string GetAsciiString(byte[] b2, int length)
        {
            // Each byte adds " 0x" and its lowercase hex with no zero padding, so {5, 255} gives "
            // 0x5 0xff"; length must not exceed b2.Length.
            string hex = string.Empty;
            for (int i = 0; i < length; i++)
            {
                hex = hex + " 0x" + Convert.ToString(b2[i], 16);
            }
            return hex;
        }
        /// <summary>  
        /// 比较字符串 
        /// </summary>  
        /// <param name="command">输入字符串</param>  
        /// <param name="b2">输入字节数组</param>  
        /// <param name="length">比较长度</param>  
        /// <returns>结果</returns>  
        public static int MemoryCompareFore(string command, byte[] b2, int length)
        {
            int diff = 0;
            // If either side is shorter than length and their lengths differ, only the length
            // difference is returned: "AB" against a 5-byte buffer with length 4 gives -3.
            // Otherwise the first differing byte decides: "AB" against {0x41, 0x43} gives 'B' -
            // 'C' = -1, and 0 means the compared prefix matches.
            if ((command.Length < length || b2.Length < length) && command.Length != b2.Length)
            {
                diff = command.Length - b2.Length;
            }
            else
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                byte[] bytes = asciiEncoding.GetBytes(command);
                int compareLength = Math.Min(bytes.Length, b2.Length);
                compareLength = Math.Min(length, compareLength);
                for (int i = 0; i < compareLength; i++)
                {
                    if (bytes[i] != b2[i])
                    {
                        diff = bytes[i] - b2[i];
                        break;
                    }
                }
            }
            return diff;
        }
        /// <summary>
        /// 填补字符串，将右边补位空格或者右端截取到指定的长度
        /// </summary>
        public static string FillString(string inputstr, int len)
        {
            // A width of -1 returns the input unchanged. Otherwise "ab" at width 4 gives "ab  ",
            // and "abcdef" keeps its first 4 bytes, "abcd".
            if (len == -1) return inputstr;
            System.Text.Encoding defaultEncoding = System.Text.Encoding.Default;
            byte[] bytes = defaultEncoding.GetBytes(inputstr);
            int byteLength = bytes.Length;
            if (byteLength >= len)
                return defaultEncoding.GetString(bytes, 0, len);

            return defaultEncoding.GetString(bytes) + new string(' ', len - byteLength);
        }
        /// <summary>
        /// 填补字符串，将左边补位空格或者左端截取到指定的长度
        /// </summary>
        public static string FillStringLeft(string inputstr, int len)
        {
            // Works like FillString with the spaces on the left, so "12" at width 4 gives "  12";
            // longer input keeps its first len bytes, and there is no -1 case.
            System.Text.Encoding defaultEncoding = System.Text.Encoding.Default;
            byte[] bytes = defaultEncoding.GetBytes(inputstr);
            int byteLength = bytes.Length;
            if (byteLength >= len)
                return defaultEncoding.GetString(bytes, 0, len);

            return new string(' ', len - byteLength) + defaultEncoding.GetString(bytes);
        }
        /// <summary>
        /// 截取字符串，从输入的字符串中起始点开始截取，截取指定的长度，如果超过总长度，采用剩余的长度，只截取一次
        /// </summary>
        public static string getSubString(string inputstr, int start, int sublen)
        {
            System.Text.Encoding defaultEncoding = System.Text.Encoding.Default;
            byte[] bytes = defaultEncoding.GetBytes(inputstr);
            int byteLength = bytes.Length;
            // start and sublen are byte offsets: for "ABCDEF", start 2 with sublen 3 gives "CDE",
            // start 4 with sublen 5 gives the remaining "EF", and a start of 6 or more gives an
            // empty string.
            if (byteLength <= start)
            {
                return string.Empty;
            }
            if (byteLength >= start + sublen)
                return defaultEncoding.GetString(bytes, start, sublen);

            return defaultEncoding.GetString(bytes, start, byteLength - start);
        }
    }
}
