using System.IO;
using DVRConfig;
using Xunit;

namespace DVRConfig.Tests
{
    public class ConfigFileTests
    {
        [Fact]
        public void SaveWritesChangedValueBackToTheConfigDrive()
        {
            string drive = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(drive);
            string file = Path.Combine(drive, "mpeg2_stack_cfg.txt");
            File.WriteAllText(file, "# recorder settings\nsk_record_quality = 4\nsk_video_input = 1\n");

            ConfigFile cfg = new ConfigFile();
            Assert.True(cfg.Load(drive));
            Assert.Equal("4", cfg.Params["sk_record_quality"]);
            Assert.False(cfg.IsModified);

            cfg.Params["sk_record_quality"] = "8";
            Assert.True(cfg.IsModified);
            Assert.True(cfg.Save(drive));

            Assert.Equal(new[] { "# recorder settings", "sk_record_quality = 8", "sk_video_input = 1" }, File.ReadAllLines(file));
        }
    }
}
