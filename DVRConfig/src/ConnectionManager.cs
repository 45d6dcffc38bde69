using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using StackLtd.Framework;
using System.Net.NetworkInformation;

namespace DVRConfig
{
    internal partial class ConnectionManager
    {
        /// <summary>
        /// The list of all IP addresses being managed.  
        /// The addresses might not correspond to valid DVRConnections.
        /// </summary>
        private Dictionary<string, ConnectionStateCache> ipList;

        /// <summary>
        /// The list of all DVRConnection objects.
        /// </summary>
        private Dictionary<string, DVRConnection> dvrList;

        /// <summary>
        /// Monitors the state of the connected IP addresses and notifies the manager via callbacks.
        /// </summary>
        private ConnectionMonitor conMonitor;

        /// <summary>
        /// Raised when an Ethernet connection succeeds
        /// </summary>
        public event EthernetDVRConnectionEventHandler EthernetDVRConnection = null;

        public ConnectionManager()
        {
            ipList = new Dictionary<string, ConnectionStateCache>();
            dvrList = new Dictionary<string, DVRConnection>();

            // Setup the connection monitor.
            conMonitor = new ConnectionMonitor();
            conMonitor.SocketPingResult += new SocketPingResultEventHandler(ConnectionMonitor_SocketPingResult);

            // Auto load the IP List from disk
            Import();
        }

        /// <summary>
        /// Connect to a DVR over Ethernet.
        /// </summary>
        /// <param name="ipAddress">The IP address in a dotted-quad format.</param>
        /// <returns>True if there's a valid connection, and false otherwise.</returns>
        public bool Connect(string ipAddress)
        {
            // Use this as a quick test for a valid ipAddress
            IPAddress ip = null;
            // Rejects null, empty and anything IPAddress cannot parse before the lists are
            // consulted, so the work item only ever gets a parseable string.
            if (string.IsNullOrEmpty(ipAddress) || !IPAddress.TryParse(ipAddress, out ip))
                throw new ArgumentException("Invalid IP address");

            if (ipList.ContainsKey(ipAddress))
            {
                // Connected is tested as a flag, so a state that also carries LoadFailed still
                // counts as connected and no second attempt is queued.
                if ((ipList[ipAddress].state & ConnectionState.Connected) == ConnectionState.Connected)
                    return true;
                else
                {
                    // Is there an existing connection?
                    DVRConnection dvr = null;
                    // A DVR found by address whose comms are up means a connection exists but the
                    // cached state does not show Connected, so this returns false rather than
                    // starting another one.
                    if (FindConnectionByIPAddress(ipAddress, ref dvr) && dvr.CommsOK)
                        return false;

                    // The state is set before the work item is queued, so callers polling
                    // GetConnectionState see Connecting straight away.
                    ipList[ipAddress].state = ConnectionState.Connecting;
                    ipList[ipAddress].connect = true;

                    // Attempt to make the connection and validate the device
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ConnectThreadProc), ipAddress);

                    // True here means only that an attempt was queued; the outcome arrives later
                    // through the EthernetDVRConnection event.
                    return true;
                }
            }

            // Addresses not already added with Add are rejected, so Connect never creates an
            // ipList entry itself.
            throw new ArgumentException("Invalid IP address");
        }

        /// <summary>
        /// Runs on a thread pool thread, so the EthernetDVRConnection handlers are raised off the
        /// UI thread and must marshal before touching controls.
        /// </summary>
        private void ConnectThreadProc(object data)
        {
            DVRConnection dvr = null;
            string ipAddress = data as string;

            // A connection for this address whose comms are down is shut down first, so that the
            // attempt starts afresh.
            if (FindConnectionByIPAddress(ipAddress, ref dvr) && !dvr.CommsOK)
                Shutdown(dvr, dvr.EthernetConnectionInfo.SerialNo.ToString());

            // Does nothing at all when a working connection for this address already exists: no
            // state change and no event, so the cached state stays Connecting.
            if (!FindConnectionByIPAddress(ipAddress, ref dvr))
            {
                dvr = new DVRConnection(ipAddress);
                ConnectionState state;
                EthernetInfo ethInfo = new EthernetInfo();
                ethInfo.IPAddr = ipAddress;
                
                // Initialize the connection and setup the API
                dvr.Initialize();
                if (dvr.CommsOK)
                {
                    state = ConnectionState.Connected;
                    ethInfo = dvr.EthernetConnectionInfo;
                    // dvrList is keyed by the device serial number, not the address, so one device
                    // reached through two addresses maps to a single entry.
                    string key = dvr.EthernetConnectionInfo.SerialNo.ToString();

                    // Is this already an active connection? If not, the DVR is stored at once, so
                    // that another address of the same device connecting meanwhile finds it.
                    bool exists;
                    lock (dvrList)
                    {
                        exists = dvrList.ContainsKey(key);
                        if (!exists)
                            dvrList.Add(key, dvr);
                    }

                    // The same device is already held under its serial number, so the new
                    // connection is torn down and the caller is told AlreadyConnected.
                    if (exists)
                    {
                        dvr.Shutdown();

                        if (dvr is IDisposable)
                            (dvr as IDisposable).Dispose();

                        lock (ipList)
                        {
                            // An address removed while the attempt was running has no entry left.
                            if (ipList.ContainsKey(ipAddress))
                            {
                                ipList[ipAddress].state = ConnectionState.Disconnected;
                                ipList[ipAddress].connect = false;
                            }
                        }

                        EthernetDVRConnectionEventArgs alreadyConnected = new EthernetDVRConnectionEventArgs(ethInfo, ConnectionState.AlreadyConnected);
                        if (EthernetDVRConnection != null)
                            EthernetDVRConnection(this, alreadyConnected);

                        return;
                    }

                    // Load automatically. If the load fails it returns false.
                    if (!dvr.Load())
                    {
                        // A failed load keeps the connection: the DVR is still stored and pinged,
                        // and LoadFailed is added alongside Connected.
                        state |= ConnectionState.LoadFailed;
                    }

                    // Start keeping track of network connection via ping
                    lock (conMonitor)
                    {
                        // Ping monitoring starts only after the DVR is stored, and goes on until
                        // the address is disconnected or removed.
                        conMonitor.Add(ipAddress);
                    }
                }
                else
                {
                    // Connection failed
                    state = ConnectionState.TimedOut | ConnectionState.Disconnected;
                    dvr.Shutdown();

                    if(dvr is IDisposable)
                        (dvr as IDisposable).Dispose();
                }

                // Clear any queued state commands (but not any future ones) and apply
                // the new connection state
                state &= ~(ConnectionState.Connecting | ConnectionState.Disconnecting);
                // Connecting and Disconnecting are cleared from the new state just before it
                // replaces the cached one; a later Connect or Disconnect can set them again.
                lock (ipList)
                    if (ipList.ContainsKey(ipAddress))
                        ipList[ipAddress].state = state;

                // ethInfo holds only the address on failure and the device's full details on
                // success.
                EthernetDVRConnectionEventArgs ed = new EthernetDVRConnectionEventArgs(ethInfo, state);
                if (EthernetDVRConnection != null)
                    EthernetDVRConnection(this, ed);
            }
        }

        /// <summary>
        /// Determines the validity of an IP address.
        /// </summary>
        /// <param name="ipAddress">The IP address in dotted-quad format.</param>
        /// <returns>True if the IP address is valid, and false otherwise.</returns>
        private bool IsValidIPAddress(string ipAddress)
        {
            IPAddress ip = null;

            return(!string.IsNullOrEmpty(ipAddress) && IPAddress.TryParse(ipAddress, out ip));
        }

        /// <summary>
        /// Adds an IP address to the manager.
        /// </summary>
        /// <param name="ipAddress">The IP address in dotted-quad format.</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Add(string ipAddress)
        {
            if (!IsValidIPAddress(ipAddress))
                throw new ArgumentException("Invalid IP address");

            // ipList is also written under its own lock by the connect attempts on the pool.
            lock (ipList)
                if (!ipList.ContainsKey(ipAddress))
                {
                    ConnectionStateCache csc = new ConnectionStateCache();
                    csc.state = ConnectionState.Unknown;
                    csc.connect = false;
                    ipList.Add(ipAddress, csc);
                }
        }

        /// <summary>
        /// Removes an IP address from the manager.
        /// If the connection is active, it is first disconnected.
        /// </summary>
        /// <param name="ipAddress">The IP address in dotted-quad format.</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Remove(string ipAddress)
        {
            // Disconnects first so an active connection is closed before its address stops being
            // tracked.
            Disconnect(ipAddress);

            // Ping monitoring is stopped before the entry goes, so no ping result arrives for an
            // address no longer in ipList.
            conMonitor.Remove(ipAddress);

            lock (ipList)
                if (ipList.ContainsKey(ipAddress))
                    ipList.Remove(ipAddress);
        }

        /// <summary>
        /// Exports the list of IP addresses to an XML file.
        /// </summary>
        public void Export()
        {
            XmlSerializer dataSerializer = new XmlSerializer(typeof(string[]));

            try
            {
                // The writer is not closed if Serialize throws; every error is logged and
                // swallowed, so a failed save leaves the previous file.
                TextWriter tw = new StreamWriter(Globals.GetDataPath("ip_list.xml", false));
                // Only the addresses are saved; the connection states are rebuilt as Unknown on
                // the next Import.
                dataSerializer.Serialize(tw, IPList);
                tw.Close();
            }
            catch (Exception ex)
            {
                StackLtd.Framework.ApplicationLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Finds a DVR entry in the connection list based on serial number.
        /// </summary>
        /// <param name="serialNumber">The serial number of the DVR.</param>
        /// <param name="dvr">The retrieved DVR entry.</param>
        /// <returns>True if the serial number was found, and false otherwise.</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool FindConnectionBySerialNumber(string serialNumber, ref DVRConnection dvr)
        {
            lock (dvrList)
                return(dvrList.TryGetValue(serialNumber, out dvr));
        }

        /// <summary>
        /// Removes a DVR connection from the connection list.
        /// </summary>
        /// <param name="serialNumber">The serial number of the device to remove.</param>
        /// <returns>True if the DVR was found and removed, and false otherwise.</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool RemoveConnectionBySerialNumber(string serialNumber)
        {
            DVRConnection dvr;

            // dvrList is also written under its own lock by the connect attempts on the pool.
            lock (dvrList)
            {
                if (!dvrList.ContainsKey(serialNumber))
                    return false;

                dvr = dvrList[serialNumber];

                dvrList.Remove(serialNumber);
            }

            if (dvr is IDisposable)
                (dvr as IDisposable).Dispose();
            
            return true;
        }

        /// <summary>
        /// Adds a DVR entry to the connection manager.
        /// A serial number is "usually" used for keying the list, but it's not required.
        /// </summary>
        /// <param name="serialNumber">The key value (serial number).</param>
        /// <param name="dvr">The DVR entry to find.</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddConnection(string serialNumber, DVRConnection dvr)
        {
            // Throws on a duplicate key, the same key ConnectThreadProc uses for the serial
            // number.
            lock (dvrList)
                dvrList.Add(serialNumber, dvr);
        }

        /// <summary>
        /// Gets the ConnectionState for an IP address from the manager's list.
        /// Use this if you need to quickly check the state of a connection.
        /// </summary>
        /// <param name="ipAddress">The IP address of the device.</param>
        /// <returns>The connection state.</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public ConnectionState GetConnectionState(string ipAddress)
        {
            // Throws KeyNotFoundException for an address that was never added.
            return ipList[ipAddress].state;
        }

        /// <summary>
        /// Only Ethernet connections are handled; other types and null are ignored without raising
        /// an event.
        /// </summary>
        public void Shutdown(DVRConnection dvr, string serialNumber)
        {
            if (dvr != null && dvr.IsConnectionType(DVRConnection.ConnectionType.Ethernet))
            {
                dvr.Shutdown(); // Implicit disconnect

                EthernetInfo ethInfo = dvr.EthernetConnectionInfo;

                // Locks on dvrList itself, the same object ConnectThreadProc locks, rather than
                // the instance lock that the Synchronized methods take.
                Monitor.Enter(dvrList);
                dvrList.Remove(serialNumber);
                Monitor.Exit(dvrList);

                if (dvr is IDisposable)
                    (dvr as IDisposable).Dispose();

                EthernetDVRConnectionEventArgs ed = new EthernetDVRConnectionEventArgs(ethInfo, ConnectionState.Disconnected);
                if (EthernetDVRConnection != null)
                    EthernetDVRConnection(this, ed);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SuspendPing(string ipAddress)
        {
            Monitor.Enter(conMonitor);
            conMonitor.Remove(ipAddress);
            Monitor.Exit(conMonitor);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void ResumePing(string ipAddress)
        {
            Monitor.Enter(conMonitor);
            conMonitor.Add(ipAddress);
            Monitor.Exit(conMonitor);
        }

        /// <summary>
        /// Returns the live dictionary; callers that enumerate it race with the pool thread adding
        /// entries.
        /// </summary>
        public Dictionary<string, DVRConnection> Connections
        {
            get { return dvrList; }
        }

        /// <summary>
        /// Returns a copy of the keys, so callers may hold it while addresses are added or removed.
        /// </summary>
        public string[] IPList
        {
            get
            {
                Monitor.Enter(ipList);
                string[] ips  = new string[ipList.Count];
                ipList.Keys.CopyTo(ips, 0);
                Monitor.Exit(ipList);

                return ips;
            }
        }

        /// <summary>
        /// Disconnects the DVR at an IP address; an address with no connection is ignored.
        /// </summary>
        /// <param name="ipAddress">The IP address in dotted-quad format.</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Disconnect(string ipAddress)
        {
            DVRConnection dvr = null;

            lock (ipList)
                if (ipList.ContainsKey(ipAddress))
                {
                    ipList[ipAddress].state |= ConnectionState.Disconnecting;
                    ipList[ipAddress].connect = false;
                }

            SuspendPing(ipAddress);

            if (FindConnectionByIPAddress(ipAddress, ref dvr))
                Shutdown(dvr, dvr.EthernetConnectionInfo.SerialNo.ToString());

            lock (ipList)
                if (ipList.ContainsKey(ipAddress))
                    ipList[ipAddress].state = ConnectionState.Disconnected;
        }

        /// <summary>
        /// Finds an Ethernet DVR entry in the connection list based on IP address.
        /// </summary>
        public bool FindConnectionByIPAddress(string ipAddress, ref DVRConnection dvr)
        {
            lock (dvrList)
                foreach (DVRConnection d in dvrList.Values)
                {
                    if (d.IsConnectionType(DVRConnection.ConnectionType.Ethernet) && d.EthernetConnectionInfo.IPAddr == ipAddress)
                    {
                        dvr = d;
                        return true;
                    }
                }
            return false;
        }

        /// <summary>
        /// Removes the USB disk DVR whose configuration drive or card has the drive name.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool RemoveConnectionByDriveName(string driveName, ref string driveNameRemoved)
        {
            lock (dvrList)
                foreach (KeyValuePair<string, DVRConnection> entry in dvrList)
                {
                    DVRConnection dvr = entry.Value;
                    foreach (DriveInfo drive in new DriveInfo[] { dvr.CfgDrive, dvr.CFCard })
                    {
                        if (drive != null && !string.IsNullOrEmpty(drive.Name) && char.ToUpper(drive.Name[0]) == char.ToUpper(driveName[0]))
                        {
                            driveNameRemoved = drive.Name;
                            return RemoveConnectionBySerialNumber(entry.Key);
                        }
                    }
                }
            return false;
        }

        /// <summary>
        /// Removes the USB DVR whose device instance ID is part of the device name.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool RemoveConnectionByDeviceName(string deviceName, ref string driveNameRemoved)
        {
            lock (dvrList)
                foreach (KeyValuePair<string, DVRConnection> entry in dvrList)
                {
                    DVRConnection dvr = entry.Value;
                    if (dvr.Device != null && !string.IsNullOrEmpty(dvr.Device.InstanceID) && deviceName.IndexOf(dvr.Device.InstanceID) > -1)
                    {
                        if (dvr.CfgDrive != null)
                            driveNameRemoved = dvr.CfgDrive.Name;
                        return RemoveConnectionBySerialNumber(entry.Key);
                    }
                }
            return false;
        }

        /// <summary>
        /// A DVR that stops answering, or whose connection was shut down while it reboots, is marked
        /// disconnected and shut down. The address stays pinged, and when it answers again and the
        /// user still wants it connected, it is connected again.
        /// </summary>
        private void ConnectionMonitor_SocketPingResult(object sender, SocketPingResultEventArgs e)
        {
            DVRConnection dvr = null;
            bool found = FindConnectionByIPAddress(e.IPAddress, ref dvr);
            bool reconnect;

            if (e.Success && found && dvr.CommsOK)
                return;

            lock (ipList)
            {
                // A connect or disconnect under way is left to finish.
                if (!ipList.ContainsKey(e.IPAddress) || (ipList[e.IPAddress].state & (ConnectionState.Connecting | ConnectionState.Disconnecting)) != 0)
                    return;
                reconnect = e.Success && ipList[e.IPAddress].connect;
                ipList[e.IPAddress].state = reconnect ? ConnectionState.Connecting : ConnectionState.TimedOut | ConnectionState.Disconnected;
            }

            if (found)
                Shutdown(dvr, dvr.EthernetConnectionInfo.SerialNo.ToString());
            // Queued as Connect does, after the old connection is gone.
            if (reconnect)
                ThreadPool.QueueUserWorkItem(new WaitCallback(ConnectThreadProc), e.IPAddress);
        }

        private void Import()
        {
            XmlSerializer dataSerializer = new XmlSerializer(typeof(string[]));

            try
            {
                using (FileStream fs = new FileStream(Globals.GetDataPath("ip_list.xml", false), FileMode.Open))
                {
                    // The list is cleared only after the file opens, so a missing file leaves the
                    // current entries; a file that fails to parse leaves the list empty.
                    ipList.Clear();
                    string[] ips = dataSerializer.Deserialize(fs) as string[];
                    for (int i = 0; i < ips.Length; ++i)
                    {
                        string ipAddress = ips[i];
                        // Add rejects an invalid saved address with an exception, which stops
                        // loading the rest; the error is logged.
                        Add(ipAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                StackLtd.Framework.ApplicationLog.WriteError(ex);
            }
        }
    }
}
