using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace DVRConfig
{
    /// <summary>Delegate for connection event handlers</summary>
    internal delegate void EthernetDVRConnectionEventHandler(object sender, EthernetDVRConnectionEventArgs e);
}//DVRConfig namespace
