/*
 * Converts strings and byte arrays to and from Base64 text. It works either directly on UTF-8
 * bytes or after passing the data through the DES helpers in EncryptUtil with a key and IV from
 * the caller. The encrypted string pair and the encrypted byte pair must not be mixed: the string
 * path adds a line break before encrypting and strips one after decrypting, while the byte path
 * keeps the data exactly.
 */
using System;
using System.Text;

namespace GalriVo
{
    public class Base64Plus
    {
        /// <summary>
        /// 字符串转换为Base64编码的字符串
        /// </summary>
        public static string ToBase64(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            return Convert.ToBase64String(b);
        }

        /// <summary>
        /// Base64编码转换为字符串
        /// </summary>
        public static string FromBase64(string s)
        {
            // Convert.FromBase64String throws FormatException on text that is not valid Base64,
            // and Encoding.UTF8.GetBytes in ToBase64 throws on a null string.
            byte[] b = Convert.FromBase64String(s);
            return Encoding.UTF8.GetString(b);
        }

        /// <summary>
        /// 字符串加密成Base64编码
        /// </summary>
        public static string ToBase64Encrypted(string s, byte[] key, byte[] iv)
        {
            string atest = Convert.ToBase64String(EncryptUtil.encrypt(s, key, iv));
            return atest;
        }

        /// <summary>
        /// Base64解密,并返回解密后的字符
        /// </summary>
        /// <param name="s">Base64编码的字符</param>
        /// <returns>解密后的字符</returns>
        public static string FromBase64Encrypted(string s, byte[] key, byte[] iv)
        {
            return EncryptUtil.decrypt(Convert.FromBase64String(s), key, iv);
        }

        /// <summary>
        /// 字符数组加密成Base64编码
        /// </summary>
        public static string ToBase64Encrypted(byte[] bytes, byte[] key, byte[] iv)
        {
            // No line break is added here, so decoding this output with the string overload of
            // FromBase64Encrypted could trim a trailing newline from the original bytes.
            byte[] btest = EncryptUtil.encryptByte(bytes, key, iv);
            string atest = Convert.ToBase64String(btest);
            return atest;
        }

        /// <summary>
        /// Base64解密，并返回解密后的字符数组
        /// </summary>
        /// <param name="s">Base64编码的字符</param>
        /// <returns>解密后的字符数组</returns>
        public static byte[] FromBase64Encrypted(string s, byte[] key, byte[] iv, out byte[] bytes)
        {
            // The decrypted array is both returned and written to the out parameter, and both
            // refer to the same array.
            bytes = EncryptUtil.decryptByte(Convert.FromBase64String(s), key, iv);
            return bytes;
        }
    }
}
