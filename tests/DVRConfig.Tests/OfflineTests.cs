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
                // Taken while online, so the import can be shown to carry the same serial number
                // over.
                serial = Device(online).CfgFile.SerialNumber;
                using (ChooseFile(first, "Save"))
                    Get<Button>(online, "uxExport").PerformClick();
                Assert.True(File.Exists(first));
                RecorderConnectionTests.Close(online, recorder);
            }

            // Created after the recorder is closed, so the import below is the only source of its
            // configuration.
            Form1 form = new Form1();
            form.Show();
            Pump(1500);
            using (ChooseFile(first, "Open"))
                Get<Button>(form, "uxImport").PerformClick();
            DVRConnection imported = Device(form);
            Assert.Equal("Offline", Get<ComboBox>(form, "uxDevice").Text);
            Assert.True(imported.Controller.Simulate);
            Assert.Equal(serial, Get<Control>(form, "uxDVRSerialNo").Text);
            Assert.True(Get<RadioButton>(form, "uxRecQuality3").Checked);

            Get<RadioButton>(form, "uxRecQuality5").Checked = true;
            using (ChooseFile(second, "Save"))
                Get<Button>(form, "uxExport").PerformClick();
            // The second export is read back by a bare DVRConnection, apart from the form; quality
            // button 5 is expected to be written as 6.
            DVRConnection reread = new DVRConnection();
            Assert.True(reread.Import(second));
            Assert.Equal("6", reread.CfgFile.Params["sk_record_quality"]);

            // Offline, the simulated recorder keeps what it is sent in the program's data folder.
            string simulated = Globals.GetDataPath("mpeg2_stack_cfg.txt", true);
            // Deleted first, so finding the line afterwards proves this Save wrote it.
            File.Delete(simulated);
            Get<Button>(form, "uxSave").PerformClick();
            ProgressForm.Stop();
            Assert.Contains("sk_record_quality = 6", File.ReadAllLines(simulated));
            ShowTab(form, "tabTime");
            Get<Button>(form, "uxSetDateTime").PerformClick();
            // Allows up to 3000 ms for the shown recorder time to come within 5 seconds of the PC
            // clock.
            Assert.True(WaitFor(() => Math.Abs((DateTime.Now - RecorderConnectionTests.ShownDVRTime(form)).TotalSeconds) < 5, 3000));
            Get<TabControl>(form, "tabControl1").SelectedIndex = 0;
            form.Dispose();
        }
    }
}
