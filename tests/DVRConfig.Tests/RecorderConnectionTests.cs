/*
 * Drives the configuration program's forms and connection classes against a StandInRecorder on the
 * loopback network, then checks what reached the recorder's state files. Each test makes its own
 * recorder in a using block and connects through ConnectionManager, DVRConnection or a shown
 * Form1. It reads recorder.txt and mpeg2_stack_cfg.txt back with Setting. Tests that show Form1
 * end with Close, which drops the address from the form's connection manager before disposing the
 * form. Private form members are reached by name through FormDriver's Get and Call. One theory
 * replaces the recorder with a raw TcpListener whose Answer threads spoil the first reply.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using StackLtd.Framework.IO;
using StackLtd.Windows.Forms;
using Xunit;
using static DVRConfig.Tests.FormDriver;

namespace DVRConfig.Tests
{
    public class RecorderConnectionTests
    {
        [Fact]
        public void LanWindowConnectsShowsTheSerialNumberThenDisconnectsAndRemoves()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = new Form1();
                form.Show();
                ConnectionManager manager = Get<ConnectionManager>(form, "conManager");
                LANConnectionForm lan = new LANConnectionForm(manager);
                lan.Show();
                Get<IPAddressControl>(lan, "uxStaticIP").Text = recorder.Address;
                Call(lan, "uxAddStaticIP_Click", null, EventArgs.Empty);
                ListView list = Get<ListView>(lan, "uxLANList");
                ListViewItem row = list.Items.Cast<ListViewItem>().Single(i => i.Text == recorder.Address);
                Assert.True(row.Checked);

                // Connecting runs in the background, so the test polls for up to 15 s. Column 1 of
                // the row shows the state and column 3 the serial number, and the main window's
                // uxDevice gets that same serial as its only entry.
                Call(lan, "uxConnect_Click", null, EventArgs.Empty);
                ComboBox devices = Get<ComboBox>(form, "uxDevice");
                Assert.True(WaitFor(() => row.SubItems[1].Text == "Connected" && devices.Items.Count == 1, 15000));
                Assert.Equal(Setting(recorder.ReadState("recorder.txt"), "serial"), row.SubItems[3].Text);
                Assert.Equal(row.SubItems[3].Text, devices.Items[0]);

                // Disconnecting empties uxDevice again, and removing then drops the address from
                // both the list view and manager.IPList.
                Call(lan, "uxDisconnect_Click", null, EventArgs.Empty);
                Assert.True(WaitFor(() => row.SubItems[1].Text == "Disconnected" && devices.Items.Count == 0, 5000));

                Call(lan, "uxRemove_Click", null, EventArgs.Empty);
                Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), i => i.Text == recorder.Address);
                Assert.DoesNotContain(recorder.Address, manager.IPList);
                lan.Close();
                form.Close();
            }
        }

        [Fact]
        public void LanWindowRefusesAMalformedAddress()
        {
            ConnectionManager manager = new ConnectionManager();
            LANConnectionForm lan = new LANConnectionForm(manager);
            lan.Show();
            // With the address control cleared, add must raise exactly one message box. The
            // handler counts it and presses OK, so the modal box does not block Call.
            Get<IPAddressControl>(lan, "uxStaticIP").ClearAddress();
            int refused = 0;
            using (WhenShown(IsMessageBox, box => { refused++; Press(box, "OK"); }))
                Call(lan, "uxAddStaticIP_Click", null, EventArgs.Empty);
            Assert.Equal(1, refused);
            Assert.DoesNotContain(Get<ListView>(lan, "uxLANList").Items.Cast<ListViewItem>(), i => i.Text == "");
            // The manager checks addresses as well: 300 is outside an IPv4 octet's 0 to 255 range,
            // so Connect throws ArgumentException.
            Assert.Throws<ArgumentException>(() => manager.Connect("300.1.2.3"));
            lan.Close();
        }

        [Fact]
        public void StoppingTheRecorderMarksTheConnectionLost()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = ConnectedForm(recorder);
                ConnectionManager manager = Get<ConnectionManager>(form, "conManager");
                recorder.Stop();
                Assert.True(WaitFor(() => Get<ComboBox>(form, "uxDevice").Items.Count == 0, 10000));
                Assert.Equal(ConnectionState.TimedOut | ConnectionState.Disconnected, manager.GetConnectionState(recorder.Address));
                Close(form, recorder);
            }
        }

        [Fact]
        public void SelectingTheRecorderLoadsItsConfigurationAndDetails()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = ConnectedForm(recorder);
                string state = recorder.ReadState("recorder.txt");
                string config = recorder.ReadState("mpeg2_stack_cfg.txt");
                ListView info = Get<ListView>(form, "uxConnectionInfo");
                Assert.Equal(Setting(state, "firmware"), Get<Label>(form, "uxDVRSoftwareVersion").Text);
                Assert.Equal(Setting(state, "firmware"), info.Items["Firmware Version:"].SubItems[1].Text);
                // The model is stored as a number and shown through Globals.ModelNumberToString.
                Assert.Equal(Globals.ModelNumberToString(int.Parse(Setting(state, "model"))), info.Items["Model:"].SubItems[1].Text);
                Assert.Equal(Setting(state, "serial"), Get<Control>(form, "uxDVRSerialNo").Text);
                Assert.NotNull(info.Items["MAC Address:"]);
                Assert.Equal(recorder.Address, info.Items["IP Address:"].SubItems[1].Text);
                Assert.Equal("8", Setting(config, "sk_record_quality"));
                Assert.True(Get<RadioButton>(form, "uxRecQuality6").Checked);
                Assert.Equal(Setting(config, "sk_file_name"), Get<TextBox>(form, "uxVideoFilePrefix").Text);
                // After loading, the save indicator shows its Text2 string, the same string the
                // next test expects when the configuration is not marked modified.
                Assert.Equal(Form1.rmStrings.GetString("uxSaveIndicator.Text2"), Get<ToolStripStatusLabel>(form, "uxSaveIndicator").Text);
                Close(form, recorder);
            }
        }

        [Fact]
        public void ADVR3RecordersQualityIsShownAsItIsAndNotMarkedModified()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                // Model 35 goes into recorder.txt and quality 20 into the configuration. For this
                // model a stored 20 ticks uxRecQuality10, and loading leaves the indicator at
                // Text2.
                ChannelTests.SetRecorderConfig(recorder, "model", "35", "recorder.txt");
                ChannelTests.SetRecorderConfig(recorder, "sk_record_quality", "20");
                Form1 form = ConnectedForm(recorder);
                Assert.True(Get<RadioButton>(form, "uxRecQuality10").Checked);
                Assert.Equal(Form1.rmStrings.GetString("uxSaveIndicator.Text2"), Get<ToolStripStatusLabel>(form, "uxSaveIndicator").Text);
                Close(form, recorder);
            }
        }

        [Fact]
        public void SaveWritesTheChangedSettingsAndResetsTheFileCounterAndLoadReadsThemBack()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = ConnectedForm(recorder);
                DVRConnection before = Device(form);
                // Worked through: uxRecQuality3 is saved as sk_record_quality 4 and uxChannels1 as
                // sk_audio_channels 1. A counter reset starting at 5 stores file_counter 4, one
                // below the start.
                Get<RadioButton>(form, "uxRecQuality3").Checked = true;
                Get<RadioButton>(form, "uxChannels1").Checked = true;
                Get<TextBox>(form, "uxVideoFilePrefix").Text = "CAMREC";
                Get<CheckBox>(form, "uxResetCounter").Checked = true;
                Get<NumericUpDown>(form, "uxFileCounterStart").Value = 5;
                Call(form, "uxSave_Click", null, EventArgs.Empty);
                // A ProgressForm is already open right after save returns, before the recorder is
                // back.
                Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is ProgressForm);

                string config = recorder.ReadState("mpeg2_stack_cfg.txt");
                Assert.Equal("4", Setting(config, "sk_record_quality"));
                Assert.Equal("1", Setting(config, "sk_audio_channels"));
                Assert.Equal("CAMREC", Setting(config, "sk_file_name"));
                Assert.Equal("4", Setting(recorder.ReadState("recorder.txt"), "file_counter"));

                // The recorder reboots to take the configuration; when it is back it is connected
                // and loaded again by itself, and "Rebooting DVR ..." closes.
                Assert.True(WaitFor(() => Device(form) != null && Device(form) != before && !Application.OpenForms.Cast<Form>().Any(f => f is ProgressForm), 20000));
                // The DVRConnection now in uxDevice must be a different object from the one held
                // before the save. Its configuration and the radio buttons show the saved values
                // again.
                Assert.Equal("4", Device(form).CfgFile.Params["sk_record_quality"]);
                Assert.True(Get<RadioButton>(form, "uxRecQuality3").Checked);
                Assert.True(Get<RadioButton>(form, "uxChannels1").Checked);
                Assert.Equal("CAMREC", Get<TextBox>(form, "uxVideoFilePrefix").Text);
                Close(form, recorder);
            }
        }

        [Fact]
        public void TheSerialNumberIsEditedInFactoryModeOnlyAndSavedIntoTheRecordersId()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = ConnectedForm(recorder);
                // Outside factory mode the serial box is read-only.
                Assert.True(Get<TextBox>(form, "uxDVRSerialNo").ReadOnly);
                Close(form, recorder);

                // Form1.Factory is static, so finally resets it to keep later tests in normal
                // mode.
                Form1.Factory = true;
                try
                {
                    form = ConnectedForm(recorder);
                    TextBox serial = Get<TextBox>(form, "uxDVRSerialNo");
                    Assert.False(serial.ReadOnly);
                    serial.Text = "123456";
                    Get<Button>(form, "uxSave").PerformClick();
                    // The test does not wait for the reboot; ProgressForm.Stop ends the progress
                    // started by the save before the form is disposed.
                    ProgressForm.Stop();
                    Close(form, recorder);
                }
                finally
                {
                    Form1.Factory = false;
                }
                string config = recorder.ReadState("mpeg2_stack_cfg.txt");
                // Worked example: serial 123456 is padded and split into four-digit groups with
                // the lowest group in sk_id_0. That gives 3456 in sk_id_0, 0012 in sk_id_1 and
                // 0000 in sk_id_2.
                Assert.Equal(new[] { "0000", "0012", "3456" }, new[] { "sk_id_2", "sk_id_1", "sk_id_0" }.Select(k => Setting(config, k)));
            }
        }

        [Fact]
        public void AnInvalidPincodeIsRefusedWithItsMessage()
        {
            Form1 form = new Form1();
            form.Show();
            // With no recorder connected, the pincode 1234 is enough to fail ValidConfiguration.
            // The method's message comes back through its reference parameter, which reflection
            // copies back into args[0].
            Get<Control>(form, "uxPincode").Text = "1234";
            object[] args = { string.Empty };
            bool valid = (bool)form.GetType().GetMethod("ValidConfiguration", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
            Assert.False(valid);
            Assert.Equal("Invalid pincode supplied!", args[0]);
            form.Dispose();
        }

        [Fact]
        public void TheTimeTabShowsAndSetsTheRecordersClock()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                // An offset of -3600 s puts the recorder's clock one hour behind, so the Time tab
                // must show a time about 60 minutes before now.
                ChannelTests.SetRecorderConfig(recorder, "clock_offset_s", "-3600", "recorder.txt");
                Form1 form = ConnectedForm(recorder);
                TabControl tabs = Get<TabControl>(form, "tabControl1");
                tabs.SelectedTab = Get<TabPage>(form, "tabTime");
                Assert.True(WaitFor(() => Math.Abs((DateTime.Now - ShownDVRTime(form)).TotalMinutes - 60) < 1, 5000));

                // A culture that writes dates as 15.12.2026 still sends the recorder its own format.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                // de-DE writes day.month.year. The set must still leave the recorder's offset
                // within 2 s either way of zero.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    Call(form, "uxSetDateTime_Click", null, EventArgs.Empty);
                }
                finally
                {
                    // The culture is restored in finally, so later tests parse and format as
                    // before.
                    Thread.CurrentThread.CurrentCulture = culture;
                }
                Assert.InRange(int.Parse(Setting(recorder.ReadState("recorder.txt"), "clock_offset_s")), -2, 2);
                // The labels then show the recorder's new time within 5 s of the PC clock.
                Assert.True(WaitFor(() => Math.Abs((DateTime.Now - ShownDVRTime(form)).TotalSeconds) < 5, 5000));
                tabs.SelectedIndex = 0;
                Close(form, recorder);
            }
        }

        [Fact]
        public void TheRecordersClockIsReadInItsOwnFormatOnly()
        {
            DateTime rtc = DateTime.MinValue;
            // GetDateTime is given the reply text. 08:09:10-13/05/2026 is read as time, then
            // day/month/year, giving 13 May 2026 08:09:10. A date-first reply without seconds is
            // refused.
            Assert.True(CardTests.Answering(Encoding.ASCII.GetBytes("08:09:10-13/05/2026"), control => control.GetDateTime(ref rtc)));
            Assert.Equal(new DateTime(2026, 5, 13, 8, 9, 10), rtc);
            Assert.False(CardTests.Answering(Encoding.ASCII.GetBytes("13/05/2026 08:09"), control => control.GetDateTime(ref rtc)));
        }

        [Fact]
        public void ARecorderAtTwoAddressesIsConnectedOnceAndAnAddressRemovedWhileConnectingIsLetGo()
        {
            // Both stand-ins start from the same sample, so they are one recorder by its serial number.
            using (StandInRecorder first = new StandInRecorder())
            using (StandInRecorder second = new StandInRecorder())
            {
                ConnectionManager manager = new ConnectionManager();
                List<ConnectionState> states = new List<ConnectionState>();
                // The event is raised from connection threads, so the list is locked both where it
                // is written and where it is read.
                manager.EthernetDVRConnection += (s, e) => { lock (states) states.Add(e.State); };
                manager.Add(first.Address);
                manager.Add(second.Address);
                manager.Connect(first.Address);
                manager.Connect(second.Address);
                // Both connects report. Because the serial numbers match, one report is
                // AlreadyConnected and the manager keeps a single connection.
                Assert.True(WaitFor(() => { lock (states) return states.Count == 2; }, 15000));
                Assert.Contains(ConnectionState.AlreadyConnected, states);
                Assert.Single(manager.Connections);
                manager.Remove(first.Address);
                manager.Remove(second.Address);

                lock (states)
                    states.Clear();
                // Second part: the address is removed straight after Connect, while the connection
                // is still being made.
                manager.Add(first.Address);
                manager.Connect(first.Address);
                manager.Remove(first.Address);
                // The pending connect still reports one state, but the address stays out of
                // IPList, and after a second Remove no connection is left.
                Assert.True(WaitFor(() => { lock (states) return states.Count == 1; }, 15000));
                Assert.DoesNotContain(first.Address, manager.IPList);
                manager.Remove(first.Address);
                Assert.Empty(manager.Connections);
            }
        }

        [Fact]
        public void CalibratingTheGSensorAndFactoryResetReachTheRecorder()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                // The configuration is cut down to one setting, so the factory reset can be seen
                // to bring back the whole sample file.
                File.WriteAllText(Path.Combine(recorder.StateDir, "mpeg2_stack_cfg.txt"), "sk_file_name = CAMREC\n");
                DVRConnection dvr = new DVRConnection(recorder.Address);
                dvr.Initialize();
                Assert.True(dvr.CalibrateGSensors());
                Assert.NotEqual("never", Setting(recorder.ReadState("recorder.txt"), "g_calibrated"));
                // A save with its last argument true, as in the factory reset, leaves the
                // recorder's configuration equal to the sample file in the test output folder.
                Assert.True(dvr.Save(true, 0, true));
                Assert.Equal(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample", "mpeg2_stack_cfg.txt")),
                    recorder.ReadState("mpeg2_stack_cfg.txt"));
            }
        }

        [Fact]
        public void FirmwareUpgradeOverEthernetSendsTheWholePackage()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                byte[] package = new byte[150000];
                new Random(4).NextBytes(package);
                string file = Path.Combine(recorder.StateDir, "new_firmware.bin");
                File.WriteAllBytes(file, package);
                DVRConnection dvr = new DVRConnection(recorder.Address);
                dvr.Initialize();
                Assert.True(dvr.Upgrade(file, true));
                Assert.Equal(package, File.ReadAllBytes(Path.Combine(recorder.StateDir, "firmware.bin")));
            }
        }

        /// <summary>
        /// A recorder whose first reply is too short, fails its checksum or comes after rxTimeout:
        /// that command fails, and the next one gets its own reply, not the late one.
        /// </summary>
        [Theory]
        [InlineData("short")]
        [InlineData("checksum")]
        [InlineData("late")]
        public void AReplyThatCannotBeUsedFailsItsCommandOnly(string fault)
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for
            // the transport.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() => Answer(listener, fault)) { IsBackground = true }.Start();
            try
            {
                dvrController controller = new dvrController("test");
                EthernetTransport transport = new EthernetTransport();
                transport.Configure("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                controller.TransportLayer = transport;
                // rxTimeout is set to 1000 ms on the Communications<DVR2Message> base through
                // reflection. That is shorter than the 1500 ms delay of the late reply.
                typeof(Communications<DVR2Message>).GetField("rxTimeout", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, 1000);
                byte model = 0;
                uint serial = 0;
                string firmware = null;

                Stopwatch watch = Stopwatch.StartNew();
                // The first command meets the spoiled reply and must fail within 3000 ms. The
                // second must get its own reply with serial 222, not the late one whose serial was
                // changed to 111.
                Assert.False(controller.GetModelSerialNumbers(ref model, ref serial, ref firmware));
                Assert.True(watch.ElapsedMilliseconds < 3000);
                Assert.True(controller.GetModelSerialNumbers(ref model, ref serial, ref firmware));
                Assert.Equal(222u, serial);
            }
            finally
            {
                listener.Stop();
            }
        }

        // Answers command 38 with model 22 and serial 222; the first reply carries the fault.
        private static void Answer(TcpListener listener, string fault)
        {
            // Worked through for late: the first request waits 1500 ms, then its reply carries 111
            // in place of 222. A controller that took that stale frame for the second command
            // would report serial 111.
            DVR2Packetizer packetizer = new DVR2Packetizer();
            int replies = 0;
            while (true)
            {
                NetworkStream stream;
                try
                {
                    // AcceptTcpClient throws SocketException once the test stops the listener, and
                    // that ends this loop.
                    stream = listener.AcceptTcpClient().GetStream();
                }
                catch (SocketException)
                {
                    return;
                }
                // Each accepted client gets its own reader thread, so a new connection is answered
                // as well.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            DVR2Message request = packetizer.Read(stream);
                            // replies is shared by all reader threads, so Interlocked counts it
                            // and only the very first request carries the fault.
                            bool first = Interlocked.Increment(ref replies) == 1;
                            byte[] data = new byte[] { 3, 22, 1, 22, 222, 0, 0, 0 };
                            // For short, the data loses its last byte: seven bytes instead of
                            // eight.
                            if (first && fault == "short")
                                Array.Resize(ref data, 7);
                            if (first && fault == "late")
                            {
                                Thread.Sleep(1500);
                                data[4] = 111;
                            }
                            byte[] frame = packetizer.GetBytes(packetizer.CreateMessage(request.Command, data));
                            // For checksum, the frame's last byte is inverted after the frame has
                            // been built.
                            if (first && fault == "checksum")
                                frame[frame.Length - 1] ^= 0xFF;
                            stream.Write(frame, 0, frame.Length);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }) { IsBackground = true }.Start();
            }
        }

        /// <summary>Drops the address, so that no ping outlives the form, and closes the form.</summary>
        internal static void Close(Form1 form, StandInRecorder recorder)
        {
            Get<ConnectionManager>(form, "conManager").Remove(recorder.Address);
            Pump(300);
            form.Dispose();
        }

        /// <summary>The value of a "key = value" line of a recorder state or config file.</summary>
        internal static string Setting(string text, string key)
        {
            // Multiline makes ^ and $ match at each line, and the lazy group stops before an
            // optional \r, so CRLF files give the same value. A missing key gives an empty string.
            // The key is used as a pattern as it stands.
            return Regex.Match(text, "^" + key + @" = (.*?)\r?$", RegexOptions.Multiline).Groups[1].Value;
        }

        internal static DateTime ShownDVRTime(Form1 form)
        {
            DateTime shown;
            // Both labels are parsed with the current culture. A failed parse gives
            // DateTime.MinValue, so the callers' time checks fail instead of throwing.
            return DateTime.TryParse(Get<Label>(form, "uxDVRDate").Text + " " + Get<Label>(form, "uxDVRTime").Text, out shown) ? shown : DateTime.MinValue;
        }
    }
}
