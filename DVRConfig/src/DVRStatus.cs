using System.Runtime.InteropServices;

namespace DVRConfig
{
    /// <summary>The 16-byte status reply of command 35</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DVRStatus
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Data;
    };//DVRStatus

}//DVRConfig namespace
