/*
 * Hashes text with MD5 and keeps a slice of the uppercase hex digest, so that a machine code
 * entered by a user can be checked against it. GetMD5HashString produces that slice, and
 * VerifyMD5Hash recomputes it and compares it with the supplied value.
 */
using System;
using System.Security.Cryptography;

namespace LicenseModelLib
{
    /// <summary>
    /// 为了API的安全性，将所有的检查参数存入此类内而不是暴露出去，此类用于对用于注册的机器码进行md5加密以及对比是否与用户输入的匹配
    /// </summary>
    public static class NCGMD5 
    {
        private static Byte[] GetMD5HashFromString(string original)
        {
            //transform the data and return the hash value
            MD5 mD5 = new MD5CryptoServiceProvider();
            // Encoding.Default follows the platform's default encoding, so non-ASCII input can
            // give different bytes, and therefore a different hash, on another system.
            Byte[] arrayOfByte = System.Text.Encoding.Default.GetBytes(original);
            Byte[] arrayOfByteMD5 = mD5.ComputeHash(arrayOfByte);
            return arrayOfByteMD5;
        }

        //md5加密
        private static Byte[] GetMD5HashFromFile(string file_name)
        {
            using (System.IO.FileStream file = new System.IO.FileStream(file_name, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                Byte[] retVal = GetMD5HashFromStream(file);
                file.Close();
                return retVal;
            }
        }

        //md5加密
        private static Byte[] GetMD5HashFromStream(System.IO.Stream inputStream)
        {
            // Rewinds first so the hash covers the whole stream, which requires a seekable stream.
            inputStream.Position = 0;
            using (MD5 md5Hasher = new MD5CryptoServiceProvider())
            {
                Byte[] retVal = md5Hasher.ComputeHash(inputStream);
                md5Hasher.Clear();
                return retVal;
            }
        }

        private static string ConvertByteArrayToString(byte[] input, bool isBit16 = false)
        {
            string str = "";
            foreach (byte b in input)
            {
                //x2是把字符串格式化成2长度的且大写的16进制数填充，比如9=09，1B=1B
                str += b.ToString("X2").ToUpper();
            }
            // An MD5 digest is 16 bytes, giving 32 hex characters; with isBit16 only the 10
            // characters at indexes 8 to 17 are kept.
            if (isBit16)
                str = str.Substring(8, 10);
            return str;
        }

        private static string BuildMD5String(Byte[] data)
        {
            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // Lowercase x2 here, unlike the uppercase ConvertByteArrayToString, so the two
                // formats differ under ordinal comparison.
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString(); // Return the hexadecimal string.
        }

        /// <summary>
        /// 获取输入 的md5,由于Js插件那边 网页在md5加密时 自动将字母变成大写，只允许输入大写字符或数字导致16进制的数必须为0~25这26个
        /// 故转换成如下方式
        /// </summary>
        public static string GetMD5HashString(string input)
        {
            input.Replace("-", string.Empty);
            byte[] retVal = GetMD5HashFromString(input);
            // The returned value is the 10-character uppercase slice that VerifyMD5Hash compares
            // against.
            return ConvertByteArrayToString(retVal, true);
        }

        /// <summary>
        /// md5加密对比
        /// </summary>
        public static bool VerifyMD5Hash(string sourceData, string hashData)
        {
            // Hash the input.
            string hashOfInput = GetMD5HashString(sourceData);

            // Create a StringComparer an compare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            // Case is ignored, so a lowercase hashData with the right characters still matches; a
            // null hashData compares as unequal and gives false.
            if (0 == comparer.Compare(hashOfInput, hashData))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
