/*
 * Holds one alarm rule: a channel, a comparison operator, a threshold, a delay, an action and an
 * optional gate on another alarm. It reads and writes that rule as one comma-separated
 * configuration line. Parse and ToString both look the channel up in the shared
 * GFXParamInfoCollection. For channels numbered below 100 the threshold is held scaled in memory
 * but written raw. Parse accepts only the operator and action keywords that each instance
 * registers in its constructor, and the sign, text and abbreviation properties translate the
 * stored keywords through those same lists.
 */
using System;
using System.Globalization;
using System.Linq;

namespace DVRConfig
{
    internal class Alarm : IChannelItem
    {
        private String _name;
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private String _chName;
        public String ChName
        {
            get { return _chName; }
            set { _chName = value; }
        }

        private String _operator;
        public String Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        private Double _value;
        public Double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private Int16 _delay;
        public Int16 Delay
        {
            get { return _delay; }
            set { _delay = value; }
        }

        private String _action;
        public String Action
        {
            get { return _action; }
            set { _action = value; }
        }

        private String _gateName;
        public String GateName
        {
            get { return _gateName; }
            set { _gateName = value; }
        }

        private Int16 _gateNo;
        public Int16 GateNo
        {
            get { return _gateNo; }
            set { _gateNo = value; }
        }

        /// <summary>
        /// Null when the channel name is empty or not in the shared collection. GetDescription,
        /// ToString and Parse reach the channel's scaling through this property.
        /// </summary>
        public virtual GFXParamInfo Info
        {
            get
            {
                GFXParamInfo item = null;
                if( !String.IsNullOrEmpty( _chName ) )
                {
                    if( !GFXParamInfoCollection.Items.TryGetValue( _chName, out item ) )
                        return null;
                    else
                        return item;
                }
                else
                    return null;
            }
        }

        #region Operators
        /// <summary>
        /// Filled per instance by the constructor; Parse checks the operator field against this
        /// list.
        /// </summary>
        public KeywordInfoList Operators = new KeywordInfoList();

        /// <summary>
        /// Looks the stored keyword up in Operators by exact, case-sensitive match, so ABOVE gives
        /// "&gt;". An empty or unknown keyword gives an empty string.
        /// </summary>
        public String OperatorSign
        {
            get
            {
                if( String.IsNullOrEmpty( _operator ) )
                    return String.Empty;

                foreach( KeywordInfo info in Operators )
                    if( info.Keyword.Equals( _operator ) )
                        return info.Abbreviation;

                return String.Empty;
            }
        }

        /// <summary>
        /// Same lookup as OperatorSign but returns the display text, so ABOVE gives "above".
        /// </summary>
        public String OperatorText
        {
            get
            {
                if( String.IsNullOrEmpty( _operator ) )
                    return String.Empty;

                foreach( KeywordInfo info in Operators )
                    if( info.Keyword.Equals( _operator ) )
                        return info.DisplayText;

                return String.Empty;
            }
        }
        #endregion

        #region Actions
        /// <summary>
        /// Per-instance list of the three action keywords; Parse checks the action field against
        /// it.
        /// </summary>
        public KeywordInfoList Actions = new KeywordInfoList();

        /// <summary>
        /// Exact-match lookup of the stored action, so STOP_LOG gives "stop rec."; an empty or
        /// unknown action gives an empty string.
        /// </summary>
        public String ActionAbbreviation
        {
            get
            {
                if( String.IsNullOrEmpty( _action ) )
                    return String.Empty;

                foreach( KeywordInfo ki in Actions )
                    if( ki.Keyword.Equals( _action ) )
                        return ki.Abbreviation;

                return String.Empty;
            }
        }
        #endregion 

        /// <summary>
        /// Defaults are no delay, action NONE and gate number -1. The keyword lists must be filled
        /// here because Parse and the display properties read them.
        /// </summary>
        public Alarm()
        {
            _delay = 0;
            String keyword;

            keyword = "NONE";
            _action = keyword;
            _gateNo = -1;

            Actions.Add( new KeywordInfo( keyword, "No Action", "none" ) );
            Actions.Add( new KeywordInfo( "START_LOG", "Start Recording", "start rec." ) );
            Actions.Add( new KeywordInfo( "STOP_LOG", "Stop Recording", "stop rec." ) );

            Operators.Add( new KeywordInfo( "ABOVE", "above", ">" ) );
            Operators.Add( new KeywordInfo( "BELOW", "below", "<" ) );
            Operators.Add( new KeywordInfo( "EQUAL", "equal", "=" ) );
        }   // Alarm

        /// <summary>
        /// Copies the eight configuration fields only; this instance keeps its own Operators and
        /// Actions lists.
        /// </summary>
        public void Copy( Alarm src )
        {
            _action = src._action;
            _chName = src._chName;
            _delay = src._delay;
            _gateNo = src._gateNo;
            _gateName = src._gateName;
            _name = src._name;
            _value = src._value;
            _operator = src._operator;
        }	// Copy

        /// <summary>
        /// Builds text such as "Alarm1 - CFLightningNear (DVR) &gt; 0.3" and appends the channel's
        /// units when it has scaling. The value is formatted with the current culture, unlike in
        /// ToString.
        /// </summary>
        public String GetDescription()
        {
            String description = String.Format( "{0} - {1} {2} {3}", _name, _chName, OperatorSign, _value );

            if( Info != null && Info.Scaling != null )
                description += Info.Scaling.Units.ToDefString();

            return description;
        }   // Alarm.GetDescription()

        #region ToString(), Parse()
        // #,ChName,Op,Threshold,Scaling,Delay,Action,GateNo,„Name”
        // 0,CFLightningNear (DVR),ABOVE,0.3,ISR1_LENEAR,0,STOP_LOG,-1,"Lightning Proximity Alarm"

        public override String ToString()
        {
            // Returns an empty string unless the channel name is known, so an alarm on an
            // unresolved channel writes no line.
            GFXParamInfo info = null;
            if (!String.IsNullOrEmpty(_chName))
            {
                if (GFXParamInfoCollection.Items.TryGetValue(_chName, out info))
                {
                    String scalingName = "NONE";
                    double thresholdValue = _value;
                    if (info.Scaling != null)
                        scalingName = info.Scaling.AssembleScalingName();

                    // Channels numbered below 100 are written as raw values with scaling "NONE";
                    // Parse applies the matching Scale on read, so BackScale and Scale must stay
                    // inverse. A channel without scaling already has its raw value.
                    if (info.ChanNo < 100 && info.Scaling != null)
                    {
                        thresholdValue = Info.Scaling.BackScale(_value);
                        scalingName = "NONE";
                    }

                    Object[] fields = new Object[] { info.ChanNo, _chName, _operator, thresholdValue, scalingName, _delay, _action, _gateNo, _name };
                    // The invariant culture keeps the threshold's decimal separator a period, so
                    // the line splits back on commas into the same fields.
                    return String.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6},{7},{8}", fields);
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Fields are assigned as they are read, so a line rejected part-way leaves the earlier
        /// fields changed. Returns true only when the final channel name is in the shared
        /// collection.
        /// </summary>
        public virtual Boolean Parse( String cfgLine )
        {
            if( String.IsNullOrEmpty( cfgLine ) )
                return false;

            String[] tokens;
            tokens = cfgLine.Split( new char[] { ',' } );

            // Nine fields are needed because the name sits at index 8; a name containing a comma
            // is split, and only its first part reaches index 8.
            if( tokens.Length < 9 )
                return false;

            UInt16 chanNo;
            GFXParamInfo info;
            Int16 number;

            if( !String.IsNullOrEmpty( tokens[1] ) )
            {
                _chName = tokens[1];
            }
            if( String.IsNullOrEmpty( tokens[2] ) )
                return false;

            if( !Operators.Contains( tokens[2] ) )
                return false;
            _operator = tokens[2];
            if( String.IsNullOrEmpty(tokens[5]) )
                return false;

            if( !Int16.TryParse( tokens[5], NumberStyles.Integer, CultureInfo.InvariantCulture, out number ) )
                return false;
            _delay = number;

            if( String.IsNullOrEmpty( tokens[6] ) )
                return false;

            if( !Actions.Contains( tokens[6] ) )
                return false;
            _action = tokens[6];

            if( String.IsNullOrEmpty( tokens[7] ) )
                return false;

            if( !Int16.TryParse( tokens[7], NumberStyles.Integer, CultureInfo.InvariantCulture, out number ) )
                return false;
            _gateNo = number;
            // The name is stored as it stands, including any quote marks around it.
            _name = tokens[8];

            // An empty or unreadable channel number counts as 100, so the name from field 1 is
            // kept and no scaling is applied.
            chanNo = 100;
            if( !String.IsNullOrEmpty( tokens[0] ) && !UInt16.TryParse( tokens[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out chanNo ) )
                chanNo = 100;
            // Below 100 the channel number takes precedence over field 1. This must run before the
            // threshold step, because the scaling there is found through Info, which looks up
            // _chName.
            if( chanNo < 100 )
            {
                info = GFXParamInfoCollection.Find( chanNo );
                if( info != null )
                _chName = info.Name;
            }

            double threshold = 0;
            if( String.IsNullOrEmpty( tokens[3] ) ||
                !Double.TryParse( tokens[3], NumberStyles.Float, CultureInfo.InvariantCulture, out threshold ) )
                return false;

            _value = threshold;
            // Only thresholds read for channels below 100 are scaled, matching ToString, which
            // back-scales only those.
            if( chanNo < 100 && Info != null && Info.Scaling != null )
            {
                _value = Info.Scaling.Scale( _value );
            }

            if( GFXParamInfoCollection.Items.ContainsKey( _chName ) )
                return true;
            else
                return false;
        }
        #endregion
    }
}
