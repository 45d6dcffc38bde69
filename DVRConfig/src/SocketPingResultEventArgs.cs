/*
 * Carries one ping outcome to handlers: the address text and whether it answered. Both are set
 * once in the constructor and read only through get-only properties, so handlers cannot change
 * what was reported.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace DVRConfig
{
    /// <summary>Delegate for ping result event handlers</summary>
    internal delegate void SocketPingResultEventHandler(object sender, SocketPingResultEventArgs e);

    /// <summary>The address pinged and whether it answered</summary>
    internal class SocketPingResultEventArgs : EventArgs
    {
        private string ipAddress;
        private bool success;

        /// <summary>
        /// ipAddress is stored unchecked, so a null or malformed value reaches handlers as given.
        /// </summary>
        public SocketPingResultEventArgs(string ipAddress, bool success)
        {
            this.ipAddress = ipAddress;
            this.success = success;
        }

        public string IPAddress
        {
            get { return ipAddress; }
        }

        public bool Success
        {
            get { return success; }
        }
    }
}//DVRConfig namespace
