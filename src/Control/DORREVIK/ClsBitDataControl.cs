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
            string text = string.Empty;
            for (int i = 0; i < length; i++)
            {
                text = text + " 0x" + Convert.ToString(b2[i], 16);
            }
            return text;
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
            int num = 0;
            if ((command.Length < length || b2.Length < length) && command.Length != b2.Length)
            {
                num = command.Length - b2.Length;
            }
            else
            {
                System.Text.ASCIIEncoding aSCIIEncoding = new System.Text.ASCIIEncoding();
                byte[] bytes = aSCIIEncoding.GetBytes(command);
                int num2 = Math.Min(bytes.Length, b2.Length);
                num2 = Math.Min(length, num2);
                for (int i = 0; i < num2; i++)
                {
                    if (bytes[i] != b2[i])
                    {
                        num = (int)bytes[i] - (int)b2[i];
                        break;
                    }
                }
            }
            return num;
        }
        /// <summary>
        /// 填补字符串，将右边补位空格或者右端截取到指定的长度
        /// </summary>
        public static string FillString(string inputstr, int len)
        {
            if (len == -1) return inputstr;
            System.Text.Encoding defaultEncoding = System.Text.Encoding.Default;
            byte[] bytes = defaultEncoding.GetBytes(inputstr);
            int num = bytes.Length;
            if (num >= len)
                return defaultEncoding.GetString(bytes, 0, len);

            string text = defaultEncoding.GetString(bytes);
            string text2 = new string(' ', len - num);
            text += text2.Substring(0, len - num);
            return text;
        }
        /// <summary>
        /// 填补字符串，将左边补位空格或者左端截取到指定的长度
        /// </summary>
        public static string FillStringLeft(string inputstr, int len)
        {
            System.Text.Encoding defaultEncoding = System.Text.Encoding.Default;
            byte[] bytes = defaultEncoding.GetBytes(inputstr);
            int num = bytes.Length;
            if (num >= len)
                return defaultEncoding.GetString(bytes, 0, len);

            string text = defaultEncoding.GetString(bytes);
            string text2 = new string(' ', len - num);
            text = text2.Substring(0, len - num) + text;
            return text;
        }
        /// <summary>
        /// 截取字符串，从输入的字符串中起始点开始截取，截取指定的长度，如果超过总长度，采用剩余的长度，只截取一次
        /// </summary>
        public static string getSubString(string inputstr, int start, int sublen)
        {
            System.Text.Encoding defaultEncoding = System.Text.Encoding.Default;
            byte[] bytes = defaultEncoding.GetBytes(inputstr);
            int num = bytes.Length;
            if (num <= start)
            {
                return string.Empty;
            }
            if (num >= start + sublen)
                return defaultEncoding.GetString(bytes, start, sublen);

            return defaultEncoding.GetString(bytes, start, num - start);
        }
    }
}
