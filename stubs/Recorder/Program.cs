// Stand-in for the recorder hardware (not available): a console program that listens on
// 127.0.0.1 (or --address A), port 51234, and answers the recorder protocol, framed by the
// program's own DVR2Packetizer, from the state kept in a folder (--state DIR, default
// ./recorder-state, seeded from sample/ on first run):
//   recorder.txt          identity, model, serial, firmware, card size, clock offset, file counter,
//                         G sensor, camera set-ups and colours ("camN = enable,priority,border,
//                         mirror,flip, in L,R,T,B, out L,R,T,B, hue,saturation,contrast,brightness")
//   mpeg2_stack_cfg.txt   the config text it was last sent; dvr.def the definition file
//   card/                 the card: a file starts at its last-write time and lasts its size at
//                         sk_record_quality Mbit/s (dvr.log and non-video files last 0 s)
//   upgrade.bin, firmware.bin  firmware package being received / installed
// It reports the address it listens on as its sk_static_ip. After a firmware install, a factory reset
// or the reload that ends a save of the config it reboots: drops every connection and answers nothing
// for a few seconds.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DVRConfig;

namespace Recorder
{
    internal class Program
    {
        private const string TimeFormat = "HH:mm:ss-dd/MM/yyyy";
        private const int SnapshotPacketSize = 4096;
        private const int MaxChunk = ushort.MaxValue - 40;
        private const byte Failed = 1, UnknownCommand = 2;
        private static readonly string[] CamKeys = { "enable", "priority", "bound", "x_mirror", "y_mirror",
            "in_x_start", "in_x_end", "in_y_start", "in_y_end", "out_x_start", "out_x_end", "out_y_start", "out_y_end",
            "hue", "saturation", "contrast", "brightness" };
        private static readonly string[] VideoExtensions = { ".mpg", ".mp2", ".m2v", ".m2p" };
        private static readonly int[] RebootCommands = { 11, 12, 14, 36 };     // firmware installs, factory reset, reload after a save
        private const int RebootTime = 3000;

        private static readonly object sync = new object();
        private static readonly Encoding ascii = Encoding.ASCII;
        private static string stateDir, cardDir, sampleDir;
        private static Dictionary<string, string> settings;
        private static byte[] snapshot = new byte[0];
        private static uint upgradeTotal;
        private static TcpListener server;
        private static readonly List<TcpClient> clients = new List<TcpClient>();
        private static readonly ManualResetEvent listening = new ManualResetEvent(true);

        private static int Main(string[] args)
        {
            int port = 51234;
            IPAddress address = IPAddress.Loopback;
            stateDir = "recorder-state";
            for (int i = 0; i < args.Length; i += 2)
            {
                if (i + 1 < args.Length && args[i] == "--address")
                    address = IPAddress.Parse(args[i + 1]);
                else if (i + 1 < args.Length && args[i] == "--state")
                    stateDir = args[i + 1];
                else
                {
                    Console.Error.WriteLine("usage: Recorder.exe [--address A] [--state DIR]");
                    return 2;
                }
            }
            stateDir = Path.GetFullPath(stateDir);
            cardDir = Path.Combine(stateDir, "card");
            sampleDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample");
            Seed();

            server = new TcpListener(address, port);
            server.Start();
            Console.WriteLine("Recorder listening on {0}, state {1}", server.LocalEndpoint, stateDir);
            while (true)
            {
                listening.WaitOne();
                TcpClient client;
                try
                {
                    client = server.AcceptTcpClient();
                }
                catch (Exception) when (!listening.WaitOne(0))
                {
                    continue;   // stopped for a reboot
                }
                lock (clients)
                    clients.Add(client);
                Thread thread = new Thread(() => Serve(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        // Answers one connection until the client closes it, sends a malformed frame or the recorder reboots.
        private static void Serve(TcpClient client)
        {
            DVR2Packetizer packetizer = new DVR2Packetizer();
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    while (true)
                    {
                        DVR2Message request = packetizer.Read(stream);
                        byte[] reply = null;
                        byte status;
                        lock (sync)
                        {
                            try
                            {
                                status = Handle(request.Command, request.Data ?? new byte[0], ref reply);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("cmd {0}: {1}", request.Command, ex.Message);
                                status = Failed;
                            }
                            if (status != 0)
                                reply = null;
                            Log(string.Format("cmd {0} ({1} bytes) -> status {2} ({3} bytes)", request.Command,
                                request.Length, status, reply == null ? 0 : reply.Length));
                        }
                        DVR2Message msg = packetizer.CreateMessage(request.Command, reply);
                        msg.Status = status;
                        byte[] frame = packetizer.GetBytes(msg);
                        stream.Write(frame, 0, frame.Length);
                        if (status == 0 && RebootCommands.Contains(request.Command))
                        {
                            Reboot();
                            return;
                        }
                    }
                }
                catch (EndOfStreamException)
                {
                }
                catch (Exception ex)
                {
                    Console.WriteLine("connection closed: " + ex.Message);
                }
                finally
                {
                    lock (clients)
                        clients.Remove(client);
                }
            }
        }

        // Drops every connection, answers nothing for RebootTime, then listens again.
        private static void Reboot()
        {
            Console.WriteLine("rebooting");
            listening.Reset();
            server.Stop();
            lock (clients)
                foreach (TcpClient c in clients)
                    c.Close();
            Thread.Sleep(RebootTime);
            server.Start();
            listening.Set();
            Console.WriteLine("listening again on {0}", server.LocalEndpoint);
        }

        private static byte Handle(int command, byte[] data, ref byte[] reply)
        {
            int[] cam = data.Length > 0 && data[0] < 4 ? Camera(data[0]) : null;
            switch (command)
            {
                case 1:     // identify
                    reply = ascii.GetBytes(settings["identity"]);
                    return 0;
                case 2:     // get config, carrying this recorder's firmware version and address
                    string[] own = { "sk_dvr_sw_version = " + settings["firmware"],
                        "sk_static_ip = " + ((IPEndPoint)server.LocalEndpoint).Address };
                    List<string> lines = File.ReadAllLines(StatePath("mpeg2_stack_cfg.txt"), ascii)
                        .Select(l => own.FirstOrDefault(o => Key(o) == Key(l)) ?? l).ToList();
                    lines.AddRange(own.Except(lines));
                    reply = ascii.GetBytes(string.Join("\n", lines) + "\n");
                    return reply.Length <= ushort.MaxValue ? (byte)0 : Failed;
                case 3:     // set config
                    File.WriteAllBytes(StatePath("mpeg2_stack_cfg.txt"), data);
                    return 0;
                case 4:     // get clock
                    reply = ascii.GetBytes(Clock().ToString(TimeFormat, CultureInfo.InvariantCulture));
                    return 0;
                case 5:     // set clock
                    DateTime time;
                    if (!DateTime.TryParseExact(ascii.GetString(data), TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                        return Failed;
                    return Set("clock_offset_s", Math.Round((time - DateTime.Now).TotalSeconds).ToString(CultureInfo.InvariantCulture));
                case 6:     // get file counter
                    reply = BitConverter.GetBytes(ushort.Parse(settings["file_counter"]));
                    return 0;
                case 7:
                    return data.Length == 2 ? Set("file_counter", BitConverter.ToUInt16(data, 0).ToString()) : Failed;
                case 8:     // card status, 16-bit sizes
                case 30:    // card status, 32-bit sizes
                    uint total, free;
                    bool present = CardStatus(out total, out free);
                    reply = new byte[command == 8 ? 8 : 12];
                    reply[0] = reply[1] = (byte)(present ? 1 : 0);
                    reply[2] = 1;
                    if (command == 8)
                    {
                        Array.Copy(BitConverter.GetBytes((ushort)Math.Min(total, ushort.MaxValue)), 0, reply, 4, 2);
                        Array.Copy(BitConverter.GetBytes((ushort)Math.Min(free, ushort.MaxValue)), 0, reply, 6, 2);
                    }
                    else
                    {
                        Array.Copy(BitConverter.GetBytes(total), 0, reply, 4, 4);
                        Array.Copy(BitConverter.GetBytes(free), 0, reply, 8, 4);
                    }
                    return 0;
                case 9:     // recording time on the card, seconds
                    reply = BitConverter.GetBytes((uint)CardFiles().Sum(f => Duration(f).TotalSeconds));
                    return 0;
                case 10:    // name of the upgrade file on the card
                    return Set("upgrade_file", ascii.GetString(data));
                case 11:    // upgrade from that file
                    string source = Path.Combine(cardDir, settings["upgrade_file"]);
                    if (settings["upgrade_file"].Length == 0 || !File.Exists(source))
                        return Failed;
                    File.Copy(source, StatePath("firmware.bin"), true);
                    return 0;
                case 12:    // factory reset
                    File.Copy(Path.Combine(sampleDir, "mpeg2_stack_cfg.txt"), StatePath("mpeg2_stack_cfg.txt"), true);
                    LoadCameras();
                    return 0;
                case 13:    // card reader mode
                    return Set("card_reader_mode", "1");
                case 14:    // reload config: the cameras take its set-up
                    LoadCameras();
                    return 0;
                case 15:    // enable camera
                case 16:    // window priority
                case 19:    // window border
                    if (cam == null || data.Length != 2 || (command == 16 && data[1] > 3))
                        return Failed;
                    if (command == 16)
                    {
                        // The camera takes that place in the stacking; the others keep their order around it.
                        List<int> order = Enumerable.Range(0, 4).Where(c => c != data[0]).OrderBy(c => Camera(c)[1]).ToList();
                        order.Insert(data[1], data[0]);
                        for (int z = 0; z < 4; z++)
                            SaveCamera(order[z], Camera(order[z]).Select((v, k) => k == 1 ? z : v).ToArray());
                        return 0;
                    }
                    cam[command == 15 ? 0 : 2] = data[1];
                    return SaveCamera(data[0], cam);
                case 17:    // window coordinates: in L,R,T,B, out L,R,T,B
                    if (cam == null || data.Length != 17)
                        return Failed;
                    for (int i = 0; i < 8; i++)
                        cam[5 + i] = BitConverter.ToUInt16(data, 1 + 2 * i);
                    return SaveCamera(data[0], cam);
                case 18:    // mirror, flip
                    if (cam == null || data.Length != 3)
                        return Failed;
                    cam[3] = data[1];
                    cam[4] = data[2];
                    return SaveCamera(data[0], cam);
                case 20:    // camera set-up
                    if (cam == null || data.Length != 1)
                        return Failed;
                    reply = new byte[22];
                    reply[0] = data[0];
                    for (int i = 0; i < 5; i++)
                        reply[1 + i] = (byte)cam[i];
                    for (int i = 0; i < 8; i++)
                        Array.Copy(BitConverter.GetBytes((ushort)cam[5 + i]), 0, reply, 6 + 2 * i, 2);
                    return 0;
                case 21:    // take snapshot: packet count
                    if (data.Length != 1)
                        return Failed;
                    snapshot = RenderSnapshot(data[0] == 1);
                    reply = BitConverter.GetBytes((ushort)((snapshot.Length + SnapshotPacketSize - 1) / SnapshotPacketSize));
                    return 0;
                case 22:    // snapshot packet: number, count, 1 spare byte, JPEG data
                    int count = (snapshot.Length + SnapshotPacketSize - 1) / SnapshotPacketSize;
                    if (data.Length != 2 || BitConverter.ToUInt16(data, 0) >= count)
                        return Failed;
                    int offset = BitConverter.ToUInt16(data, 0) * SnapshotPacketSize;
                    reply = new byte[5 + Math.Min(SnapshotPacketSize, snapshot.Length - offset)];
                    Array.Copy(data, reply, 2);
                    Array.Copy(BitConverter.GetBytes((ushort)count), 0, reply, 2, 2);
                    Array.Copy(snapshot, offset, reply, 5, reply.Length - 5);
                    return 0;
                case 23:    // calibrate G sensor
                    return Set("g_calibrated", Clock().ToString(TimeFormat, CultureInfo.InvariantCulture));
                case 24:    // vertical G orientation
                    reply = new byte[] { byte.Parse(settings["g_orientation"]) };
                    return 0;
                case 25:    // set colour: camera, attribute (hue, saturation, contrast, brightness), value
                case 26:    // get colour
                    if (cam == null || data.Length != 3 || data[1] > 3)
                        return Failed;
                    if (command == 25)
                    {
                        cam[13 + data[1]] = data[2];
                        return SaveCamera(data[0], cam);
                    }
                    reply = new byte[] { data[0], data[1], (byte)cam[13 + data[1]] };
                    return 0;
                case 27:    // get definition file
                    if (!File.Exists(StatePath("dvr.def")))
                        return Failed;
                    reply = File.ReadAllBytes(StatePath("dvr.def"));
                    return reply.Length > 0 && reply.Length <= ushort.MaxValue ? (byte)0 : Failed;
                case 28:    // set definition file
                    File.WriteAllBytes(StatePath("dvr.def"), data);
                    return 0;
                case 29:    // format card
                    if (Directory.Exists(cardDir))
                        Directory.Delete(cardDir, true);
                    Directory.CreateDirectory(cardDir);
                    return 0;
                case 35:    // DVR status: card present, reader mode, G orientation, cameras on (bit mask),
                            // free MB, recording seconds, file counter
                    present = CardStatus(out total, out free);
                    reply = new byte[16];
                    reply[0] = (byte)(present ? 1 : 0);
                    reply[1] = byte.Parse(settings["card_reader_mode"]);
                    reply[2] = byte.Parse(settings["g_orientation"]);
                    for (int i = 0; i < 4; i++)
                        reply[3] |= (byte)(Camera(i)[0] != 0 ? 1 << i : 0);
                    Array.Copy(BitConverter.GetBytes(free), 0, reply, 4, 4);
                    Array.Copy(BitConverter.GetBytes((uint)CardFiles().Sum(f => Duration(f).TotalSeconds)), 0, reply, 8, 4);
                    Array.Copy(BitConverter.GetBytes(ushort.Parse(settings["file_counter"])), 0, reply, 12, 2);
                    return 0;
                case 36:    // install the firmware package received by command 37
                    FileInfo package = new FileInfo(StatePath("upgrade.bin"));
                    if (!package.Exists || package.Length == 0 || package.Length != upgradeTotal)
                        return Failed;
                    File.Copy(package.FullName, StatePath("firmware.bin"), true);
                    package.Delete();
                    return 0;
                case 37:    // firmware package chunk: offset, total length, data
                    if (data.Length < 8)
                        return Failed;
                    uint at = BitConverter.ToUInt32(data, 0), length = BitConverter.ToUInt32(data, 4);
                    if (at == 0)
                    {
                        upgradeTotal = length;
                        File.WriteAllBytes(StatePath("upgrade.bin"), new byte[0]);
                    }
                    FileInfo part = new FileInfo(StatePath("upgrade.bin"));
                    if (!part.Exists || at != part.Length || length != upgradeTotal || at + data.Length - 8 > length)
                        return Failed;
                    using (FileStream fs = new FileStream(part.FullName, FileMode.Append))
                        fs.Write(data, 8, data.Length - 8);
                    return 0;
                case 38:    // firmware patch, minor, major, model, serial
                    string[] version = settings["firmware"].Split('.');
                    reply = new byte[8];
                    for (int i = 0; i < 3; i++)
                        reply[i] = byte.Parse(version[2 - i]);
                    reply[3] = byte.Parse(settings["model"]);
                    Array.Copy(BitConverter.GetBytes(uint.Parse(settings["serial"])), 0, reply, 4, 4);
                    return 0;
                case 39:    // card file count
                    reply = BitConverter.GetBytes((uint)CardFiles().Length);
                    return 0;
                case 40:    // card file entry: name[32], size, start, end
                    FileInfo[] files = CardFiles();
                    if (data.Length != 4 || BitConverter.ToUInt32(data, 0) >= files.Length)
                        return Failed;
                    FileInfo file = files[BitConverter.ToUInt32(data, 0)];
                    reply = new byte[74];
                    ascii.GetBytes(file.Name, 0, file.Name.Length, reply, 0);
                    Array.Copy(BitConverter.GetBytes((uint)file.Length), 0, reply, 32, 4);
                    ascii.GetBytes(file.LastWriteTime.ToString(TimeFormat, CultureInfo.InvariantCulture), 0, 19, reply, 36);
                    ascii.GetBytes((file.LastWriteTime + Duration(file)).ToString(TimeFormat, CultureInfo.InvariantCulture), 0, 19, reply, 55);
                    return 0;
                case 41:    // file chunk: echoes name[32] and offset, then count and the data
                    if (data.Length != 40)
                        return Failed;
                    string name = ascii.GetString(data, 0, 32).TrimEnd('\0');
                    uint from = BitConverter.ToUInt32(data, 32);
                    file = CardFiles().FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (file == null || from >= file.Length)
                        return Failed;
                    int size = (int)Math.Min(Math.Min(BitConverter.ToUInt32(data, 36), MaxChunk), file.Length - from);
                    reply = new byte[40 + size];
                    Array.Copy(data, reply, 36);
                    Array.Copy(BitConverter.GetBytes((uint)size), 0, reply, 36, 4);
                    using (FileStream fs = file.OpenRead())
                    {
                        fs.Position = from;
                        for (int n = 0, got; n < size; n += got)
                            got = fs.Read(reply, 40 + n, size - n);
                    }
                    return 0;
                case 241:   // leave config mode
                    return 0;
            }
            return UnknownCommand;
        }

        private static void Seed()
        {
            Directory.CreateDirectory(stateDir);
            foreach (string name in new[] { "recorder.txt", "mpeg2_stack_cfg.txt", "dvr.def" })
                if (!File.Exists(StatePath(name)))
                    File.Copy(Path.Combine(sampleDir, name), StatePath(name));
            settings = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(StatePath("recorder.txt")))
                if (Key(line) != null)
                    settings[Key(line)] = line.Substring(line.IndexOf('=') + 1).Trim();
            if (!settings.ContainsKey("cam0"))
                LoadCameras();

            if (Directory.Exists(cardDir))
                return;
            // A card with a few recordings from yesterday and the recorder's log.
            Directory.CreateDirectory(cardDir);
            DateTime start = DateTime.Today.AddDays(-1).AddHours(9);
            Random random = new Random(1);
            int[] sizes = { 1800000, 3100000, 650000 };
            for (int i = 0; i < sizes.Length; i++)
            {
                byte[] content = new byte[sizes[i]];
                random.NextBytes(content);
                string path = Path.Combine(cardDir, string.Format("DVRREC{0:0000}.mpg", i + 1));
                File.WriteAllBytes(path, content);
                File.SetLastWriteTime(path, start.AddMinutes(20 * i));
            }
            File.WriteAllText(Path.Combine(cardDir, "dvr.log"),
                start.ToString(TimeFormat, CultureInfo.InvariantCulture) + " power on\n" +
                start.ToString(TimeFormat, CultureInfo.InvariantCulture) + " card mounted, 3 files\n", ascii);
        }

        private static string StatePath(string name)
        {
            return Path.Combine(stateDir, name);
        }

        // The key of a "key = value" line, null for comments and other lines.
        private static string Key(string line)
        {
            int pos = line.IndexOf('=');
            return line.TrimStart().StartsWith("#") || pos < 1 ? null : line.Substring(0, pos).Trim();
        }

        private static string ConfigValue(string key)
        {
            string line = File.ReadAllLines(StatePath("mpeg2_stack_cfg.txt"), ascii).LastOrDefault(l => Key(l) == key);
            return line == null ? null : line.Substring(line.IndexOf('=') + 1).Trim();
        }

        private static byte Set(string key, string value)
        {
            settings[key] = value;
            File.WriteAllLines(StatePath("recorder.txt"), settings.Select(s => s.Key + " = " + s.Value));
            return 0;
        }

        private static DateTime Clock()
        {
            return DateTime.Now.AddSeconds(double.Parse(settings["clock_offset_s"], CultureInfo.InvariantCulture));
        }

        private static int[] Camera(int id)
        {
            return settings["cam" + id].Split(',').Select(int.Parse).ToArray();
        }

        private static byte SaveCamera(int id, int[] cam)
        {
            return Set("cam" + id, string.Join(",", cam));
        }

        // Takes the camera set-ups and colours from the config's sk_cam_N_ keys.
        private static void LoadCameras()
        {
            for (int id = 0; id < 4; id++)
            {
                int[] cam = new int[CamKeys.Length];
                for (int i = 0; i < CamKeys.Length; i++)
                {
                    int value;
                    if (!int.TryParse(ConfigValue(string.Format("sk_cam_{0}_{1}", id, CamKeys[i])), out value))
                        value = i >= 13 ? 128 : 0;
                    cam[i] = value;
                }
                SaveCamera(id, cam);
            }
        }

        private static FileInfo[] CardFiles()
        {
            if (!Directory.Exists(cardDir))
                return new FileInfo[0];
            return new DirectoryInfo(cardDir).GetFiles().Where(f => ascii.GetByteCount(f.Name) <= 32)
                .OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase).ToArray();
        }

        private static TimeSpan Duration(FileInfo file)
        {
            double mbits;
            if (!VideoExtensions.Contains(file.Extension.ToLowerInvariant()))
                return TimeSpan.Zero;
            if (!double.TryParse(ConfigValue("sk_record_quality"), NumberStyles.Float, CultureInfo.InvariantCulture, out mbits) || mbits <= 0)
                mbits = 8;
            return TimeSpan.FromSeconds(Math.Floor(file.Length * 8 / (mbits * 1000000)));
        }

        // Present when the card folder exists; sizes in MB, the total from the settings.
        private static bool CardStatus(out uint total, out uint free)
        {
            total = uint.Parse(settings["card_total_mb"]);
            uint used = (uint)((CardFiles().Sum(f => f.Length) + 1048575) / 1048576);
            free = total > used ? total - used : 0;
            return Directory.Exists(cardDir);
        }

        // The video output: each enabled camera's window, back (priority 3) to front (0).
        private static byte[] RenderSnapshot(bool overlay)
        {
            Color[] colours = { Color.SteelBlue, Color.SeaGreen, Color.Goldenrod, Color.IndianRed };
            Size frame = ConfigValue("sk_video_input") == "1" ? new Size(720, 480) : new Size(720, 576);
            using (Bitmap bitmap = new Bitmap(frame.Width, frame.Height))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 20))
            {
                g.Clear(Color.Black);
                foreach (int id in Enumerable.Range(0, 4).OrderByDescending(i => Camera(i)[1]))
                {
                    int[] cam = Camera(id);
                    Rectangle window = Rectangle.FromLTRB(cam[9], cam[11], cam[10], cam[12]);
                    if (cam[0] == 0 || window.Width <= 0 || window.Height <= 0)
                        continue;
                    int shift = (cam[16] - 128) / 2;
                    Color c = colours[id];
                    using (Brush brush = new SolidBrush(Color.FromArgb(Clamp(c.R + shift), Clamp(c.G + shift), Clamp(c.B + shift))))
                        g.FillRectangle(brush, window);
                    string label = "CAM " + (id + 1) + (cam[3] != 0 ? " mirror" : "") + (cam[4] != 0 ? " flip" : "");
                    g.DrawString(label, font, Brushes.White, window.X + 10, window.Y + 10);
                    if (cam[2] != 0)
                        g.DrawRectangle(Pens.White, window.X, window.Y, window.Width - 1, window.Height - 1);
                }
                if (overlay)
                    g.DrawString(Clock().ToString("HH:mm:ss dd/MM/yy", CultureInfo.InvariantCulture), font, Brushes.Yellow, 20, frame.Height - 50);
                using (MemoryStream jpeg = new MemoryStream())
                {
                    bitmap.Save(jpeg, ImageFormat.Jpeg);
                    return jpeg.ToArray();
                }
            }
        }

        private static int Clamp(int value)
        {
            return Math.Max(0, Math.Min(255, value));
        }

        // With sk_logger = 1 the recorder writes its diagnostic log to the card.
        private static void Log(string text)
        {
            string line = Clock().ToString(TimeFormat, CultureInfo.InvariantCulture) + " " + text;
            Console.WriteLine(line);
            if (ConfigValue("sk_logger") == "1" && Directory.Exists(cardDir))
                File.AppendAllText(Path.Combine(cardDir, "dvr.log"), line + "\n", ascii);
        }
    }
}
