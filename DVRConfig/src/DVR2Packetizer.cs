/*
 * Outgoing messages are built with CreateMessage and turned into bytes by GetBytes. Incoming ones
 * are parsed from a stream by Read, which rejects a frame whose ID or checksum is wrong. GetStatus
 * and GetData expose the two fields the IPacketizer caller needs.
 */
using System;
using System.IO;
using StackLtd.Framework.IO;

namespace DVRConfig
{
    /// <summary>
    /// Frames DVR2Messages for the wire, both ways: ID (91), command, status, length as a
    /// little-endian UInt16, the data, then one checksum byte, the low byte of the sum of all
    /// bytes before it. The stand-in recorder uses it too.
    /// </summary>
    public class DVR2Packetizer : IPacketizer<DVR2Message>
    {
        public const byte FrameID = 91;
        /// <summary>
        /// ID, command, status and the two length bytes; the checksum byte follows the data.
        /// </summary>
        private const int HeaderSize = 5;

        public DVR2Message CreateMessage(int command, byte[] data)
        {
            DVR2Message msg = new DVR2Message();
            msg.ID = FrameID;
            msg.Command = (byte)command;
            msg.Data = data;
            msg.Length = (ushort)(data == null ? 0 : data.Length);
            return msg;
        }

        public byte[] GetBytes(DVR2Message msg)
        {
            // The length comes from Data itself, not msg.Length; e.g. 3 data bytes give a 9-byte
            // frame with length bytes 3 and 0.
            int length = msg.Data == null ? 0 : msg.Data.Length;
            if (length > ushort.MaxValue)
                throw new ArgumentException("Message data longer than 65535 bytes.");
            byte[] frame = new byte[HeaderSize + length + 1];
            frame[0] = msg.ID;
            frame[1] = msg.Command;
            frame[2] = msg.Status;
            frame[3] = (byte)length;
            frame[4] = (byte)(length >> 8);
            if (length > 0)
                Array.Copy(msg.Data, 0, frame, HeaderSize, length);
            frame[frame.Length - 1] = Checksum(frame, frame.Length - 1);
            return frame;
        }

        public DVR2Message Read(Stream stream)
        {
            byte[] header = new byte[HeaderSize];
            ReadFully(stream, header, 0, HeaderSize);
            if (header[0] != FrameID)
                throw new InvalidDataException("Frame does not start with ID 91.");
            // Low byte first: length bytes 44 and 1 give 44 + 256 = 300.
            int length = header[3] | (header[4] << 8);
            byte[] frame = new byte[HeaderSize + length + 1];
            Array.Copy(header, frame, HeaderSize);
            // Reads the data and the checksum byte in one call; a stream that ends first throws
            // EndOfStreamException.
            ReadFully(stream, frame, HeaderSize, length + 1);
            if (frame[frame.Length - 1] != Checksum(frame, frame.Length - 1))
                throw new InvalidDataException("Frame checksum is wrong.");

            DVR2Message msg = new DVR2Message();
            msg.ID = frame[0];
            msg.Command = frame[1];
            msg.Status = frame[2];
            msg.Length = (ushort)length;
            // Data is only assigned when the frame carries data.
            if (length > 0)
            {
                msg.Data = new byte[length];
                Array.Copy(frame, HeaderSize, msg.Data, 0, length);
            }
            return msg;
        }

        public int GetStatus(DVR2Message msg)
        {
            return msg.Status;
        }

        public byte[] GetData(DVR2Message msg)
        {
            return msg.Data;
        }

        private static byte Checksum(byte[] buffer, int count)
        {
            // The int cannot overflow: at most 65540 bytes of 255 each. The cast keeps the low 8
            // bits, e.g. a sum of 300 gives 44.
            int sum = 0;
            for (int i = 0; i < count; i++)
                sum += buffer[i];
            return (byte)sum;
        }

        private static void ReadFully(Stream stream, byte[] buffer, int offset, int count)
        {
            // Stream.Read may return fewer bytes than asked, so it loops; 0 means the stream has
            // ended.
            while (count > 0)
            {
                int n = stream.Read(buffer, offset, count);
                if (n == 0)
                    throw new EndOfStreamException();
                offset += n;
                count -= n;
            }
        }
    }
}
