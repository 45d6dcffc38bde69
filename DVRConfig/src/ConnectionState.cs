using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace DVRConfig
{
    /// <summary>State of a DVR connection</summary>
    [Flags]
    internal enum ConnectionState : ushort
    {
        /// <summary>
        /// Zero is the empty flag set, so testing HasFlag(Unknown) is always true.
        /// </summary>
        Unknown             = 0x0000,
        Disconnected        = 0x0001,
        Connected           = 0x0002,
        TimedOut            = 0x0004,
        LoadFailed          = 0x0008,
        /// <summary>
        /// Each state owns one bit; a new state needs the next unused power of two within ushort.
        /// </summary>
        Connecting          = 0x0010,
        AlreadyConnected    = 0x0020,
        Disconnecting       = 0x0040,
        /// <summary>A connect is under way.</summary>
        Busy                = Connecting,
        /// <summary>The recorder is already connected, which is normally through USB.</summary>
        USBConnection       = AlreadyConnected
    };//ConnectionState
}//DVRConfig namespace
