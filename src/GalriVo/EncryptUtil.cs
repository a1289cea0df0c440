/*
 * Wraps DES encryption, turning text or raw bytes into ciphertext and back with a key and IV that
 * must each be 8 bytes. Every method builds a fresh DESCryptoServiceProvider, so calls share no
 * state. The provider's default CBC mode with PKCS7 padding makes every output a multiple of 8
 * bytes. The string pair writes text with WriteLine and decrypt removes that one line break, so
 * encrypt must be paired with decrypt, and encryptByte with decryptByte.
 */
using System.Linq;

using System.Security.Cryptography;
using System.IO;
using UnityEngine;

namespace GalriVo
{
    public class EncryptUtil
    {
        /// <summary>
        /// Round-trips a sample string with ASCII key and IV strings, then logs the raw ciphertext
        /// read as UTF-8 and the recovered text.
        /// </summary>
        public static void test()
        {
            string key = "12345678";
            string iv = "87654321";
            byte[] bytes = encrypt("abcdefg", key, iv);
            Debug.Log(System.Text.Encoding.UTF8.GetString(bytes));

            string de = decrypt(bytes, key, iv);
            Debug.Log(de);
        }

        // key 和 iv 为8位ASCII字符串
        public static byte[] encrypt(string content, string key, string iv)
        {
            // ASCII gives one byte per character, so an 8-character string yields the 8-byte DES
            // key or IV. Any other length makes the Key or IV setter throw.
            byte[] ivBts = System.Text.Encoding.ASCII.GetBytes(iv);
            byte[] keyBts = System.Text.Encoding.ASCII.GetBytes(key);
            return encrypt(content, keyBts, ivBts);
        }

        // 支持byte[]的key 和 iv
        public static byte[] encrypt(string content, byte[] key, byte[] iv)
        {
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            provider.IV = iv;
            provider.Key = key;
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, provider.CreateEncryptor(), CryptoStreamMode.Write);

            StreamWriter stwriter = new StreamWriter(cStream);
            // WriteLine appends Environment.NewLine, so "abcdefg" becomes 8 or 9 UTF-8 bytes and,
            // after PKCS7 padding, 16 bytes of ciphertext.
            stwriter.WriteLine(content);
            // Closing the writer also closes the CryptoStream, which writes the final padded
            // block. Reading mStream before this would miss that block, and ToArray still works
            // after the MemoryStream is closed.
            stwriter.Close();
            cStream.Close();

            byte[] bts = mStream.ToArray();
            mStream.Close();
            return bts;
        }

        public static byte[] encryptByte(byte[] content, byte[] key, byte[] iv)
        {
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            provider.IV = iv;
            provider.Key = key;
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, provider.CreateEncryptor(), CryptoStreamMode.Write);

            cStream.Write(content, 0, content.Length);
            // Closing flushes the last padded block into mStream. Empty input still produces one
            // full 8-byte block of padding.
            cStream.Close();

            byte[] bts = mStream.ToArray();
            mStream.Close();
            return bts;
        }

        public static byte[] decryptByte(byte[] bytes, byte[] key, byte[] iv)
        {
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            provider.IV = iv;
            provider.Key = key;
            MemoryStream mStream = new MemoryStream(bytes);
            CryptoStream cStream = new CryptoStream(mStream, provider.CreateDecryptor(), CryptoStreamMode.Read);

            MemoryStream outStream = new MemoryStream();
            byte[] buffer = new byte[128];
            // Reads in 128-byte chunks until Read returns 0, and the decryptor strips the padding.
            // A wrong key or damaged input usually surfaces as a CryptographicException when the
            // final block is checked.
            int read = cStream.Read(buffer, 0, 128);
            while (read > 0)
            {
                outStream.Write(buffer, 0, read);
                read = cStream.Read(buffer, 0, 128);
            }
            cStream.Close();
            mStream.Close();

            byte[] ret = outStream.ToArray();
            outStream.Close();
            return ret;
        }

        // 输入key 和 iv 8位字符串
        public static string decrypt(byte[] bytes, string key, string iv)
        {
            byte[] ivBts = System.Text.Encoding.ASCII.GetBytes(iv);
            byte[] keyBts = System.Text.Encoding.ASCII.GetBytes(key);
            return decrypt(bytes, keyBts, ivBts);
        }

        // 支持byte[]的key 和 iv
        public static string decrypt(byte[] bytes, byte[] key, byte[] iv)
        {
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            provider.Key = key;
            provider.IV = iv;
            MemoryStream mStream = new MemoryStream(bytes);
            CryptoStream cStream = new CryptoStream(mStream, provider.CreateDecryptor(), CryptoStreamMode.Read);
            StreamReader dstream = new StreamReader(cStream);

            string str = dstream.ReadToEnd();
            // Removes the single line break that encrypt added, testing "\r\n" first so a Windows
            // newline is dropped whole. Only one break is removed, so text that itself ended in a
            // newline keeps it.
            if (str.EndsWith("\r\n", System.StringComparison.Ordinal)) str = str.Substring(0, str.Length - 2);
            else if (str.EndsWith("\n", System.StringComparison.Ordinal)) str = str.Substring(0, str.Length - 1);
            dstream.Close();
            cStream.Close();
            mStream.Close();
            return str;
        }

        /// <summary>
        /// Returns a new random 8-byte IV from a provider that is used only for this.
        /// </summary>
        public static byte[] generateIV()
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.GenerateIV();
            return des.IV;
        }
    }
}
