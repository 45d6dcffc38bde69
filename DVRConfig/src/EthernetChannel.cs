/*
 * Holds one Ethernet channel entry (numeric id, name, width byte and enabled flag) and converts it
 * to and from a four-field comma-separated config line. Parse checks each field in turn, and
 * ToString writes the fields in the same order, so a channel that parsed successfully prints back
 * as an equivalent line. Info links the channel name to its entry in the shared
 * GFXParamInfoCollection.
 */
using System;

namespace DVRConfig
{
    internal class EthernetChannel : IChannelItem
    {
        // Properties
        private string chName;
        public string ChName {
            get { return chName; }
            set { chName = value; }
        }

        private UInt16 id;
        public UInt16 ID {
            get { return id; }
            set { id = value; }
        }

        private bool enabled;
        public bool Enabled {
            get { return enabled; }
            set { enabled = value; }
        }

        private byte width;
        public byte Width {
            get { return width; }
            set { width = value; }
        }

        public EthernetChannel(UInt16 id, string chName, byte width, bool enabled)
        {
            this.id = id;
            this.chName = chName;
            this.width = width;
            this.enabled = enabled;
        }

        /// <summary>
        /// Leaves id at 0 and chName null, so Info returns null until a name is set.
        /// </summary>
        public EthernetChannel()
        {
            this.width = 2;
            this.enabled = false;
        }

        /// <summary>
        /// Looks up the parameter description keyed by the channel name, and returns null for an
        /// empty name or a name not in the collection.
        /// </summary>
        public virtual GFXParamInfo Info {
            get {
                GFXParamInfo info = null;

                if (string.IsNullOrEmpty(chName))
                    return null;

                if (GFXParamInfoCollection.Items.TryGetValue(this.chName, out info) == false)
                    return null;

                return info;
            }
        }

        /// <summary>
        /// For example, "400,Speed,2,1" sets id 400, name Speed, width 2 and Enabled true. Each
        /// field is stored as soon as it passes, so a line that fails on a later field has already
        /// overwritten the earlier ones. Fields past the fourth are ignored.
        /// </summary>
        public virtual bool Parse(string cfgLine)
        {
            if (string.IsNullOrEmpty(cfgLine))
                return false;

            char[] charSeparators = new char[] { ',' };
            string[] strFields = cfgLine.Split(charSeparators);

            if (strFields.Length < 4)
                return false;

            // id field
            if (string.IsNullOrEmpty(strFields[0]))
                return false;

            UInt16 number = 0;
            if (!UInt16.TryParse(strFields[0], out number))
                return false;

            if (number < 356)
                return false;

            this.id = number;

            // channel name field
            if (!Globals.IsValidChannelName(strFields[1]))
                return false;

            this.chName = strFields[1];

            // width field
            if (string.IsNullOrEmpty(strFields[2]))
                return false;

            // A width above 255 does not fit the byte it is kept in.
            if (!UInt16.TryParse(strFields[2], out number) || number > Byte.MaxValue)
                return false;

            this.width = Convert.ToByte(number);

            // enabled field
            if (string.IsNullOrEmpty(strFields[3]))
                return false;

            if (!UInt16.TryParse(strFields[3], out number))
                return false;

            // Only 0 and 1 are accepted; "2" makes the whole line fail after id, name and width
            // have already been set.
            switch (number) {
                case 0:
                    Enabled = false;
                    break;

                case 1:
                    Enabled = true;
                    break;

                default:
                    return false;
            }

            return true;
        }

        public override string ToString()
        {
            // Written as 0 or 1, the only values Parse takes back.
            int enabledField = this.Enabled ? 1 : 0;

            return string.Format("{0},{1},{2},{3}", this.ID, this.ChName, this.Width, enabledField);
        }
    }
}
