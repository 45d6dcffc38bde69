/*
 * Covers the CAN, Ethernet and recorder channels of the main form. Sources written as files are
 * picked, read into the shared channel table and grid, saved to the recorder, and read back after
 * reconnecting. The static helpers SaveAndReopen, Close, Pick, Edit, CANForm and SetRecorderConfig
 * are also used by the alarm, camera and card tests. Source files go into the machine's shared
 * application data folders and are listed in written. xUnit makes a new instance of the class for
 * every test and disposes it afterwards, so Dispose deletes them after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static DVRConfig.Tests.FormDriver;

namespace DVRConfig.Tests
{
    public class ChannelTests : IDisposable
    {
        // A CAN source as the maker ships them: two messages, three channels, wheel speed for a 2 m wheel.
        internal const string Source =
            "; test source\n" +
            "SCALING WSPD-KPH AX+B 0 65535 2 0 0 1000 120\n" +
            "SCALING RPM AX+B 0 65535 2 0 0 65535 16383\n" +
            "SCALING OILT-DEG AX+B 0 255 2 0 -40 255 215\n" +
            "MESSAGE 100 8\n" +
            "CHANNEL 0 WSPD 0 16 WSPD-KPH\n" +
            "CHANNEL 1 RPM 16 16 RPM\n" +
            "MESSAGE 101 8\n" +
            "CHANNEL 2 OILT 0 8 OILT-DEG\n";

        /// <summary>
        /// These are the full paths of the files WriteSource made for the current test.
        /// </summary>
        private readonly List<string> written = new List<string>();

        /// <summary>Writes a .DEF file into the program's Sources folder, or a .master gateway file (removed after the test); returns its source name.</summary>
        private string WriteSource(string text, bool ecu = false)
        {
            // Ordinary sources go to the Sources folder as .DEF; gateway sources go to the ECU
            // Gateways database folder as .master.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Valemark Systems",
                ecu ? "Designer/Database/ECU Gateways" : "DVRConfig/Sources");
            Directory.CreateDirectory(folder);
            // T followed by the first seven characters of a random file name, all letters or
            // digits, gives a source name that another test is unlikely to load into the shared
            // channel table.
            string name = "T" + Path.GetRandomFileName().Substring(0, 7).ToUpperInvariant();
            string file = Path.Combine(folder, name + (ecu ? ".master" : ".DEF"));
            // A .master file begins with a GATEWAY line giving its own name.
            File.WriteAllText(file, (ecu ? "GATEWAY " + name + "\n" : "") + text);
            written.Add(file);
            return name;
        }

        public void Dispose()
        {
            // The files are deleted once the test ends, when xUnit disposes the instance.
            written.ForEach(File.Delete);
        }

        /// <summary>Save, as the Save button does, then a fresh start and load from the recorder once it is back from its reboot.</summary>
        internal static Form1 SaveAndReopen(Form1 form, StandInRecorder recorder)
        {
            // before is the connection in use when Save is pressed.
            DVRConnection before = Device(form);
            Get<Button>(form, "uxSave").PerformClick();
            // Save makes the recorder reboot. The form is polled for up to 20 seconds until it
            // holds a new non-null connection, which means it has reconnected; only then is it
            // closed and a fresh form connected.
            Assert.True(WaitFor(() => Device(form) != null && Device(form) != before, 20000));
            RecorderConnectionTests.Close(form, recorder);
            return ConnectedForm(recorder);
        }

        internal static void Close(Form1 form)
        {
            // The address goes first, so that closing leaves it out of the machine's address list.
            DVRConnection dvr = Device(form);
            if (dvr != null && dvr.IsConnectionType(DVRConnection.ConnectionType.Ethernet))
                Get<ConnectionManager>(form, "conManager").Remove(dvr.EthernetConnectionInfo.IPAddr);
            // Any message box raised while closing is answered No; the answerer is disposed after
            // 300 ms of pumping.
            Timer answer = WhenShown(IsMessageBox, box => Press(box, "No"));
            form.Close();
            Pump(300);
            answer.Dispose();
        }

        /// <summary>A choice in a drop-down list as Mono raises it for a mouse pick: the index changes while the list is open, then the commit.</summary>
        internal static void Pick(Form1 form, ComboBox combo, string item)
        {
            combo.DroppedDown = true;
            combo.SelectedItem = item;
            // Setting SelectedItem in code does not raise SelectionChangeCommitted, so the handler
            // named after the combo is called directly.
            Call(form, combo.Name + "_SelectionChangeCommitted", combo, EventArgs.Empty);
            combo.DroppedDown = false;
            Pump(100);
        }

        /// <summary>A user's edit of a grid cell: into the cell, change the value, on to the next.</summary>
        internal static void Edit(DataGridView grid, DataGridViewCell cell, object value)
        {
            grid.CurrentCell = cell;
            grid.BeginEdit(false);
            // A combo box cell takes the value through its editing combo; other cells take it as
            // the formatted value.
            if (grid.EditingControl is ComboBox)
                ((ComboBox)grid.EditingControl).SelectedItem = value;
            else
                ((IDataGridViewEditingCell)cell).EditingCellFormattedValue = value;
            // Marking the cell dirty makes EndEdit commit the new value to the grid.
            grid.NotifyCurrentCellDirty(true);
            grid.EndEdit();
        }

        internal static string[] GridChannels(Form1 form)
        {
            return Get<MetaChannelList>(form, "metaChannels").Select(c => c.ChName).ToArray();
        }

        /// <summary>Licenses CAN in the recorder's own state, connects, ticks Enable CAN bus and picks the source.</summary>
        internal static Form1 CANForm(StandInRecorder recorder, string source, string features = "8")
        {
            SetRecorderConfig(recorder, "sk_feature_flags", features);
            Form1 form = ConnectedForm(recorder);
            // Pumped so that the tick's handlers run before the source is picked.
            Get<CheckBox>(form, "uxEnableCAN").Checked = true;
            Pump(100);
            Pick(form, Get<ComboBox>(form, "uxCANSource"), source);
            return form;
        }

        /// <summary>Sets a line of the recorder's configuration, or of another file of its state, while it is stopped.</summary>
        internal static void SetRecorderConfig(StandInRecorder recorder, string key, string value, string name = "mpeg2_stack_cfg.txt")
        {
            // The recorder is stopped while its file is rewritten and started again afterwards.
            recorder.Stop();
            string file = Path.Combine(recorder.StateDir, name);
            // Only a line starting with the key and " =" is replaced, so a missing key adds
            // nothing and other tests append new keys instead. A value holding newlines writes
            // extra lines after the key, which the alarm test relies on.
            File.WriteAllLines(file, File.ReadAllLines(file).Select(l => l.StartsWith(key + " =") ? key + " = " + value : l));
            recorder.Start();
        }

        [Fact]
        public void FileSourceChannelsReachTheRecorderGridAndSaveSendsTheDefinitionBack()
        {
            // The channel table is shared by all forms: a name no other test loads.
            string source = WriteSource(Source.Replace("OILT", "FUEL"));
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = CANForm(recorder, source);

                // Except leaves nothing only when all three channels are in the grid.
                Assert.Empty(new[] { "WSPD", "RPM", "FUEL" }.Except(GridChannels(form)));
                // The 2000 mm shown is the circumference for the source's 2 m wheel.
                Assert.Equal("2000", Get<TextBox>(form, "uxWheelCircum").Text);
                Assert.Equal("mm", Get<Label>(form, "uxCircumUnits").Text);

                form = SaveAndReopen(form, recorder);
                // Replacing OILT also renamed its scaling to FUEL-DEG, and the saved dvr.def
                // carries the renamed channel line.
                Assert.Contains("CHANNEL 2 FUEL 0 8 FUEL-DEG", recorder.ReadState("dvr.def"));
                // After reconnecting, the source is picked again by name.
                Assert.Equal(source, Get<ComboBox>(form, "uxCANSource").Text);
                Assert.Contains("FUEL", GridChannels(form));
                Close(form);
            }
        }

        [Fact]
        public void ASourceWithErrorsLeavesTheSourceInForceBefore()
        {
            string good = WriteSource(Source);
            // This line has one number fewer than the good source's wheel-speed scaling line.
            string bad = WriteSource("SCALING WSPD-KPH AX+B 0 65535 2 0 0 1000\n");
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = CANForm(recorder, good);
                ComboBox sources = Get<ComboBox>(form, "uxCANSource");
                // The error message raised by the bad source is dismissed with OK.
                WhenShown(IsMessageBox, box => Press(box, "OK"));
                Pick(form, sources, bad);

                Assert.Equal(good, sources.Text);
                // The configuration's pc_can_source also still names the good source.
                Assert.Equal(good, Device(form).CfgFile.Params["pc_can_source"]);
                Close(form);
            }
        }

        [Fact]
        public void ConfigurableReadsTheRecordersDefinitionFile()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                // The Configurable choice reads dvr.def from the recorder's state; GEAR tells
                // these channels apart from other tests' channels.
                File.WriteAllText(Path.Combine(recorder.StateDir, "dvr.def"), Source.Replace("OILT", "GEAR"));
                Form1 form = CANForm(recorder, "Configurable");

                Assert.Contains("GEAR", GridChannels(form));
                // With Configurable, the wheel circumference is not editable.
                Assert.False(Get<TextBox>(form, "uxWheelCircum").Enabled);
                Close(form);
            }
        }

        [Fact]
        public void ConfigurableOfflineReadsTheImportedRecordersDefinition()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cfg");
            using (StandInRecorder recorder = new StandInRecorder())
            {
                File.WriteAllText(Path.Combine(recorder.StateDir, "dvr.def"), Source.Replace("OILT", "BRAKEP"));
                Form1 online = CANForm(recorder, "Configurable");
                // The Save dialog is answered with file, so Export writes the connected form's
                // configuration there.
                using (ChooseFile(file, "Save"))
                    Get<Button>(online, "uxExport").PerformClick();
                Assert.True(File.Exists(file));
                Close(online);
            }
            // As after a fresh start, no CAN channel is known.
            GFXParamInfoCollection.RemoveChannels("CAN Bus Channels");

            // A new form that never connects, pumped for 1.5 seconds to start up before Import.
            Form1 form = new Form1();
            form.Show();
            Pump(1500);
            using (ChooseFile(file, "Open"))
                Get<Button>(form, "uxImport").PerformClick();

            Assert.Equal("Configurable", Get<ComboBox>(form, "uxCANSource").Text);
            // BRAKEP comes back from the imported file alone, since the CAN channels were removed
            // from the shared table.
            Assert.Contains("BRAKEP", GridChannels(form));
            Close(form);
        }

        [Fact]
        public void ECUGatewaySourceIsLoadedWithTheConfiguration()
        {
            string gateway = WriteSource(Source.Replace("OILT", "BOOST"), true);
            using (StandInRecorder recorder = new StandInRecorder())
            {
                // Feature flags, CAN enable and protocol each replace an existing line.
                // pc_can_source has no line to replace, so it is appended.
                SetRecorderConfig(recorder, "sk_feature_flags", "2008");
                SetRecorderConfig(recorder, "sk_can_enable", "1");
                SetRecorderConfig(recorder, "sk_can_protocol", "3");
                File.AppendAllText(Path.Combine(recorder.StateDir, "mpeg2_stack_cfg.txt"), "pc_can_source = " + gateway + "\n");
                Form1 form = ConnectedForm(recorder);

                // With these settings the protocol box is expected to read ECU and the source box
                // to name the gateway.
                Assert.Equal("ECU", Get<ComboBox>(form, "uxSTProtocol").Text);
                Assert.Equal(gateway, Get<ComboBox>(form, "uxCANSource").Text);
                Assert.Contains("BOOST", GridChannels(form));
                Close(form);
            }
        }

        [Fact]
        public void RecorderChannelsAreChosenUpToTheLicensedLimitFoundByNameAndKept()
        {
            string source = WriteSource(Source);
            using (StandInRecorder recorder = new StandInRecorder())
            {
                // GPS, CAN and a 14-channel data recorder; 3 G, 9 GPS and 3 CAN channels are on offer.
                SetRecorderConfig(recorder, "sk_gps_enable", "1");
                Form1 form = CANForm(recorder, source, "4A");
                ShowTab(form, "tabRecorder");
                DataGridView grid = Get<DataGridView>(form, "uxRecorderGrid");
                // Find Next searches for the text OIL and moves the binding source to OILT, whose
                // row then gets a 50 Hz rate.
                Get<TextBox>(form, "uxFindChannel").Text = "OIL";
                Get<Button>(form, "uxFindNextChannel").PerformClick();
                BindingSource channels = Get<BindingSource>(form, "uxRecBindingSource");
                Assert.Equal("OILT", ((MetaChannel)channels.Current).ChName);
                Edit(grid, grid.Rows[channels.Position].Cells["Rate (Hz)"], (ushort)50);

                int refused = 0;
                // Record is ticked on every row. With 3 + 9 + 3 = 15 channels on offer and 14
                // allowed, exactly one tick is refused with a message.
                WhenShown(IsMessageBox, box => { refused++; Press(box, "OK"); });
                foreach (DataGridViewRow row in grid.Rows)
                    Edit(grid, row.Cells["Record"], true);
                Assert.Equal(1, refused);

                form = SaveAndReopen(form, recorder);
                MetaChannelList kept = Get<MetaChannelList>(form, "metaChannels");
                // The 14 accepted ticks and OILT's 50 Hz survive the save and reload.
                Assert.Equal(14, kept.Count(c => c.Recorded));
                Assert.Equal(50, kept.First(c => c.ChName == "OILT").SampleRate);
                Close(form);
            }
        }

        [Fact]
        public void WheelCircumferenceRescalesTheWheelSpeedAndIsKept()
        {
            string source = WriteSource(Source);
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = CANForm(recorder, source);
                // 1800 mm rescales the last number of the wheel-speed scaling, 120 × 1800 / 2000 =
                // 108, as the saved dvr.def shows.
                Get<TextBox>(form, "uxWheelCircum").Text = "1800";

                form = SaveAndReopen(form, recorder);
                Assert.Contains("SCALING WSPD-KPH AX+B 0 65535 2 0 0 1000 108\n", recorder.ReadState("dvr.def"));
                Assert.Equal("1800", Get<TextBox>(form, "uxWheelCircum").Text);
                Assert.Equal("mm", Get<Label>(form, "uxCircumUnits").Text);
                Close(form);
            }
        }

        [Fact]
        public void LapMarkerOnACANChannelIsKept()
        {
            string source = WriteSource(Source);
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = CANForm(recorder, source);
                Get<RadioButton>(form, "uxLapMarkerCanbus").Checked = true;
                Get<ComboBox>(form, "uxLapChannel").SelectedItem = "RPM";
                Get<ComboBox>(form, "uxLapCondition").SelectedIndex = 1;

                form = SaveAndReopen(form, recorder);
                // The choices are saved as the configuration values 101 and 1 and restored to the
                // radio button and channel box.
                Assert.Equal("101", Device(form).CfgFile.Params["sk_lapmarker_channel"]);
                Assert.Equal("1", Device(form).CfgFile.Params["sk_lapmarker_condition"]);
                Assert.True(Get<RadioButton>(form, "uxLapMarkerCanbus").Checked);
                Assert.Equal("RPM", Get<ComboBox>(form, "uxLapChannel").Text);
                Close(form);
            }
        }

        [Fact]
        public void EthernetChannelsAreAddedAndRemovedInTheEditorAndKept()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = ConnectedForm(recorder);
                ShowTab(form, "tabInterfaces");
                // In the editor, three rows are named, given width 2 and enabled before the last
                // row is cleared.
                WhenShown(f => f is EthernetChannelForm, f =>
                {
                    DataGridView g = Get<DataGridView>(f, "uxEthChannels");
                    foreach (int row in new[] { 0, 1, 2 })
                    {
                        g.Rows[row].Cells[0].Value = new[] { "BRAKE", "FLAP", "TEMP" }[row];
                        g.Rows[row].Cells[1].Value = "2";
                        g.Rows[row].Cells[2].Value = true;
                    }
                    // A name cleared in its cell, which the grid commits as DBNull, leaves that row
                    // out once it is not enabled.
                    g.Rows[2].Cells[0].Value = DBNull.Value;
                    g.Rows[2].Cells[2].Value = false;
                    Press(f, "OK");
                });
                Get<Button>(form, "uxEthChEditor").PerformClick();
                // FLAP is in the grid and TEMP, the cleared row, is not.
                Assert.Contains("FLAP", GridChannels(form));
                Assert.DoesNotContain("TEMP", GridChannels(form));
                System.Collections.Specialized.StringCollection alarmChannels = null;
                // GetAlarmChannelList fills the collection through ref; the new Ethernet channels
                // are already on it, as BRAKE shows.
                Device(form).CfgFile.GetAlarmChannelList(ref alarmChannels);
                Assert.Contains("BRAKE", alarmChannels.Cast<string>());

                WhenShown(f => f is EthernetChannelForm, f =>
                {
                    // A content click in column 3 of row 1, FLAP's row, is raised through its
                    // handler; the asserts after reload show that it removes FLAP.
                    Call(f, "uxEthChannels_CellContentClick", Get<DataGridView>(f, "uxEthChannels"), new DataGridViewCellEventArgs(3, 1));
                    Press(f, "OK");
                });
                Get<Button>(form, "uxEthChEditor").PerformClick();

                form = SaveAndReopen(form, recorder);
                Assert.Equal(new[] { "BRAKE" }, Get<EthernetChannelList>(form, "ethernetChannels").Values.Select(c => c.ChName));
                Assert.Contains("BRAKE", GridChannels(form));
                Assert.DoesNotContain("FLAP", GridChannels(form));
                Close(form);
            }
        }

        [Fact]
        public void ChannelLinesThatCannotBeKeptAreLeftOutAndTheRestIsSaved()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                // LAT_G recorded with no period, and an Ethernet channel 300 bits wide.
                SetRecorderConfig(recorder, "sk_can_meta_channel_0", "13,LAT_G,LAT_G-0.001G,0,16");
                File.AppendAllText(Path.Combine(recorder.StateDir, "mpeg2_stack_cfg.txt"),
                    "pc_ethernet_channel_cnt = 2\npc_ethernet_channel_0 = 356,BRAKE,2,1\npc_ethernet_channel_1 = 357,FLAP,300,1\n");
                Form1 form = ConnectedForm(recorder);
                // FLAP, 300 bits wide, is left out on loading, so BRAKE is the only Ethernet
                // channel.
                Assert.Equal(new[] { "BRAKE" }, Get<EthernetChannelList>(form, "ethernetChannels").Values.Select(c => c.ChName));

                form = SaveAndReopen(form, recorder);
                // LAT_G, the line with no period, is no longer recorded after save and reload,
                // leaving only LONG_G (DVR).
                Assert.Equal(new[] { "LONG_G (DVR)" }, Get<MetaChannelList>(form, "metaChannels").Where(c => c.Recorded).Select(c => c.ChName));
                Close(form);
            }
        }

        [Fact]
        public void CancelInTheEthernetChannelEditorKeepsTheChannelsAsTheyWere()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                File.AppendAllText(Path.Combine(recorder.StateDir, "mpeg2_stack_cfg.txt"), "pc_ethernet_channel_cnt = 1\npc_ethernet_channel_0 = 356,BRAKE,2,1\n");
                Form1 form = ConnectedForm(recorder);
                ShowTab(form, "tabInterfaces");
                WhenShown(f => f is EthernetChannelForm, f =>
                {
                    // Width 4 is typed and then cancelled, so the list keeps width 2.
                    Get<DataGridView>(f, "uxEthChannels").Rows[0].Cells[1].Value = "4";
                    Press(f, "Cancel");
                });
                Get<Button>(form, "uxEthChEditor").PerformClick();

                Assert.Equal(2, Get<EthernetChannelList>(form, "ethernetChannels").Values.Single().Width);
                Close(form);
            }
        }
    }
}
