using System.Runtime.InteropServices;

namespace DVRConfig
{
    /// <summary>Interface a list of channel items</summary>
    internal interface IChannelList
    {
        /// <summary>
        /// Both checks return bool marshalled as one byte, matching Parse on IChannelItem.
        /// </summary>
        [return : MarshalAs(UnmanagedType.U1)]
        bool ChannelUsed(string chName);

        [return : MarshalAs(UnmanagedType.U1)]
        bool CategoryUsed(string category);
    };
}//DVRConfig namespace
