using System.IO;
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
            string ipList = Globals.GetDataPath("ip_list.xml", false);
            File.Delete(ipList);

            Form1 form = new Form1();
            form.Show();
            Pump(1500);

            Assert.True(Globals.Mode.Equals(OperationModes.Offline));
            Assert.False(Get<Button>(form, "uxLoad").Enabled);
            Assert.False(Get<Button>(form, "uxSave").Enabled);
            Assert.False(Get<TabControl>(form, "tabControl1").TabPages[0].Enabled);
            Assert.True(Get<Button>(form, "uxImport").Enabled);
            Assert.True(Get<Button>(form, "uxEthernet").Enabled);
            Assert.Equal(Form1.rmStrings.GetString("uxProgramStatus.Text1"), Get<ToolStripStatusLabel>(form, "uxProgramStatus").Text);

            form.Close();
            Pump(200);
            Assert.True(File.Exists(ipList));
        }
    }
}
