using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static DVRConfig.Tests.FormDriver;

namespace DVRConfig.Tests
{
    public class OfflineTests
    {
        [Fact]
        public void AnExportedConfigurationIsImportedOfflineEditedAndRunsThroughTheSimulator()
        {
            string first = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cfg");
            string second = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cfg");
            string serial;
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 online = ConnectedForm(recorder);
                Get<RadioButton>(online, "uxRecQuality3").Checked = true;
                DVRConnection dvr = null;
                Assert.True(Get<ConnectionManager>(online, "conManager").FindConnectionBySerialNumber(Get<ComboBox>(online, "uxDevice").Text, ref dvr));
                // What UxExport_Click does once the file is chosen.
                Call(online, "UIToConfig", dvr.CfgFile);
                Assert.True(dvr.Export(first));
                serial = dvr.CfgFile.SerialNumber;
                RecorderConnectionTests.Close(online, recorder);
            }

            Form1 form = new Form1();
            form.Show();
            Pump(1500);
            Assert.True(Globals.Mode.Equals(OperationModes.Offline));
            // What uxImport_Click does offline once the file is chosen.
            DVRConnection imported = new DVRConnection();
            Assert.True(imported.Import(first));
            Get<ConnectionManager>(form, "conManager").AddConnection("Offline", imported);
            ComboBox devices = Get<ComboBox>(form, "uxDevice");
            devices.Items.Add("Offline");
            devices.SelectedIndex = 0;
            Assert.True(imported.Controller.Simulate);
            Assert.Equal(serial, Get<Control>(form, "uxDVRSerialNo").Text);
            Assert.True(Get<RadioButton>(form, "uxRecQuality3").Checked);

            Get<RadioButton>(form, "uxRecQuality5").Checked = true;
            Call(form, "UIToConfig", imported.CfgFile);
            Assert.True(imported.Export(second));
            DVRConnection reread = new DVRConnection();
            Assert.True(reread.Import(second));
            Assert.Equal("6", reread.CfgFile.Params["sk_record_quality"]);

            Assert.True(imported.Save(false, 1, false));
            Assert.Contains("sk_record_quality = 6", File.ReadAllLines(Globals.GetDataPath("mpeg2_stack_cfg.txt", true)));
            TabControl tabs = Get<TabControl>(form, "tabControl1");
            tabs.SelectedTab = Get<TabPage>(form, "tabTime");
            Call(form, "uxSetDateTime_Click", null, EventArgs.Empty);
            Assert.True(WaitFor(() => Math.Abs((DateTime.Now - RecorderConnectionTests.ShownDVRTime(form)).TotalSeconds) < 5, 3000));
            tabs.SelectedIndex = 0;
            form.Dispose();
        }
    }
}
