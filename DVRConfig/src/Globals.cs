/*
 * Holds process-wide static state for the configuration tool: user settings, the operation mode, a
 * 16-bit operation-state bitfield, the device feature-flag bitfield and the locally supported
 * VersionFeature set. Small helpers set, clear and test bits in these fields and derive the
 * data-recorder channel limit from the metadata feature bits. Others build per-user or shared data
 * file paths, turn model numbers into display names, split encoded serial numbers and validate
 * channel names. All members are static, so every caller shares the same State and FeatureFlags
 * values.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace DVRConfig
{
    /// <summary>
    /// This class defines a collection of generic generic global static methods and variables.
    /// </summary>
    public class Globals
    {
        // User Settings
        public static UserSettings Settings = new UserSettings();

        // Global operation mode holder
        public static OperationMode Mode = new OperationMode();

        // Global state holder
        public static ushort State = 0;

        // "bitfield" to hold flag indicating local device features
        public static UInt32 FeatureFlags = 0;

        // Device Feature Flags
        public static UInt32 FEATURE_FLAG_GPS_5HZ = (1 << 0);
        public static UInt32 FEATURE_FLAG_GPS_20HZ = (1 << 1);
        public static UInt32 FEATURE_FLAG_1MS_RTC = (1 << 2);
        public static UInt32 FEATURE_FLAG_CAN_ENABLE = (1 << 3);
        public static UInt32 FEATURE_FLAG_CAN_PTS = (1 << 4);
        public static UInt32 FEATURE_FLAG_CAN_OVERLAY = (1 << 5);

        public static UInt32 FEATURE_FLAG_CAN_METADATA_14 = (1 << 6);
        public static UInt32 FEATURE_FLAG_CAN_METADATA_24 = (1 << 7);
        public static UInt32 FEATURE_FLAG_CAN_METADATA_34 = (1 << 8);
        public static UInt32 FEATURE_FLAG_CAN_METADATA_45 = (1 << 9);
        public static UInt32 FEATURE_FLAG_CAN_METADATA_64 = (1 << 10);
        public static UInt32 FEATURE_FLAG_CAN_METADATA_128 = (1 << 11);
        public static UInt32 FEATURE_FLAG_CAN_METADATA_256 = (1 << 12);
        public static UInt32 FEATURE_FLAG_CAN_ECU = (1 << 13);

        /// <summary>
        /// Covers bits 6 through 12, which are the seven METADATA flags above.
        /// </summary>
        public static UInt32 FEATURE_FLAG_CAN_METADATA_MASK = 0x00001FC0;

        // local version supported feature flags
        public static VersionFeature CurrentVersionFeatures = 0;

        // Maximum length of a channel name
        public static Int32 MAX_CHANNEL_NAME_LENGTH = 8;

        //
        // Interprets a flag value and determines if the bit value is set or not.
        // return bool true (set) or false (not set)
        public static bool IsState(OperationState state)
        {
            // True when any bit of the given state is set; with a multi-bit value, one matching
            // bit is enough.
            return (State & (UInt16)state) != 0;
        }

        public static void ClearState(OperationState state)
        {
            // The casts are needed because the bitwise operators promote ushort operands to int.
            State = (UInt16)(State &~((UInt16)state));
        }

        public static void SetState(OperationState state)
        {
            State = (UInt16)(State | ((UInt16)state));
        }

        // Query Device Feature Flags
        public static bool Features(UInt32 flags)
        {
            // Like IsState, this is true if any one of the passed flags is present in
            // FeatureFlags.
            return ((FeatureFlags & flags) != 0) ? true : false;
        }

        public static UInt16 GetDataRecorderLimit()
        {
            UInt16 limit = 0;

            // Checks run from largest to smallest, so the highest metadata bit wins: with bits 6
            // and 9 both set, the result is 45. With no metadata bit set, the limit stays 0.
            if ((FeatureFlags & FEATURE_FLAG_CAN_METADATA_256) != 0)
                limit = 256;
            else if ((FeatureFlags & FEATURE_FLAG_CAN_METADATA_128) != 0)
                limit = 128;
            else if ((FeatureFlags & FEATURE_FLAG_CAN_METADATA_64) != 0)
                limit = 64;
            else if ((FeatureFlags & FEATURE_FLAG_CAN_METADATA_45) != 0)
                limit = 45;
            else if ((FeatureFlags & FEATURE_FLAG_CAN_METADATA_34) != 0)
                limit = 34;
            else if ((FeatureFlags & FEATURE_FLAG_CAN_METADATA_24) != 0)
                limit = 24;
            else if ((FeatureFlags & FEATURE_FLAG_CAN_METADATA_14) != 0)
                limit = 14;

            return limit;
        }

        // Query local supported features
        public static bool VersionSupports(VersionFeature flags)
        {
            return (CurrentVersionFeatures & flags) != 0;
        }

        public static VersionFeature AddVersionFeature(VersionFeature flags)
        {
            // Adds to the existing set rather than replacing it, and returns the combined set.
            CurrentVersionFeatures |= flags;

            return CurrentVersionFeatures;
        }

        /// <summary>
        /// When user is true, the per-user local application data folder is used, otherwise the
        /// machine-wide common one. The result is base\CompanyName\ProductName\fileName, and the
        /// folder is created as a side effect but the file is not.
        /// </summary>
        public static string GetDataPath(string fileName, bool user)
        {
            // get base path
            string path = Environment.GetFolderPath(user ? Environment.SpecialFolder.LocalApplicationData : Environment.SpecialFolder.CommonApplicationData);

            // get company folder
            path = Path.Combine(path, Application.CompanyName);

            // get product folder
            path = Path.Combine(path, Application.ProductName);

            // make sure folder exists
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }

            // return result
            return Path.Combine(path, fileName);
        }

        public static string ModelNumberToString(int model)
        {
            // Numbers not listed, such as 0 or 8 through 16, fall through to "Unknown".
            switch (model) {
                case 1:
                    return "Clubman";

                case 2:
                    return "Pro";

                case 3:
                    return "Pro-4";

                case 4:
                    return "DVR2-100";

                case 5:
                    return "DVR2-200";

                case 6:
                    return "DVR2-400";

                case 7:
                    return "DVR2-500";

                case 17:
                    return "Clubman-3";

                case 18:
                    return "Pro-4 (2010)";

                case 19:
                    return "DVR2-130";

                case 20:
                    return "DVR2-240";

                case 21:
                    return "DVR2-400 (2010)";

                case 22:
                    return "DVR2-440";

                case 23:
                    return "DVR2-500 (2010)";

                case 24:
                    return "DVR2-540";

                case 25:
                    return "DVR2-200 (2010)";

                case 33:
                    return "Clubman-3 (DVR3)";

                case 34:
                    return "Pro-4 (DVR3)";

                case 35:
                    return "DVR3-100";

                case 36:
                    return "DVR3-130";

                case 37:
                    return "DVR3-200";

                case 38:
                    return "DVR3-240";

                case 39:
                    return "DVR3-400";

                case 40:
                    return "DVR3-440";

                case 41:
                    return "DVR3-500";

                case 42:
                    return "DVR3-540";

                default:
                    break;
            }

            return "Unknown";
        }

        /// <summary>
        /// A 12-character value is taken whole as the serial number and returns true. A
        /// 16-character value splits into a 4-digit hex Flags prefix and a 12-character serial, and
        /// the result is the hex parse outcome; for example, a prefix "00A1" gives Flags 0xA1. Any
        /// other length returns false and leaves SerialNumber as the caller passed it.
        /// </summary>
        public static bool DecodeSerialNumber(string EncodedSerialNumber, ref UInt16 Flags, ref string SerialNumber)
        {
            bool ret = false;

            if (EncodedSerialNumber.Length == 12) {
                SerialNumber = EncodedSerialNumber;
                ret = true;
            }
            else if (EncodedSerialNumber.Length == 16) {
                SerialNumber = EncodedSerialNumber.Substring(4);
                ret = UInt16.TryParse(EncodedSerialNumber.Substring(0, 4), System.Globalization.NumberStyles.HexNumber, null, out Flags);
            }

            // trim leading zeros
            SerialNumber = SerialNumber.TrimStart(new char[] { '0' });

            return ret;
        }

        // valid format
        // [A-Z][a-z][0-9][_]
        public static bool IsValidChannelName(string chName)
        {
            if (string.IsNullOrEmpty(chName))
                return false;

            if (chName.Length > MAX_CHANNEL_NAME_LENGTH)
                return false;

            // char.IsLetterOrDigit accepts any Unicode letter or digit, so the accepted set is
            // wider than plain ASCII; underscore is the only other character allowed.
            foreach (char c in chName)
                if (!(char.IsLetterOrDigit(c) || c.Equals('_')))
                    return false;

            return true;
        }
    }
}
