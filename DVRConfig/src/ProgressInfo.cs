namespace DVRConfig
{
    /// <summary>The connection and card file a download progress report is about</summary>
    internal class ProgressInfo
    {
        public DVRConnection Connection;
        public uint FileNo;

        public ProgressInfo(DVRConnection connection, uint fileNo)
        {
            Connection = connection;
            FileNo = fileNo;
        }
    }
}
