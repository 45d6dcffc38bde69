/*
 * Holds one alarm message entry (an id, a delay, the text, and a row and column) and writes it as
 * a comma-separated line.
 */
using System;
using System.Windows.Forms;

namespace DVRConfig
{
    internal class AlarmMessage
    {
        private Int16 _id;
        public Int16 AlarmId
        {
            get { return _id; }
            set { _id = value; }
        }

        private String _name;
        public String AlarmName
        {
            get { return _name; }
            set { _name = value; }
        }

        private Int16 _alarmDelay;
        public Int16 Delay
        {
            get { return _alarmDelay; }
            set { _alarmDelay = value; }
        }

        private String _alarmText;
        public String Text
        {
            get { return _alarmText; }
            set { _alarmText = value; }
        }

        private Int16 _row;
        public Int16 Row
        {
            get { return _row; }
            set { _row = value; }
        }

        private Int16 _column;
        public Int16 Column
        {
            get { return _column; }
            set { _column = value; }
        }

        /// <summary>
        /// Returns true for any non-empty line that splits into five or more comma-separated
        /// fields; the properties keep their current values.
        /// </summary>
        public Boolean Parse(String cfgLine)
        {
            if (String.IsNullOrEmpty(cfgLine))
                return false;

            String[] tokens = cfgLine.Split(new Char[] { ',' });

            if (tokens.Length < 5)
                return false;

            return true;
        }	// Parse

        /// <summary>
        /// Writes id, delay, text, row and column in that order, using the current culture;
        /// AlarmName is not written.
        /// </summary>
        public override String ToString()
        {
            Object[] items={_id, _alarmDelay, _alarmText,
                            _row, _column};
            return String.Format("{0},{1},{2},{3},{4}", items);
        }	// ToString
    }
}
