namespace DVRConfig
{
    /// <summary>Recording mode as stored in the configuration</summary>
    internal enum REC_MODE : ushort
    {
        REC_MODE_AUTO_CONTINUOUS = 0,
        REC_MODE_CF_FULL_STOP = 1,
        REC_MODE_EVENT_THREAD = 2,
        REC_MODE_EVENT_THREAD_NO_CIR = 3
    }

    /// <summary>Utility channel numbers of the recorder</summary>
    internal enum UTIL_CHID_ENUM : ushort
    {
        UTIL_CHID__RECORD_SWITCH = 1
    }

    /// <summary>Encoder options of the recorder models</summary>
    internal static class ChannelOptions
    {
        public enum EncoderOptions : ushort
        {
            H264PalQ372,
            H264NtscQ372,
            H264PalQ644,
            H264NtscQ644,
            H264NtscX855FHD,
            H264EurX855FHD,
            H264NtscQ1008FHD,
            H264PalQ948,
            H264NtscQ948,
            H264NtscDVRMN230FLV,
            H264PalQ652,
            H264NtscQ652,
            H264PalQ654,
            H264NtscQ654,
            H264PalAXSD65HDSDI,
            H264NstcAXSD65HDSDI,
            H264PalCHL65HDSDI,
            H264NstcCHL65HDSDI,
            H264NtscDMR5232,
            H264PalAXD465,
            H264NtscAXD465,
            H264PalDVR5041MN2313V2,
            H264NtscDVR5041MN2284V3,
            H264NtscAX65I05,
            H264PalAX65I05,
            H264NtscXSD65I05
        }
    }
}
