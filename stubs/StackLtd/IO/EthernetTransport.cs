// Stand-in for the maker's StackLtd library (not available): a TCP link to a recorder. The
// connection is made by the first Open and kept across Close until Disconnect.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace StackLtd.Framework.IO
{
    public class EthernetTransport : TransportLayer
    {
        private const int ConnectTimeout = 5000;

        private IPAddress address;
        private int port;
        private TcpClient client;

        public bool Configure(string ipAddress, int port)
        {
            if (!IPAddress.TryParse(ipAddress, out address) || port < IPEndPoint.MinPort || port > IPEndPoint.MaxPort)
                return false;
            this.port = port;
            return true;
        }

        public override Stream Open()
        {
            // A connection the recorder has closed reads as readable with nothing to read.
            if (IsConnected && !(client.Client.Poll(0, SelectMode.SelectRead) && client.Available == 0))
                return client.GetStream();
            Disconnect();
            if (address == null)
                return null;
            client = new TcpClient(address.AddressFamily);
            try
            {
                if (client.ConnectAsync(address, port).Wait(ConnectTimeout))
                    return client.GetStream();
            }
            catch (Exception)
            {
            }
            Disconnect();
            return null;
        }

        public override void Close()
        {
        }

        public override void Disconnect()
        {
            if (client != null)
                client.Close();
            client = null;
        }

        public override bool IsConnected
        {
            get { return client != null && client.Connected; }
        }

        // Looks the address up in the system's address table (/proc/net/arp); empty when it has no entry.
        public static void IPToMAC(string ipAddress, out string macAddress)
        {
            macAddress = "";
            try
            {
                if (!File.Exists("/proc/net/arp"))
                    return;
                foreach (string line in File.ReadAllLines("/proc/net/arp"))
                {
                    string[] fields = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (fields.Length > 3 && fields[0] == ipAddress && fields[3] != "00:00:00:00:00:00")
                        macAddress = fields[3].ToUpperInvariant();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
