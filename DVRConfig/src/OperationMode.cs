/*
 * Wraps the current operation mode, which starts as Offline, and provides its display text.
 */
using System;

namespace DVRConfig
{
    public class OperationMode
    {
        private OperationModes _mode;

        public OperationMode()
        {
            _mode = OperationModes.Offline;
        }

        public Boolean Equals(OperationModes mode)
        {
            return (_mode == mode);
        }

        public void Set(OperationModes mode)
        {
            _mode = mode;
        }   // Set

        /// <summary>
        /// Normal is shown as "Connected", and any value not listed falls back to "Offline".
        /// </summary>
        public override string ToString()
        {
            switch (_mode)
            {
                case OperationModes.Offline:
                    return "Offline";
                case OperationModes.Normal:
                    return "Connected";
                case OperationModes.Repair:
                    return "Repair";
            }

            return "Offline";
        }
    }   // OperationMode
}
