// Stand-in for the maker's StackLtd library (not available): the firmware versions from which the
// recorder features are available. Same format as the recorder reports ("major.minor.patch", each
// three digits), so that string order is version order; rising in the order Form1 tests them.
namespace StackLtd.Framework
{
    public static class Version
    {
        public const string ADV_AUDIO = "001.001.000";
        public const string WIDESCREEN = "001.002.000";
        public const string G_SENSOR = "001.003.000";
        public const string G_SENSOR_OVERLAY = "001.004.000";
        public const string BALANCED_AUDIO = "001.005.000";
        public const string EVENT_RECORDING = "001.006.000";
        public const string PTS_OUTPUT = "001.007.000";
        public const string COLOR = "001.008.000";
        public const string METADATA = "001.009.000";
        public const string ADXL_METADATA = "001.010.000";
        public const string GPS_METADATA = "001.011.000";
        public const string ALARM = "001.012.000";
        public const string MAGNETI = "001.013.000";
        public const string FORMAT = "001.014.000";
        public const string RECORD_NO_CAMERA = "001.015.000";
        public const string ECU = "001.016.000";
        public const string EX_STATUS = "001.017.000";
        public const string REC_TIMER = "001.018.000";
        public const string ETHERNET = "001.019.000";
        public const string ETHERNET_SECOND_CHANNEL_LIST = "001.020.000";
        public const string LAPMARKER = "001.021.000";
        public const string ECU_VIA_PTS = "001.022.000";
    }
}
