/*
 * Wraps one DVR unit that is reached through a USB serial port, over Ethernet, or as USB
 * mass-storage disks, and routes each operation to whichever link the connection type selects. For
 * the serial and Ethernet types, Initialize builds the transport once, identifies the unit and
 * sets commsOK. Every later call then opens the controller, issues its commands and closes it
 * again. For the disk type, Initialize decides which mounted drive holds the configuration and
 * which is the CF card. File access then goes through ConfigFile and DVRCommand against those
 * drives. CF card listings are cached in cfFileCache and the cfCardCached/cfFileCount pair, a
 * BackgroundWorker downloads the marked files, and the cfDownloading flag makes other CF queries
 * return cached values while the worker holds the controller. Export and Import round-trip the
 * serializable fields with BinaryFormatter, restricted on import by ImportBinder.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Windows.Forms;

using USBLib;
using StackLtd.Framework;
using StackLtd.Windows.Forms;

namespace DVRConfig
{
  /// <summary>
  /// Class encapsulating a connection to a DVR unit, and all relevant functions required to retreive information.
  /// </summary>
  /// <remarks>A connection to a DVR may be established either by connecting via an Ethernet link, a serial COM rs232 link, or when a USB-Disk 
  /// mass storage device. Only when connected via the COM port can a single dvrController be used to access several features of the unit.</remarks>
  [Serializable]
  class DVRConnection
  {
    /// <summary>
    /// The configuration file from the DVR unit.
    /// </summary>
    ConfigFile configFile;

    /// <summary>
    /// An identifier for the file system on the CF card when disk connected.
    /// </summary>
    [NonSerialized]
    DriveInfo driveCF;

    /// <summary>
    /// An identifier for the file system on the flash disk when connected via a USB disk.
    /// </summary>
    [NonSerialized]
    DriveInfo driveCfg;

    /// <summary>
    /// A DVR command to be issued to the unit.
    /// </summary>
    [NonSerialized]
    DVRCommand dvrCmd;

    /// <summary>
    /// The mappable USB device containing the dvr.
    /// </summary>
    USBDevice usbDevice;

    /// <summary>
    /// Flag signifying if the configuration file wasn't loaded.
    /// </summary>
    [NonSerialized]
    bool _loadConfigFailed;

    /// <summary>
    /// Flag whether communications with the DVR unit are available.
    /// </summary>
    [NonSerialized]
    bool commsOK;

    /// <summary>
    /// Ethernet information structure only available when connected via Ethernet.
    /// </summary>
    EthernetInfo ethernetInfo;

    /// <summary>
    /// The connection type.
    /// </summary>
    ConnectionType connType;

    /// <summary>
    /// Enum for the different types of connection that are supported.
    /// </summary>
    public enum ConnectionType : int { USBCom = 1, USBDisk = 0, Ethernet = 2 };

    /// <summary>
    /// A file cache for the CF cards file contents information.
    /// </summary>
    /// <remarks>Sequencial file numbers as they appear on the CF card are used as keys for the entries in the cache.</remarks>
    [NonSerialized]
    Dictionary<uint, CFCardFileSpec> cfFileCache;

    /// <summary>
    /// Transfer thread to allow files to be downloaded from the cf card in the background/
    /// </summary>
    [NonSerialized]
    public BackgroundWorker downloadThread;

    /// <summary>
    /// The directory for the files downloaded from the CF card.
    /// </summary>
    [NonSerialized]
    string targetDir;

    /// <summary>
    /// Stores if the dvrController is currently downloading data from the CF card on a background thread.
    /// </summary>
    [NonSerialized]
    bool cfDownloading;

    /// <summary>
    /// Stores the result of the files downloaded from the CF card.
    /// </summary>
    [NonSerialized]
    bool cfDownloadResult;

    /// <summary>
    /// A flag signifying whether the CF card's file system contents have been cached.
    /// </summary>
    [NonSerialized]
    bool cfCardCached;

    /// <summary>
    /// The 'cached' CF card file system information.
    /// </summary>
    [NonSerialized]
    CFCardInfo cfCardInfo;

    /// <summary>
    /// The 'cached' CF card recording time.
    /// </summary>
    [NonSerialized]
    uint cfRecTime;

    /// <summary>
    /// The 'cached' CF card number of files.
    /// </summary>
    [NonSerialized]
    uint cfFileCount;

    /// <summary>
    /// The COM port or IP address and any related information through which the DVR can be contacted, unless MAC address is sought.
    /// </summary>
    [NonSerialized]
    protected dvrController control;

    /// <summary>
    /// Sets up an Ethernet connection by IP address only; no transport is built here, so commsOK
    /// stays false until Initialize is called.
    /// </summary>
    public DVRConnection(string ipAddress)
    {
      this.configFile = new ConfigFile();
      this.dvrCmd = new DVRCommand();
      this.commsOK = false;
      this.ethernetInfo = new EthernetInfo();
      this.cfFileCache = new Dictionary<uint, CFCardFileSpec>();
      this.control = new dvrController("Unknown");

      this.ethernetInfo.IPAddr = ipAddress;
      this.connType = ConnectionType.Ethernet;
    }

    /// <summary>
    /// Builds a USB connection; a null device leaves the disk type, no drives and no comms.
    /// </summary>
    public DVRConnection(USBDevice NewDevice)
    {
      string serialNo = null;

      configFile = new ConfigFile();
      dvrCmd = new DVRCommand();
      commsOK = false;
      cfFileCache = new Dictionary<uint, CFCardFileSpec>();

      control = new dvrController("Unknown");
      connType = ConnectionType.USBDisk;

      if (NewDevice != null)
      {
        ushort model = 0;

        // The controller Identifier becomes the decoded serial number only when decoding succeeds;
        // otherwise it stays "Unknown".
        if (Globals.DecodeSerialNumber(NewDevice.SerialNumber, ref model, ref serialNo))
          control.Identifier = serialNo;
      }

      usbDevice = NewDevice;
      if (NewDevice != null)
      {
        // A device exposing a COM port is driven over serial commands; one without is treated as a
        // mass-storage disk.
        connType = String.IsNullOrEmpty(NewDevice.ComPort) ? ConnectionType.USBDisk : ConnectionType.USBCom;
        Initialize();
      }

      // Load runs even for a null device; with no config drive and commsOK false, it returns false
      // and sets LoadConfigFailed.
      Load();

      // The command object is pointed at the config drive only after Initialize has chosen it.
      DriveInfo drive = driveCfg;
      if (drive != null)
        dvrCmd.SetDrive(drive.Name);
    }

    /// <summary>
    /// Leaves the connection unbound; assigning Device later picks the type and runs Initialize.
    /// </summary>
    public DVRConnection()
    {
      configFile = new ConfigFile();
      dvrCmd = new DVRCommand();
      commsOK = false;
      cfFileCache = new Dictionary<uint, CFCardFileSpec>();

      control = new dvrController("Unknown");
      connType = ConnectionType.USBDisk;
    }

    public DriveInfo CFCard
    {
      get { return driveCF; }
    }

    public DriveInfo CfgDrive
    {
      get { return driveCfg; }
    }

    public USBDevice Device
    {
      get { return usbDevice; }
      set
      {
        usbDevice = value;

        // Assigning null only stores it; the connection type, drives and comms state from the
        // previous device are left unchanged.
        if (value != null)
        {
          connType = String.IsNullOrEmpty(value.ComPort) ? ConnectionType.USBDisk : ConnectionType.USBCom;
          Initialize();
        }
      }
    }

    public ConfigFile CfgFile
    {
      get { return configFile; }
    }

    public DVRCommand Command
    {
      get { return dvrCmd; }
    }

    /// <summary>
    /// Gets the flag whether the configuration data was loaded from the unit.
    /// </summary>
    public bool LoadConfigFailed
    {
      get { return _loadConfigFailed; }
    }

    /// <summary>
    /// Gets whether the connection type allows to read the config.xml at all.
    /// </summary>
    public bool DiskConfigFile
    {
      // True only when Initialize found a configuration drive among the device's disks.
      get { return (driveCfg != null); }
    }

    /// <summary>
    /// Gets whether a CF card is currently present in the DVR.
    /// </summary>
    public bool CFCardPresent
    {
      get
      {
        // For serial or Ethernet links with working comms, the card state is asked from the unit
        // over the controller; if opening or the query fails, the answer is false.
        if ((IsConnectionType(ConnectionType.USBCom) || IsConnectionType(ConnectionType.Ethernet)) && commsOK)
        {
          bool result = false;

          if (!cfDownloading)
          {
            if (control.Open())
            {
              CFCardStatus status = new CFCardStatus();
              if (control.GetCFCardStatus(status))
              {
                bool present = status.CardPresent;
                cfCardInfo.present = present;
                result = present;
              }

              control.Close();
            }
          }
          else
          {
            // While the background download holds the controller, the last known presence flag is
            // returned instead of opening a second session.
            result = cfCardInfo.present;
          }

          return result;
        }
        else
        {
          // On the disk path, presence means the CF drive reports ready; no CF drive means false.
          DriveInfo drive = driveCF;
          if (drive != null)
            return drive.IsReady;

          return false;
        }
      }
    }

    /// <summary>
    /// Gets whether a serial connection has been established vida a com port.
    /// </summary>
    public bool IsSerialConnection
    {
      // Ethernet counts as a serial connection here because both use the command protocol through
      // the controller rather than disk files.
      get { return connType == ConnectionType.USBCom || connType == ConnectionType.Ethernet; }
    }

    public dvrController Controller
    {
      get { return control; }
    }

    public bool CommsOK
    {
      get { return commsOK; }
    }

    public EthernetInfo EthernetConnectionInfo
    {
      get { return ethernetInfo; }
    }

    public bool FileDownloading
    {
      get { return cfDownloading; }
    }

    public bool FileDownloadResult
    {
      get { return cfDownloadResult; }
    }

    /// <summary>
    /// Loads the configuration from the connected unit.
    /// </summary>
    /// <returns>true if the unit was identified to be connected and supported, and the configuration file was loaded successfully.</returns>
    public bool Load()
    {
      // The config drive takes priority; the controller is only used when no drive was found and
      // comms were established.
      bool match = false;

      try
      {
        DriveInfo drive = driveCfg;
        // On this path match is whatever ConfigFile.Load reports for the drive.
        if (drive != null)
        {
          match = configFile.Load(drive.Name);
        }
        else if (commsOK)
        {
          if (control.Open())
          {
            string[] config = null;

            if (control.GetConfigFile(ref config))
            {
              configFile.Load(config);
              // Over comms, the config text carries no serial number, so both the stored and
              // current serial numbers are taken from the controller's Identifier.
              configFile.SerialNumber = control.Identifier;
              configFile.CurrentSerialNumber = configFile.SerialNumber;
              match = true;
            }

            control.Close();
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationLog.WriteError(ex);
        match = false;
      }

      // Any exception is logged and counted as a failed load, so LoadConfigFailed always mirrors
      // the return value.
      _loadConfigFailed = !match;

      return match;
    }

    /// <summary>
    /// Saves the configuration to the DVR unit.
    /// </summary>
    /// <returns>true if successful.</returns>
    public bool Save(bool ResetCounter, ushort startCount, bool factoryReset)
    {
      // Disk path: counter reset, factory reset and date are handed to DVRCommand, then the config
      // is written to the config drive. Serial path: factoryReset replaces all other steps.
      bool result = false;

      try
      {
        // driveCfg must be set here; if it is null, the resulting exception is caught below and
        // Save returns false.
        if (IsConnectionType(ConnectionType.USBDisk))
        {
          // The unit stores one less than the first file number wanted, so startCount 1 sends 0;
          // the ushort cast wraps startCount 0 to 65535.
          dvrCmd.ResetFileCounter(ResetCounter, (ushort)(startCount - 1));
          dvrCmd.FactoryReset(factoryReset);
          result = (configFile.Save(driveCfg.Name) && dvrCmd.SetDate());
        }
        else if (control.Open())
        {
          // The counter and clock are set before the configuration is sent, and their results do
          // not affect the return value.
          if (!factoryReset)
          {
            if (ResetCounter)
            {
              control.SetVideoCounter((ushort)(startCount - 1));
            }

            string[] config = null;
            configFile.Save(ref config);
            control.SetDateTime();

            if (config != null)
            {
              MemoryStream memoryStream = new MemoryStream();
              StreamWriter canStreamWriter = new StreamWriter(memoryStream, System.Text.Encoding.ASCII);

              // The CAN channel definitions are written as ASCII into memory; they are sent only
              // when SaveCANChannels reports it wrote something.
              if (configFile.SaveCANChannels(canStreamWriter))
              {
                result = control.SetDefinitionFile(memoryStream);
              }
              else
              {
                // With nothing to send, the definition step counts as successful so the config
                // upload still proceeds.
                result = true;
              }

              // The config is sent only after a successful definition upload, and ReloadConfig is
              // issued whatever SetConfigFile returned.
              if (result)
              {
                result = control.SetConfigFile(config);
                control.ReloadConfig();
              }
            }
          }
          else
          {
            // A factory reset skips the counter, clock, CAN and config uploads entirely.
            result = control.FactoryReset();
          }

          control.Close();

          // After any serial-path save, Shutdown drops an Ethernet link and clears commsOK, so the
          // caller must re-Initialize before further commands.
          Shutdown();
        }
      }
      catch (Exception ex)
      {
        ApplicationLog.WriteError(ex);
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Upgrades the firmware from a firmware package.
    /// </summary>
    /// <param name="FileName">The path to the firmware file selected by the user</param>
    /// <param name="noCFCard">Whether to do a firmware upgrade without CF Card, or if present, load the normal firmware from the CF card.</param>
    /// <returns>Whether the firmware package was downloaded successfully, and the firmware upgrade was activated.</returns>
    public bool Upgrade(string FileName, bool noCFCard)
    {
      // Returns true only when both steps of the chosen upgrade path succeed.
      bool done = false;

      // If used extracts the fully qualified path
      string filename = Path.GetFileName(FileName);

      if (IsConnectionType(ConnectionType.USBCom) || IsConnectionType(ConnectionType.Ethernet))
      {
        if (commsOK && control.Open())
        {
          // Without a CF card, the whole package at the full path is sent over the link and the
          // extended upgrade is triggered.
          if (noCFCard)
          {
            if ((control.SendUpgradePackage(FileName)) && (control.UpgradeFirmwareEx()))
              done = true;
          }
          else
          {
            // Otherwise only the bare file name is given to the unit before UpgradeFirmware, so
            // the package is expected under that name on the card.
            if ((control.SetUpgradeFilename(filename)) && (control.UpgradeFirmware()))
              done = true;
          }

          control.Close();
        }
      }
      else
      {
        // On the disk path, the upgrade is attempted only when the device shows exactly two disks;
        // otherwise it returns false.
        if (usbDevice != null && usbDevice.Disks.Count == 2)
        {
          done = dvrCmd.Upgrade(filename);
        }
      }

      return done;
    }

    /// <summary>
    /// Gets the CF card details
    /// </summary>
    /// <param name="info">Where the structure filled with information will be copied</param>
    /// <param name="extended">Whether to use EX command version</param>
    /// <returns>TRUE if successful</returns>
    public bool GetCFCardInfo(ref CFCardInfo info, bool extended)
    {
      CFCardStatus status;
      bool result = false;
      status = new CFCardStatus();

      // Both serial branches end by copying cfCardInfo into info, so the caller always receives
      // the cached structure, updated or not.
      if ((IsConnectionType(ConnectionType.USBCom) || IsConnectionType(ConnectionType.Ethernet)) && commsOK)
      {
        // During a background download, the cached info is returned with true without contacting
        // the unit.
        if (!cfDownloading)
        {
          if (control.Open())
          {
            if (extended ? control.GetCFCardStatusEx(status) : control.GetCFCardStatus(status))
            {
              bool present = status.CardPresent;
              cfCardInfo.present = present;

              if (present)
              {
                long total, free;

                // When the card is absent only present is updated, and the size and label fields
                // keep their earlier values.
                cfCardInfo.volumeLabel = string.Empty;
                cfCardInfo.Format = status.Formatted ? "FAT32" : "Unknown";

                total = (long)status.TotalSize;
                // Sizes from the status are multiplied by 1048576 to give bytes; for example,
                // TotalSize 2048 and FreeSpace 512 give 2147483648 total, 536870912 free and
                // 1610612736 used.
                cfCardInfo.totalSize = total * 1048576L;

                free = (long)status.FreeSpace;
                cfCardInfo.freeSpace = free * 1048576L;
                cfCardInfo.usedSpace = (total - free) * 1048576L;
              }

              result = true;
            }

            control.Close();
          }
        }
        else
        {
          // The download worker owns the controller, so the cached info is reported as valid.
          result = true;
        }

        // The ref parameter is only overwritten on the serial path; the disk path fills individual
        // fields instead.
        info = cfCardInfo;
      }
      else
      {
        DriveInfo drive = driveCF;
        if (drive != null)
        {
          // present is set even when the drive is not ready, but the result stays false in that
          // case.
          info.present = drive.IsReady;
          if (driveCF.IsReady)
          {
            StringBuilder tmpVol = new StringBuilder(driveCF.VolumeLabel);
            // The label gets the drive letter appended without its trailing backslash; for
            // example, label "DVR" on "E:\" gives "DVR (E:)".
            tmpVol.AppendFormat(" ({0})", driveCF.Name.TrimEnd(new char[] { '\\' }));

            info.volumeLabel = tmpVol.ToString();
            info.totalSize = driveCF.TotalSize;
            info.usedSpace = driveCF.TotalSize - driveCF.TotalFreeSpace;
            info.freeSpace = driveCF.AvailableFreeSpace;
            info.Format = driveCF.DriveFormat;
            result = true;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the video file counter.
    /// </summary>
    /// <param name="value">The current counter number.</param>
    /// <returns>TRUE if the counter value was read.</returns>
    public bool GetVideoFileCounter(ref ushort value)
    {
      bool result = false;

      if ((IsConnectionType(ConnectionType.USBCom) || IsConnectionType(ConnectionType.Ethernet)) && commsOK)
      {
        if (control.Open())
        {
          if (control.GetVideoCounter(ref value))
          {
            // The unit reports one less than the next file number, matching the startCount - 1
            // written by Save; 65535 wraps to 0.
            value++;
            result = true;
          }

          control.Close();
        }
      }

      return result;
    }

    /// <summary>
    /// Initiates a command to the unit to take a still from the specified camera and return it.
    /// </summary>
    /// <param name="camID">The ID number of the camera</param>
    /// <param name="capture">A reference to a Bitmap image file to copy the result to</param>
    /// <param name="progress">A progress bar control to be used to give feedback on the capture process</param>
    /// <returns>TRUE if successful</returns>
    public bool CaptureCameraImage(int camID, ref Image capture, ProgressBar progress, bool overlayText)
    {
      int i;
      CameraSetup[] settings;
      Size res;
      byte[] packet = null;
      MemoryStream stream;

      if (IsConnectionType(ConnectionType.USBCom) || IsConnectionType(ConnectionType.Ethernet))
      {
        if (commsOK)
        {
          // Don't connect when offline, just load a file from disk
          ushort videoInput = 0;
          // sk_video_input selects the standard, 0 for PAL and anything else for NTSC, defaulting
          // to 0 if the parameter is absent.
          configFile.GetParam("sk_video_input", ref videoInput, 0);

          // Offline mode returns a bundled sample picture for the standard without any unit
          // traffic, but it is still reached only when commsOK is true.
          if (Globals.Mode.Equals(OperationModes.Offline))
          {
            string file = Globals.GetDataPath(videoInput == 0 ? "PAL.jpg" : "NTSC.jpg", false);
            if (!File.Exists(file))
              return false;

            capture = new Bitmap(file);
            return true;
          }

          progress.Minimum = 0;
          progress.Maximum = 8;
          progress.Value = 0;

          // Save the current camera settings and turn off the display so that only one image at a time
          // is ever seen
          settings = new CameraSetup[4];

          // All four camera setups are read and every camera except camID is disabled, so the
          // snapshot shows only the requested camera.
          for (i = 0; i < 4; i++)
          {
            control.GetCameraSetup(i, ref settings[i]);

            control.EnableCamera(i, i == camID);
          }

          progress.Value = 1;
          Thread.Sleep(100);

          // The image will be low res for the preview
          res = new Size(0, 0);
          // The full-frame size for the standard: 720x576 for PAL, 720x480 for NTSC.
          if (videoInput == 0)
            res = new Size(720, 576);
          else
            res = new Size(720, 480);

          // Set the display rectangles
          Rectangle rectZero = new Rectangle(new Point(0, 0), res);
          // The chosen camera is stretched over the whole frame, with identical input and output
          // rectangles starting at the origin.
          control.SetCameraWindowCoordinates(camID, rectZero, rectZero);

          // Set the display properties to their defaults
          control.SetCameraWindowBorder(camID, false);
          control.SetCameraRotation(camID, false, false);
          progress.Value = 2;
          Thread.Sleep(100);

          try
          {
            // Initiate a capture from the unit
            int packetCount = 0;
            // packetCount tells how many numbered packets make up the JPEG; returning false here
            // still runs the restore in finally.
            if (!control.TakeCameraSnapshot(overlayText, ref packetCount))
              return false;

            progress.Value = 6;
            Thread.Sleep(100);

            // Now download the image
            stream = new MemoryStream();
            packet = null;

            // Packets are fetched in order from 0 and appended, so a failure part-way abandons the
            // image while the finally block still restores the cameras.
            for (i = 0; i < packetCount; i++)
            {
              if (!control.GetCameraSnapshotPacket((ushort)i, ref packet))
                return false;

              stream.Write(packet, 0, packet.Length);
            }

            progress.Value = 7;
            Thread.Sleep(100);

            capture = new Bitmap(stream);
          }
          finally
          {
            // Turn the display back on
            for (i = 0; i < 4; i++)
            {
              // Revert all the properties back to what they were
              control.EnableCamera(i, settings[i].Enable);

              // Only camID had its window, border and rotation changed, so only it gets those
              // restored; all four get their enable flags back.
              if (i == camID)
              {
                control.SetCameraWindowCoordinates(i, settings[i].InRect, settings[i].OutRect);
                control.SetCameraWindowBorder(i, settings[i].Border);
                control.SetCameraRotation(i, settings[i].Mirror, settings[i].Flip);
              }
            }
          }

          progress.Value = 8;
          Thread.Sleep(100);

          return true;
        }
      }

      // Links other than serial or Ethernet, and serial links without comms, end here.
      throw new Exception("Not supported in this model!");
    }

    /// <summary>
    /// Initiates a command to the unit to take a still and save it as a JPEG file.
    /// </summary>
    /// <param name="filename">The file to save the image to</param>
    /// <param name="progress">A progress bar control to be used to give feedback on the capture process</param>
    /// <returns>TRUE if successful</returns>
    public bool Snapshot(string filename, ProgressBar progress)
    {
      int i;
      Bitmap bitmap;
      int total;
      byte[] packet = null;
      MemoryStream stream;

      if (IsConnectionType(ConnectionType.USBCom) || IsConnectionType(ConnectionType.Ethernet))
      {
        if (commsOK)
        {
          // Initiate a capture from the unit
          total = 0;
          // The snapshot is taken without overlay text, and total receives the packet count that
          // sizes the progress bar.
          if (!control.TakeCameraSnapshot(false, ref total))
            return false;

          progress.Minimum = 0;
          // The bar advances one step per packet, so it ends at total.
          progress.Maximum = total;
          progress.Value = 0;

          // Now download the image
          stream = new MemoryStream();
          packet = null;

          for (i = 0; i < total; i++)
          {
            if (!control.GetCameraSnapshotPacket((ushort)i, ref packet))
              return false;

            stream.Write(packet, 0, packet.Length);

            progress.Value = i + 1;

            // Lets the UI thread repaint and handle input between packets, since this loop runs on
            // the caller's thread.
            Application.DoEvents();
          }

          bitmap = new Bitmap(stream);

          // The downloaded image is re-encoded as JPEG to the given path.
          bitmap.Save(filename, System.Drawing.Imaging.ImageFormat.Jpeg);

          if (bitmap != null)
            bitmap.Dispose();

          return true;
        }
      }

      throw new Exception("Not supported in this model!");
    }

    /// <summary>
    /// Gets the amount of recording time on the unit
    /// </summary>
    /// <param name="recTime">Where to store the amount of time recording is on the unit</param>
    /// <returns>true if the information was retrieved successfully, otherwise false</returns>
    public bool GetCFCardRecordingTime(ref uint recTime)
    {
      bool result = false;

      if ((IsConnectionType(ConnectionType.USBCom) || IsConnectionType(ConnectionType.Ethernet)) && commsOK)
      {
        if (!cfDownloading)
        {
          if (control.Open())
          {
            // The value is read straight into the cached field so it can be served while a
            // download is running.
            result = control.GetCFCardRecordingTime(ref cfRecTime);
            control.Close();
          }
        }
        else
        {
          // During a download, the last cached recording time is returned with success.
          result = true;
        }

        recTime = cfRecTime;
      }

      return result;
    }

    /// <summary>
    /// Switches the connected drive mode when in UVC mode to CardReader mode. 
    /// </summary>
    /// <returns>true if the drive was switched, false otherwise.</returns>
    public bool SwitchToCardReaderMode()
    {
      bool result = false;

      // Card-reader mode is only requested over the USB serial link; Ethernet and disk connections
      // return false.
      if (IsConnectionType(ConnectionType.USBCom)
        && commsOK
        && control.Open())
      {
        result = control.CFCardReaderMode();
        control.Close();
      }

      return result;
    }

    /// <summary>
    /// Calibrates the G sensors on the DVR.
    /// </summary>
    /// <returns>true if the calibration was sucessful, other wise false.</returns>
    public bool CalibrateGSensors()
    {
      bool result = false;

      // No connection-type check is made here; commsOK alone gates the calibration.
      if (commsOK)
      {
        if (control.Open())
        {
          result = control.CalibrateADXLGSensor();
          control.Close();
        }
      }

      return result;
    }

    public bool LoadCANChannels()
    {
      bool result = false;

      if ((IsConnectionType(ConnectionType.USBCom) || IsConnectionType(ConnectionType.Ethernet))
          && commsOK
          && !cfDownloading
          && control.Open())
      {
        StreamReader defFile = null;

        // The controller is closed before parsing, so the definition file is read from what was
        // already returned.
        result = control.GetDefinitionFile(ref defFile);

        control.Close();

        // A successful parse replaces the CAN channels with the unit's definitions.
        if (result && defFile != null)
        {
          result = configFile.LoadCANChannels(defFile, false);
        }
        else
        {
          // If the unit returned no definition file, or the request failed, existing CAN channels
          // are cleared rather than left stale.
          configFile.ClearCANChannels();
        }
      }

      return result;
    }

    public bool FormatCFCard()
    {
      bool result = false;

      if ((IsConnectionType(ConnectionType.USBCom) || IsConnectionType(ConnectionType.Ethernet))
          && commsOK
          && control.Open())
      {
        result = control.FormatCFCard();

        // Only per-file entries are dropped; cfCardCached and cfFileCount keep their values until
        // ClearCFCardCache.
        if (result)
          this.cfFileCache.Clear();

        control.Close();
      }

      return result;
    }

    public bool Export(string FilePath)
    {
      FileStream fs = null;
      bool result = false;

      // Construct a BinaryFormatter and use it to serialize the data to the stream.
      BinaryFormatter formatter = new BinaryFormatter();
      try
      {
        fs = new FileStream(FilePath, FileMode.Create);
        // Only fields without NonSerialized are written: configFile, usbDevice, ethernetInfo and
        // connType. Drives, controller, caches and flags are not stored.
        formatter.Serialize(fs, this);
        result = true;
      }
      catch (Exception ex) when (ex is SerializationException || ex is IOException || ex is UnauthorizedAccessException)
      {
        ApplicationLog.WriteError(ex);
      }
      finally
      {
        if (fs != null) fs.Close();
      }

      return result;
    }

    public bool Import(string FilePath)
    {
      ushort model = 0;
      DVRConnection dvr;
      Object obj;
      ConfigFile theirCfgFile;

      FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
      bool result = false;

      // Construct a BinaryFormatter and use it to deserialize the data from the stream.
      try
      {
        BinaryFormatter formatter = new BinaryFormatter();
        // Only the types of an exported configuration are made, whatever else the file names.
        formatter.Binder = new ImportBinder();

        // A type refused by ImportBinder raises SerializationException, which the catch below
        // logs, returning false.
        obj = formatter.Deserialize(fs);

        // A bare NameValueCollection is imported as parameters with no definition file.
        if (obj.GetType() == typeof(System.Collections.Specialized.NameValueCollection))
        {
          // Import previous Online file saved in v3.0.20 and before, 
          // see RemoteDevice.AppendConfigOffline() for the assynchronous counterpart
          configFile.Import((NameValueCollection)obj, null);
        }
        else if (obj.GetType() == typeof(DVRConnection))
        {
          // Import
          dvr = (DVRConnection)obj;

          // The deserialized object's NonSerialized fields are default values; only its config
          // file, device, Ethernet info and type are used.
          theirCfgFile = dvr.configFile;

          // Specify theirCfgFile.DefFile BEFORE theirCfgFile.Params
          configFile.Import(theirCfgFile.Params, theirCfgFile.DefFile);

          if (Globals.Mode.Equals(OperationModes.Offline))
          {
            // In offline mode the controller simulates the unit, so the Initialize calls below
            // identify against the simulator instead of real hardware.
            control.Simulate = true;

            // The Device setter runs Initialize when the stored device is not null, choosing
            // USBCom or USBDisk from its COM port.
            Device = dvr.usbDevice;

            ethernetInfo = dvr.ethernetInfo;
            // An Ethernet recorder's file also identifies through the simulator, as Device does for
            // a USB one; without it commsOK stays false and "Configurable" offline loads nothing.
            if (ethernetInfo != null)
            {
              // Only the IP-address constructor assigns ethernetInfo, so a non-null value marks an
              // Ethernet export and switches this connection to that type.
              connType = ConnectionType.Ethernet;
              Initialize();
            }

            if (usbDevice != null)
            {
              // Clearing the stored port keeps it from referring to hub hardware that is not
              // present.
              usbDevice.Port = null; // The stored port may point to a non-existant USB Hub
            }

            // The serial number is taken from the imported connection, using its own type to
            // choose between Ethernet info and the USB serial string.
            dvr.GetModelSerialNumber(ref model, ref configFile.SerialNumber);
            configFile.CurrentSerialNumber = configFile.SerialNumber;
          }
        }

        result = true;
      }
      catch (SerializationException ex)
      {
        ApplicationLog.WriteError(ex);
      }
      finally
      {
        fs.Close();
      }

      return result;
    }

    /// <summary>
    /// Initializes the dvrController based on the deviceInfo parameter
    /// </summary>
    public void Initialize()
    {
      // Resets both drive references first, so a failed transport setup leaves no drives assigned.
      string identity = null;

      driveCF = null;
      driveCfg = null;

      if (connType == ConnectionType.USBCom || connType == ConnectionType.Ethernet)
      {
        // The transport is created only once per controller; later calls skip transport setup and
        // identification, leaving commsOK unchanged.
        if (control.TransportLayer == null)
        {
          if (connType == ConnectionType.Ethernet)
          {
            StackLtd.Framework.IO.EthernetTransport transport = new StackLtd.Framework.IO.EthernetTransport();

            // A transport that fails to configure returns early, skipping the disk mapping below,
            // and commsOK stays false.
            if (!transport.Configure(ethernetInfo.IPAddr, 51234))
              return;

            control.TransportLayer = transport;
          }
          else if (connType == ConnectionType.USBCom)
          {
            StackLtd.Framework.IO.RS232Transport transport = new StackLtd.Framework.IO.RS232Transport();
            StackLtd.Framework.IO.RS232PortSettings portSettings = new StackLtd.Framework.IO.RS232PortSettings();

            portSettings.ComPort = usbDevice.ComPort;
            portSettings.BaudRate = 115200;

            if (!transport.Configure(portSettings))
              return;

            control.TransportLayer = transport;
          }

          // If the link cannot be opened, commsOK stays false and Initialize returns without
          // mapping any disks.
          if (!control.Open())
            return;

          // Discover the device
          commsOK = control.Identify(ref identity);

          // After a successful Ethernet identify, the MAC, model, serial and firmware are fetched,
          // and the serial number becomes the controller Identifier.
          if (commsOK && (connType == ConnectionType.Ethernet))
          {
            StackLtd.Framework.IO.EthernetTransport.IPToMAC(ethernetInfo.IPAddr, out ethernetInfo.MACAddr);
            control.GetModelSerialNumbers(ref ethernetInfo.Model, ref ethernetInfo.SerialNo, ref ethernetInfo.FirmwareVersion);
            control.Identifier = ethernetInfo.SerialNo.ToString();
          }

          control.Close();
        }
      }

      // usbDevice.Disks can contain no elements in some edge cases (media not initialised after OS boot)
      if (usbDevice != null && usbDevice.Disks.Count > 0)
      {
        // A disk holding a configuration file is the config drive, and the other disk, if any, is
        // the CF card.
        if (configFile.IsConfigPresent(usbDevice.Disks[0].Name))
        {
          driveCfg = usbDevice.Disks[0];

          // Avoid error in case device has not been fully setup by Windows yet.
          if (usbDevice.Disks.Count > 1)
          {
            driveCF = usbDevice.Disks[1];
          }

        }
        else
        {
          // Avoid error in case device has not been fully setup by Windows yet.
          if (usbDevice.Disks.Count > 1)
          {
            // Failing the first disk, the second is checked for a configuration file, and the
            // roles are swapped if it has one.
            if (configFile.IsConfigPresent(usbDevice.Disks[1].Name))
            {
              driveCfg = usbDevice.Disks[1];
              driveCF = usbDevice.Disks[0];
            }
            else
            {
              // With no config file on either disk, a FAT disk of exactly 108544 bytes is taken as
              // the config drive; otherwise the second disk is.
              if (usbDevice.Disks[0].DriveFormat == "FAT" && (usbDevice.Disks[0].TotalSize == 108544))
              {
                driveCfg = usbDevice.Disks[0];
                driveCF = usbDevice.Disks[1];
              }
              else
              {
                driveCfg = usbDevice.Disks[1];
                driveCF = usbDevice.Disks[0];
              }
            }
          }
          else
          {
            // A lone disk is the config drive only under the same FAT size test; otherwise it is
            // the CF card and there is no config drive.
            if (usbDevice.Disks[0].DriveFormat == "FAT" && (usbDevice.Disks[0].TotalSize == 108544))
            {
              driveCfg = usbDevice.Disks[0];
              driveCF = null;
            }
            else
            {
              driveCfg = null;
              driveCF = usbDevice.Disks[0];
            }
          }
        }
      }
    }

    public void Shutdown()
    {
      // Only an open Ethernet link is disconnected and clears commsOK; serial and disk connections
      // are unaffected.
      if ((connType == ConnectionType.Ethernet)
        && control.IsOpen)
      {
        ((StackLtd.Framework.IO.EthernetTransport)control.TransportLayer).Disconnect();
        commsOK = false;
      }
    }

    public void GetModelSerialNumber(ref ushort modelNo, ref string serialNo)
    {
      ushort model;

      // Ethernet values come from what Initialize fetched; USB values are decoded from the device
      // serial string.
      if (connType == ConnectionType.Ethernet)
      {
        serialNo = ethernetInfo.SerialNo.ToString();
        modelNo = ethernetInfo.Model;
      }
      else
      {
        model = 0;
        Globals.DecodeSerialNumber(usbDevice.SerialNumber, ref model, ref serialNo);
        // Only the low byte of the decoded model is returned; for example, 0x1234 gives 0x34.
        modelNo = (ushort)(model & 0xFF);
      }
    }

    /// <summary>
    /// Requests from the DVR unit the number of files on its CF card.
    /// </summary>
    /// <param name="fileCount">An unsigned integer to receive the number of files found on the CF card.</param>
    /// <returns>true on success.</returns>
    public bool GetCFCardFileCount(ref uint fileCount)
    {
      bool result = false;
      // First check to make sure this information has been cached

      if (cfCardCached == true)
      {
        // Once cached, the count is served without contacting the unit until ClearCFCardCache
        // resets it.
        fileCount = cfFileCount;
        return true;
      }
      else
      {
        // Disk connections never fill the cache here, so they return false.
        if ((IsConnectionType(ConnectionType.USBCom) || IsConnectionType(ConnectionType.Ethernet)) && commsOK)
        {
          if (control.Open())
          {
            result = control.GetCFCardFileCount(ref fileCount);
            control.Close();

            // Do the caching
            if (result)
            {
              // Caching the count is what allows GetCFCardFileEntry to accept file numbers below
              // it.
              this.cfCardCached = true;
              this.cfFileCount = fileCount;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the information for a single file numbered by its position on the CF card.
    /// </summary>
    /// <param name="fileNo">The number of the file on the card.</param>
    /// <param name="filespec">A reference to the file specification structure.</param>
    /// <returns>true if the file specification was retrieved.</returns>
    public bool GetCFCardFileEntry(uint fileNo, ref CFCardFileSpec filespec)
    {
      bool result = false;

      // GetCFCardFileCount must have succeeded first; numbers at or beyond the cached count return
      // false.
      if (this.cfCardCached && fileNo < this.cfFileCount)
      {
        //First see if we have already accessed this
        if (this.cfFileCache.ContainsKey(fileNo))
        {
          filespec = cfFileCache[fileNo];
          return true;
        }
        else
        {
          //See if we have a live connection to the device
          if (IsSerialConnection && commsOK)
          {
            if (control.Open())
            {
              // A fetched spec is cached under its file number, so later requests and the download
              // worker read the same object.
              result = control.GetCFCardFileSpec(fileNo, ref filespec);
              if (result)
              {
                cfFileCache.Add(fileNo, filespec);
              }
              control.Close();
            }
          }

          return result;
        }
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Marks a CF card file as for downloading or not.
    /// </summary>
    /// <param name="fileNo">The sequential file no.</param>
    /// <param name="download">True if to be downloaded, false otherwise.</param>
    public void MarkCFCardFileForDownload(uint fileNo, bool download)
    {
      // Unknown file numbers are ignored. The flag is set on the cached object itself, which is
      // what CFCardDownload_DoWork later checks.
      if (cfFileCache.ContainsKey(fileNo))
      {
        cfFileCache[fileNo].Download = download;
      }
    }

    /// <summary>
    /// Adds all the files marked for download to the download queue
    /// </summary>
    /// <param name="saveTo">The directory to save the downloaded files to</param>
    public void DownloadCFCardFiles(string saveTo)
    {
      // The caller must supply the BackgroundWorker; without it nothing is started.
      if (downloadThread != null)
      {
        downloadThread.DoWork += new DoWorkEventHandler(CFCardDownload_DoWork);
        // The target directory is stored before starting the worker because the download routine
        // reads it from this field.
        this.targetDir = saveTo;
        downloadThread.RunWorkerAsync(this);
      }
    }

    /// <summary>
    /// Clears the saved filecache and filecount for files on the CF card.
    /// </summary>
    public void ClearCFCardCache()
    {
      // Resets the count and all entries so the next listing is fetched afresh from the unit.
      this.cfCardCached = false;
      this.cfFileCount = 0;
      this.cfFileCache.Clear();
    }

    public bool IsConnectionType(ConnectionType ctype)
    {
      return (connType == ctype);
    }

    private bool DownloadCFCardFile(uint fileNo)
    {
      uint xferCount = 0;
      CFCardFileSpec fileSpec;
      string finalFilename;
      string targetFilename = null;
      FileStream fileTarget = null;
      uint offset, count;
      ushort retries;
      BinaryWriter writer;
      uint maxChunkSize;
      bool result = false;

      // The spec is the cached object, so the progress and download flag set below update the
      // entry the UI reads.
      fileSpec = this.cfFileCache[fileNo];

      if (!Directory.Exists(this.targetDir))
      {
        if (Directory.CreateDirectory(this.targetDir).Exists == false)
        {
          ApplicationLog.WriteError(string.Format("Failed to create directory '{0}'.", this.targetDir));
          return false;
        }
      }

      finalFilename = Path.Combine(this.targetDir, fileSpec.FileName);
      // Data goes to a .tmp sibling first; for example, clip.avi is downloaded as clip.tmp and
      // renamed only after completion.
      targetFilename = Path.ChangeExtension(finalFilename, "tmp");
      // An existing file with the final name is removed before the transfer so the later File.Move
      // does not find a file already there.
      if (File.Exists(finalFilename))
        File.Delete(finalFilename);

      try
      {
        fileTarget = new FileStream(targetFilename, FileMode.Create, FileAccess.Write,
          FileShare.None, 65535, FileOptions.SequentialScan);

        offset = 0;
        writer = new BinaryWriter(fileTarget);
        // Each request asks for at most 59953 bytes; for FileSize 100000, the requests are 59953
        // and then 40047, after which count is 0.
        maxChunkSize = 59953;

        // A zero-length file gives count 0, so the loop is skipped and the result is true with
        // offset 0.
        count = Math.Min(fileSpec.FileSize, maxChunkSize);

        //The DVR sometimes fails to return all the information that we requested.  So we just have to re-request it
        retries = 0;
        // Cancellation is checked before each chunk; a cancelled transfer stops short and is
        // treated as failed.
        while (count > 0 && !downloadThread.CancellationPending)
        {
          if (control.DownloadCFCardFileChunk(fileSpec.FileName, offset, count, writer, ref xferCount))
          {
            // The offset advances by the bytes actually transferred, which may be fewer than
            // requested, so the next request resumes from there.
            retries = 0;
            offset += xferCount;
            count = Math.Min((fileSpec.FileSize - offset), maxChunkSize);
            // Progress is a whole percentage capped at 100; for example, offset 59953 of 200000
            // gives 29.9765, stored as 29.
            fileSpec.Progress = (ushort)(((uint)Math.Min((((float)offset / (float)fileSpec.FileSize) * 100.0), 100)) & 0xFFFF);

            downloadThread.ReportProgress(fileSpec.Progress, new ProgressInfo(this, fileNo));
          }
          else
          {
            // Three failed chunk requests in a row abandon the file; any success resets the count.
            retries++;
            if (retries == 3)
              break;
          }

        }

        // Success requires every byte; a break or cancellation leaves offset short and the result
        // false.
        result = (offset == fileSpec.FileSize);
      }
      catch (Exception ex)

      {
        ApplicationLog.WriteError(ex);
      }
      finally
      {
        if (fileTarget != null)
          fileTarget.Close();
      }

      if (result)
      {
        File.Move(targetFilename, finalFilename);

        // Except for dvr.log, file times are set from the recording: creation at the start date,
        // last write at start plus duration.
        if (Path.GetFileName(finalFilename).Equals("dvr.log") == false)
        {
          File.SetCreationTime(finalFilename, fileSpec.StartDate);

          DateTime endDate = fileSpec.StartDate + fileSpec.Duration;
          File.SetLastWriteTime(finalFilename, endDate);
        }

        fileSpec.Download = false;
      }
      else
      {
        // Incomplete downloads leave no partial file behind.
        File.Delete(targetFilename);
      }

      return result;
    }

    private void CFCardDownload_DoWork(object sender, DoWorkEventArgs e)
    {
      uint fileNo;
      bool result = false;

      try
      {
        // The controller is opened once for the whole batch and held until every marked file is
        // processed.
        if (IsSerialConnection && commsOK)
        {
          if (control.Open())
          {
            // Setting this flag makes CFCardPresent, GetCFCardInfo and GetCFCardRecordingTime
            // serve cached values instead of opening the controller.
            this.cfDownloading = true;

            try
            {
              for (fileNo = 0; fileNo < this.cfFileCache.Count && !downloadThread.CancellationPending; fileNo++)
              {
                // The cache is indexed by every number from 0 to Count - 1; a missing key throws,
                // which the outer catch logs with the result left false.
                if (this.cfFileCache[fileNo].Download == true)
                {
                  if (!DownloadCFCardFile(fileNo))
                    break;
                }
              }

              // True only if the loop visited every entry; a failed file or a cancellation stops
              // it early and gives false.
              result = (fileNo == this.cfFileCache.Count);
            }
            finally
            {
              // Runs even if a download throws, so the controller is always released and the
              // downloading flag cleared.
              control.Close();
              this.cfDownloading = false;
            }
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationLog.WriteError(ex);
      }

      cfDownloadResult = result;
      // The argument is the connection passed to RunWorkerAsync, handed back so the completion
      // handler receives it.
      e.Result = e.Argument;
    }

    /// <summary>
    /// Binds only the types an exported file holds: the program's own, from its three assemblies,
    /// and the framework's collections they are kept in. Any other type stops the import.
    /// </summary>
    private sealed class ImportBinder : SerializationBinder
    {
      /// <summary>
      /// Framework types allowed besides the program's own; List&lt;&gt; is listed as an open
      /// definition and matched through its generic arguments.
      /// </summary>
      static readonly Type[] frameworkTypes = { typeof(NameValueCollection), typeof(System.Collections.ArrayList),
        typeof(System.Collections.CaseInsensitiveComparer), typeof(System.Collections.CaseInsensitiveHashCodeProvider),
        typeof(System.Globalization.CompareInfo), typeof(System.Globalization.SortVersion), typeof(System.Globalization.TextInfo),
        typeof(Guid), typeof(List<>) };

      public override Type BindToType(string assemblyName, string typeName)
      {
        // Resolves the type from its recorded name, and refuses anything that does not load or is
        // not allowed.
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !IsExported(type))
          throw new SerializationException(string.Format("{0} is not part of an exported configuration.", typeName));
        return type;
      }

      static bool IsExported(Type type)
      {
        // An array is allowed exactly when its element type is.
        if (type.IsArray)
          return IsExported(type.GetElementType());
        // A generic type passes only if its definition is listed and every argument passes; for
        // example, a List of a type from this program's assembly is accepted, while a Dictionary
        // of anything is refused.
        if (type.IsGenericType)
          return Array.IndexOf(frameworkTypes, type.GetGenericTypeDefinition()) > -1 && Array.TrueForAll(type.GetGenericArguments(), IsExported);
        // Otherwise the type must come from this program's assembly, the USBLib assembly or the
        // framework assembly holding ApplicationLog, or appear in the list.
        return type.Assembly == typeof(DVRConnection).Assembly || type.Assembly == typeof(USBDevice).Assembly ||
          type.Assembly == typeof(ApplicationLog).Assembly || Array.IndexOf(frameworkTypes, type) > -1;
      }
    }
  }
}
