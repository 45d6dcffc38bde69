namespace DVRConfig
{
    /// <summary>The card status as the recorder reports it, with sizes in megabytes</summary>
    public class CFCardStatus
    {
        public bool CardPresent;
        public bool Formatted;
        public bool DMASupport;
        public uint TotalSize;
        public uint FreeSpace;
    };//CFCardStatus

}//DVRConfig namespace
