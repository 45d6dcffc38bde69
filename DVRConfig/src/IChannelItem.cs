using System.Runtime.InteropServices;

namespace DVRConfig
{
    /// <summary>Interface for a channel item</summary>
    internal interface IChannelItem
    {
        /// <summary>
        /// GFXParamInfo is returned from the getter, which has no setter on this interface.
        /// </summary>
        GFXParamInfo Info { get; }
        /// <summary>
        /// U1 marshals the result as a single byte when crossing into unmanaged code.
        /// </summary>
        [return : MarshalAs(UnmanagedType.U1)]
        bool Parse(string cfgLine);
    };
}//DVRConfig namespace
