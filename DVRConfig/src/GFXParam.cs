/*
 * Holds one parameter of a GFX picture definition: channel number, X and Y position, text, unit,
 * and an optional name and scaling name. It is filled either from a comma-separated string through
 * Parse or from separate values, and ToString writes the fields back in the same comma order.
 */
using System;
using StackLtd.Framework.DataPro;
using StackLtd.Framework.UnitsOfMeasure;

namespace DVRConfig {
    internal class GFXParam {
        public ushort ChanNo;
        public ushort X;
        public ushort Y;
        public string Text;
        public ushort Unit;
        public string Name;
        public string ScalingName;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <remarks>
        /// Parameters are straight from GFX picture definition.
        /// </remarks>
        public GFXParam(string @params) {
            // Text starts empty, so it is not null after this constructor even when the string has
            // no fourth field.
            Text = string.Empty;
            Parse(@params);
        }

        public GFXParam(ushort chanNo, ushort x, ushort y, string text, ushort unit, string name, string scalingName) {
            this.ChanNo = chanNo;
            this.X = x;
            this.Y = y;
            this.Text = text;
            this.Unit = unit;
            // Name and ScalingName are set only for channel 100 and above; channels 356 and up get
            // ScalingName "NONE", and channels below 100 keep both null, so ToString writes five
            // fields.
            if ((chanNo >= 100) && (chanNo < 356)) {
                this.Name = name;
                this.ScalingName = scalingName;
            }
            else if (chanNo >= 356) {
                this.Name = name;
                this.ScalingName = "NONE";
            }
        }

        public GFXParam(ushort chanNo, ushort x, ushort y, string text, ushort unit) {
            this.ChanNo = chanNo;
            this.X = x;
            this.Y = y;
            this.Text = text;
            this.Unit = unit;
        }

        /// <summary>
        /// Fields are read by position: ChanNo, X, Y, Text, Unit, Name, ScalingName. A missing,
        /// empty or non-numeric field leaves the current value unchanged, so "5,10,20,000" sets
        /// ChanNo 5, X 10, Y 20 and Text "000" and keeps Unit.
        /// </summary>
        public void Parse(string @params) {
            if (!string.IsNullOrEmpty(@params)) {
                ushort value;
                string[] split = @params.Split(',');
                if ((split.Length > 0) && !string.IsNullOrEmpty(split[0]) && ushort.TryParse(split[0], out value)) {
                    this.ChanNo = value;
                }
                if ((split.Length > 1) && !string.IsNullOrEmpty(split[1]) && ushort.TryParse(split[1], out value)) {
                    this.X = value;
                }
                if ((split.Length > 2) && !string.IsNullOrEmpty(split[2]) && ushort.TryParse(split[2], out value)) {
                    this.Y = value;
                }
                if ((split.Length > 3) && !string.IsNullOrEmpty(split[3])) {
                    this.Text = split[3];
                }
                if ((split.Length > 4) && !string.IsNullOrEmpty(split[4]) && ushort.TryParse(split[4], out value)) {
                    this.Unit = value;
                }
                if ((split.Length > 5) && !string.IsNullOrEmpty(split[5])) {
                    this.Name = split[5];
                }
                if ((split.Length > 6) && !string.IsNullOrEmpty(split[6])) {
                    this.ScalingName = split[6];
                }
            }
        }

        public override string ToString() {
            string ret = string.Format("{0},{1},{2},{3},{4}", ChanNo, X, Y, Text, Unit);
            // An empty Name with a set ScalingName puts the scaling name in the sixth field, where
            // Parse reads it back as Name.
            if (!string.IsNullOrEmpty(Name)) {
                ret += ',' + Name;
            }
            if (!string.IsNullOrEmpty(ScalingName)) {
                ret += ',' + ScalingName;
            }
            return ret;
        }

    }

}
