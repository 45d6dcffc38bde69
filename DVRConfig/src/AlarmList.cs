/*
 * Keeps the configured alarms and answers questions about them: whether a category or channel is
 * in use, whether a name exists, which names can be offered, and which name is free. Gates link
 * alarms by name. SetGateNumbers turns each GateName into the list index of the alarm with that
 * name, and DeleteAlarm clears the gate of every named alarm that gated on the deleted one. Name
 * comparisons are exact and case-sensitive.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace DVRConfig
{
    [DefaultMember("Item")]
    internal class AlarmList : ConfigObjectList<Alarm>, IChannelList
    {
        /// <summary>
        /// Walks from the end; an alarm whose channel is unknown has a null Info and is skipped.
        /// </summary>
        public virtual Boolean CategoryUsed(String category)
        {
            // check if the category is used
            for (int i = Count - 1; i >= 0; i--)
            {
                Alarm alarm = this.Items[i];
                if (alarm.Info != null && alarm.Info.IsCategory(category))
                    return true;
            }

            return false;
        }   // CategoryUsed

        /// <summary>
        /// Exact match on the channel name; alarms with no channel are skipped.
        /// </summary>
        public virtual Boolean ChannelUsed(String chName)
        {
            foreach(Alarm alarm in this)
                if( alarm.ChName != null && alarm.ChName.Equals( chName ) )
                    return true;

            return false;
        }   // ChannelUsed

        /// <summary>
        /// GateNo holds a list index, so it matches the list order only as it was at the time of
        /// this call. A gate name with no matching alarm gives -1.
        /// </summary>
        public void SetGateNumbers()
        {
            for( int i=this.Count-1; i >= 0; i-- )
                if( !String.IsNullOrEmpty( this[i].GateName ) )
                    this[i].GateNo = (Int16)IndexOf( this[i].GateName );
        }

        /// <summary>
        /// True when another alarm has the name. Passing the alarm being edited as exclude lets it
        /// keep its own name; exclusion is by reference, not by value.
        /// </summary>
        public Boolean Exists(String name, Alarm exclude)
        {
            for( int i=this.Count-1; i >= 0; i-- )
                if( name.Equals( this[i].Name ) && (exclude==null || 
                    !Object.ReferenceEquals(this[i], exclude)))
                    return true;

            return false;
        }

        /// <summary>
        /// Rebuilds the list from scratch in reverse list order, skipping unnamed alarms and the
        /// excluded name, and returns how many entries it added. Each entry carries the alarm's
        /// description as its display text.
        /// </summary>
        public int GetAlarmNames(ref KeywordInfoList names, String exclude)
        {
            names = new KeywordInfoList();

            for (int i = this.Count - 1; i >= 0; i--)
                if (!String.IsNullOrEmpty(this[i].Name))
                {
                    String keyword = this[i].Name;
                    if( exclude==null || !keyword.Equals( exclude ))
                        names.Add(new KeywordInfo(keyword, this[i].GetDescription(), null));
                }

            return names.Count;
        }   // GetAlarmNames

        /// <summary>
        /// Removes the named alarm and clears the gate of alarms that gated on it; the reverse loop
        /// keeps indexes valid while removing.
        /// </summary>
        public void DeleteAlarm(String name)
        {
            if( !String.IsNullOrEmpty( name ) )
                for( int i=this.Count-1; i >= 0; i-- )
                    if( !String.IsNullOrEmpty( this[i].Name ) )
                    {
                        if( this[i].Name.Equals( name ) )
                            this.RemoveAt( i );
                        else if( !String.IsNullOrEmpty( this[i].GateName ) && this[i].GateName.Equals( name ) )
                        {
                            this[i].GateName = String.Empty;
                            this[i].GateNo = -1;
                        }
                    }
        }   // DeleteAlarm

        /// <summary>
        /// Tries Alarm1, Alarm2 and so on, and returns the first that is not in use: with Alarm1
        /// and Alarm3 present it returns Alarm2.
        /// </summary>
        public String UniqueName
        {
            get
            {
                int counter = 0;
                String name;
                do
                {
                    ++counter;
                    name = String.Format("Alarm{0}", counter );
                }while( IndexOf( name ) > -1 );

                return name;
            }
        }   // UniqueName

        /// <summary>
        /// Walks from the end, so with duplicate names it returns the last index; returns -1 when
        /// the name is absent.
        /// </summary>
        private int IndexOf( String name )
        {
            for( int i=this.Count-1; i >= 0; i-- )
                if( name.Equals( this[i].Name ) )
                    return i;

            return -1;
        }
    }   // AlarmList
}
