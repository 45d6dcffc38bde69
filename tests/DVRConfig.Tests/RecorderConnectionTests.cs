using Xunit;

namespace DVRConfig.Tests
{
    public class RecorderConnectionTests
    {
        [Fact]
        public void ConnectsOverEthernetAndLoadsTheRecordersConfiguration()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                DVRConnection dvr = new DVRConnection(recorder.Address);
                dvr.Initialize();
                Assert.True(dvr.CommsOK);
                Assert.True(dvr.Load());
                Assert.Equal(recorder.Address, dvr.EthernetConnectionInfo.IPAddr);
                Assert.False(string.IsNullOrEmpty(dvr.CfgFile.Params["sk_dvr_sw_version"]));
                dvr.Shutdown();
            }
        }
    }
}
