using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace DVRConfig
{
    /// <summary>State of an operation</summary>
    [Flags]
    public enum OperationState : ushort
    {
        /// <summary>
        /// Flags are combinable, for example Connected | WaitingForCFCardReader equals 0x0003.
        /// </summary>
        Unknown                 = 0x0000,
        Connected               = 0x0001,
        WaitingForCFCardReader  = 0x0002
    };//OperationState
}//DVRConfig namespace
