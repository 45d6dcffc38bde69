/*
 * Checks that Form1 falls back to offline mode with its recorder controls disabled when no
 * recorder is reachable, and that the connection manager's address list outlives the form. Mode is
 * first forced to Normal, so the switch to Offline comes from start-up itself. The address added
 * is read back by a fresh ConnectionManager, which then removes it and exports the list without
 * it.
 */
using System.Windows.Forms;
using Xunit;
using static DVRConfig.Tests.FormDriver;

namespace DVRConfig.Tests
{
    public class StartUpTests
    {
        [Fact]
        public void WithNoRecorderTheProgramStartsOfflineAndClosingSavesTheIPList()
        {
            // As a recorder connected before leaves it.
            Globals.Mode.Set(OperationModes.Normal);

            Form1 form = new Form1();
            form.Show();
            // Start-up gets 1500 ms of pumped messages to look for a recorder before the mode is
            // checked.
            Pump(1500);

            Assert.True(Globals.Mode.Equals(OperationModes.Offline));
            Assert.False(Get<Button>(form, "uxLoad").Enabled);
            Assert.False(Get<Button>(form, "uxSave").Enabled);
            Assert.False(Get<TabControl>(form, "tabControl1").TabPages[0].Enabled);
            // Import and Ethernet stay enabled, because they are the ways to get a configuration
            // while offline.
            Assert.True(Get<Button>(form, "uxImport").Enabled);
            Assert.True(Get<Button>(form, "uxEthernet").Enabled);
            Assert.Equal(Form1.rmStrings.GetString("uxProgramStatus.Text1"), Get<ToolStripStatusLabel>(form, "uxProgramStatus").Text);

            // With no recorder selected, a ticked box is taken and the next change still counts.
            Get<CheckBox>(form, "uxEnableCAN").Checked = true;
            // handlingChange must be false again after the tick, or the next change would be
            // ignored.
            Assert.False(Get<bool>(form, "handlingChange"));

            ConnectionManager addresses = Get<ConnectionManager>(form, "conManager");
            addresses.Add("127.0.0.201");
            form.Close();
            ConnectionManager restarted = new ConnectionManager();
            // A new ConnectionManager sees the address that was saved when the form closed.
            Assert.Contains("127.0.0.201", restarted.IPList);
            restarted.Remove("127.0.0.201");
            restarted.Export();
        }
    }
}
