namespace DVRConfig
{
    /// <summary>Interface a list of channel items</summary>
    internal interface IChannelList
    {
        bool ChannelUsed(string chName);

        bool CategoryUsed(string category);
    };
}//DVRConfig namespace
