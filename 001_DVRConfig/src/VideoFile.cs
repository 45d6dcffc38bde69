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
            string[] files = new string[] { ".mp2", ".m2v", ".mpg", ".m2p" };

            // An empty or invalid file name makes FileInfo throw instead of returning false.
            string ext = new FileInfo(FileName).Extension;
            ext = ext.ToLower();
            for (int i = 0; i < files.Length; ++i)
            {
                string file = files[i];
                if (ext == file)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
