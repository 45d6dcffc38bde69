using System;

namespace DVRConfig
{
    /// <summary>A file on the recorder's card, with whether to download it and how far it got</summary>
    public class CFCardFileSpec
    {
        public string FileName;
        public uint FileSize;
        public DateTime StartDate;
        public TimeSpan Duration;
        public bool Download;
        public ushort Progress;
    };//CFCardFileSpec

}//DVRConfig namespace
