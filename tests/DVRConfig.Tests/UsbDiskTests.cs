using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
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

                Assert.Equal(new object[] { serial }, devices.Items.Cast<object>());
                Assert.Equal(serial, devices.Text);
                Assert.True(Globals.Mode.Equals(OperationModes.Normal));
                form.Dispose();
            }
        }

        [Fact]
        public void CommandsAreWrittenToTheConfigDrive()
        {
            string drive = NewFolder();
            DVRCommand command = new DVRCommand();
            command.SetDrive(drive);

            // As DVRConnection.Save and the Time tab ask a USB-disk recorder: a date set, a save
            // resetting the counter to start at 42, a factory reset, then an upgrade.
            Assert.True(command.SetDate());
            command.ResetFileCounter(true, 42 - 1);
            command.FactoryReset(false);
            Assert.True(command.SetDate());
            command.ResetFileCounter(true, unchecked((ushort)(0 - 1)));
            command.FactoryReset(true);
            Assert.True(command.SetDate());
            Assert.True(command.Upgrade("dvr2_fw.pkg"));

            string[] lines = File.ReadAllLines(Path.Combine(drive, "dvr_cmd.txt"));
            string date = @"^DVR_SETDATE \d\d:\d\d:\d\d-\d\d/\d\d/\d{4}$";
            Assert.Equal(7, lines.Length);
            Assert.Matches(date, lines[0]);
            Assert.Equal("DVR_RESETCOUNTER 41", lines[1]);
            Assert.Matches(date, lines[2]);
            Assert.Equal("DVR_RESETCOUNTER 65535", lines[3]);
            Assert.Equal("DVR_FACTORYRESET", lines[4]);
            Assert.Matches(date, lines[5]);
            Assert.Equal("DVR_UPGRADE dvr2_fw.pkg", lines[6]);
        }

        [Fact]
        public void TheRecordingTimeOfTheCardIsTheSumOfItsMPEG2Files()
        {
            string card = NewFolder();
            Directory.CreateDirectory(Path.Combine(card, "DCIM"));
            Directory.CreateDirectory(Path.Combine(card, "$RECYCLE.BIN"));
            File.WriteAllBytes(Path.Combine(card, "VID0001.mpg"), Packs(0, 4, 10));
            File.WriteAllBytes(Path.Combine(card, "DCIM", "VID0002.m2p"), Packs(100, 105));
            File.WriteAllBytes(Path.Combine(card, "$RECYCLE.BIN", "VID0000.mpg"), Packs(0, 60));
            File.WriteAllBytes(Path.Combine(card, "VID0003.mov"), Packs(0, 60));

            // As uxBackgroundWorker_DoWork sums the card's recording time.
            Form1 form = new Form1();
            MethodInfo getVideoTime = typeof(Form1).GetMethod("GetVideoTime", BindingFlags.Instance | BindingFlags.NonPublic);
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
            File.WriteAllBytes(file, data.Take(packs ? data.Length - PackSize + 8 : data.Length).ToArray());

            Assert.Equal(TimeSpan.FromSeconds(seconds), VideoFile.GetVideoDuration(file));
        }

        [Fact]
        public void AConfigurationOfAUSBDiskRecorderIsExportedAndImportedWithItsDevice()
        {
            string drive = NewFolder();
            File.WriteAllText(Path.Combine(drive, "mpeg2_stack_cfg.txt"), "sk_dvr_sw_version = 001.022.003\nsk_record_quality = 4\n");
            USBDevice device = new USBDevice
            {
                VendorID = 0x1FBD,
                ProductID = 4,
                SerialNumber = "0016000012040517",
                InstanceID = @"USB\VID_1FBD&PID_0004\0016000012040517",
                Status = true,
                Port = new USBPort { PortNumber = 2, Hub = new USBHub { Controller = new USBController() } }
            };
            // As ShowConnectedDevices makes it; its config drive is read as the connection reads it.
            DVRConnection dvr = new DVRConnection(device);
            Assert.True(dvr.CfgFile.Load(drive));
            string file = Path.Combine(drive, "recorder.cfg");
            Assert.True(dvr.Export(file));

            Globals.Mode.Set(OperationModes.Offline);
            DVRConnection imported = new DVRConnection();
            Assert.True(imported.Import(file));

            Assert.Equal("0016000012040517", imported.Device.SerialNumber);
            Assert.Null(imported.Device.Port);
            Assert.True(imported.IsConnectionType(DVRConnection.ConnectionType.USBDisk));
            Assert.Equal("4", imported.CfgFile.Params["sk_record_quality"]);
            Assert.Equal("12040517", imported.CfgFile.SerialNumber);
        }

        private const int PackSize = 40000;

        // An MPEG-2 program stream of one pack per time stamp (in seconds), each a pack
        // header carrying the time as its SCR (90 kHz) followed by padding.
        private static byte[] Packs(params double[] seconds)
        {
            byte[] data = new byte[seconds.Length * PackSize];
            for (int i = 0; i < seconds.Length; i++)
            {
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

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
