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

    /// <summary>Encoder options of the recorder models; each value is the model number (Globals.ModelNumberToString) that uses it</summary>
    internal static class ChannelOptions
    {
        public enum EncoderOptions : ushort
        {
            H264PalQ372 = 1,
            H264NtscQ372 = 4,
            H264PalQ644 = 2,
            H264NtscQ644 = 3,
            H264NtscX855FHD = 5,
            H264EurX855FHD = 17,
            H264NtscQ1008FHD = 19,
            H264PalQ948 = 6,
            H264NtscQ948 = 21,
            H264NtscDVRMN230FLV = 22,
            H264PalQ652 = 7,
            H264NtscQ652 = 23,
            H264PalQ654 = 24,
            H264NtscQ654 = 33,
            H264PalAXSD65HDSDI = 34,
            H264NstcAXSD65HDSDI = 35,
            H264PalCHL65HDSDI = 36,
            H264NstcCHL65HDSDI = 37,
            H264NtscDMR5232 = 38,
            H264PalAXD465 = 39,
            H264NtscAXD465 = 40,
            H264PalDVR5041MN2313V2 = 41,
            H264NtscDVR5041MN2284V3 = 42,
            H264NtscAX65I05 = 18,
            H264PalAX65I05 = 20,
            H264NtscXSD65I05 = 25
        }
    }
}
