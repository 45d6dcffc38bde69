using System;
using StackLtd.Framework;
using System.IO;

namespace DVRConfig
{
    class VideoFile
    {
        public static bool IsMPEG2File(string FileName)
        {
            // The comparison is exact and the extension is lower-cased first, so ".MPG" matches.
            string[] extensions = new string[] { ".mp2", ".m2v", ".mpg", ".m2p" };

            // An empty or invalid file name makes FileInfo throw instead of returning false.
            string ext = new FileInfo(FileName).Extension;
            ext = ext.ToLower();
            foreach (string extension in extensions)
            {
                if (ext == extension)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The span between the first and the last pack's SCR (system clock reference, 90 kHz) of an
        /// MPEG-2 program stream, looked for in the first and the last 64 KiB of the file. Zero when
        /// either end has no MPEG-2 pack header.
        /// </summary>
        public static TimeSpan GetVideoDuration(string FileName)
        {
            using (FileStream fs = File.OpenRead(FileName))
            {
                byte[] head = new byte[Math.Min(fs.Length, 65536)];
                byte[] tail = new byte[head.Length];
                fs.Read(head, 0, head.Length);
                fs.Seek(-tail.Length, SeekOrigin.End);
                fs.Read(tail, 0, tail.Length);
                long first = FindSCR(head, true);
                long last = FindSCR(tail, false);
                // The SCR base has 33 bits, so the difference is taken modulo 2^33 to pass a wrap.
                return first < 0 || last < 0 ? TimeSpan.Zero : TimeSpan.FromTicks(((last - first) & 0x1FFFFFFFFL) * 1000 / 9);
            }
        }

        // Pack header: 00 00 01 BA, then '01', SCR[32..30], marker, SCR[29..15], marker, SCR[14..0],
        // marker, SCR extension, marker. Returns -1 when no complete one is found.
        private static long FindSCR(byte[] b, bool first)
        {
            for (int n = 0; n <= b.Length - 10; n++)
            {
                int i = first ? n : b.Length - 10 - n;
                if (b[i] == 0 && b[i + 1] == 0 && b[i + 2] == 1 && b[i + 3] == 0xBA && (b[i + 4] & 0xC0) == 0x40)
                    return ((long)(b[i + 4] & 0x38) << 27) | ((long)(b[i + 4] & 3) << 28) | ((long)b[i + 5] << 20) | ((long)(b[i + 6] & 0xF8) << 12) | ((long)(b[i + 6] & 3) << 13) | ((long)b[i + 7] << 5) | ((long)b[i + 8] >> 3);
            }
            return -1;
        }
    }
}
