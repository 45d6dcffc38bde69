namespace DVRConfig
{
    /// <summary>
    /// One request or reply of the recorder protocol. Length is the number of bytes in Data.
    /// </summary>
    public struct DVR2Message
    {
        public byte ID;
        public byte Command;
        public byte Status;     // 0 = success
        public ushort Length;
        public byte[] Data;     // null when there is no payload
    }
}
