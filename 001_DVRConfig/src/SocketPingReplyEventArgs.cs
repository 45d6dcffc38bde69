using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace DVRConfig
{
    /// <summary>Delegate for ping result event handlers</summary>
    internal delegate void SocketPingResultEventHandler(object sender, SocketPingResultEventArgs e);
}//DVRConfig namespace
