/*
 * Tests the USB-disk side of the program, where a recorder is a USBDevice whose disks are
 * temporary folders and where settings and commands are plain files on the config drive. Recorder
 * builds such a device and NewFolder supplies the folders. DVRConnection reads and writes
 * mpeg2_stack_cfg.txt and dvr_cmd.txt there. Packs builds MPEG-2 program streams whose pack time
 * stamps let the recording-time code be checked in whole seconds.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using USBLib;
using Xunit;
using static DVRConfig.Tests.FormDriver;

namespace DVRConfig.Tests
{
    public class UsbDiskTests
    {
        [Fact]
        public void ARescanFindsNoUSBRecorderAndKeepsTheEthernetOne()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = ConnectedForm(recorder);
                ComboBox devices = Get<ComboBox>(form, "uxDevice");
                string serial = devices.Text;

                // As a device change makes it; stubs/winapi answers as a PC with no USB host controller.
                Call(form, "ShowConnectedDevices", null, null, false);

                // The rescan finds no USB recorder. The Ethernet one keeps its entry and its
                // selection, and the mode stays Normal.
                Assert.Equal(new object[] { serial }, devices.Items.Cast<object>());
                Assert.Equal(serial, devices.Text);
                Assert.True(Globals.Mode.Equals(OperationModes.Normal));
                form.Dispose();
            }
        }

        [Fact]
        public void SavingAUSBDiskRecorderWritesItsConfigDriveAndTheCommandsForItsNextStart()
        {
            string drive = NewFolder();
            string file = Path.Combine(drive, "mpeg2_stack_cfg.txt");
            // The comment line must survive a save unchanged, with only the quality value
            // replaced.
            File.WriteAllText(file, "# recorder settings\nsk_record_quality = 4\nsk_video_input = 1\n");
            DVRConnection dvr = new DVRConnection(Recorder(drive, NewFolder()));
            Assert.Equal("4", dvr.CfgFile.Params["sk_record_quality"]);
            // Reading alone leaves the configuration unmodified; changing a value marks it.
            Assert.False(dvr.CfgFile.IsModified);

            // A save resetting the counter to start at 42, the Time tab's Set, a factory reset, an upgrade.
            dvr.CfgFile.Params["sk_record_quality"] = "8";
            Assert.True(dvr.CfgFile.IsModified);
            Assert.True(dvr.Save(true, 42, false));
            Assert.True(dvr.Command.SetDate());
            Assert.True(dvr.Save(false, 42, true));
            Assert.True(dvr.Upgrade(Path.Combine(NewFolder(), "dvr2_fw.pkg"), false));

            Assert.Equal(new[] { "# recorder settings", "sk_record_quality = 8", "sk_video_input = 1" }, File.ReadAllLines(file));
            // Commands go into dvr_cmd.txt one line each, in call order. A counter start of 42 is
            // written as DVR_RESETCOUNTER 41, one below. The upgrade line names only the package's
            // file name.
            string[] lines = File.ReadAllLines(Path.Combine(drive, "dvr_cmd.txt"));
            // The date lines have the time-then-date shape of the recorder's clock reply.
            string date = @"^DVR_SETDATE \d\d:\d\d:\d\d-\d\d/\d\d/\d{4}$";
            Assert.Equal(6, lines.Length);
            Assert.Equal("DVR_RESETCOUNTER 41", lines[0]);
            Assert.Matches(date, lines[1]);
            Assert.Matches(date, lines[2]);
            Assert.Equal("DVR_FACTORYRESET", lines[3]);
            Assert.Matches(date, lines[4]);
            Assert.Equal("DVR_UPGRADE dvr2_fw.pkg", lines[5]);
        }

        [Fact]
        public void TheRecordingTimeOfTheCardIsTheSumOfItsMPEG2Files()
        {
            string card = NewFolder();
            // Worked through: subfolders such as DCIM are searched, $RECYCLE.BIN is not, and only
            // .mpg and .m2p count. VID0001 gives 10 s (0 to 10) and VID0002 gives 5 s (100 to
            // 105), which sum to 15 s. The two 60 s files add nothing.
            Directory.CreateDirectory(Path.Combine(card, "DCIM"));
            Directory.CreateDirectory(Path.Combine(card, "$RECYCLE.BIN"));
            File.WriteAllBytes(Path.Combine(card, "VID0001.mpg"), Packs(0, 4, 10));
            File.WriteAllBytes(Path.Combine(card, "DCIM", "VID0002.m2p"), Packs(100, 105));
            File.WriteAllBytes(Path.Combine(card, "$RECYCLE.BIN", "VID0000.mpg"), Packs(0, 60));
            File.WriteAllBytes(Path.Combine(card, "VID0003.mov"), Packs(0, 60));

            // As uxBackgroundWorker_DoWork sums the card's recording time.
            Form1 form = new Form1();
            MethodInfo getVideoTime = typeof(Form1).GetMethod("GetVideoTime", BindingFlags.Instance | BindingFlags.NonPublic);
            // GetVideoTime takes a cancellable BackgroundWorker and the card's root folder.
            TimeSpan used = (TimeSpan)getVideoTime.Invoke(form, new object[] { new BackgroundWorker { WorkerSupportsCancellation = true }, card });

            Assert.Equal(TimeSpan.FromSeconds(15), used);
            form.Dispose();
        }

        [Theory]
        [InlineData(false, 0)]  // no pack header, so no time stamp
        [InlineData(true, 4)]   // cut inside its last pack header: up to the pack before
        public void TheDurationOfAFileWithoutAWholeLastTimeStamp(bool packs, double seconds)
        {
            string file = Path.Combine(NewFolder(), "VID0001.mpg");
            byte[] data = packs ? Packs(0, 4, 8) : new byte[100000];
            // Packs at 0, 4 and 8 s make 120000 bytes. Keeping 120000 - 40000 + 8 = 80008 bytes
            // leaves only 8 bytes of the last header, so the duration runs to the 4 s pack. 100000
            // zero bytes hold no pack header and give zero.
            File.WriteAllBytes(file, data.Take(packs ? data.Length - PackSize + 8 : data.Length).ToArray());

            Assert.Equal(TimeSpan.FromSeconds(seconds), VideoFile.GetVideoDuration(file));
        }

        [Fact]
        public void AConfigurationOfAUSBDiskRecorderIsExportedAndImportedWithItsDevice()
        {
            string drive = NewFolder();
            File.WriteAllText(Path.Combine(drive, "mpeg2_stack_cfg.txt"), "sk_dvr_sw_version = 001.022.003\nsk_record_quality = 4\n");
            DVRConnection dvr = new DVRConnection(Recorder(drive));
            string file = Path.Combine(drive, "recorder.cfg");
            Assert.True(dvr.Export(file));
            // A file that cannot be written is a failed export, not an exception.
            Assert.False(dvr.Export(Path.Combine(drive, "missing", "recorder.cfg")));

            // Import is done in offline mode, as with no recorder attached.
            Globals.Mode.Set(OperationModes.Offline);
            DVRConnection imported = new DVRConnection();
            Assert.True(imported.Import(file));

            // The import rebuilds the device with serial 0016000012040517 and no USB port, as a
            // USB-disk connection. The configuration's own serial is the last eight digits,
            // 12040517.
            Assert.Equal("0016000012040517", imported.Device.SerialNumber);
            Assert.Null(imported.Device.Port);
            Assert.True(imported.IsConnectionType(DVRConnection.ConnectionType.USBDisk));
            Assert.Equal("4", imported.CfgFile.Params["sk_record_quality"]);
            Assert.Equal("12040517", imported.CfgFile.SerialNumber);

            // A file holding anything but an exported configuration is refused.
            string other = Path.Combine(drive, "other.cfg");
            using (FileStream stream = File.Create(other))
                new BinaryFormatter().Serialize(stream, new Hashtable());
            Assert.False(new DVRConnection().Import(other));
        }

        /// <summary>
        /// Each pack takes 40000 bytes, so n time stamps make a file of n × 40000 bytes.
        /// </summary>
        private const int PackSize = 40000;

        // An MPEG-2 program stream of one pack per time stamp (in seconds), each a pack
        // header carrying the time as its SCR (90 kHz) followed by padding.
        private static byte[] Packs(params double[] seconds)
        {
            byte[] data = new byte[seconds.Length * PackSize];
            for (int i = 0; i < seconds.Length; i++)
            {
                // The SCR counts at 90 kHz, so 4 s gives 360000. Its bits are spread by the shifts
                // over the bytes after the pack start code.
                long scr = (long)(seconds[i] * 90000);
                byte[] header =
                {
                    0, 0, 1, 0xBA,
                    (byte)(0x44 | ((scr >> 27) & 0x38) | ((scr >> 28) & 3)),
                    (byte)(scr >> 20),
                    (byte)(((scr >> 12) & 0xF8) | 4 | ((scr >> 13) & 3)),
                    (byte)(scr >> 5),
                    (byte)(((scr << 3) & 0xF8) | 4),
                    1, 0x89, 0xC3, 0xF8
                };
                header.CopyTo(data, i * PackSize);
            }
            return data;
        }

        /// <summary>A recorder on USB as ShowConnectedDevices makes it, its disks (config drive first) being the folders given.</summary>
        private static USBDevice Recorder(params string[] disks)
        {
            // The device hangs from one port on a hub of a controller, with status true.
            USBDevice device = new USBDevice
            {
                VendorID = 0x1FBD,
                ProductID = 4,
                SerialNumber = "0016000012040517",
                InstanceID = @"USB\VID_1FBD&PID_0004\0016000012040517",
                Status = true,
                Port = new USBPort { PortNumber = 2, Hub = new USBHub { Controller = new USBController() } }
            };
            // Mono's public DriveInfo constructor takes the mount point; its (path, format) one keeps the folder.
            foreach (string disk in disks)
                device.Disks.Add((DriveInfo)Activator.CreateInstance(typeof(DriveInfo), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { disk, "FAT" }, null));
            return device;
        }

        private static string NewFolder()
        {
            // Each call gives a fresh randomly named folder under the temp path, so tests share no
            // files.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
