/*
 * Turns each character into a capital initial: ASCII is upper-cased, and other characters are
 * looked up by their two-byte GB2312 code among ascending range starts.
 */
using System.Text;

namespace Control.BRATANIA
{
    /// <summary>
    /// 汉字拼音首字母
    /// </summary>
    public class ClsChSFirstControl
    {
        //GB2312一级汉字按拼音排序，各声母的起始区位码
        private static readonly int[] areacode = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481, 55290 };
        private const string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// 取汉字串的拼音首字母，非汉字原样保留（字母转大写）
        /// </summary>
        public static string GetChineseSpell(string strText)
        {
            if (strText == null) return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (char c in strText)
            {
                sb.Append(GetCharSpell(c));
            }
            return sb.ToString();
        }

        private static char GetCharSpell(char c)
        {
            if (c < 128) return char.ToUpper(c);
            byte[] bytes = Encoding.GetEncoding("gb2312").GetBytes(c.ToString());
            // Characters that do not encode as two bytes are kept as they are.
            if (bytes.Length < 2) return c;
            // Lead byte times 256 plus trail byte gives one comparable code.
            int code = bytes[0] * 256 + bytes[1];
            for (int i = 0; i < 26; i++)
            {
                // Entries i and i+1 bound letter i; equal neighbours leave that letter
                // unreachable.
                if (code >= areacode[i] && code < areacode[i + 1]) return letters[i];
            }
            // Codes outside every range keep the original character.
            return c;
        }
    }
}
