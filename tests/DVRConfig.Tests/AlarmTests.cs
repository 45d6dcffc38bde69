/*
 * Drives the main form's Alarms tab end to end against a StandInRecorder. Alarms are made through
 * the alarm dialog, from the button or the context menu, then edited, refused as duplicates, gated
 * on one another and deleted. Most tests save to the recorder and reconnect to prove what it
 * keeps. WhenAlarmForm queues a handler that fills the next AlarmForm once it shows, so it must be
 * called before the click that opens that dialog. Saving, reopening and config edits come from
 * ChannelTests, and control lookups and message-box answers come from FormDriver.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static DVRConfig.Tests.ChannelTests;
using static DVRConfig.Tests.FormDriver;

namespace DVRConfig.Tests
{
    public class AlarmTests
    {
        /// <summary>Fills in the alarm dialog once it shows and presses OK.</summary>
        private static void WhenAlarmForm(string name, string channel, decimal value, int gate = 0)
        {
            // The handler runs only once an AlarmForm is shown. A null name or channel leaves the
            // dialog's own choice, such as the generated name Alarm1 that later asserts expect.
            WhenShown(f => f is AlarmForm, f =>
            {
                if (name != null)
                    Get<TextBox>(f, "uxName").Text = name;
                if (channel != null)
                    Get<ComboBox>(f, "uxChannel").SelectedItem = channel;
                Get<NumericUpDown>(f, "uxValue").Value = value;
                // gate is an index into the dialog's gate list; index 1 named OVERSPD when it was
                // the only other alarm.
                Get<ComboBox>(f, "uxGate").SelectedIndex = gate;
                Press(f, "OK");
            });
        }

        [Fact]
        public void AlarmMadeFromTheContextMenuSurvivesSaveAndLoad()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = ConnectedForm(recorder);
                ShowTab(form, "tabAlarms");
                ContextMenuStrip menu = Get<ContextMenuStrip>(form, "uxAlarmContextMenu");
                // No name is given, so the alarm keeps the dialog's generated name, which the
                // assert after reload expects to be Alarm1.
                WhenAlarmForm(null, "LAT_G (DVR)", 1.5m);
                // The menu's handler is invoked by name with the New Alarm item, as a click on
                // that item would raise it.
                Call(form, "uxAlarmContextMenu_ItemClicked", menu, new ToolStripItemClickedEventArgs(menu.Items["menuItemNewAlarm"]));

                form = SaveAndReopen(form, recorder);
                Alarm alarm = Get<AlarmList>(form, "alarmList").Single();
                // Value comes back as the double 1.5, although the dialog was given the decimal
                // 1.5m.
                Assert.Equal(new object[] { "Alarm1", "LAT_G (DVR)", 1.5 }, new object[] { alarm.Name, alarm.ChName, alarm.Value });
                Close(form);
            }
        }

        [Fact]
        public void AGateNamesTheSameAlarmAfterSaveAndLoad()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = ConnectedForm(recorder);
                ShowTab(form, "tabAlarms");
                WhenAlarmForm("OVERSPD", null, 1m);
                Get<Button>(form, "uxNewAlarm").PerformClick();
                // Gated by OVERSPD, the only other alarm; written first, as the alarms go by name.
                WhenAlarmForm("HARDBRK", null, 2m, 1);
                Get<Button>(form, "uxNewAlarm").PerformClick();

                form = SaveAndReopen(form, recorder);
                Assert.Equal("OVERSPD", Get<AlarmList>(form, "alarmList").Single(a => a.Name == "HARDBRK").GateName);

                // TURN, gated by HARDBRK (the gates list the others from the last), loses its gate
                // with HARDBRK and is not gated on OVERSPD, now in HARDBRK's place.
                ShowTab(form, "tabAlarms");
                WhenAlarmForm("TURN", null, 3m, 2);
                Get<Button>(form, "uxNewAlarm").PerformClick();
                Assert.Equal("HARDBRK", Get<AlarmList>(form, "alarmList").Single(a => a.Name == "TURN").GateName);
                DataGridView grid = Get<DataGridView>(form, "uxAlarmGrid");
                grid.ClearSelection();
                // Only HARDBRK's row is left selected, so the Delete click below removes that one
                // alarm once its confirmation is answered Yes.
                grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Name"].Value == "HARDBRK").Selected = true;
                WhenShown(IsMessageBox, box => Press(box, "Yes"));
                Get<Button>(form, "uxDeleteAlarm").PerformClick();
                form = SaveAndReopen(form, recorder);
                // After the delete and another save and reload, TURN's gate is empty or null
                // rather than moved to the alarm now in HARDBRK's place.
                Assert.True(string.IsNullOrEmpty(Get<AlarmList>(form, "alarmList").Single(a => a.Name == "TURN").GateName));
                Close(form);
            }
        }

        [Fact]
        public void AnAlarmLineOfAnUnknownChannelIsLeftOut()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                // The value carries newlines, so the count line becomes 2 followed by two alarm
                // lines; the second names a channel GONE that the recorder does not offer.
                SetRecorderConfig(recorder, "sk_alarm_cnt", "2\nsk_alarm_0 = 13,LAT_G,ABOVE,1.5,NONE,0,STOP_LOG,-1,TURN\n" +
                    "sk_alarm_1 = 50,GONE,ABOVE,1,NONE,0,STOP_LOG,-1,LOST");
                Form1 form = ConnectedForm(recorder);
                Assert.Equal("TURN", Get<AlarmList>(form, "alarmList").Single().Name);
                Close(form);
            }
        }

        [Fact]
        public void AlarmIsEditedADuplicateNameRefusedAndDeleteRemovesIt()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 form = ConnectedForm(recorder);
                ShowTab(form, "tabAlarms");
                AlarmList alarms = Get<AlarmList>(form, "alarmList");
                // With no name given and value 1, this makes Alarm1; the Edit click then reopens
                // the dialog for that only alarm and sets its value to 2.5.
                WhenAlarmForm(null, null, 1m);
                Get<Button>(form, "uxNewAlarm").PerformClick();
                WhenAlarmForm(null, null, 2.5m);
                Get<Button>(form, "uxEditAlarm").PerformClick();
                Assert.Equal(2.5, alarms.Single().Value);

                int refused = 0;
                // The name is set to the existing Alarm1. The message-box handler is queued before
                // OK so that the refusal is counted and dismissed. The dialog, still open after
                // the refused OK, is then cancelled.
                WhenShown(f => f is AlarmForm, f =>
                {
                    Get<TextBox>(f, "uxName").Text = "Alarm1";
                    WhenShown(IsMessageBox, box => { refused++; Press(box, "OK"); });
                    Press(f, "OK");
                    Press(f, "Cancel");
                });
                Get<Button>(form, "uxNewAlarm").PerformClick();
                Assert.Equal(1, refused);
                // The refused alarm was not added, so Alarm1 is still the only one.
                Assert.Single(alarms);

                // Row 0 is Alarm1's; selecting it gives Delete its target.
                Get<DataGridView>(form, "uxAlarmGrid").Rows[0].Selected = true;
                WhenShown(IsMessageBox, box => Press(box, "Yes"));
                Get<Button>(form, "uxDeleteAlarm").PerformClick();
                Assert.Empty(alarms);
                Close(form);
            }
        }
    }
}
