/*
 * Converts strings with symmetric ciphers and MD5 hashes. The AES pair uses a key and IV supplied
 * by the caller and Base64 text. The DES pair uses a fixed key and IV built into each method and
 * uppercase hex text; ClsDataConnect uses this pair for the stored connection string. The DES pair
 * returns its input unchanged on any failure, while the AES pair lets exceptions through. The two
 * MD5 helpers return either the full hash as 32 lowercase hex characters or 16 uppercase hex
 * characters from the middle of the hash.
 */
using System;
using System.Text;
using System.Security.Cryptography;
namespace DBAccess.BRATANIA
{
	#region COMMENT
    //***************************************************************
    // File			:	ClsEncryption
    // System		:	BRATANIA
    // SubSystem	:	BRATANIA0
    // Description	:	加密条码处理
    // Version		:	1.00
	//***************************************************************
	#endregion
    public class ClsEncryption
    {
        public ClsEncryption()
        {
        }
        /// <summary>
        /// AES加密算法
        /// </summary>
        public static string AesEncrypt(string s, string sKey,string iv)
        {
            using (AesCryptoServiceProvider cryptography = new AesCryptoServiceProvider())
            {
                if (sKey == null)
                {
                    throw new Exception("Key为空null");
                }
                if (sKey.Length != 16)
                {
                    throw new Exception("Key长度不是16位");
                }
                byte[] inputByteArray = Encoding.UTF8.GetBytes(s);
                // 设置密钥及密钥向量
                cryptography.Key =Encoding.ASCII.GetBytes(sKey);
                // Encoding.Default depends on the machine's code page under .NET Framework, so an
                // IV with non-ASCII characters may produce different bytes on different machines.
                cryptography.IV =Encoding.Default.GetBytes(iv);
                using (ICryptoTransform transform = cryptography.CreateEncryptor())
                using (System.IO.MemoryStream mStream = new System.IO.MemoryStream())
                using (CryptoStream cStream = new CryptoStream(mStream, transform, CryptoStreamMode.Write))
                {
                    cStream.Write(inputByteArray, 0,inputByteArray.Length);
                    // FlushFinalBlock writes the padded last block; without it the output would
                    // miss that block.
                    cStream.FlushFinalBlock();
                    byte[] ret= mStream.ToArray();
                    return Convert.ToBase64String(ret, 0, ret.Length);
                }
            }
        }
        //AES解密方法
        public static string AesDecrypt(string s, string sKey,string iv)
        {
            using (AesCryptoServiceProvider cryptography = new AesCryptoServiceProvider())
            {
                byte[] inputByteArray=Convert.FromBase64String(s);
                // 设置密钥及密钥向量
                cryptography.Key = Encoding.ASCII.GetBytes(sKey);
                cryptography.IV = Encoding.Default.GetBytes(iv);
                using (ICryptoTransform transform = cryptography.CreateDecryptor())
                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
                    cryptoStream.FlushFinalBlock();
                    byte[] ret = memoryStream.ToArray();
                    return Encoding.UTF8.GetString(ret);
                }
            }
         }
        //des加密算法
        public static string Encrypt(string sToEncrypt)
        {
            //des key
            byte[] Key = { 1, 2, 3, 4, 5, 6, 7, 8 };
            //des iv
            byte[] IV = { 1, 2, 3, 4, 5, 6, 7, 8 };
            
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            try
            {
                byte[] inputByteArray = Encoding.Default.GetBytes(sToEncrypt);
                provider.Key =Key;
                provider.IV =IV;
                System.IO.MemoryStream mStream = new System.IO.MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream,provider.CreateEncryptor(), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0,inputByteArray.Length);
                cStream.FlushFinalBlock();
                System.Text.StringBuilder ret =new System.Text.StringBuilder();
                foreach (byte b in mStream.ToArray())
                {
                    ret.AppendFormat("{0:X2}", b);
                }
                return ret.ToString();
            }
            catch
            {
                return sToEncrypt;
            }
            finally
            {
                provider = null;
            }
        }

        //des解密算法
        public static string Decrypt(string sToDecrypt)
        {
            byte[] Key = { 1, 2, 3, 4, 5, 6, 7, 8 };
            byte[] IV = { 1, 2, 3, 4, 5, 6, 7, 8 };
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            try
            {
                byte[] inputByteArray = new byte[sToDecrypt.Length / 2];
                for (int x = 0; x < sToDecrypt.Length / 2; x++)
                {
                    int i = (Convert.ToInt32(sToDecrypt.Substring(x * 2, 2), 16));
                    inputByteArray[x] = (byte)i;
                }
                provider.Key =Key;
                provider.IV = IV;
                System.IO.MemoryStream mStream = new System.IO.MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream,provider.CreateDecryptor(), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.Default.GetString(mStream.ToArray());
            }
            catch
            {
                return sToDecrypt;
            }
            finally
            {
                provider = null;
            }
        }
        //md5算法
        public static string StringToMD5Hash(string inputString)
        {
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                byte[] result = md5.ComputeHash(Encoding.UTF8.GetBytes(inputString));
                StringBuilder strbuilder = new StringBuilder();
                for (int i = 0; i < result.Length; i++)
                {
                    strbuilder.AppendFormat("{0:x2}", result[i]);
                }
                return strbuilder.ToString();
            }
        }
        //只拿16位md5算法
         public static string StringToMD5Hash16(string ConvertString)
         {

             MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

             string t2 = BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(ConvertString)), 4, 8);

             t2 = t2.Replace("-", "");

             return t2;

         }






    }
}
