/*
 * Lists optional features an executable can have, each on its own bit, so a set of features
 * combines with bitwise OR and is tested with AND.
 */
using System;

namespace DVRConfig
{
    ///<summary>Version features of an executable</summary>
    [Flags()]
    public enum VersionFeature : uint
    {
        None            = 0x0000,
        AdvancedAudio   = 0x0001,
        WideScreen      = 0x0002,
        GSensor         = 0x0004,
        GSensorOverlay  = 0x0008,
        BalancedAudio   = 0x0010,
        EventRecording  = 0x0020,
        PTSOutput       = 0x0040,
        PictureColor    = 0x0080,
        Metadata        = 0x0100,
        ADXLMetadata    = 0x0200,
        GPSMetadata     = 0x0400,
        Alarms          = 0x0800,
        CFFormat        = 0x1000,
        ECUGateway      = 0x2000,
        RecTimer        = 0x4000,
        Ethernet        = 0x8000,
        /// <summary>
        /// This value and the next lie above bit 15, beyond what a 16-bit base could hold.
        /// </summary>
        LapMarker       = 0x10000,
        ECUPTS          = 0x20000
    };//VersionFeature
}//DVRConfig namespace
