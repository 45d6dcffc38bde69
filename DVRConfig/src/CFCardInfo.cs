namespace DVRConfig
{
    /// <summary>Info about the CF Card</summary>
    internal struct CFCardInfo
    {
        /// <summary>
        /// All fields are value types or strings, so a default instance reads as absent with zero
        /// sizes.
        /// </summary>
        public bool present;         // Is CF Card present
        public string volumeLabel;   // Label on CF Card
        public string Format;        // File format (fat, fat32, ntfs...)
        public long totalSize;       // Total size on CF Card
        public long freeSpace;       // Free space on CF Card
        public long usedSpace;       // Used space on CF Card
    };//CFCardInfo

}//DVRConfig namespace
