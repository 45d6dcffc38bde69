/*
 * Add records an address and starts one background thread on first use. Every two seconds that
 * thread copies the list under its lock, tries each address in turn, and raises the event for
 * those still listed. The list itself is the lock object for all three methods.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace DVRConfig
{
    /// <summary>
    /// Pings each added address in the background by opening a socket to the recorder's port,
    /// and reports every result through SocketPingResult.
    /// </summary>
    internal class ConnectionMonitor
    {
        private const int PORT = 51234;
        private const int INTERVAL = 2000;

        private List<string> addresses = new List<string>();
        private Thread pingThread;

        public event SocketPingResultEventHandler SocketPingResult = null;

        public void Add(string ipAddress)
        {
            lock (addresses)
            {
                // Duplicates are ignored, so an address is pinged once per round.
                if (!addresses.Contains(ipAddress))
                    addresses.Add(ipAddress);

                if (pingThread == null)
                {
                    pingThread = new Thread(new ThreadStart(PingThreadProc));
                    pingThread.IsBackground = true;
                    pingThread.Start();
                }
            }
        }

        /// <summary>
        /// The thread keeps running after the last address is removed.
        /// </summary>
        public void Remove(string ipAddress)
        {
            lock (addresses)
                addresses.Remove(ipAddress);
        }

        private void PingThreadProc()
        {
            while (true)
            {
                Thread.Sleep(INTERVAL);

                string[] ips;
                // Pinging from a copy keeps the lock free during slow connects; a round with three
                // unreachable addresses takes about 2 + 3 × 2 = 8 s.
                lock (addresses)
                    ips = addresses.ToArray();

                foreach (string ip in ips)
                {
                    bool success = Ping(ip);

                    // An address removed while it was pinged is not reported.
                    lock (addresses)
                        if (!addresses.Contains(ip))
                            continue;

                    // Raised on the ping thread, so UI handlers must marshal to their own thread.
                    if (SocketPingResult != null)
                        SocketPingResult(this, new SocketPingResultEventArgs(ip, success));
                }
            }
        }

        private static bool Ping(string ipAddress)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    IAsyncResult ar = client.BeginConnect(ipAddress, PORT, null, null);
                    // A connect not finished within INTERVAL ms counts as failed; a refused
                    // connect throws from EndConnect and is caught below.
                    if (!ar.AsyncWaitHandle.WaitOne(INTERVAL))
                        return false;
                    client.EndConnect(ar);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
