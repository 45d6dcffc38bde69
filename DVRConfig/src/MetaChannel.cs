/*
 * Describes one channel chosen for recording: its name, sample rate and whether it is recorded. It
 * is read from and written to a comma-separated line in which the rate appears as a period in
 * milliseconds. Both directions look the channel up in the shared GFXParamInfoCollection, and
 * Parse accepts only channels found there.
 */
using System;

namespace DVRConfig
{
    internal class MetaChannel : IChannelItem
    {
        public MetaChannel( String chName, UInt16 sampleRate, Boolean recorded )
        {
            _chName = chName;
            _sampleRate = sampleRate;
            _recorded = recorded;
        }   // MetaChannel

        public MetaChannel()
        {
            _recorded = false;
        }   // MetaChannel

        private String _chName;
        public String ChName
        {
            get { return _chName; }
            set { _chName = value; }
        }

        private UInt16 _sampleRate;
        public UInt16 SampleRate
        {
            get { return _sampleRate; }
            set { _sampleRate = value;  }
        }

        private Boolean _recorded;
        public Boolean Recorded
        {
            get { return _recorded; }
            set { _recorded = value; }
        }

        /// <summary>
        /// The name without the " (DVR)" suffix, the same form that ToString writes.
        /// </summary>
        public String Alias
        {
            get { return _chName.Replace( " (DVR)", "" ); }
        }

        public virtual GFXParamInfo Info
        {
            get
            {
                GFXParamInfo info;
                return(!GFXParamInfoCollection.Items.TryGetValue( _chName, out info ) ? null : info );
            }
        }

        /// <summary>
        /// Reads the channel number, the name and the period at index 3; fields 2 and 4 are not
        /// read. Recorded is set only on success.
        /// </summary>
        public virtual Boolean Parse( String cfgLine )
        {
            if (String.IsNullOrEmpty(cfgLine))
            return false;
            
            String[] items = cfgLine.Split(new Char[] { ',' });
            if (items.Length < 5)
            return false;
             
            UInt16 number;

            if( !String.IsNullOrEmpty( items[1] ) )
                _chName = items[1];

            // Converts a period in milliseconds to a rate per second: 50 gives 1/0.05 = 20, and
            // Convert.ToUInt16 rounds, so 3 gives 333. The rate is left unchanged when the period
            // is missing or 0.
            if( !String.IsNullOrEmpty( items[3] ) && UInt16.TryParse( items[3], out number ) && number > 0 )
                _sampleRate = Convert.ToUInt16( 1.0 / (number/1000.0)); 

            // A missing or zero period, or one of 2000 ms or more, gives no rate to write back.
            if( _sampleRate == 0 )
                return false;

            // Channel numbers below 100 replace the name from field 1, which restores the " (DVR)"
            // suffix that ToString removes when the lookup finds the channel.
            if( !String.IsNullOrEmpty( items[0] ) && UInt16.TryParse( items[0], out number ) && number < 100 )
            {
                GFXParamInfo info = GFXParamInfoCollection.Find( number );
                if( info != null )
                    _chName = info.Name;
            }

            if( !GFXParamInfoCollection.Items.ContainsKey( _chName ) )
                return false;

            _recorded = true;
            return true;
        }   // MetaChannel.Parse

         public override String ToString()
        {
            GFXParamInfo item = null;
            if( !GFXParamInfoCollection.Items.TryGetValue( _chName, out item ) )
                return( String.Empty );

            String scalingName = "NONE";
            if( item.Scaling != null )
                scalingName = item.Scaling.AssembleScalingName();

            // Writes the rate back as a period: 20 per second gives 50 ms; Parse refuses a rate of
            // 0, which would make the division infinite.
            Object[] items = {item.ChanNo, _chName.Replace(" (DVR)", ""), scalingName, Convert.ToUInt16( 1.0/_sampleRate * 1000.0 ), item.Bits}; 

            return( String.Format("{0},{1},{2},{3},{4}", items ) );
        }   // MetaChannel.ToString
    }   // MetaChannel
}
