// Stand-in for the maker's StackLtd library (not available): request/reply messaging with a
// recorder over a TransportLayer, or through OnSimulateReceive when Simulate is set.
using System;
using System.IO;

namespace StackLtd.Framework.IO
{
    public delegate void DebugCommsEventHandler(object sender, DebugCommsEventArgs e);

    public class DebugCommsEventArgs : EventArgs
    {
        public DebugCommsEventArgs(string direction, byte[] data)
        {
            Direction = direction;
            Data = data;
        }

        public string Direction { get; }

        public byte[] Data { get; }
    }

    public class Communications<T>
    {
        private readonly IPacketizer<T> packetizer;
        private readonly object sync = new object();
        private int openCount;

        // Reply timeout in milliseconds.
        protected int rxTimeout = 5000;

        public event DebugCommsEventHandler DebugCommsEvent;

        public Communications(IPacketizer<T> packetizer)
        {
            this.packetizer = packetizer;
        }

        public TransportLayer TransportLayer { get; set; }

        public bool Simulate { get; set; }

        // True while the transport's link is up, which can outlast Close.
        public bool IsOpen
        {
            get { return TransportLayer != null && TransportLayer.IsConnected; }
        }

        // Calls nest; the transport is closed by the Close matching the first Open.
        public bool Open()
        {
            lock (sync)
            {
                if (!Simulate && (TransportLayer == null || TransportLayer.Open() == null))
                    return false;
                openCount++;
                return true;
            }
        }

        public void Close()
        {
            lock (sync)
            {
                if (openCount > 0 && --openCount == 0 && !Simulate && TransportLayer != null)
                    TransportLayer.Close();
            }
        }

        // Sends a command with data as its payload and puts the reply's payload into data.
        // Returns the reply's status (0 = success), or -1 when no reply came. The flag is unused.
        protected int SendMessage(int command, ref byte[] data, bool flag)
        {
            lock (sync)
            {
                T msg = packetizer.CreateMessage(command, data);
                if (Simulate)
                {
                    OnSimulateReceive(ref msg, data);
                }
                else
                {
                    Stream stream = TransportLayer == null ? null : TransportLayer.Open();
                    if (stream == null)
                        return -1;
                    try
                    {
                        byte[] frame = packetizer.GetBytes(msg);
                        OnDebugCommsEvent("Tx", frame);
                        stream.ReadTimeout = rxTimeout;
                        stream.Write(frame, 0, frame.Length);
                        msg = packetizer.Read(stream);
                        OnDebugCommsEvent("Rx", packetizer.GetBytes(msg));
                    }
                    catch (Exception ex)
                    {
                        // Drop the link so that a late reply cannot answer the next command.
                        TransportLayer.Disconnect();
                        ApplicationLog.WriteError(ex);
                        return -1;
                    }
                }
                data = packetizer.GetData(msg);
                return packetizer.GetStatus(msg);
            }
        }

        protected virtual void OnSimulateReceive(ref T msg, byte[] data)
        {
        }

        private void OnDebugCommsEvent(string direction, byte[] frame)
        {
            DebugCommsEventHandler handler = DebugCommsEvent;
            if (handler != null)
                handler(this, new DebugCommsEventArgs(direction, frame));
        }
    }
}
