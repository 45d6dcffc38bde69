/*
 * Collects the meta channels and answers lookups by name. CategoryUsed and ChannelUsed count only
 * channels marked Recorded, while FindChannel finds any channel.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace DVRConfig
{
    [DefaultMember("Item")]
    internal class MetaChannelList : ConfigObjectList<MetaChannel>, IChannelList
    {
        /// <summary>
        /// Returns the first channel whose name matches exactly, or null.
        /// </summary>
        public MetaChannel FindChannel( String chName )
        {
            int totalItems =this.Items.Count;
            for (int i=0; i<totalItems; ++i )
                if( Items[i].ChName == chName )
                    return Items[i];

            return null;
        }   // FindChannel

        /// <summary>
        /// Counts only channels marked Recorded.
        /// </summary>
        public UInt16 GetTotalRecordedChannels()
        {
            UInt16 result = 0;
            int totalItems =this.Items.Count;
            for (int i=0; i<totalItems; ++i )
                if( Items[i].Recorded )
                   ++result;

            return result;
        }   // GetTotalRecordedChannels

        /// <summary>
        /// Walks from the end and stops at the first recorded channel in the category.
        /// </summary>
        public virtual Boolean CategoryUsed(String category) 
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                MetaChannel channel = this.Items[i];
                if (channel.Recorded && channel.Info.IsCategory(category))
                    return true;
            }

            return false;
        }   // CategoryUsed

        public virtual Boolean ChannelUsed(String chName)
        {
            foreach (MetaChannel meta in this)
                if (meta.Recorded && meta.ChName.Equals(chName))
                    return true;

            return false;
        }   // ChannelUsed
    }   // MetaChannelList
}
