/*
 * Drives Form1 against a StandInRecorder as a user would, then checks what reaches the recorder.
 * Each test connects, shows a tab, sets controls or types into them, and presses Save. It then
 * reads back, through SavedConfig, the configuration file the recorder was left holding. Typing
 * goes through Type, which sends one character message at a time to whichever inner control holds
 * focus, as FocusedControl finds it. That way composite controls that move focus during typing are
 * exercised as they are on screen.
 */
using System;
using System.Reflection;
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
                ChannelTests.SetRecorderConfig(recorder, "firmware", "001.011.000", "recorder.txt");
                Form1 form = ConnectedForm(recorder);
                ShowTab(form, "tabGSensor");

                Get<CheckBox>(form, "uxEnableGRec").Checked = true;
                // The assertions below show how these fields read keys: a stray letter is dropped,
                // so "1.x5" is taken as 1.5, and each value is saved in tenths, giving 15;
                // likewise 2.5 gives 25, 0.4 gives 4 and "12o0" gives 120.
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
                // Focusing Save first makes the post-time field lose focus, as a real click would,
                // since PerformClick raises the click without moving focus.
                Get<Button>(form, "uxSave").Focus();
                Get<Button>(form, "uxSave").PerformClick();

                ConfigFile saved = SavedConfig(recorder);
                // The pre-event time saved is the control's MaxTime, the limit the 9 hours were
                // held to, while its count key is expected at the 2048 cap.
                Assert.Equal(pre.MaxTime.ToString(), saved.Params["pc_event_pretime"]);
                Assert.Equal("2048", saved.Params["sk_rec_before_cnt"]);
                Assert.Equal("150", saved.Params["sk_rec_after_cnt"]);
                // Index 1 of the mode list is expected to be written as mode 2.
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
                // Only the right checkbox is cleared, so the left key staying at 1 shows the two
                // are saved under separate keys.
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

                // The whole address goes into the first field; because Type looks up the focused
                // control for each character, the rest of the address reaches whichever field
                // focus has moved to.
                Type(Get<IPAddressControl>(form, "uxStaticIPAddress").Controls[0], "10.1.2.71");

                Assert.Equal("10.1.2.71", Device(form).CfgFile.Params["sk_static_ip"]);
                // The save indicator showing its Text1 resource string is what marks the
                // configuration as modified.
                Assert.Equal(Form1.rmStrings.GetString("uxSaveIndicator.Text1"), Get<ToolStripStatusLabel>(form, "uxSaveIndicator").Text);

                // A field cleared on the way to another address leaves the last whole one.
                Type(Get<IPAddressControl>(form, "uxStaticIPAddress").Controls[1], "\b");
                Assert.Equal("10.1.2.71", Device(form).CfgFile.Params["sk_static_ip"]);
                form.Dispose();
            }
        }

        private static ConfigFile SavedConfig(StandInRecorder recorder)
        {
            ConfigFile saved = new ConfigFile();
            Assert.True(saved.Load(recorder.StateDir));
            return saved;
        }

        // Types into a field as a user would: focus it, select its text, then one WM_CHAR a key to
        // the control holding the focus (SendKeys needs a window manager, which Xvfb lacks).
        private static void Type(Control field, string text)
        {
            // The form is activated first so the field can take focus and become the form's
            // ActiveControl.
            field.FindForm().Activate();
            field.Focus();
            (FocusedControl(field) as TextBoxBase)?.SelectAll();
            foreach (char ch in text)
            {
                // Looked up afresh for each character, because a typed key may move focus to
                // another inner field and the next character must go there.
                Control target = FocusedControl(field);
                // Calls the protected WndProc directly with a 0x0102 message whose wParam is the
                // character, the path a real keystroke takes into the control.
                WndProc.Invoke(target, new object[] { Message.Create(target.Handle, 0x0102, (IntPtr)ch, IntPtr.Zero) });
            }
        }

        private static Control FocusedControl(Control field)
        {
            // Starts at the form's ActiveControl and descends through nested ContainerControls to
            // the innermost one holding focus; a container with no active child is returned
            // itself.
            Control target = field.FindForm().ActiveControl;
            while (target is ContainerControl && ((ContainerControl)target).ActiveControl != null)
                target = ((ContainerControl)target).ActiveControl;
            return target;
        }

        /// <summary>
        /// Resolved once and reused; WndProc is protected on Control, so only an instance,
        /// non-public lookup finds it.
        /// </summary>
        private static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
    }
}
