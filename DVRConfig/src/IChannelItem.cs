namespace DVRConfig
{
    /// <summary>Interface for a channel item</summary>
    internal interface IChannelItem
    {
        /// <summary>
        /// GFXParamInfo is returned from the getter, which has no setter on this interface.
        /// </summary>
        GFXParamInfo Info { get; }
        bool Parse(string cfgLine);
    };
}//DVRConfig namespace
