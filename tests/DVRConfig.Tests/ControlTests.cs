using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using StackLtd.Windows.Forms;
using Xunit;
using static DVRConfig.Tests.FormDriver;

namespace DVRConfig.Tests
{
    public class ControlTests
    {
        [Fact]
        public void GSensorThresholdsAndTimeoutsTypedOnTheGSensorTabAreSavedToTheRecorder()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                // Firmware older than the Alarms tab shows the movement fields on the G Sensor tab.
                recorder.Stop();
                string settings = Path.Combine(recorder.StateDir, "recorder.txt");
                File.WriteAllText(settings, Regex.Replace(File.ReadAllText(settings), "firmware = .*", "firmware = 001.011.000"));
                recorder.Start();
                Form1 form = ConnectedForm(recorder);
                ShowTab(form, "tabGSensor");

                Get<CheckBox>(form, "uxEnableGRec").Checked = true;
                Type(Get<NumericTextBox>(form, "uxGThresholdOn"), "1.x5");
                Type(Get<NumericTextBox>(form, "uxGTimeoutOn"), "2.5");
                Type(Get<NumericTextBox>(form, "uxGThresholdOff"), "0.4");
                Type(Get<NumericTextBox>(form, "uxGTimeoutOff"), "12o0");
                Get<Button>(form, "uxSave").PerformClick();

                ConfigFile saved = SavedConfig(recorder);
                Assert.Equal("1", saved.Params["sk_adxl_enable_rec_on_g"]);
                Assert.Equal("15", saved.Params["sk_adxl_movement_threshold"]);
                Assert.Equal("25", saved.Params["sk_adxl_movement_timeout"]);
                Assert.Equal("4", saved.Params["sk_adxl_no_movement_threshold"]);
                Assert.Equal("120", saved.Params["sk_adxl_no_movement_timeout"]);
                form.Dispose();
            }
        }

        [Fact]
        public void PreAndPostEventTimesTypedOnTheRecordingTabAreSavedToTheRecorder()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = ConnectedForm(recorder);
                ShowTab(form, "tabRecControl");
                Get<ComboBox>(form, "uxRecMode").SelectedIndex = 1;   // event triggered
                Get<CheckBox>(form, "uxEnablePreTime").Checked = true;
                TimeSpanControl pre = Get<TimeSpanControl>(form, "uxPreTime");
                TimeSpanControl post = Get<TimeSpanControl>(form, "uxPostTime");

                // 9 hours is over the 2048 MB a pre-event recording may take at most: it is held to that.
                // Each field is left for the next, as a user's Tab does.
                Type(pre.Controls[0], "9");
                Type(post.Controls[1], "2");
                Get<Button>(form, "uxSave").Focus();
                Get<Button>(form, "uxSave").PerformClick();

                ConfigFile saved = SavedConfig(recorder);
                Assert.Equal(pre.MaxTime.ToString(), saved.Params["pc_event_pretime"]);
                Assert.Equal("2048", saved.Params["sk_rec_before_cnt"]);
                Assert.Equal("150", saved.Params["sk_rec_after_cnt"]);
                Assert.Equal("2", saved.Params["sk_rec_mode"]);
                form.Dispose();
            }
        }

        [Fact]
        public void TheRightChannelsClipSteppingIsSavedToItsOwnKey()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = ConnectedForm(recorder);
                ShowTab(form, "tabAdvAGC");
                Get<CheckBox>(form, "uxRClipStep").Checked = false;
                Get<Button>(form, "uxSave").PerformClick();

                ConfigFile saved = SavedConfig(recorder);
                Assert.Equal("1", saved.Params["sk_AGC_left_clip_stepping"]);
                Assert.Equal("0", saved.Params["sk_AGC_right_clip_stepping"]);
                form.Dispose();
            }
        }

        [Fact]
        public void TypingAStaticIPMarksTheConfigurationModified()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = ConnectedForm(recorder);
                ShowTab(form, "tabInterfaces");

                Type(Get<IPAddressControl>(form, "uxStaticIPAddress").Controls[0], "10.1.2.71");

                DVRConnection dvr = null;
                Assert.True(Get<ConnectionManager>(form, "conManager").FindConnectionBySerialNumber(Get<ComboBox>(form, "uxDevice").Text, ref dvr));
                Assert.Equal("10.1.2.71", dvr.CfgFile.Params["sk_static_ip"]);
                Assert.Equal(Form1.rmStrings.GetString("uxSaveIndicator.Text1"), Get<ToolStripStatusLabel>(form, "uxSaveIndicator").Text);

                // A field cleared on the way to another address leaves the last whole one.
                Type(Get<IPAddressControl>(form, "uxStaticIPAddress").Controls[1], "\b");
                Assert.Equal("10.1.2.71", dvr.CfgFile.Params["sk_static_ip"]);
                form.Dispose();
            }
        }

        [Fact]
        public void AnAddressTypedInTheLANWindowIsAddedTickedToTheList()
        {
            File.Delete(Globals.GetDataPath("ip_list.xml", false));
            Form1 form = new Form1();
            form.Show();
            Pump(1000);
            ConnectionManager manager = Get<ConnectionManager>(form, "conManager");
            // As uxEthernet_Click opens it, but not modal, so that the test can type into it.
            LANConnectionForm lan = new LANConnectionForm(manager);
            lan.Show(form);
            Pump(300);

            IPAddressControl ip = Get<IPAddressControl>(lan, "uxStaticIP");
            Type(ip.Controls[0], "127.0.0.71");
            Get<Button>(lan, "uxAddStaticIP").PerformClick();

            ListViewItem item = Assert.Single(Get<ListView>(lan, "uxLANList").Items.Cast<ListViewItem>());
            Assert.Equal("127.0.0.71", item.Text);
            Assert.True(item.Checked);
            Assert.Equal(new[] { "127.0.0.71" }, manager.IPList);
            Assert.Equal("", ip.Text);
            lan.Close();
            form.Close();
            Pump(200);
        }

        [Theory]
        [InlineData("1.x5", "1.5")]
        [InlineData("-2", "-2")]
        [InlineData("2-5", "25")]
        [InlineData("1.2.3", "1.23")]
        public void ANumberFieldTakesDigitsOnePointAndALeadingMinus(string typed, string taken)
        {
            NumericTextBox field = new NumericTextBox();
            using (Form form = Host(field))
            {
                Type(field, typed);
                Assert.Equal(taken, field.Text);
            }
        }

        [Fact]
        public void ATimeIsHeldWithinItsRange()
        {
            TimeSpanControl time = new TimeSpanControl();
            using (Form form = Host(time))
            {
                time.MinTime = TimeSpan.FromSeconds(30);
                time.MaxTime = new TimeSpan(0, 32, 8);
                Assert.Equal(TimeSpan.FromSeconds(30), time.Value);

                Type(time.Controls[1], "1\r");
                Assert.Equal(new TimeSpan(0, 1, 30), time.Value);
                Type(time.Controls[1], "0\r");
                Type(time.Controls[3], "5\r");
                Assert.Equal(TimeSpan.FromSeconds(30), time.Value);
            }
        }

        [Fact]
        public void AnIPFieldTakesOnlyDigitsAndIsHeldTo255()
        {
            IPAddressControl ip = new IPAddressControl { Width = 130 };
            using (Form form = Host(ip))
            {
                Type(ip.Controls[0], "1x92.168.300.5");
                Assert.Equal("192.168.255.5", ip.Text);
            }
        }

        private static ConfigFile SavedConfig(StandInRecorder recorder)
        {
            ConfigFile saved = new ConfigFile();
            Assert.True(saved.Load(recorder.StateDir));
            return saved;
        }

        private static Form Host(Control control)
        {
            Form form = new Form();
            form.Controls.Add(control);
            form.Show();
            Pump(200);
            return form;
        }

        // Types into a field as a user would: focus it, select its text, then one WM_CHAR a key to
        // the control holding the focus (SendKeys needs a window manager, which Xvfb lacks).
        private static void Type(Control field, string text)
        {
            field.FindForm().Activate();
            field.Focus();
            (FocusedControl(field) as TextBoxBase)?.SelectAll();
            foreach (char ch in text)
            {
                Control target = FocusedControl(field);
                WndProc.Invoke(target, new object[] { Message.Create(target.Handle, 0x0102, (IntPtr)ch, IntPtr.Zero) });
            }
        }

        private static Control FocusedControl(Control field)
        {
            Control target = field.FindForm().ActiveControl;
            while (target is ContainerControl && ((ContainerControl)target).ActiveControl != null)
                target = ((ContainerControl)target).ActiveControl;
            return target;
        }

        private static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
    }
}
