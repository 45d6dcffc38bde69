using System;
using System.IO;

namespace DVRConfig
{
    /// <summary>
    /// Asks a recorder connected as a USB disk for what it cannot be told over a link: each command
    /// is a line "MNEMONIC arguments" appended to dvr_cmd.txt on its config drive, which the
    /// recorder carries out when it next starts.
    /// </summary>
    class DVRCommand
    {
        private string drive;
        private int counterStart = -1;
        private bool factoryReset;

        public void SetDrive(string driveName)
        {
            drive = driveName;
        }

        /// <summary>
        /// The counter reset and the factory reset are written with the next SetDate.
        /// </summary>
        public void ResetFileCounter(bool reset, ushort startCount)
        {
            counterStart = reset ? startCount : -1;
        }

        public void FactoryReset(bool reset)
        {
            factoryReset = reset;
        }

        public bool SetDate()
        {
            // The recorder's time format, as dvrController.SetDateTime sends it.
            string lines = (counterStart < 0 ? "" : DVRCommandMneumonic.DVR_RESETCOUNTER + " " + counterStart + "\n") +
                (factoryReset ? DVRCommandMneumonic.DVR_FACTORYRESET + "\n" : "") +
                DVRCommandMneumonic.DVR_SETDATE + " " + DateTime.Now.ToString("HH:mm:ss-dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "\n";
            // The resets are asked for once.
            counterStart = -1;
            factoryReset = false;
            return Write(lines);
        }

        /// <summary>
        /// FileName is the firmware file's name on the recorder's card.
        /// </summary>
        public bool Upgrade(string FileName)
        {
            return Write(DVRCommandMneumonic.DVR_UPGRADE + " " + FileName + "\n");
        }

        private bool Write(string lines)
        {
            try
            {
                File.AppendAllText(Path.Combine(drive, "dvr_cmd.txt"), lines);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
