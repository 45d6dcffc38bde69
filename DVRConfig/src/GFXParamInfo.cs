using System;
using System.Collections.Generic;
using StackLtd.Framework.UnitsOfMeasure;
using StackLtd.Framework.DataPro;
using System.Diagnostics;

namespace DVRConfig {
    /// <summary>
    /// Describes one channel that can be placed on the overlay: its category (Type), the allowed
    /// display formats, the units and the optional scaling.
    /// </summary>
    internal class GFXParamInfo {
        public ushort ChanNo;
        public string Type;
        public string Name;
        public string ShortName;
        public string DefVal;
        public string[] Format;
        public string[] Units;
        public ScalingItem Scaling;
        public List<UnitItem> UnitList;
        public UnitItem DefUnit;
        public ushort Bits;

        /// <summary>
        /// Constructor #1.
        /// </summary>
        /// <remarks>
        /// Values Ethernet channels.
        /// </remarks>
        /// <remarks>
        /// See analog channel section of GFX picture definition.
        /// </remarks>
        /// <remarks>
        /// Create a new instance of the GFXParamInfo class (for ethernet channels).
        /// This implies the Left and Top of the graphics object must be supplied separately.
        /// </remarks>
        public GFXParamInfo(ushort id, string name, byte width) {
            ChanNo = id;
            this.Type = "Ethernet";
            this.Name = name;
            this.ShortName = name;
            // Width is in bytes; shifting left by 3 turns it into bits, so a width of 2 gives 16
            // bits.
            this.Bits = (ushort)(width << 3);
            SetFormat();
            // The default value is the widest format produced by SetFormat, for example "00000"
            // for 16 bits.
            this.DefVal = this.Format[this.Format.GetUpperBound(0)];
        }

        /// <summary>
        /// Constructor #2.
        /// </summary>
        /// <remarks>
        /// Values for an item in the C:\Pro\config\<Device>-channel.scaling file.
        /// </remarks>
        /// <remarks>
        /// See standard section of GFX picture definition.
        /// </remarks>
        /// <remarks>
        /// Create a new instance of the GFXParamInfo class from a channel item and a scaling item.
        /// This implies the Left and Top of the graphics object must be supplied separately.
        /// </remarks>
        public GFXParamInfo(ChannelItem channel, ScalingItem scaling) {
            Trace.Assert(channel != null);
            Trace.Assert(scaling != null);
            // CAN channels are moved up by 100 so they fall in the 100 to 355 range that IsCAN and
            // DecodeFormat test for.
            this.ChanNo = (ushort)(channel.ChannelNumber + 100);
            this.Type = "CAN Bus Channels";
            this.Name = channel.Name;
            this.ShortName = channel.Name;
            SetFormat(scaling);
            string unitString = scaling.Units.ToString();
            if (!string.IsNullOrEmpty(unitString)) {
                string[] split = unitString.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                this.Units = split;
            }
            this.Scaling = scaling;
            List<UnitItem> unitCollection = scaling.GetUnitCollection();
            this.UnitList = unitCollection;
            // DefUnit stays null when no unit in the collection matches the scaling's own unit
            // type.
            foreach (UnitItem ut in unitCollection) {
                if (ut.UT == Scaling.Units.GetUnitType()) {
                    DefUnit = ut;
                    break;
                }
            }
            this.Bits = 16;
        }

        /// <summary>
        /// Constructor #3.
        /// </summary>
        /// <remarks>
        /// Values straight from madchs.chs file.
        /// </remarks>
        /// <remarks>
        /// Create a new instance of the GFXParamInfo class from the string parameters as
        /// found in the madch.chs file.
        /// </remarks>
        public GFXParamInfo(ushort chanNo, string type, string name, string shortName, string defVal, string format, string units, string scaling, ushort bits) {
            ChanNo = chanNo;
            Type = type;
            Name = name;
            ShortName = shortName;
            DefVal = defVal;
            Bits = bits;
            // Format and Units stay null when their string is null or empty, so callers that index
            // Format must allow for null.
            if (!string.IsNullOrEmpty(format)) {
                Format = format.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (!string.IsNullOrEmpty(units)) {
                Units = units.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            }
            // A null scaling string means the channel has no scaling at all; a non-null one is
            // parsed into a new item.
            if (scaling == null) {
                Scaling = null;
            }
            else {
                ScalingItem item = new ScalingItem();
                Scaling = item;
                item.Parse(scaling);
            }
        }

        private void StringToCollection(string s, ref string[] col) {
            if (!string.IsNullOrEmpty(s)) {
                col = s.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }
        /// <summary>
        /// Derive a Format[] collection based on the GetPictureFormatString method of a scaling
        /// object. Also sets up the DefVal.
        /// </summary>
        /// <remarks>
        /// This assumes that you are running in engineering mode (PIC_FORMAT).
        /// </remarks>
        public void SetFormat(ScalingItem scaling) {
            if (scaling != null) {
                DefVal = scaling.GetPictureFormatString();
                // Digit placeholders '#' become '0' and a minus sign becomes '+', so a picture
                // such as "-###.##" gives a DefVal of "+000.00".
                DefVal = DefVal.Replace('#', '0').Replace('-', '+');
                int pointIndex = DefVal.IndexOf('.');
                string formatList = string.Empty;
                string format = string.Empty;
                // With a decimal point, one format is listed per number of decimal places, from
                // none up to the full width; for "+000.00" this gives "+000", "+000.0" and
                // "+000.00".
                if (pointIndex > -1) {
                    formatList = DefVal.Substring(0, pointIndex);
                    format = formatList + ".0";
                    formatList = formatList + '|' + format;
                    while (format.Length < DefVal.Length) {
                        format += '0';
                        formatList = formatList + '|' + format;
                    }
                }
                else {
                    // With no decimal point, the single format is the whole picture string.
                    formatList = DefVal;
                }
                if (!string.IsNullOrEmpty(formatList)) {
                    Format = formatList.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                }
            }
        }

        /// <summary>
        /// Private. Create Format collection based on address width.
        /// </summary>
        /// <remarks>
        /// This relates to Ethernet direct addressing.
        /// </remarks>
        private void SetFormat() {
            int digitCount;
            string formatList = string.Empty;
            ushort bits = Bits;
            // Above 32 bits the digit count is fixed at 10 instead of being computed from the
            // power of two.
            if (bits > 32) {  // Just in case
                digitCount = 10;
            }
            else {
                // The digit count is the length of 2^bits in decimal; for 16 bits 65536 has 5
                // digits, so the formats run from "0" to "00000".
                ulong powerOfTwo = Convert.ToUInt64(Math.Pow(2, bits));
                digitCount = powerOfTwo.ToString().Length;
            }
            for (int n = 0; n <= digitCount; n++) {
                formatList += "|" + new string('0', n);
            }
            if (!string.IsNullOrEmpty(formatList)) {
                // RemoveEmptyEntries drops the empty first entry (n = 0), so the list starts at a
                // single "0".
                Format = formatList.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }


        /// <summary>
        /// Is this a user-defined CAN bus channel?
        /// </summary>
        public bool IsCAN {
            get {
                // Channel numbers 100 to 355 are the range used for CAN bus channels, which is the
                // +100 offset plus up to 256 channels.
                return (ChanNo >= 100) && (ChanNo < 356);
            }
        }

        /// <summary>
        /// Channel name without the " (DVR)" suffix.
        /// </summary>
        public string Alias {
            get {
                // Fails if Name is null.
                return Name.Replace(" (DVR)", "");
            }
        }

        /// <summary>
        /// Check the category. This can be used to check if a channel (e.g. GPSTIME) can be removed.
        /// </summary>
        public bool IsCategory(string category) {
            // Exact, case-sensitive comparison; throws if Type is null.
            return Type.Equals(category);
        }


    }   // End of class GFXParamInfo.

}
