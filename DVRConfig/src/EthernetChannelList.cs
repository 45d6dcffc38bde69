using System;
using System.Collections.Generic;
using System.Reflection;

namespace DVRConfig
{
    [DefaultMember("Item")]
    internal class EthernetChannelList : SortedDictionary<UInt16, EthernetChannel>, IChannelList
    {
        public EthernetChannelList() : base()
        {
        }

        /// <summary>
        /// Copies the entries into a new dictionary, each EthernetChannel copied too, so edits to
        /// the copy leave src as it was.
        /// </summary>
        public EthernetChannelList(EthernetChannelList src) : base()
        {
            foreach (KeyValuePair<UInt16, EthernetChannel> entry in src)
                this.Add(entry.Key, new EthernetChannel(entry.Value.ID, entry.Value.ChName, entry.Value.Width, entry.Value.Enabled));
        }

        public virtual bool CategoryUsed(string category)
        {
            foreach (EthernetChannel ech in this.Values) {
                // Info is null for channels whose name is not in the parameter collection, and they
                // are skipped; disabled channels count too.
                if (ech.Info != null && ech.Info.IsCategory(category)) {
                    return true;
                }
            }

            return false;
        }

        public virtual bool ChannelUsed(string chName)
        {
            foreach (EthernetChannel ech in this.Values) {
                // Only enabled channels count, and the name match is case-sensitive.
                if ((ech.Enabled) && ech.ChName.Equals(chName))
                    return true;
            }
            
            return false;
        }
    }
}
