using System;

namespace DVRConfig
{
    /// <summary>The last known state of an IP address and whether a connection is wanted</summary>
    internal class ConnectionStateCache
    {
        public ConnectionState state;
        public bool connect;
    }
}
