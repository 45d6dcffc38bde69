/*
 * Wraps a recorder's command protocol on top of the Communications base class. Each public method
 * packs its arguments into a byte payload, sends it with a numeric command through SendMessage
 * and, when that returns 0, unpacks the reply that comes back in the same array. Results come back
 * as a bool success flag, with data passed out through ref parameters or caller-supplied objects,
 * and camera methods throw for IDs outside 0 to 3. Configuration and definition files that pass
 * through are also copied to the data path under names prefixed with the identifier.
 * OnSimulateReceive answers some commands locally, keeping a clock and a video counter in fields
 * so that set and get commands round-trip without hardware.
 */
using System;
using System.Collections.Generic;
using System.Text;
using StackLtd.Framework.IO;
using StackLtd.Windows.Forms;
using StackLtd.Framework;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;

namespace DVRConfig
{
    /// <summary>
    /// Every request uses the same pattern: the payload array is passed by ref to SendMessage, and
    /// after a 0 return the methods read the reply from that same variable, checking it for null
    /// and for the expected length before decoding.
    /// </summary>
    public class dvrController : Communications<DVR2Message>
    {
        /// <summary>
        /// ASCII is used for every string on the wire, so any character outside 7-bit ASCII is
        /// encoded as a single '?' byte and byte counts always equal character counts.
        /// </summary>
        private ASCIIEncoding encoding;
        /// <summary>
        /// Simulator state only: reported by command 6 and overwritten by command 7 in
        /// OnSimulateReceive, starting at 100.
        /// </summary>
        private ushort videoCounter;
        /// <summary>
        /// Simulator clock: formatted by command 4 and replaced by command 5, starting at the time
        /// of construction.
        /// </summary>
        private DateTime rtc;
        /// <summary>
        /// Prefixes every trace line and every file name written by GetConfigFile,
        /// GetDefinitionFile and SetDefinitionFile, so two controllers with different identifiers
        /// keep separate copies.
        /// </summary>
        private string identifier;

        public dvrController(string id) : base(new DVR2Packetizer())
        {
            encoding = new ASCIIEncoding();
            videoCounter = 100;
            identifier = id;
            rtc = DateTime.Now;
            rxTimeout = 20000;

            // Subscribing here means all raw traffic of this connection reaches OnDebugComms from
            // the first message onward.
            DebugCommsEvent += new DebugCommsEventHandler(this.OnDebugComms);
        }

        /// <summary>
        /// Traces the raw traffic with the connection's identifier.
        /// </summary>
        private void OnDebugComms(object sender, DebugCommsEventArgs e)
        {
            // Writes the bytes as hyphen-separated hex pairs, for example an identifier "A" with
            // data {1, 10} gives "A <direction>: 01-0A".
            System.Diagnostics.Trace.WriteLine(identifier + " " + e.Direction + ": " + BitConverter.ToString(e.Data));
        }

        /// <summary>
        /// Changing this after files have been saved only affects the names of files saved later;
        /// earlier copies keep the old prefix.
        /// </summary>
        public string Identifier
        {
            set { identifier = value; }
            get { return identifier; }
        }
        
		/// <summary>
		/// Sends command 1 with no payload and decodes the whole reply as ASCII; identity is left
		/// unchanged and false returned when the call fails or the reply is null or empty.
		/// </summary>
		public bool Identify(ref string identity)
        {
            byte[] rxMsg = null;
            int byteDataCount;
            bool success = false;

            // The reply must start out null so that a failed call cannot leave a stale array to be
            // decoded.
            rxMsg = null;
            if (SendMessage(1, ref rxMsg, false) == 0)
            {
                if (rxMsg != null)
                {
                    byteDataCount = rxMsg.Length;
                    if (byteDataCount > 0)
                    {
                        identity = encoding.GetString(rxMsg, 0, byteDataCount);
                        success = true;
                    }
                }
            }
			return success;
        }

		/// <summary>
		/// Sends command 2 and, on a non-empty reply, saves the raw bytes to
		/// "&lt;identifier&gt;_mpeg2_stack_cfg.txt" before splitting them into lines; lines is
		/// untouched when false is returned.
		/// </summary>
		public bool GetConfigFile(ref string [] lines)
        {
            string strLine;
            byte[] rxMsg = null;
            List<string> dataLines;
            StreamReader reader;
            bool success = false;

            rxMsg = null;
            if (SendMessage(2, ref rxMsg, false) == 0 && rxMsg != null && rxMsg.Length > 0)
            {
                // The disk copy is written before parsing, and BinaryToDisk logs rather than
                // throws, so a write failure does not stop the lines from being returned.
                BinaryToDisk(identifier + "_" + "mpeg2_stack_cfg.txt", rxMsg);

                // The stream is read-only over the reply array, and ReadLine accepts "\n", "\r" or
                // "\r\n", so for example "a\r\nb" yields two lines.
                reader = new StreamReader(new MemoryStream(rxMsg, false), Encoding.ASCII);
                
                dataLines = new List<string>();

                // Read in config file and parse into lines string array
                // ready to display to user
                strLine = reader.ReadLine();
                while (strLine != null)
                {
                    dataLines.Add(strLine);
                    strLine = reader.ReadLine();
                }
                lines = dataLines.ToArray();

                success = true;
           }
            return success;
        }

		/// <summary>
		/// Joins the lines with a trailing '\n' after each one and sends them as command 3; an
		/// empty array sends an empty payload. For example {"a=1", "bb"} gives 3 + 2 byte counts
		/// plus 2 newlines, so 7 bytes: "a=1\nbb\n".
		/// </summary>
		public bool SetConfigFile(string [] lines)
        {
            int i;
            int total;
            int offset;
            string line;

            byte[] txMsg = null;

            total = 0;
            // add the number of bytes needed by each line plus adding 1 for a '\n' char
            for (i = 0; i < lines.Length; i++)
            {
                total += encoding.GetByteCount(lines[i]);
            }
            // One extra byte per line is exact because ASCII encodes '\n' as one byte.
            total = total + lines.Length;  // add space for the '\n' chars required
            txMsg = new byte[total];

            // now copy in the data
            offset = 0;
            for (i = 0; i < lines.Length; i++)
            {
                // Appending the newline before encoding lets a single GetBytes call write the line
                // and its terminator at the current offset.
                line = lines[i] + '\n';

                encoding.GetBytes(line, 0, line.Length, txMsg, offset);
                // Advancing by the byte count of the line keeps the next line directly after this
                // one, so the final offset equals total.
                offset += encoding.GetByteCount(line);
            }

            return SendMessage(3, ref txMsg, false) == 0;
        }

		/// <summary>
		/// Sends command 4 and parses the reply as "HH:mm:ss-dd/MM/yyyy", for example
		/// "14:05:09-31/12/2020". The parameter hides the rtc field, so the simulator clock is not
		/// changed here.
		/// </summary>
		public bool GetDateTime(ref DateTime rtc)
        {
            byte[] rxMsg = null;
            int byteDataCount;
            bool success = false;

            rxMsg = null;
            if (SendMessage(4, ref rxMsg, false) == 0)
            {
                if (rxMsg != null)
                {
                    byteDataCount = rxMsg.Length;
                    if (byteDataCount > 0)
                    {
                        // success is false when parsing fails. In that case rtc is
                        // DateTime.MinValue.
                        success = DateTime.TryParseExact(encoding.GetString(rxMsg, 0, byteDataCount), "HH:mm:ss-dd/MM/yyyy",
                            System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out rtc);
                    }
                }
            }
			return success;
        }

		/// <summary>
		/// Sends the PC's current local time as command 5 in the same "HH:mm:ss-dd/MM/yyyy" text
		/// that GetDateTime parses, using the invariant culture so that the separators are not
		/// localised.
		/// </summary>
		public bool SetDateTime()
        {
            string strTime;
            byte[] txMsg = null;

            strTime = DateTime.Now.ToString("HH:mm:ss-dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            txMsg = new byte[encoding.GetByteCount(strTime)];
            
            encoding.GetBytes(strTime, 0, strTime.Length, txMsg, 0);

            return SendMessage(5, ref txMsg, false) == 0;
        }

		/// <summary>
		/// Sends command 6 and reads the first two reply bytes as a ushort in BitConverter's
		/// machine byte order; any bytes after the first two are ignored.
		/// </summary>
		public bool GetVideoCounter(ref ushort value)
        {
            byte[] rxMsg = null;
            bool success = false;

            rxMsg = null;
            if (SendMessage(6, ref rxMsg, false) == 0 && rxMsg != null && rxMsg.Length >= 2)
            {
                value = BitConverter.ToUInt16(rxMsg, 0);
                success = true;
            }
			return success;
        }

		/// <summary>
		/// Sends the value as two bytes in BitConverter's machine byte order with command 7, which
		/// the simulator decodes the same way.
		/// </summary>
		public bool SetVideoCounter(ushort value)
        {
            byte[] txMsg = new byte[2];
            Array.Copy(BitConverter.GetBytes(value), 0, txMsg, 0, 2);
            return SendMessage(7, ref txMsg, false) == 0;
        }

		/// <summary>
		/// Expects exactly 8 bytes: flags in bytes 0 to 2 that are true only when equal to 1, byte
		/// 3 not read, then 16-bit total size at 4 and free space at 6. The caller's object is
		/// filled in place, and left untouched on failure.
		/// </summary>
		public bool GetCFCardStatus(CFCardStatus status)
        {
            byte[] rxMsg = null;
            bool success = false;

            rxMsg = null;
            if (SendMessage(8, ref rxMsg, false) == 0 && rxMsg != null && rxMsg.Length == 8)
            {
                status.CardPresent = rxMsg[0] == 1;
                status.Formatted = rxMsg[1] == 1;
                status.DMASupport = rxMsg[2] == 1;
                status.TotalSize = BitConverter.ToUInt16(rxMsg, 4);
                status.FreeSpace = BitConverter.ToUInt16(rxMsg, 6);
                success = true;
            }
            return success;
        }
            
		/// <summary>
		/// Sends command 9 and reads a 32-bit value from the first four reply bytes, ignoring any
		/// further bytes.
		/// </summary>
		public bool GetCFCardRecordingTime(ref uint rectime)
        {
            byte[] rxMsg = null;
            bool success = false;

            rxMsg = null;
            if (SendMessage(9, ref rxMsg, false) == 0 && rxMsg != null && rxMsg.Length >= 4)
            {
                rectime = BitConverter.ToUInt32(rxMsg, 0);
                success = true;
            }
			return success;
        }

		/// <summary>
		/// Sends the file name as ASCII bytes with no terminator or length prefix; the message
		/// length alone marks its end.
		/// </summary>
		public bool SetUpgradeFilename(string filename)
        {
            byte[] txMsg = null;

            txMsg = new byte[encoding.GetByteCount(filename)];
            encoding.GetBytes(filename, 0, filename.Length, txMsg, 0);

            return SendMessage(10, ref txMsg, false) == 0;
        }

		/// <summary>
		/// The commands from here to ReloadConfig send no payload, and their result is only whether
		/// SendMessage returned 0.
		/// </summary>
		public bool UpgradeFirmware()
        {
            byte[] txMsg = null;

            return SendMessage(11, ref txMsg, false) == 0;
        }

		public bool FactoryReset()
        {
            byte[] txMsg = null;

            return SendMessage(12, ref txMsg, false) == 0;
        }

		public bool CFCardReaderMode()
        {
            byte[] txMsg = null;

            return SendMessage(13, ref txMsg, false) == 0;
        }

		public bool ReloadConfig()
        {
            byte[] txMsg = null;

            return SendMessage(14, ref txMsg, false) == 0;
        }

		/// <summary>
		/// Payload is the camera byte followed by 1 for enable or 0 for disable; IDs outside 0 to 3
		/// throw before anything is sent.
		/// </summary>
		public bool EnableCamera(int cameraID, bool enable)
        {
            byte[] txMsg = null;

            if (cameraID >= 0 && cameraID <= 3)
            {
                txMsg = new byte[2];
                txMsg[0] = (byte)cameraID;
                txMsg[1] = (byte)(enable == false ? 0 : 1);

                return SendMessage(15, ref txMsg, false) == 0;
            }
            else
                throw new ArgumentOutOfRangeException();
        }

		/// <summary>
		/// Both the camera ID and the priority must be in 0 to 3, otherwise
		/// ArgumentOutOfRangeException is thrown and nothing is sent.
		/// </summary>
		public bool SetCameraWindowPriority(int cameraID, int priority)
        {
            byte[] txMsg = null;

            if ((cameraID >= 0 && cameraID <= 3) && (priority >= 0 && priority <= 3))
            {
                txMsg = new byte[2];
                txMsg[0] = (byte)cameraID;
                txMsg[1] = (byte)priority;

                return SendMessage(16, ref txMsg, false) == 0;
            }
            else
                throw new ArgumentOutOfRangeException();
        }

		/// <summary>
		/// Builds a 17-byte payload: the camera byte, then eight 16-bit values in the order
		/// in-left, in-right, in-top, in-bottom, out-left, out-right, out-top, out-bottom, at
		/// offsets 1, 3, ... 15.
		/// </summary>
		public bool SetCameraWindowCoordinates(int cameraID, Rectangle inRect, Rectangle outRect)
        {
            byte[] txMsg = null;

            if (cameraID >= 0 && cameraID <= 3)
            {
                txMsg = new byte[17];
                txMsg[0] = (byte)cameraID;
                
                // Edges are sent rather than width and height; GetCameraSetup turns them back into
                // a Rectangle by subtracting, so Left 100 and Right 300 come back as X 100, Width
                // 200.
                Array.Copy(BitConverter.GetBytes((UInt16)inRect.Left), 0, txMsg, 1, 2);
                Array.Copy(BitConverter.GetBytes((UInt16)inRect.Right), 0, txMsg, 3, 2);
                Array.Copy(BitConverter.GetBytes((UInt16)inRect.Top), 0, txMsg, 5, 2);
                Array.Copy(BitConverter.GetBytes((UInt16)inRect.Bottom), 0, txMsg, 7, 2);
                Array.Copy(BitConverter.GetBytes((UInt16)outRect.Left), 0, txMsg, 9, 2);
                Array.Copy(BitConverter.GetBytes((UInt16)outRect.Right), 0, txMsg, 11, 2);
                Array.Copy(BitConverter.GetBytes((UInt16)outRect.Top), 0, txMsg, 13, 2);
                Array.Copy(BitConverter.GetBytes((UInt16)outRect.Bottom), 0, txMsg, 15, 2);

                return SendMessage(17, ref txMsg, false) == 0;
            }
            else
                throw new ArgumentOutOfRangeException();
        }

		/// <summary>
		/// Payload is the camera byte, then the mirror flag, then the flip flag, each 1 or 0.
		/// </summary>
		public bool SetCameraRotation(int cameraID, bool mirror, bool flip)
        {
            byte[] txMsg = null;

            if (cameraID >= 0 && cameraID <= 3)
            {
                txMsg = new byte[3];
                txMsg[0] = (byte)cameraID;
                txMsg[1] = (byte)(mirror == false ? 0 : 1);
                txMsg[2] = (byte)(flip == false ? 0 : 1);

                return SendMessage(18, ref txMsg, false) == 0;
            }
            else
                throw new ArgumentOutOfRangeException();
        }

		/// <summary>
		/// Payload is the camera byte followed by 1 to show the border or 0 to hide it.
		/// </summary>
		public bool SetCameraWindowBorder(int cameraID, bool border)
        {
            byte[] txMsg = null;

            if (cameraID >= 0 && cameraID <= 3)
            {
                txMsg = new byte[2];
                txMsg[0] = (byte)cameraID;
                txMsg[1] = (byte)(border == false ? 0 : 1);

                return SendMessage(19, ref txMsg, false) == 0;
            }
            else
                throw new ArgumentOutOfRangeException();
        }

		/// <summary>
		/// Sends the camera ID as a one-byte request and needs exactly 22 reply bytes: six
		/// single-byte fields, then in and out rectangles as 16-bit left, right, top and bottom
		/// values, matching the order SetCameraWindowCoordinates sends.
		/// </summary>
		public bool GetCameraSetup(int cameraID, ref CameraSetup setup)
        {
            byte[] rxMsg = null;
            bool success = false;

            if (cameraID >= 0 && cameraID <= 3)
            {
                // The same variable carries the request and then receives the reply, which is why
                // it is named as a receive buffer.
                rxMsg = new byte[1];
                rxMsg[0] = (byte)cameraID;

                if (SendMessage(20, ref rxMsg, false) == 0 && rxMsg != null && rxMsg.Length == 22)
                {
                    // Boolean fields are true only for a byte of exactly 1; any other value reads
                    // as false.
                    setup.CameraID = rxMsg[0];
                    setup.Enable = rxMsg[1] == 1;
                    setup.Priority = rxMsg[2];
                    setup.Border = rxMsg[3] == 1;
                    setup.Mirror = rxMsg[4] == 1;
                    setup.Flip = rxMsg[5] == 1;
                    
                    Rectangle rect = new Rectangle();
                    
                    rect.X = BitConverter.ToUInt16(rxMsg, 6);
                    // Width is right minus left, so a right edge below the left one gives a
                    // negative width rather than an error.
                    rect.Width = BitConverter.ToUInt16(rxMsg, 8) - rect.X;

                    rect.Y = BitConverter.ToUInt16(rxMsg, 10);
                    rect.Height = BitConverter.ToUInt16(rxMsg, 12) - rect.Y;
                    setup.InRect = rect;

                    // The same Rectangle value is reused; because Rectangle is a struct, the
                    // earlier assignment to InRect already holds its own copy and is not changed
                    // by these writes.
                    rect.X = BitConverter.ToUInt16(rxMsg, 14);
                    rect.Width = BitConverter.ToUInt16(rxMsg, 16) - rect.X;

                    rect.Y = BitConverter.ToUInt16(rxMsg, 18);
                    rect.Height = BitConverter.ToUInt16(rxMsg, 20) - rect.Y;
                    setup.OutRect = rect;
                    success = true;
                }
			    return success;
            }
            else
                throw new ArgumentOutOfRangeException();
        }

		/// <summary>
		/// Sends 1 or 0 for the overlay with command 21 and needs a 2-byte reply, which is read as
		/// the 16-bit count returned through count.
		/// </summary>
		public bool TakeCameraSnapshot(bool includeOverlay, ref int count)
        {
            byte[] txMsg = new byte[1];
            bool success = false;

            txMsg[0] = (byte)(includeOverlay == false ? 0 : 1);
            if (SendMessage(21, ref txMsg, false) == 0 && txMsg != null && txMsg.Length == 2)
            {
                count = BitConverter.ToUInt16(txMsg, 0);
                success = true;
            }
            return success;
        }

		/// <summary>
		/// Requests one snapshot packet by 16-bit number with command 22. The reply must echo the
		/// same number in its first two bytes, so a reply for another packet is rejected rather
		/// than stored.
		/// </summary>
		public bool GetCameraSnapshotPacket(UInt16 packetNo, ref byte[] packet)
        {
            byte[] txMsg = new byte[2];
            bool success = false;
            int size;

            Array.Copy(BitConverter.GetBytes(packetNo), 0, txMsg, 0, 2);
            if (SendMessage(22, ref txMsg, false) == 0 && txMsg != null && txMsg.Length >= 5)
            {
                if (BitConverter.ToUInt16(txMsg, 0) == packetNo)
                {
                    // skip 2 bytes packet no, 2 bytes packets total and 1 further byte
                    size = txMsg.Length - 5;
                    // A reply of exactly 5 bytes passes the length check and yields an empty
                    // packet with success true.
                    packet = new byte[size];
                    Array.Copy(txMsg, 5, packet, 0, size);
                    success = true;
                }
            }
            return success;
        }

		public bool CalibrateADXLGSensor()
        {
            byte[] txMsg = null;

            return SendMessage(23, ref txMsg, false) == 0;
        }

        /// <summary>
        /// Declared values run 1 to 6 but not in axis order, so the numbers must match the
        /// recorder's codes rather than the member order.
        /// </summary>
        public enum GOrientation : int
        {
		    None = 0,
		    PlusY = 3,
		    MinusY = 4,
		    PlusX = 1,
		    MinusX = 2,
		    PlusZ = 5,
		    MinusZ = 6
        };

		/// <summary>
		/// Reads the first reply byte of command 24 and casts it without range checking, so a byte
		/// such as 9 produces a GOrientation value with no named member.
		/// </summary>
		public bool GetVerticalGOrientation(ref GOrientation value)
        {
            byte[] rxMsg = null;
            bool success = false;

            rxMsg = null;
            if (SendMessage(24, ref rxMsg, false) == 0 && rxMsg != null && rxMsg.Length > 0)
            {
                value = (GOrientation)(rxMsg[0]);
                success = true;
            }
			return success;
        }

        /// <summary>
        /// Each value is sent as the second byte of the colour attribute commands.
        /// </summary>
        public enum ColorAttribute : byte
        {
            Hue = 0,
            Saturation = 1,
            Contrast = 2,
            Brightness = 3
        };

        /// <summary>
        /// Payload is camera, attribute code, then the raw byte value; the value itself is not
        /// range-checked.
        /// </summary>
        public bool SetCameraColorAttribute(int cameraID, ColorAttribute attr, byte value)
        {
            byte[] txMsg = null;

            if (cameraID >= 0 && cameraID <= 3)
            {
                txMsg = new byte[3];
                txMsg[0] = (byte)cameraID;
                txMsg[1] = (byte)attr;
                txMsg[2] = value;

                return SendMessage(25, ref txMsg, false) == 0;
            }
            else
                throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// The request is three bytes with the last left at 0; the reply must also be three bytes
        /// and the value is taken from its last byte, as the simulator's reply with 55 shows.
        /// </summary>
        public bool GetCameraColorAttribute(int cameraID, ColorAttribute attr, ref byte value)
        {
            byte[] txMsg = null;
            bool success = false;

            if (cameraID >= 0 && cameraID <= 3)
            {
                txMsg = new byte[3];
                txMsg[0] = (byte)cameraID;
                txMsg[1] = (byte)attr;

                if (SendMessage(26, ref txMsg, false) == 0 && txMsg != null && txMsg.Length == 3)
                {
                    value = txMsg[2];
                    success = true;
                }
                return success;
            }
            else
                throw new ArgumentOutOfRangeException();
        }

		/// <summary>
		/// Sends command 27 and on a non-empty reply saves it as "&lt;identifier&gt;_dvr.def", then
		/// hands back an ASCII reader over the reply bytes; reader is untouched when false is
		/// returned.
		/// </summary>
		public bool GetDefinitionFile(ref StreamReader reader)
        {
            byte[] rxMsg = null;
            MemoryStream strm;
            bool success = false;

            rxMsg = null;
            if (SendMessage(27, ref rxMsg, false) == 0 && rxMsg != null && rxMsg.Length > 0)
            {
                // store file to disk
                BinaryToDisk(identifier + "_" + "dvr.def", rxMsg);

                // create a stream to pass back to caller
                strm = new MemoryStream(rxMsg, false);
                // The reader reads from memory rather than the saved file, so the disk copy
                // failing does not affect the caller.
                reader = new StreamReader(strm, Encoding.ASCII);
                success = true;
            }
            else
            {
                // On any failure or empty reply, dvr.def is removed from the data path.
                File.Delete(Globals.GetDataPath("dvr.def", true));
            }
            return success;
        }

        /// <summary>
        /// Sends the stream's bytes up to the first zero byte with command 28, after saving them as
        /// "&lt;identifier&gt;_dvr.def".
        /// </summary>
        public bool SetDefinitionFile(MemoryStream strm)
        {
            byte[] txMsg = null;
            byte[] buffer;
            int length;

            // GetBuffer returns the whole underlying array, which can be longer than the written
            // data and is zero-filled after it, so scanning for the first zero finds the end; a
            // stream holding "ab" in a 256-byte buffer sends 2 bytes.
            buffer = strm.GetBuffer();

            // find the first null character
            for (length = 0; length < buffer.Length; length++)
            {
                if (buffer[length] == 0)
                    break;
            }

            // nothing to send
            if (length == 0)
                return true;

            txMsg = new byte[length];
            Array.Copy(buffer, txMsg, length);

            BinaryToDisk(identifier + "_" + "dvr.def", txMsg);

            return SendMessage(28, ref txMsg, false) == 0;
        }

		public bool FormatCFCard()
        {
            byte[] txMsg = null;

            return SendMessage(29, ref txMsg, false) == 0;
        }

		/// <summary>
		/// Like GetCFCardStatus but needs exactly 12 bytes, with total and free size as 32-bit
		/// values at offsets 4 and 8.
		/// </summary>
		public bool GetCFCardStatusEx(CFCardStatus status)
        {
            byte[] rxMsg = null;
            bool success = false;

            rxMsg = null;
            if (SendMessage(30, ref rxMsg, false) == 0 && rxMsg != null && rxMsg.Length == 12)
            {
                status.CardPresent = rxMsg[0] == 1;
                status.Formatted = rxMsg[1] == 1;
                status.DMASupport = rxMsg[2] == 1;
                status.TotalSize = BitConverter.ToUInt32(rxMsg, 4);
                status.FreeSpace = BitConverter.ToUInt32(rxMsg, 8);
                success = true;
            }
            return success;
        }

		/// <summary>
		/// Streams a file to the recorder in command 37 messages, each an 8-byte header of the
		/// 32-bit offset and 32-bit total length followed by up to 59984 data bytes. Every failure
		/// path returns false, and the file is closed on every path by the finally block.
		/// </summary>
		public bool SendUpgradePackage(string filename)
        {
            FileStream fs = null;
            int blockLength;
            byte[] block = null;
            byte[] txMsg = null;
            UInt32 offset;
            ushort packetSize;
            bool success = false;
            BinaryReader reader;
            UInt32 length;
            object[] errorDetails = { };

            if (File.Exists(filename) == false)
            {
                ApplicationLog.WriteError(
                    string.Format("Upgrade file '{0}' not found.", filename),
                    errorDetails);
                return false;
            }

            fs = null;
            try
            {
                fs = File.OpenRead(filename);
                // The total length travels in a 32-bit header field, so files of 4 GiB or more are
                // refused before anything is sent.
                if (fs.Length > UInt32.MaxValue)
                {
                    ApplicationLog.WriteError(
                        string.Format("Upgrade file '{0}' too big.", filename),
                        errorDetails);
                    return false;
                }
                else
                {
                    length = Convert.ToUInt32(fs.Length);
                    offset = 0;
                    reader = new BinaryReader(fs);

                    block = null;
                    txMsg = null;

                    packetSize = 59984; // actual data block size + 8 = 60000
                    // A 130000-byte file is sent as blocks of 59984, 59984 and 10032 bytes at
                    // offsets 0, 59984 and 119968; the short last block ends the loop.
                    do
                    {
                        block = reader.ReadBytes(packetSize);

                        blockLength = block.Length;
                        // A zero-length read ends the loop without sending, which covers an empty
                        // file and a file whose size is an exact multiple of 59984, where the last
                        // full block is followed by a read returning nothing.
                        if (blockLength == 0)
                            break;
                        
                        txMsg = new byte[blockLength + 8];

                        Array.Copy(BitConverter.GetBytes(offset), 0, txMsg, 0, 4);
                        Array.Copy(BitConverter.GetBytes(length), 0, txMsg, 4, 4);
                        Array.Copy(block, 0, txMsg, 8, block.Length);

                        // A failed block returns at once; the blocks already sent are not
                        // retracted and the finally block still closes the file.
                        if (SendMessage(37, ref txMsg, false) != 0)
                        {
                            return false;
                        }

                        offset += (uint)blockLength;
                    }
                    while (blockLength == packetSize);

                    success = true;
                }
            }
            catch(Exception ex)
            {
                ApplicationLog.WriteError(ex);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
            return success;
        }

		public bool UpgradeFirmwareEx()
        {
            byte[] txMsg = null;

            return SendMessage(36, ref txMsg, false) == 0;
        }

		/// <summary>
		/// Needs exactly 8 reply bytes: the version bytes 0 to 2 are shown most significant last,
		/// so {5, 2, 1} gives "001.002.005", byte 3 is the model and bytes 4 to 7 the serial
		/// number.
		/// </summary>
		public bool GetModelSerialNumbers(ref byte model, ref UInt32 serialNo, ref string fwVersion)
        {
            byte[] rxMsg = null;
            bool success = false;

            rxMsg = null;
            if (SendMessage(38, ref rxMsg, false) == 0 && rxMsg != null && rxMsg.Length == 8)
            {
                fwVersion = string.Format("{0:000}.{1:000}.{2:000}", rxMsg[2], rxMsg[1], rxMsg[0]);
                model = rxMsg[3];
                serialNo = BitConverter.ToUInt32(rxMsg, 4);
                success = true;
            }
            return success;
        }

		public bool ExitConfigMode()
        {
            byte[] txMsg = null;

            return SendMessage(241, ref txMsg, false) == 0;
        }
        
        /// <summary>
        /// Needs exactly 16 bytes, copies Marshal.SizeOf(DVRStatus) of them into unmanaged memory
        /// and reads them back as the struct, so the recorder's byte layout must match the struct's
        /// marshalled layout.
        /// </summary>
        public bool GetDVRStatus(ref DVRStatus status)
        {
            IntPtr buffer;
            byte[] rxMsg = null;
            bool success = false;

            rxMsg = null;
            if (SendMessage(35, ref rxMsg, false) == 0 && rxMsg != null && rxMsg.Length == 16)
            {
                buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DVRStatus)));
                Marshal.Copy(rxMsg, 0, buffer, Marshal.SizeOf(typeof(DVRStatus)));
                status = (DVRStatus)Marshal.PtrToStructure(buffer, typeof(DVRStatus));
                // The unmanaged block is freed after the copy, which PtrToStructure has already
                // made into a managed value, so nothing refers to it afterwards.
                Marshal.FreeHGlobal(buffer);
                success = true;
            }
            return success;
        }

		/// <summary>
		/// Sends command 39 and reads the 32-bit count from the first four reply bytes.
		/// </summary>
		public bool GetCFCardFileCount(ref uint value)
        {
            byte[] rxMsg = null;
            bool success = false;

            rxMsg = null;
            if (SendMessage(39, ref rxMsg, false) == 0 && rxMsg != null && rxMsg.Length >= 4)
            {
                value = BitConverter.ToUInt32(rxMsg, 0);
                success = true;
            }
			return success;
        }

		/// <summary>
		/// Sends the 32-bit file number and needs a 74-byte reply: a 32-byte zero-padded name,
		/// 32-bit size, then start and end times as 19-character "HH:mm:ss-dd/MM/yyyy" strings at
		/// offsets 36 and 55.
		/// </summary>
		public bool GetCFCardFileSpec(UInt32 fileNo, ref CFCardFileSpec filespec)
        {
            byte[] txMsg;
            DateTime timeVal;
            string timeStr;
            bool success = false;

            // Cleared first so that a failed call always leaves filespec null instead of a
            // previous result.
            filespec = null;
            txMsg = new byte[4];
            Array.Copy(BitConverter.GetBytes(fileNo), 0, txMsg, 0, 4);

            if (SendMessage(40, ref txMsg, false) == 0 && txMsg != null && txMsg.Length == 74)
            {
                filespec = new CFCardFileSpec();
                filespec.FileName = encoding.GetString(txMsg, 0, 32).TrimEnd(new char[] { '\0' });

                filespec.FileSize = BitConverter.ToUInt32(txMsg, 32);

                timeStr = encoding.GetString(txMsg, 36, 19);
                timeVal = default(DateTime);
                // This exact string cannot be parsed because day 00 is invalid, so it is mapped to
                // the current time; any other unparsable start leaves StartDate as the new object
                // set it.
                if (timeStr.Equals("00:00:00-00/01/1900") == true)
                {
                    filespec.StartDate = DateTime.Now;
                }
                else if (DateTime.TryParseExact(timeStr, "HH:mm:ss-dd/MM/yyyy",
                    System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None, out timeVal))
                {
                    filespec.StartDate = timeVal;
                }

                timeStr = encoding.GetString(txMsg, 55, 19);
                filespec.Duration = TimeSpan.Zero;

                // The duration stays zero when the end time does not parse or the file is dvr.log;
                // otherwise, for example, a start of 10:00:00 and an end of 10:05:30 on the same
                // day give 5 minutes 30 seconds.
                if (DateTime.TryParseExact(timeStr, "HH:mm:ss-dd/MM/yyyy",
                    System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None, out timeVal) == true && 
                    filespec.FileName.Equals("dvr.log", StringComparison.InvariantCultureIgnoreCase) == false)
                {
                    filespec.Duration = timeVal - filespec.StartDate;
                }
                success = true;
            }
            return success;
        }

		/// <summary>
		/// Requests size bytes at offset of the named file with a 40-byte request of a 32-byte
		/// name, 32-bit offset and 32-bit size. The reply repeats that header followed by the data,
		/// which is written to writer only when the echoed name and offset match.
		/// </summary>
		public bool DownloadCFCardFileChunk(string fileName, UInt32 offset, UInt32 size, BinaryWriter writer, ref uint count)
        {
            byte[] txMsg = new byte[40];
            bool success = false;

            // The name must encode to at most 32 bytes, otherwise GetBytes throws because the
            // destination array is too short; shorter names stay zero-padded.
            encoding.GetBytes(fileName, 0, fileName.Length, txMsg, 0);
                                   
            // copy 4 byte offset
            Array.Copy(BitConverter.GetBytes(offset), 0, txMsg, 32, 4);

            // copy in 4 byte size
            Array.Copy(BitConverter.GetBytes(size), 0, txMsg, 36, 4);

            if (SendMessage(41, ref txMsg, false) == 0 && txMsg != null && txMsg.Length >= 40)
            {
                string name;
                UInt32 ofst;

                name = encoding.GetString(txMsg, 0, 32).TrimEnd(new char[] { '\0' });

                ofst = BitConverter.ToUInt32(txMsg, 32);

                // total data chunk != 0 then there is some file to download else we just quit
                // chunk size is the size of the data block in the packet - 40 byte
                count = BitConverter.ToUInt32(txMsg, 36);

                if (fileName.Equals(name, StringComparison.InvariantCultureIgnoreCase) == true &&
                    offset == ofst)
                {
                    // The reported count must be non-zero and fit within the data actually
                    // received after the 40-byte header, which keeps the write inside the reply
                    // array.
                    if (count > 0 && count <= (uint)(txMsg.Length - 40))
                    {
                        writer.Write(txMsg, 40, (int)count);
                        writer.Flush();
                        success = true;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Writes the bytes to the named file under the data path, replacing any existing file;
        /// errors are logged and not passed to the caller.
        /// </summary>
        private void BinaryToDisk(string fileName, byte [] data)
        {
            FileStream file = null;
            string name = Globals.GetDataPath(fileName, true);

            file = null;
            try
            {
                file = System.IO.File.Open(name, System.IO.FileMode.Create);
                BinaryWriter writer = new System.IO.BinaryWriter(file);
                writer.Write(data);
                writer.Flush();
                // Closing the writer also closes the file, and the extra Close in finally then has
                // no further effect.
                writer.Close();
            }
            catch (Exception ex)
            {
                ApplicationLog.WriteError(ex);
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }

        /// <summary>
        /// Returns the whole content of the named data-path file, or null when it cannot be opened
        /// or read, with the error logged; the simulator turns null into a zero-length reply.
        /// </summary>
        private byte[] DiskToBinary(string fileName)
        {
            FileStream file = null;
            string name = Globals.GetDataPath(fileName, true);
            byte[] output = null;

            file = null;
            try
            {
                file = System.IO.File.OpenRead(name);
                BinaryReader reader = new BinaryReader(file);
                // Convert.ToInt32 throws for files over int.MaxValue bytes, which the catch turns
                // into a null result.
                output = new byte[Convert.ToInt32(file.Length)];
                reader.Read(output, 0, output.Length);
                reader.Close();
            }
            catch (Exception ex)
            {
                ApplicationLog.WriteError(ex);
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
            return output;
        }

        #region Protocol Simulator (OnSimulateReceive)

        /// <summary>
        /// Builds a reply in msg for the command it carries, using data as the request payload.
        /// Commands listed with only a break leave Length and Data as they were, so only the
        /// filled-in cases produce meaningful replies.
        /// </summary>
        protected override void OnSimulateReceive(ref DVR2Message msg, byte[] data)
        {
            msg.ID = 91;
            msg.Status = 0;

            switch (msg.Command)
            {
                // Commands with no reply payload get an explicit zero length and null data.
                case 0:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 23:
                    msg.Length = 0;
                    msg.Data = null;
                    break;
                case 1:
                    string identity = "Solid State Digital Video Recorder Sample Company";
                    msg.Length = (ushort)encoding.GetByteCount(identity);
                    msg.Data = new byte[msg.Length];
                    encoding.GetBytes(identity, 0, identity.Length, msg.Data, 0);
                    break;
                case 2:
                    msg.Length = 0;
                    // Reads the unprefixed data-path file, not the "<identifier>_" copy that
                    // GetConfigFile writes.
                    msg.Data = DiskToBinary("mpeg2_stack_cfg.txt");
                    if(msg.Data != null)
                    {
                        msg.Length = (ushort)msg.Data.Length;
                    }
                    break;
                case 3:
                    // Stores the uploaded configuration under the same unprefixed name that
                    // command 2 reads, so a set followed by a get returns the same text.
                    BinaryToDisk("mpeg2_stack_cfg.txt", data);
                    msg.Length = 0;
                    break;
                case 4:
                    // Uses the invariant culture and the same format that GetDateTime parses, so
                    // the reply always parses.
                    string strTime = rtc.ToString("HH:mm:ss-dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    msg.Length = (ushort)encoding.GetByteCount(strTime);
                    msg.Data = new byte[msg.Length];
                    encoding.GetBytes(strTime, 0, strTime.Length, msg.Data, 0);
                    break;
                case 5:
                    // Read in the recorder's time format, as SetDateTime writes it. If parsing
                    // fails, rtc becomes DateTime.MinValue.
                    DateTime.TryParseExact(encoding.GetString(data, 0, data.Length), "HH:mm:ss-dd/MM/yyyy",
                        System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out rtc);
                    break;
                case 6:
                    msg.Length = 2;
                    msg.Data = new byte[msg.Length];
                    // Reports the counter in the same two-byte order that GetVideoCounter reads
                    // back.
                    Array.Copy(BitConverter.GetBytes(videoCounter), 0, msg.Data, 0, msg.Length);
                    break;
                case 7:
                    msg.Length = 0;
                    // Replaces the counter with the first two request bytes, so a following
                    // command 6 returns the value SetVideoCounter sent.
                    videoCounter = BitConverter.ToUInt16(data, 0);
                    break;
                case 8:
                    // Reports a present card with DMA support, not formatted, with total 4096 and
                    // free 3072 as 16-bit values at the offsets GetCFCardStatus reads.
                    msg.Length = 8;
                    msg.Data = new byte[msg.Length];
                    msg.Data[0] = 1; // card inserted
                    msg.Data[2] = 1; // DMA supported
                    Array.Copy(BitConverter.GetBytes((ushort)4096), 0, msg.Data, 4, 2);
                    Array.Copy(BitConverter.GetBytes((ushort)3072), 0, msg.Data, 6, 2);
                    break;
                case 9:
                    break;
                case 15:
                    break;
                case 16:
                    break;
                case 17:
                    break;
                case 18:
                    break;
                case 19:
                    break;
                case 20:
                    break;
                case 21:
                    break;
                case 22:
                    break;
                case 24:
                    break;
                case 25:
                    break;
                case 26:
                        // Echoes the camera and attribute bytes of the request and always reports
                        // the value 55, giving the three bytes GetCameraColorAttribute requires.
                        byte[] colourDetails = new byte[3];
                        colourDetails[0] = data[0];
                        colourDetails[1] = data[1];
                        colourDetails[2] = 55;
                        msg.Data = colourDetails;
                        msg.Length = (ushort)msg.Data.Length;
                    break;
                case 27:
                    msg.Length = 0;
                    // Reads and writes the unprefixed dvr.def, matching command 28 below, so a
                    // definition sent by SetDefinitionFile comes back from GetDefinitionFile.
                    msg.Data = DiskToBinary("dvr.def");
                    if (msg.Data != null)
                    {
                        msg.Length = (ushort)msg.Data.Length;
                    }
                    break;
                case 28:
                    BinaryToDisk("dvr.def", data);
                    msg.Length = 0;
                    break;
                case 29:
                    break;
                case 30:
                    // Fills the 12-byte extended status with 32-bit sizes: 128 shifted left by 10
                    // is 131072 for the total and 118 shifted left by 10 is 120832 for free space.
                    msg.Length = 12;
                    msg.Data = new byte[msg.Length];
                    msg.Data[0] = 1; // card inserted
                    msg.Data[2] = 1; // DMA supported
                    Array.Copy(BitConverter.GetBytes(128u << 10), 0, msg.Data, 4, 4);
                    Array.Copy(BitConverter.GetBytes(118u << 10), 0, msg.Data, 8, 4);
                    break;
            }
        }
        #endregion	// Protocol Simulator (OnSimulateReceive)
    }
}
