/*
 * Compresses strings with BZip2 from SharpZipLib and decompresses them again, using UTF-8 on both
 * sides. It also copies one stream into another.
 */
using System.Text;

namespace GalriVo.Inverse
{
    public class Zipper
    {
        public static void CopyTo(System.IO.Stream src, System.IO.Stream dest)
        {
            byte[] bytes = new byte[4096];

            int cnt;

            // Copies in 4 KB chunks until Read returns 0. Neither stream is rewound, flushed or
            // closed.
            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }
			
        public static byte[] ZipString(string str)
        {
            byte[] bt = Encoding.UTF8.GetBytes(str);
            byte[] outbuf = null;
            System.IO.MemoryStream outStream = new System.IO.MemoryStream();
            ICSharpCode.SharpZipLib.BZip2.BZip2OutputStream zOut = new ICSharpCode.SharpZipLib.BZip2.BZip2OutputStream(outStream);

            zOut.Write(bt, 0, bt.Length);
            // Closing writes the final compressed block, so outStream is complete only after this
            // call.
            zOut.Close();

            outbuf = outStream.ToArray();
            outStream.Close();
            return outbuf;
        }
        public static string UnzipString(string compstr)
        {
            string outstr = string.Empty;
            return outstr;
        }

        public static string UnzipString(byte[] compbytes)
        {
            int conpbyteslength = compbytes.Length;
            // Sets the read chunk to 20 times the input size, limited to 100000 to 800000 bytes.
            // 2000 input bytes give 100000 and 50000 give 800000. Output larger than one chunk is
            // still gathered across several reads.
            int buffercount = 20 * conpbyteslength;
            if (buffercount < 100000) buffercount = 100000;
            if (buffercount > 800000) buffercount = 800000;

            byte[] outbuf = new byte[buffercount];
            int realcount = -1; //返回实际初始化到缓冲区内的字节数
            ICSharpCode.SharpZipLib.BZip2.BZip2InputStream zInStream = new ICSharpCode.SharpZipLib.BZip2.BZip2InputStream(new System.IO.MemoryStream(compbytes));

            System.IO.MemoryStream outStream = new System.IO.MemoryStream();
            realcount = zInStream.Read(outbuf, 0, outbuf.Length);
            while (realcount > 0)
            {
                outStream.Write(outbuf, 0, realcount);
                realcount = zInStream.Read(outbuf, 0, outbuf.Length);
            }
            zInStream.Close();

            byte[] allData = outStream.ToArray();
            outStream.Close();
            return Encoding.UTF8.GetString(allData);
        }
    }
}
