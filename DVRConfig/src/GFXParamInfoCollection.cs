using System;
using System.Collections.Generic;

namespace DVRConfig {
    internal partial class GFXParamInfoCollection : Dictionary<string, GFXParamInfo> {

        /// <summary>
        /// One shared table created when the class is first used; RemoveChannels changes it for
        /// every caller.
        /// </summary>
        private static GFXParamInfoCollection _instance = new GFXParamInfoCollection();

        /// <summary>
        /// Read-only property to access the singleton instance.
        /// </summary>
        public static GFXParamInfoCollection Items {
            get {
                return _instance;
            }
        }

        private GFXParamInfoCollection() {

            // These are basic DVR-2 channels, NOT CAN bus channels.
            // Each is given an internal ChanNo.
            // The DVR-2 ChanNo are also known.

            // NOTE: Junk/blank text is a graphical item and is ignored.
            string junk = "";
            // The key must equal the Name argument because RemoveChannels removes entries by Name.
            this.Add("Text", new GFXParamInfo(0, "Text", "Text", junk, junk, null, null, null, 16));
            // Channels for the Real Time Clock.
            this.Add("TIME (DVR)", new GFXParamInfo(1, "Real Time Clock (DVR)", "TIME (DVR)", "Time", "hh:mm:ss", "hh:mm:ss|hh:mm:ss.s|hh:mm:ss.ss|hh:mm:ss.sss", null, null, 16));
            this.Add("DATE (DVR)", new GFXParamInfo(2, "Real Time Clock (DVR)", "DATE (DVR)", "Date", "dd/mm/yy", "dd/mm/yy|mm/dd/yy|yy/mm/dd", null, null, 16));
            // Channels for the GPS module.
            this.Add("LATITUDE (DVR)", new GFXParamInfo(3, "GPS Receiver (DVR)", "LATITUDE (DVR)", "Lat", "dd:mm.mmmmmN", "dd.dN|dd.ddN|dd.dddN|dd.ddddN|dd.dddddN|dd.ddddddN|dd:mm.mN|dd:mm.mmN|dd:mm.mmmN|dd:mm.mmmmN|dd:mm.mmmmmN|dd:mm.mmmmmmN|dd:mm:ss.sN|dd:mm:ss.ssN|dd:mm:ss.sssN|dd:mm:ss.ssssN|dd:mm:ss.sssssN|dd:mm:ss.ssssssN", null, "SCALING LATITUDE-DEG NO_SCALING -90 90 0", 64));
            this.Add("LONGTUDE (DVR)", new GFXParamInfo(4, "GPS Receiver (DVR)", "LONGTUDE (DVR)", "Lon", "ddd:mm.mmmmmW", "ddd.dW|ddd.ddW|ddd.dddW|ddd.ddddW|ddd.dddddW|ddd.ddddddW|ddd:mm.mW|ddd:mm.mmW|ddd:mm.mmmW|ddd:mm.mmmmW|ddd:mm.mmmmmW|ddd:mm.mmmmmmW|ddd:mm:ss.sW|ddd:mm:ss.ssW|ddd:mm:ss.sssW|ddd:mm:ss.ssssW|ddd:mm:ss.sssssW|ddd:mm:ss.ssssssW", null, "SCALING LONGTUDE-DEG NO_SCALING -180 180 0", 64));
            this.Add("ALTITUDE (DVR)", new GFXParamInfo(5, "GPS Receiver (DVR)", "ALTITUDE (DVR)", "Alt", "000", "00|00.0|00.00|00.000|000|000.0|000.00|000.000|0000|0000.0|0000.00|0000.000|00000|00000.0|00000.00|00000.000", "m|ft", "SCALING ALTITUDE-0.1M AX+B 0 65535 3 0 0 32000 32000 64000 64000", 16));
            this.Add("SATSVIEW (DVR)", new GFXParamInfo(6, "GPS Receiver (DVR)", "SATSVIEW (DVR)", "Sats", "00", "00", null, "SCALING SATSVIEW-BIT AX+B 0 65535 3 0 0 32000 32000 64000 64000", 16));
            this.Add("GPSTIME (DVR)", new GFXParamInfo(7, "GPS Receiver (DVR)", "GPSTIME (DVR)", "GPS Time", "hh:mm:ss", "hh:mm:ss|hh:mm:ss.s|hh:mm:ss.ss|hh:mm:ss.sss", null, "SCALING GPSTIME-TIME NO_SCALING", 64));
            this.Add("GPSDATE (DVR)", new GFXParamInfo(8, "GPS Receiver (DVR)", "GPSDATE (DVR)", "GPS Date", "dd/mm/yy", "dd/mm/yy|mm/dd/yy|yy/mm/dd", null, "SCALING GPSDATE-DATE NO_SCALING", 64));
            this.Add("GPSTATUS (DVR)", new GFXParamInfo(9, "GPS Receiver (DVR)", "GPSTATUS (DVR)", "Status", "0", "0", null, "SCALING GPSTATUS-BIT AX+B 0 65535 3 0 0 32000 32000 64000 64000", 16));
            this.Add("GPSPEED (DVR)", new GFXParamInfo(10, "GPS Receiver (DVR)", "GPSPEED (DVR)", "Speed", "000", "00|00.0|00.00|00.000|000|000.0|000.00|000.000|0000|0000.0|0000.00|0000.000|00000|00000.0|00000.00|00000.000", "KPH|MPH|knots", "SCALING GPSPEED-0.01KPH AX+B 0 65535 2 0 0 10000 10000", 16));
            this.Add("COURSE_T (DVR)", new GFXParamInfo(11, "GPS Receiver (DVR)", "COURSE_T (DVR)", "Course", "000", "000|000.0|000.00|000.000|000.0000|000.00000", "deg", "SCALING COURSE_T-0.01DEG AX+B 0 65535 3 0 0 32000 32000 64000 64000", 16));
            this.Add("MAGVAR (DVR)", new GFXParamInfo(12, "GPS Receiver (DVR)", "MAGVAR (DVR)", "Mag.Var", "000.0W", "000.0W|000.00W|000.000W|000.0000W|000.00000W", null, null, 16));
            // Channels for the three onboard G meters.
            this.Add("LAT_G (DVR)", new GFXParamInfo(13, "G Sensors (DVR)", "LAT_G (DVR)", "Lat G", "+00.00", "+0.0|+0.00|+00.0|+00.00|", "G", "SCALING LAT_G-0.001G AX+B -32000 32000 3 -32000 -32000 0 0 32000 32000", 16));
            this.Add("LONG_G (DVR)", new GFXParamInfo(14, "G Sensors (DVR)", "LONG_G (DVR)", "Long G", "+00.00", "+0.0|+0.00|+00.0|+00.00|", "G", "SCALING LONG_G-0.001G AX+B -32000 32000 3 -32000 -32000 0 0 32000 32000", 16));
            this.Add("VERT_G (DVR)", new GFXParamInfo(15, "G Sensors (DVR)", "VERT_G (DVR)", "Vert G", "+00.00", "+0.0|+0.00|+00.0|+00.00|", "G", "SCALING VERT_G-0.001G AX+B -32000 32000 3 -32000 -32000 0 0 32000 32000", 16));
            // The event counter.
            this.Add("EVENTCNT (DVR)", new GFXParamInfo(16, "Event Recording (DVR)", "EVENTCNT (DVR)", "Events", "0000", "00|000|0000|00000", null, null, 16));
            // The data recording length over the last file.
            this.Add("RECLEN (DVR)", new GFXParamInfo(17, "Recording Timer (DVR)", "RECLEN (DVR)", "Record Length", "00000", "00000", "Min", "SCALING RECLEN-MIN AX+B 0 65535 3 0 0 32000 32000 64000 64000", 16));
        }

        /// <summary>
        /// Checks if a channel exists in our collection of channels. If it does, it returns the category.
        /// </summary>
        /// <remarks>
        /// Use this when parsing a page to identify what is needed for it to operate correctly.
        /// </remarks>
        public static bool ChannelExists(string chName, ref string category) {
            GFXParamInfo gx = null;
            bool found = true;
            // Tries the exact name first, then the same name with " (DVR)" added, so both "TIME"
            // and "TIME (DVR)" are found.
            if (!_instance.TryGetValue(chName, out gx)) {
                found = _instance.TryGetValue(chName + " (DVR)", out gx);
            }
            if (found) {
                // category is left unchanged when the channel is not found.
                category = gx.Type;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Remove all channels belonging to a category.
        /// </summary>
        public static void RemoveChannels(string category) {
            // The values are copied to an array first, because removing entries from a dictionary
            // while enumerating it throws an exception.
            GFXParamInfo[] arr = new GFXParamInfo[_instance.Values.Count];
            _instance.Values.CopyTo(arr, 0);
            for (int n = 0; n < arr.Length; n++) {
                GFXParamInfo gx = arr[n];
                if (gx.IsCategory(category)) {
                    // Removes by Name, so an entry whose key differs from its Name stays in the
                    // table.
                    _instance.Remove(gx.Name);
                }
            }
        }

        /// <summary>
        /// Derive display format for a given paramater.
        /// </summary>
        public static bool DecodeFormat(GFXParam param, ref string fmt) {
            // Turns a stored format back into the editor's form; channels not handled below keep
            // their stored text.
            fmt = param.Text;

            // If the property is defined for a CAN chanel, then the name can be translated
            // to a channel number.
            ushort chanNo = param.ChanNo;
            // A CAN item is looked up by name and gets that entry's channel number; an unknown
            // name fails the whole decode.
            if ((chanNo >= 100) && (chanNo < 356)) {
                if (!string.IsNullOrEmpty(param.Name)) {
                    if (!_instance.ContainsKey(param.Name)) {
                        return false;
                    }
                    GFXParamInfo ch = _instance[param.Name];
                    param.ChanNo = ch.ChanNo;
                }
            }

            // Find is called with the channel number after the CAN number has been replaced.
            GFXParamInfo info = Find(param.ChanNo);
            if (info == null) {
                return false;   // Unknown channel/parameter
            }

            switch (param.ChanNo) {
            case 1: // Clock time
            case 7: // GPS time
                // The placeholders in each colon-separated part are restored by position: hours,
                // then minutes, then seconds; for example "00:00:00.00" becomes "hh:mm:ss.ss".
                string[] split = fmt.Split(new char[] { ':' });
                if (split.Length > 0) {
                    split[0] = split[0].Replace('0', 'h');
                }
                if (split.Length > 1) {
                    split[1] = split[1].Replace('0', 'm');
                }
                if (split.Length > 2) {
                    split[2] = split[2].Replace('0', 's');
                }
                fmt = String.Join(":", split);
                break;
            case 2: // Clock date
            case 8: // GPS date
                string[] formats = info.Format;
                // For dates the unit is an index into the format list, and the stored text is
                // ignored; for example unit 1 gives "mm/dd/yy". An index that is out of range
                // keeps the stored text.
                int n = param.Unit;
                if (formats.Length > n)
                    fmt = formats[n];
                break;
            case 3: // Latitude
            case 4: // Longitude
                split = fmt.Split(new char[] { ':' });
                if (split.Length > 0) {
                    split[0] = split[0].Replace('0', 'd');
                }
                if (split.Length > 1) {
                    split[1] = split[1].Replace('0', 'm');
                }
                if (split.Length > 2) {
                    split[2] = split[2].Replace('0', 's');
                }
                fmt = String.Join(":", split);
                break;
            case 5:	// Altitude		// Already in correct format.
                break;
            case 6:	// Satellites		// Already in correct format.
                break;
            }
            return true;    // OK
        }


        /// <summary>
        /// Derive format specifier text for a given channel and value.
        /// </summary>
        /// <remarks>
        /// This procedure converts a selection in the pop-up menus a format specifier.
        /// </remarks>
        public static bool EncodeFormat(string chan, string val, ref string format, ref ushort unit) {
            // Works in the opposite direction to DecodeFormat: the editor's choice becomes zero
            // placeholders plus a unit code.
            format = val;
            GFXParamInfo gx = null;
            if (!_instance.TryGetValue(chan, out gx))
                return false;
            switch (gx.ChanNo) {
            case 1: // TIME
            case 7: // GPSTIME
                string[] split = format.Split(new char[] { ':' });
                if (split.Length > 0) {
                    split[0] = split[0].Replace('h', '0');
                }
                if (split.Length > 1) {
                    split[1] = split[1].Replace('m', '0');
                }
                if (split.Length > 2) {
                    split[2] = split[2].Replace('s', '0');
                }
                format = string.Join(":", split);
                unit = 0;
                break;
            case 2: // DATE
            case 8: // GPSDATE
                // The unit is the position of the chosen format in the list; a value that is not
                // in the list gives -1, which wraps to 65535 when cast to ushort.
                unit = (ushort)Array.IndexOf(gx.Format, val);
                format = "00/00/00";
                break;
            case 3: // LATITUDE
            case 4: // LONGTUDE
                // The unit code records the coordinate style: 0 for degrees, minutes and seconds;
                // 1 for degrees and minutes; 2 for decimal degrees. The search starts after the
                // first character.
                if (val.IndexOf('s') > 0) {
                    unit = 0;
                }
                else if (val.IndexOf('m') > 0) {
                    unit = 1;
                }
                else {
                    unit = 2;
                }
                split = format.Split(new char[] { ':' });
                if (split.Length > 0) {
                    split[0] = split[0].Replace('d', '0');
                }
                if (split.Length > 1) {
                    split[1] = split[1].Replace('m', '0');
                }
                if (split.Length > 2) {
                    split[2] = split[2].Replace('s', '0');
                }
                format = string.Join(":", split);
                break;
            case 5: // ALTITUDE
                break;
            case 6: // SATSVIEW
                break;
            }
            return true;
        }

        /// <summary>
        /// The channel with this number, null if none.
        /// </summary>
        public static GFXParamInfo Find(ushort chanNo) {
            foreach (GFXParamInfo info in _instance.Values) {
                if (info.ChanNo == chanNo) {
                    return info;
                }
            }
            return null;
        }

    }   // End of class GFXParamInfoCollection.

}
