// Stand-in for the maker's StackLtd library (not available): a serial link to a recorder's
// USB serial port. The port is opened by Open and closed by Close.
using System;
using System.IO;
using System.IO.Ports;

namespace StackLtd.Framework.IO
{
    public class RS232PortSettings
    {
        public string ComPort { get; set; }

        public int BaudRate { get; set; }
    }

    public class RS232Transport : TransportLayer
    {
        private RS232PortSettings settings;
        private SerialPort port;

        public bool Configure(RS232PortSettings settings)
        {
            if (settings == null || string.IsNullOrEmpty(settings.ComPort) || settings.BaudRate <= 0)
                return false;
            this.settings = settings;
            return true;
        }

        public override Stream Open()
        {
            if (IsConnected)
                return port.BaseStream;
            if (settings == null)
                return null;
            try
            {
                port = new SerialPort(settings.ComPort, settings.BaudRate);
                port.Open();
                return port.BaseStream;
            }
            catch (Exception)
            {
                Disconnect();
                return null;
            }
        }

        public override void Disconnect()
        {
            if (port != null)
                port.Close();
            port = null;
        }

        public override bool IsConnected
        {
            get { return port != null && port.IsOpen; }
        }
    }
}
