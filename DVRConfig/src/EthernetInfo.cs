/*
 * Serializable data holder for IP and MAC strings, serial number, model byte and firmware version.
 */
using System;

namespace DVRConfig
{
    [Serializable]
    class EthernetInfo
    {
        public string IPAddr;
        public string MACAddr;
        public UInt32 SerialNo;
        public byte Model;
        public string FirmwareVersion;
    }
}
