/*
 * Carries the recorder's Ethernet info and the connection state it reached to connection event
 * handlers. Both values are set once in the constructor and exposed only through read-only
 * properties.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace DVRConfig
{
    /// <summary>Delegate for connection event handlers</summary>
    internal delegate void EthernetDVRConnectionEventHandler(object sender, EthernetDVRConnectionEventArgs e);

    /// <summary>The recorder and the state its connection reached</summary>
    internal class EthernetDVRConnectionEventArgs : EventArgs
    {
        private EthernetInfo info;
        /// <summary>
        /// ConnectionState is a flag set, so this value may combine several bits, such as Connected
        /// with AlreadyConnected.
        /// </summary>
        private ConnectionState state;

        public EthernetDVRConnectionEventArgs(EthernetInfo info, ConnectionState state)
        {
            this.info = info;
            this.state = state;
        }

        public EthernetInfo Info
        {
            get { return info; }
        }

        public ConnectionState State
        {
            get { return state; }
        }
    }
}//DVRConfig namespace
