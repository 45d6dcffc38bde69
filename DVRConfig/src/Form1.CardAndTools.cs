/*
 * Runs the memory-card, firmware-upgrade and file-tool parts of the main configuration window,
 * reading card status from a DVRConnection into labels and enabling the card, format and upgrade
 * buttons to match. In mass storage mode the recorded time is worked out on uxBackgroundWorker,
 * and its completion handler writes UsedTime back on the UI thread. An upgrade over a USB link in
 * enhanced mode is split across calls: uxUpgrade_Click stores upgradeFile and upgradeSN and sets
 * the WaitingForCFCardReader state, and CompleteUpgrade later copies the file once a device with
 * that serial number shows a card. The rest handles configuration import and export, the tool
 * dialogs, per-model bitrate and source checks, and the metadata recorder grid with its channel
 * search.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;


namespace DVRConfig
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Fills the card panel for the given connection, choosing among three paths: serial
        /// (enhanced protocol) reads the recording time straight from the device, mass storage
        /// starts a background scan of the card, and offline or no card clears every field. The
        /// shared cfInfo field is refreshed here, and its present flag is cleared on both reset
        /// paths.
        /// </summary>
        private void ReadVideoOnCard(DVRConnection DVR)
        {
            // Get file count parameter
            if (DVR.IsConnectionType(DVRConnection.ConnectionType.USBCom))
            {
                // Starts at 1 but only reaches the control if the device read succeeds; otherwise
                // the control keeps its current value.
                ushort fileCounter = 1;
                if (DVR.GetVideoFileCounter(ref fileCounter))
                {
                    // uxFileCounterStart is bound to Globals.Settings.FileCounterStart with
                    // OnPropertyChanged (see InitializeConnections), so this also updates the
                    // stored setting.
                    uxFileCounterStart.Value = fileCounter;
                }
            }

            // Get used and free space
            if (!Globals.Mode.Equals(OperationModes.Offline))
            {
                // Determine version of firmware

                bool Ex = (string.Compare(uxDVRSoftwareVersion.Text, EX_STATUS_VERSION) >= 0);
                // Ex asks for the extended card status when the displayed firmware version text
                // compares at or above EX_STATUS_VERSION. Both the read and cfInfo.present must
                // succeed; otherwise the panel falls through to the reset branch below.
                if (DVR.GetCFCardInfo(ref cfInfo, Ex) && cfInfo.present)
                {
                    uxVolume.Text = cfInfo.volumeLabel;
                    uxFormat.Text = cfInfo.Format;
                    // Capacity, free and used space come back from the card read and are shown
                    // through ToMegaBytes.
                    uxCapacity.Text = ToMegaBytes(cfInfo.totalSize);
                    uxFreeSpace.Text = ToMegaBytes(cfInfo.freeSpace);
                    uxUsedSpace.Text = ToMegaBytes(cfInfo.usedSpace);

                    // CF Card in enhanced protocol mode
                    if (DVR.IsSerialConnection)
                    {
                        // Only used time can be read over a serial link, so free and total
                        // recording time stay as placeholders; the used-time label is replaced
                        // below depending on whether the time read succeeds.
                        uxRecUsed.Text = rmStrings.GetString("uxRecUsed.Text1");
                        uxRecFree.Text = @"--:--:--";
                        uxRecTotal.Text = @"--:--:--";
                        // Formatting is offered only when the connected firmware version supports
                        // the CFFormat feature.
                        uxFormatDrive.Enabled = Globals.VersionSupports(VersionFeature.CFFormat);
                        uxUpgrade.Enabled = true;
                        EnableCardReaderButton(DVR);
                        // Get total recording time
                        uint Seconds = 0;
                        // The device reports whole seconds; for example 3725 becomes 01:02:05
                        // through TimeSpan.FromSeconds.
                        if (DVR.GetCFCardRecordingTime(ref Seconds))
                        {
                            // UsedTime is a shared field, also written by
                            // uxBackgroundWorker_RunWorkerCompleted for mass storage cards.
                            UsedTime = TimeSpan.FromSeconds(Seconds);
                            uxRecUsed.Text = UsedTime.ToString();
                        }
                        else uxRecUsed.Text = "--:--:--";
                    }

                        // CF Card in mass storage mode
                    else
                    {
                        // In mass storage mode the device already acts as a card reader, so that
                        // button is disabled.
                        uxCardReader.Enabled = false;
                        // Nothing beyond the label and enable flags set above changes until the
                        // drive reports ready.
                        if (DVR.CFCard.IsReady)
                        {
                            uxRecUsed.Text = rmStrings.GetString("uxRecUsed.Text1");
                            uxFormatDrive.Enabled = true;
                            uxUpgrade.Enabled = true;
                            // Calculate recording time
                            if (!uxBackgroundWorker.IsBusy)
                            {
                                // The worker measures recorded video from the files on the drive.
                                // The IsBusy check matters because calling RunWorkerAsync on a
                                // busy BackgroundWorker throws; the result arrives in
                                // uxBackgroundWorker_RunWorkerCompleted.
                                uxBackgroundWorker.RunWorkerAsync(DVR);
                            }
                        }
                    }
                }
                else
                {
                    // reset dialog
                    uxVolume.Text = @"";
                    // Reached when card info cannot be read or no card is present while a device
                    // is connected.
                    uxCapacity.Text = @"";
                    uxUsedSpace.Text = @"";
                    uxFreeSpace.Text = @"";
                    uxFormat.Text = @"";
                    uxRecUsed.Text = @"--:--:--";
                    uxRecFree.Text = @"--:--:--";
                    uxRecTotal.Text = @"--:--:--";
                    uxFormatDrive.Enabled = false;
                    // Even without a card, an Ethernet device keeps Upgrade enabled because its
                    // firmware is sent over the network.
                    if (!Globals.Mode.Equals(OperationModes.Offline) && DVR.IsConnectionType(DVRConnection.ConnectionType.Ethernet))
                        uxUpgrade.Enabled = true;                       // Ethernet upgrades don't need a card
                    else
                        uxUpgrade.Enabled = false;                      // Offline or non-ethernet
                    uxCardReader.Enabled = false;
                    // Clearing present lets later code that reads cfInfo see that no card is
                    // available.
                    cfInfo.present = false;
                }
            }
            else
            {
                // reset dialog
                uxVolume.Text = @"";
                // Offline mode has no device to query, so the panel is reset the same way as when
                // no card is found.
                uxCapacity.Text = @"";
                uxUsedSpace.Text = @"";
                uxFreeSpace.Text = @"";
                uxFormat.Text = @"";
                uxRecUsed.Text = @"--:--:--";
                uxRecFree.Text = @"--:--:--";
                uxRecTotal.Text = @"--:--:--";
                uxFormatDrive.Enabled = false;
                if (!Globals.Mode.Equals(OperationModes.Offline) && DVR.IsConnectionType(DVRConnection.ConnectionType.Ethernet))
                    uxUpgrade.Enabled = true;                           // Ethernet upgrades don't need a card
                else
                    uxUpgrade.Enabled = false;                          // Offline or non-ethernet
                // The card reader switch needs a live device, so it is always disabled offline.
                uxCardReader.Enabled = false;
                cfInfo.present = false;
            }
        }

        /// <summary>
        /// Loads the card file list into uxCFCardGrid for Ethernet connections with a card present
        /// and firmware at or above ETHERNET_DL_VERSION. It returns true whenever those conditions
        /// hold, even if the file count read fails (the grid is then emptied), and false otherwise.
        /// </summary>
        private Boolean ReadCFCardContents(DVRConnection DVR)
        {
            // only read if we have the minimum firmware version
            EnableControlsDuringDownloading(DVR.FileDownloading);
            if (DVR.CFCardPresent && (string.Compare(uxDVRSoftwareVersion.Text, ETHERNET_DL_VERSION) >= 0) 
                && DVR.IsConnectionType(DVRConnection.ConnectionType.Ethernet))
            {
                uint fileCount = 0;
                if (DVR.GetCFCardFileCount(ref fileCount))
                {
                    // Setting RowCount creates empty rows only; invalidating the visible ones
                    // below makes the grid repaint them, which is when their cell data gets
                    // loaded.
                    uxCFCardGrid.Rows.Clear();
                    uxCFCardGrid.RowCount = (int)fileCount;
                    // determine the displayed row count including partially displayed rows
                    fileCount = (uint)uxCFCardGrid.DisplayedRowCount(true);
                    // get the first displayed row
                    uint row = (uint)uxCFCardGrid.Rows.GetFirstRow(DataGridViewElementStates.Displayed);
                    // update the displayed rows to load data
                    while (row < fileCount)
                    {
                        uxCFCardGrid.InvalidateRow((int)row);
                        row++;
                    }
                }
                else uxCFCardGrid.RowCount = 0;
                // True means the contents path applied to this connection, not that the file count
                // was read.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks a bitrate entry against the values allowed for the current modelIndex. The text
        /// must parse as a ushort and then match one of the listed strings exactly, so for a Q372
        /// model "8" passes, "3" fails and "08" fails because it matches no listed string. Null,
        /// empty and any model not listed here return false.
        /// </summary>
        private Boolean IsValidVideoBitrate(string Value)
        {
            ushort Bitrate;
            // ignore empty string as it will be ignored when writing
            if ((Value == null) || (Value.Length < 1)) return false;
            // TryParse rejects non-numeric text and values above 65535 before the string
            // comparisons run.
            if (ushort.TryParse(Value, out Bitrate))
            {
                // Each group of encoder models shares one list of allowed values; a value outside
                // its group's list breaks out and returns false.
                switch (modelIndex)
                {
                    // Q372 - 1,2,4,5,6,8
                    case (ushort)ChannelOptions.EncoderOptions.H264PalQ372:
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscQ372:
                        if ((Value == "1") || (Value == "2") || (Value == "4") || (Value == "5") || (Value == "6") || (Value == "8"))
                            return true;
                        break;
                    // Q644 - 1,2,4,5,6,8,10
                    case (ushort)ChannelOptions.EncoderOptions.H264PalQ644:
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscQ644:
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscX855FHD:
                    case (ushort)ChannelOptions.EncoderOptions.H264EurX855FHD:
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscQ1008FHD:
                        if ((Value == "1") || (Value == "2") || (Value == "4") || (Value == "5") || (Value == "6") || (Value == "8") || (Value == "10"))
                            return true;
                        break;
                    // Q948 - 1,2,4,5,6,8,10,12,15
                    case (ushort)ChannelOptions.EncoderOptions.H264PalQ948:
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscQ948:
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscDVRMN230FLV:
                        if ((Value == "1") || (Value == "2") || (Value == "4") || (Value == "5") || (Value == "6") || (Value == "8") || (Value == "10") ||
                            (Value == "12") || (Value == "15"))
                            return true;
                        break;
                    // Q652/Q654 - 1,2,4,5,6,8,10,12,15,20
                    case (ushort)ChannelOptions.EncoderOptions.H264PalQ652:
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscQ652:
                    case (ushort)ChannelOptions.EncoderOptions.H264PalQ654:
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscQ654:
                    case (ushort)ChannelOptions.EncoderOptions.H264PalAXSD65HDSDI:
                    case (ushort)ChannelOptions.EncoderOptions.H264NstcAXSD65HDSDI:
                    case (ushort)ChannelOptions.EncoderOptions.H264PalCHL65HDSDI:
                    case (ushort)ChannelOptions.EncoderOptions.H264NstcCHL65HDSDI:
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscDMR5232:
                    case (ushort)ChannelOptions.EncoderOptions.H264PalAXD465:
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscAXD465:
                    case (ushort)ChannelOptions.EncoderOptions.H264PalDVR5041MN2313V2:
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscDVR5041MN2284V3:
                        if ((Value == "1") || (Value == "2") || (Value == "4") || (Value == "5") || (Value == "6") || (Value == "8") || (Value == "10") ||
                            (Value == "12") || (Value == "15") || (Value == "20"))
                            return true;
                        break;
                    // I-Onyx NTSC/PAL - 1,2,4,5,6,8,10,12
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscAX65I05:
                    case (ushort)ChannelOptions.EncoderOptions.H264PalAX65I05:
                    case (ushort)ChannelOptions.EncoderOptions.H264NtscXSD65I05:
                        if ((Value == "1") || (Value == "2") || (Value == "4") || (Value == "5") || (Value == "6") || (Value == "8") || (Value == "10") ||
                            (Value == "12"))
                            return true;
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks a video source number for the current model: single-sensor models accept only 0
        /// and dual-sensor models accept 0 or 1. Source is written through the ref parameter by
        /// TryParse even when the method returns false, so callers should use it only after a true
        /// result.
        /// </summary>
        private Boolean IsValidVideoSource(string Value, ref ushort Source)
        {
            // Null or empty text, or text that does not parse as a ushort, is rejected before the
            // model is considered.
            if ((Value == null) || (Value.Length < 1) || (!ushort.TryParse(Value, out Source))) return false;

            switch (modelIndex)
            {
                // single sensor
                case (ushort)ChannelOptions.EncoderOptions.H264PalQ372:
                case (ushort)ChannelOptions.EncoderOptions.H264PalQ644:
                case (ushort)ChannelOptions.EncoderOptions.H264PalQ652:
                case (ushort)ChannelOptions.EncoderOptions.H264PalQ654:
                case (ushort)ChannelOptions.EncoderOptions.H264PalAXSD65HDSDI:
                case (ushort)ChannelOptions.EncoderOptions.H264PalCHL65HDSDI:
                case (ushort)ChannelOptions.EncoderOptions.H264PalAX65I05:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscQ372:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscQ644:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscQ652:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscQ654:
                case (ushort)ChannelOptions.EncoderOptions.H264NstcAXSD65HDSDI:
                case (ushort)ChannelOptions.EncoderOptions.H264NstcCHL65HDSDI:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscAX65I05:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscXSD65I05:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscDMR5232:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscDVRMN230FLV:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscQ1008FHD:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscX855FHD:
                case (ushort)ChannelOptions.EncoderOptions.H264EurX855FHD:
                    // Single-sensor models have only source 0; any other number falls through to
                    // false.
                    if (Source == 0) return true;
                    break;
                // dual sensor
                case (ushort)ChannelOptions.EncoderOptions.H264PalQ948:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscQ948:
                case (ushort)ChannelOptions.EncoderOptions.H264PalAXD465:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscAXD465:
                case (ushort)ChannelOptions.EncoderOptions.H264PalDVR5041MN2313V2:
                case (ushort)ChannelOptions.EncoderOptions.H264NtscDVR5041MN2284V3:
                    // Dual-sensor models allow source 0 or 1; for example 2 reaches the break and
                    // returns false.
                    switch (Source)
                    {
                        case 0: 
                        case 1: 
                            return true;
                    }
                    break;
            }
            // Also covers models missing from both lists.
            return false;
        }
        /// <summary>
        /// Runs on the worker thread started from ReadVideoOnCard, with the DVRConnection passed as
        /// the argument. The total video time on the mass storage card is stored as e.Result for
        /// the completion handler; if the argument is null, Result is left unset.
        /// </summary>
        private void uxBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Utilise .net's DoWork as using a thread for this is no use as GUI updates still come through the GUI thread
            BackgroundWorker worker = sender as BackgroundWorker;
            DVRConnection DVR = (DVRConnection)e.Argument;
            if (DVR != null)
            {
                // The worker is passed along with the card's drive name so GetVideoTime can use it
                // while it scans.
                TimeSpan ts = GetVideoTime(worker, DVR.CFCard.Name);
                e.Result = ts;
            }
        }

        /// <summary>
        /// Runs on the UI thread after the scan ends. Results are used only when the work
        /// succeeded, was not cancelled, a device is still selected and no cancellation was
        /// requested, for example by uxUpgrade_Click before ejecting the drive.
        /// </summary>
        private void uxBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // except if error or app in process of closing 'cos device got yanked out!
            if ((e.Error == null) && (!e.Cancelled) && (uxDevice.SelectedIndex != -1) && (!uxBackgroundWorker.CancellationPending))
            {
                UsedTime = (TimeSpan)e.Result;
                // Only the millisecond component is removed; for example 00:10:05.250 becomes
                // 00:10:05 for display.
                TimeSpan ms = TimeSpan.FromMilliseconds(UsedTime.Milliseconds);
                UsedTime = UsedTime - ms;           // trim millisecond accuracy off
                uxRecUsed.Text = UsedTime.ToString();
                // commsBusy is cleared only here, on a successful completion.
                commsBusy = false;
                // With UsedTime updated, the usable recording time shown elsewhere can be
                // recalculated.
                UpdateRecordingTimes();    // update usable time
            }
        }

        /// <summary>
        /// Copies the chosen upgrade file to the root of the card drive, overwriting any file with
        /// the same name. The target path is built by joining strings, so DVR.CFCard.Name must
        /// already end with a separator, as a drive root does. It returns false if no file is set,
        /// the file is missing, or the copy throws; in the last case the error message is shown
        /// first.
        /// </summary>
        private Boolean CopyUpgradeFileToCFCard(DVRConnection DVR)
        {
            if ((!string.IsNullOrEmpty(upgradeFile)) && File.Exists(upgradeFile))
            {
                Boolean bSuccess = false;
                string fileName = Path.GetFileName(upgradeFile);
                try
                {
                    // The third argument allows an existing file with the same name on the card to
                    // be overwritten.
                    File.Copy(upgradeFile, DVR.CFCard.Name + fileName, true);
                    bSuccess = true;
                }
                catch (Exception error)
                {
                    MessageBox.Show(this, error.Message, rmStrings.GetString("MessageBox9.Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return bSuccess;
            }
            return false;
        }
        /// <summary>
        /// Second half of a USB upgrade in enhanced mode. It only acts when the app is waiting for
        /// the card reader and the selected device has the serial number stored by uxUpgrade_Click
        /// and shows a card. The waiting state and the serial number are cleared before the copy,
        /// so a failed copy is not retried; after a successful copy the drive is ejected and the
        /// power cycle prompt is shown.
        /// </summary>
        private void CompleteUpgrade()
        {
            DVRConnection DVR = null;
            if (GetSelectedDevice(ref DVR) && Globals.IsState(OperationState.WaitingForCFCardReader) && (!string.IsNullOrEmpty(upgradeSN)) && 
                (DVR.Device.SerialNumber == upgradeSN) && (DVR.CFCardPresent))
            {
                // clear waiting for card state
                Globals.ClearState(OperationState.WaitingForCFCardReader);
                // Clearing the stored serial number stops a later call from matching the same
                // device again.
                upgradeSN = string.Empty;
                // now copy to drive
                if (CopyUpgradeFileToCFCard(DVR))
                {
                    // The upgrade is finished once the file is on the card, so the stored path is
                    // dropped.
                    upgradeFile = string.Empty;
                    // safe removal of mass storage drive
                    SafeRemoval(DVR.Device);
                    // change cursor back to show it is available
                    Application.UseWaitCursor = false;
                    // show power cycle following eject
                    PowerCycleForm PowerForm = new PowerCycleForm();
                    // Both upgrade paths show this power cycle prompt after the drive is ejected.
                    PowerForm.Text = rmStrings.GetString("PowerCycleForm.Text2");
                    PowerForm.ShowDialog(this);
                    // The dialog is modal, so it is disposed as soon as it closes.
                    PowerForm.Dispose();
                }
                else
                    Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Starts a firmware upgrade for the selected device. A non-Ethernet device needs a card
        /// present. After the user confirms with Yes and picks a .bin file, the file goes out over
        /// Ethernet, or is copied to the card first when DiskConfigFile is set. What happens next
        /// depends on the link: with a disk configuration file the drive is ejected, USB in
        /// enhanced mode waits for the card reader (see CompleteUpgrade), and Ethernet shuts the
        /// connection down to wait for the power cycle.
        /// </summary>
        private void uxUpgrade_Click(object sender, EventArgs e)
        {
            DVRConnection DVR = null;
            // check for a selected device and new firmware file
            if (GetSelectedDevice(ref DVR))
            {
                // Ethernet is read once and reused to choose the card check, the copy step and the
                // post-upgrade path.
                bool Ethernet = DVR.IsConnectionType(DVRConnection.ConnectionType.Ethernet);
                // check for card in attached device
                if (!Ethernet && !DVR.CFCardPresent)
                {
                    MessageBox.Show(this, rmStrings.GetString("MessageBox7.Text1") + "\n\n" + rmStrings.GetString("MessageBox7.Text2") + "\n" + rmStrings.GetString("MessageBox7.Text3"), rmStrings.GetString("MessageBox7.Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    DialogResult dlgResult = MessageBox.Show(this, rmStrings.GetString("MessageBox8.Text1") + "\n\n" + rmStrings.GetString("MessageBox8.Text2"), rmStrings.GetString("MessageBox8.Caption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    // Only Yes continues; No and Cancel both leave without changes.
                    if ((dlgResult != DialogResult.Cancel) && (dlgResult != DialogResult.No))
                    {
                        // File Browser
                        uxOpenFileDialog.Title = rmStrings.GetString("uxOpenFileDialog.Title1");
                        uxOpenFileDialog.Filter = rmStrings.GetString("uxOpenFileDialog.Filter1") + @" (*.bin)|*.bin";
                        if (uxOpenFileDialog.ShowDialog(this) != DialogResult.Cancel)
                        {
                            // store this for after upgrade
                            upgradeFile = uxOpenFileDialog.FileName;
                            // cancel video file time calculation (if in progress) as we are about to yank the device on safe removal
                            uxBackgroundWorker.CancelAsync();
                            // change cursor
                            Application.UseWaitCursor = true;
                            // DoEvents lets the wait cursor appear before the copy and upgrade
                            // block the UI thread.
                            Application.DoEvents();
                            // copy to device dependent upon mode
                            if (Ethernet || !DVR.DiskConfigFile || CopyUpgradeFileToCFCard(DVR))
                            {
                                // The condition above short-circuits: Ethernet or a device without
                                // a disk configuration file skips the card copy, while otherwise
                                // the file must reach the card first. Upgrade then receives the
                                // Ethernet flag to choose how to send the file.
                                if (!DVR.Upgrade(upgradeFile, Ethernet))
                                {
                                    // On failure the cursor is restored before the error box so
                                    // the user can work with it.
                                    Application.UseWaitCursor = false;
                                    MessageBox.Show(this, rmStrings.GetString("MessageBox10.Text1") + "\n\n", rmStrings.GetString("MessageBox10.Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    // if RS232 or USBCom in Native mode the DVR changes to a drive, so wait for the drive to appear
                                    // for Ethernet we wait for boot (LED on)
                                    if (DVR.DiskConfigFile)
                                    {
                                        // changed back to mass storage mode so we need to wait for card to appear
                                        SafeRemoval(DVR.Device);
                                        // change cursor back to show it is available
                                        Application.UseWaitCursor = false;
                                        // show power cycle following eject
                                        PowerCycleForm PowerForm = new PowerCycleForm();
                                        PowerForm.Text = rmStrings.GetString("PowerCycleForm.Text2");
                                        PowerForm.ShowDialog(this);
                                        PowerForm.Dispose();
                                    }
                                    else
                                    {
                                        // USBCom in enhanced mode needs to wait for device drive
                                        if (!Ethernet)
                                        {
                                            // set the current app state to waiting for card reader
                                            Globals.SetState(OperationState.WaitingForCFCardReader);
                                            // store serial number of device we are waiting for
                                            upgradeSN = DVR.Device.SerialNumber;
                                        }
                                        // RS232 or Ethernet continue to wait for power cycle
                                        else
                                        {
                                            // change cursor back to show it is available
                                            Application.UseWaitCursor = false;
                                            // For Ethernet the connection is shut down, keyed by
                                            // the selected device text, while the recorder power
                                            // cycles.
                                            conManager.Shutdown(DVR, uxDevice.Text);
                                        }
                                    }
                                }
                            }
                            else
                                Application.UseWaitCursor = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ejects a USB mass storage device, keeping the caller's wait cursor state and restoring
        /// it at the end. If the first eject fails, the user is told and an info form is shown for
        /// five seconds, then the eject is tried once more.
        /// </summary>
        private void SafeRemoval(USBLib.USBDevice device)
        {
            // busy records whether a wait cursor was already on, so nested use, as in
            // CompleteUpgrade, ends in the same cursor state it began with.
            Boolean busy = Application.UseWaitCursor;
            Application.UseWaitCursor = true;
            Application.DoEvents();
            // errNum is filled by Eject through the out parameter.
            uint errNum = 0;
            // Attempt to eject
            if (!device.Eject(out errNum))
            {
                Application.UseWaitCursor = false;
                Application.DoEvents();
                MessageBox.Show(this, rmStrings.GetString("MessageBox11.Text1") + "\n" + rmStrings.GetString("MessageBox11.Text2") +
                                      "\n" + rmStrings.GetString("MessageBox11.Text3"), rmStrings.GetString("MessageBox11.Caption"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                // show a dialog to let the user know we're processing their request but still busy
                InfoForm Info = new InfoForm();
                Info.Text = rmStrings.GetString("InfoForm.Text1");
                Info.uxInfo.Text = rmStrings.GetString("InfoForm.Text2");
                // The wait cursor goes back on for the pause, after the message box that turned it
                // off.
                Application.UseWaitCursor = true;
                Info.Show(this);
                // DoEvents paints the info form before the thread sleeps; without it the form
                // would stay blank for the whole pause.
                Application.DoEvents();

                // Blocks the UI thread for 5000 ms before the second eject attempt.
                Thread.Sleep(5000);
                Info.Close();
                device.Eject(out errNum);
                Application.UseWaitCursor = false;
            }
            // Restores the cursor state captured on entry and repaints.
            Application.UseWaitCursor = busy;
            Application.DoEvents();
        }

        /// <summary>
        /// Saves the selected device's configuration to a .cfg file picked by the user. The chosen
        /// path is stored in settings before writing. The unsaved-changes indicator is cleared only
        /// when the export succeeds and the app is offline.
        /// </summary>
        private void uxExport_Click(object sender, EventArgs e)
        {
            DVRConnection DVR = null;
            // check for a selected device
            if (GetSelectedDevice(ref DVR))
            {
                // File Browser
                uxSaveFileDialog.Title = rmStrings.GetString("uxSaveFileDialog.Title1");
                uxSaveFileDialog.Filter = rmStrings.GetString("uxSaveFileDialog.Filter1") + @" (*.cfg)|*.cfg";
                uxSaveFileDialog.DefaultExt = "cfg";
                // As the existing note says, this selects the first filter.
                uxSaveFileDialog.FilterIndex = 0;       // first filter
                uxSaveFileDialog.FileName = string.Empty;
                // The first export starts in the user's documents folder; later exports reopen the
                // last folder and file name used.
                if (string.IsNullOrEmpty(Globals.Settings.LastUsedConfiguration)) 
                    uxSaveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                else
                {
                    uxSaveFileDialog.InitialDirectory = Path.GetDirectoryName(Globals.Settings.LastUsedConfiguration);
                    uxSaveFileDialog.FileName = Path.GetFileName(Globals.Settings.LastUsedConfiguration);
                }
                if (uxSaveFileDialog.ShowDialog(this) != DialogResult.Cancel)
                {
                    // store this for next start up
                    Globals.Settings.LastUsedConfiguration = uxSaveFileDialog.FileName;
                    // The path is saved even if the export below fails.
                    Globals.Settings.Save();
                    // transfer values from the UI to DVRConfigFile - *don't* separate this from the Export function!
                    UIToConfig(DVR.CfgFile);
                    // configure device
                    if (!DVR.Export(uxSaveFileDialog.FileName))
                        MessageBox.Show(this, rmStrings.GetString("MessageBox12.Text1"), rmStrings.GetString("MessageBox12.Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // indicate that edits have been saved
                    else if (Globals.Mode.Equals(OperationModes.Offline))
                    {
                        // The saved indicator is cleared only in offline mode, and only when the
                        // export above succeeded.
                        CfgModified = false;
                        // The indicator is refreshed from CfgModified after the flag is cleared.
                        UpdateSaveIndicator();
                    }
                }
            }
        }

        /// <summary>
        /// Loads a .cfg file. With no selected device a new DVRConnection receives the file.
        /// Offline, a successful import replaces all connections with one entry named "Offline" and
        /// selects it, which reloads the UI; files from the USB disk connection type are refused
        /// offline. Online, the file only fills the UI fields.
        /// </summary>
        private void uxImport_Click(object sender, EventArgs e)
        {
            DVRConnection DVR = null;
            // check for a selected device
            if (!GetSelectedDevice(ref DVR)) DVR = new DVRConnection();
            // File Browser
            uxOpenFileDialog.Title = rmStrings.GetString("uxOpenFileDialog.Title2");
            uxOpenFileDialog.Filter = rmStrings.GetString("uxOpenFileDialog.Filter2") + @" (*.cfg)|*.cfg";
            uxOpenFileDialog.DefaultExt = "cfg";
            uxOpenFileDialog.FilterIndex = 0;       // first filter
            uxOpenFileDialog.FileName = string.Empty;
            // The last configuration path is reused only if that file still exists; otherwise the
            // dialog opens in the documents folder.
            if ((!string.IsNullOrEmpty(Globals.Settings.LastUsedConfiguration)) && (File.Exists(Globals.Settings.LastUsedConfiguration)))
            {
                uxOpenFileDialog.InitialDirectory = Path.GetDirectoryName(Globals.Settings.LastUsedConfiguration);
                uxOpenFileDialog.FileName = Path.GetFileName(Globals.Settings.LastUsedConfiguration);
            }
            else uxOpenFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (uxOpenFileDialog.ShowDialog(this) != DialogResult.Cancel)
            {
                // store this for next start up
                Globals.Settings.LastUsedConfiguration = uxOpenFileDialog.FileName;
                // The chosen path is saved before the import runs, whatever the import result.
                Globals.Settings.Save();
                // transfer values from the XML file to the UI
                if (DVR.Import(uxOpenFileDialog.FileName))
                {
                    if (Globals.Mode.Equals(OperationModes.Offline))
                    {
                        // this may be a configuration for a USB connected device but the firmware version is unknown
                        // because we don't know the firmware version so we don't know whether calibration data should also be present
                        if (DVR.IsConnectionType(DVRConnection.ConnectionType.USBDisk))
                        {
                            // we can't use this configuration if it originated from an old USB connected version and we are off line
                            MessageBox.Show(this, "Sorry, this version of configuration file may only\nbe imported when a DVR is connected.\n\nPlease connect the DVR to the PC and try again\nor select a newer configuration file.", @"Old Version Import File", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            // remove any remaining connections
                            lock (conManager.Connections)
                            {
                                conManager.Connections.Clear();
                            }
                            conManager.AddConnection("Offline", DVR);
                            // The name added to the device list matches the key used in
                            // AddConnection just above.
                            uxDevice.Items.Add("Offline");
                            // The arguments passed to EnableControls select the offline control
                            // state before the selection change triggers loading.
                            EnableControls(true, false);
                            uxDevice.SelectedIndex = 0;  // will trigger a read to load UI
                        }
                    }
                    // Note: If this is used online it just loads the UI fields as some fields are not offline types
                    else
                    {
                        // import is true when config is being read from the file and translated into the UI
                        importing = true;
                        ConfigToUI(DVR.CfgFile);
                        importing = false;
                    }
                }
                else MessageBox.Show(this, rmStrings.GetString("MessageBox13.Text1"), rmStrings.GetString("MessageBox13.Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the overlay editor on the selected device's configuration. The form edits
        /// DVR.CfgFile itself, so after OK the dirty flag is copied from that object instead of
        /// being set to true.
        /// </summary>
        private void uxOverlay_Click(object sender, EventArgs e)
        {
            DVRConnection DVR = null;
            // check for a selected device
            if (GetSelectedDevice(ref DVR))
            {
                OverlayForm OvForm = new OverlayForm(DVR.CfgFile);
                if (OvForm.ShowDialog(this) == DialogResult.OK)
                {
                    // we need to configure a dirty flag to know when to write underlying data if it has been modified
                    // Used when exporting and for enabling the field.
                    CfgModified = DVR.CfgFile.IsModified;
                    UpdateSaveIndicator();
                }
                // Disposed whichever button closed the dialog.
                OvForm.Dispose();
            }
        }

        /// <summary>
        /// The window is already painted when the USB notification setup and the device scan start,
        /// which can take time.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            // allow application to complete initial drawing
            Application.DoEvents();
            InitializeConnections();
        }

        /// <summary>
        /// Registers for USB device notifications, marks the configuration modified on user edits,
        /// binds the settings kept between sessions and scans for recorders.
        /// </summary>
        private unsafe void InitializeConnections()
        {
            // The filter is built on the stack and passed by address, which with sizeof is why
            // this method is unsafe.
            _DEV_BROADCAST_DEVICEINTERFACE_NAME filter = new _DEV_BROADCAST_DEVICEINTERFACE_NAME();
            filter.dbcc_size = sizeof(_DEV_BROADCAST_DEVICEINTERFACE_NAME);
            filter.dbcc_devicetype = 5; // DBT_DEVTYP_DEVICEINTERFACE
            filter.dbcc_classguid = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED"); // GUID_DEVINTERFACE_USB_DEVICE
            // Device arrival and removal messages are sent to this window's handle; the last
            // argument 0 selects window-handle delivery. The returned handle is kept in
            // hDevNotify.
            hDevNotify = Module1.RegisterDeviceNotificationW(Handle.ToPointer(), &filter, 0);

            foreach (TabPage page in tabControl1.TabPages)
            {
                // Each tab's controls get change handlers through InstallEventHandler, so user
                // edits mark the configuration modified.
                InstallEventHandler(page.Controls);
            }

            // OnPropertyChanged writes to Globals.Settings as soon as the control value changes,
            // not when focus leaves.
            tabControl1.DataBindings.Add("SelectedIndex", Globals.Settings, "TabSelectedIndex", true, DataSourceUpdateMode.OnPropertyChanged);
            uxFileCounterStart.DataBindings.Add("Value", Globals.Settings, "FileCounterStart", true, DataSourceUpdateMode.OnPropertyChanged);
            uxSaveTo.DataBindings.Add("Text", Globals.Settings, "CFCardDownloadDirectory", true, DataSourceUpdateMode.OnPropertyChanged);

            // A one-second timer. SynchronizingObject makes Clock_Elapsed run on the UI thread,
            // and adding it to components disposes it with the form.
            System.Timers.Timer clock = new System.Timers.Timer(1000);
            clock.SynchronizingObject = this;
            clock.Elapsed += new System.Timers.ElapsedEventHandler(Clock_Elapsed);
            components.Add(clock);
            clock.Start();

            // The initial device scan is run with null arguments and false.
            ShowConnectedDevices(null, null, false);
        }

        /// <summary>
        /// Opens the four-to-one configuration dialog for the selected device with the current
        /// camera count. The device controller must open first and is closed again after the
        /// dialog, whatever the result.
        /// </summary>
        private void uxFourOne_Click(object sender, EventArgs e)
        {
            DVRConnection DVR = null;
            if (GetSelectedDevice(ref DVR) && DVR.Controller.Open())
            {
                Four2OneCfgForm CfgForm = new Four2OneCfgForm(DVR, numberOfCameras);
                if (CfgForm.ShowDialog(this) == DialogResult.OK)
                {
                    // we need to configure a dirty flag to know when to write underlying data if it has been modified
                    // Used when exporting and for enabling the field.
                    CfgModified = DVR.CfgFile.IsModified;
                    UpdateSaveIndicator();
                }
                CfgForm.Dispose();
                DVR.Controller.Close();
            }
        }

        /// <summary>
        /// Switches the selected device into card reader mode and closes the application on
        /// success. Unsaved changes trigger a Yes/No/Cancel prompt, and only Yes goes on; if the
        /// switch fails, the cursor is restored and the app stays open.
        /// </summary>
        private void uxCardReader_Click(object sender, EventArgs e)
        {
            DVRConnection DVR = null;
            if (GetSelectedDevice(ref DVR))
            {
                // inform user if modifications are saved with this operation
                if (CfgModified)
                {
                    DialogResult decision = MessageBox.Show(this, @"Configuration changes have been made that have not been saved. " + 
                        "Changes will be lost!" +
                        "\n\n" + @"Are you sure you want to switch into card reader mode?", "Configuration Modified", MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question);
                    if ((decision == DialogResult.Cancel) || (decision == DialogResult.No)) return;
                }
                Cursor = Cursors.WaitCursor;
                // switch device to mass storage mode
                if (DVR.SwitchToCardReaderMode()) Close();      // we're switching to mass storage mode so quit the app
                else Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Rereads the card values for the selected device with a wait cursor; DoEvents shows the
        /// cursor before the blocking read.
        /// </summary>
        private void uxRefresh_Click(object sender, EventArgs e)
        {
            DVRConnection DVR = null;
            if (GetSelectedDevice(ref DVR))
            {
                Cursor = Cursors.WaitCursor;
                Application.DoEvents();
                // Update cf card values
                UpdateCFCardInfo(DVR, true);
                Cursor = Cursors.Default;
            }
        }

        private void uxCalibrateG_Click(object sender, EventArgs e)
        {
            DVRConnection DVR = null;
            // Calibration runs only over a serial connection; the message appears only if it
            // succeeds, and failures are silent.
            if (GetSelectedDevice(ref DVR) && DVR.IsSerialConnection && DVR.CalibrateGSensors())
            {
                MessageBox.Show(this, @"G sensor offsets zeroed.", @"Calibrate G Sensors", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Owner-draws the orientation list, whose items are Image objects, each stretched to fill
        /// its item bounds. Index -1 has no item, so only the background is drawn.
        /// </summary>
        private void uxOrientation_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index > -1)
            {
                Image orientImage = (Image)uxOrientation.Items[e.Index];
                Rectangle imageRect = e.Bounds;
                e.Graphics.DrawImage(orientImage, imageRect);
                e.DrawFocusRectangle();
            }
        }

        private void uxOrientation_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Every item is sized from the first image in uxPlaneImages, so that list must hold at
            // least one image and all images are treated as the same size.
            e.ItemHeight = uxPlaneImages.Images[0].Height;
            e.ItemWidth = uxPlaneImages.Images[0].Width;
        }

        private void uxVideoFilePrefix_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typed characters are limited to letters and underscore; control keys such as
            // Backspace still pass, while digits, spaces and punctuation are dropped by marking
            // the key handled.
            if (!Char.IsControl(e.KeyChar) && !Char.IsLetter(e.KeyChar) && e.KeyChar != '_') e.Handled = true;
        }

        #region Metadata Grid
        /// <summary>
        /// Builds the metadata recorder grid bound through uxRecBindingSource to a new
        /// MetaChannelList, with three columns: a read-only channel name, a record check box and a
        /// sample rate chosen from fixed values. NoChangeUpdate is set for the whole setup and
        /// cleared at the end.
        /// </summary>
        private void InitRecorderGrid()
        {
            NoChangeUpdate = true;
            // These rates are the only choices in the Rate (Hz) combo column; a bound SampleRate
            // outside this list makes DataGridView raise a DataError for that cell.
            ushort[] sourceRates = { 1, 2, 5, 10, 20, 50, 100, 200, 500 };
            // A new list replaces any earlier metaChannels, and the binding source is pointed at
            // it.
            metaChannels = new MetaChannelList();
            uxRecBindingSource.DataSource = metaChannels;
            // Automatic columns are off, so only the three columns added below appear.
            uxRecorderGrid.AutoGenerateColumns = false;
            uxRecorderGrid.DataSource = uxRecBindingSource;
            // text box
            DataGridViewTextBoxColumn tbChannel = new DataGridViewTextBoxColumn();
            // DataPropertyName links each column to a property of the list items: ChName, Recorded
            // and SampleRate.
            tbChannel.DataPropertyName = "ChName";
            tbChannel.Name = "Channel";
            tbChannel.ReadOnly = true;
            tbChannel.SortMode = DataGridViewColumnSortMode.Automatic;
            tbChannel.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            tbChannel.MinimumWidth = 90;
            tbChannel.FillWeight = 200F;
            uxRecorderGrid.Columns.Add(tbChannel);
            // whether to record
            DataGridViewCheckBoxColumn chbRecord = new DataGridViewCheckBoxColumn();
            chbRecord.DataPropertyName = "Recorded";
            chbRecord.Name = "Record";
            chbRecord.SortMode = DataGridViewColumnSortMode.Automatic;
            chbRecord.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            chbRecord.MinimumWidth = 50;
            chbRecord.FillWeight = 100F;
            uxRecorderGrid.Columns.Add(chbRecord);
            // source rate
            DataGridViewComboBoxColumn cbRate = new DataGridViewComboBoxColumn();
            cbRate.DataSource = sourceRates;
            cbRate.DataPropertyName = "SampleRate";
            cbRate.Name = "Rate (Hz)";
            cbRate.SortMode = DataGridViewColumnSortMode.Automatic;
            cbRate.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            cbRate.MinimumWidth = 50;
            cbRate.FillWeight = 100F;
            uxRecorderGrid.Columns.Add(cbRate);

            NoChangeUpdate = false;
        }

        private void uxRecBindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Grid edits reach Control_ValueChanged, which flags changes, only when the firmware
            // supports metadata.
            if (Globals.VersionSupports(VersionFeature.Metadata)) Control_ValueChanged(sender, e);
        }

        private void uxRecorderGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Check box and combo cells normally hold their value until the cell loses focus;
            // committing on the dirty event pushes the change to the binding source at once and
            // raises ListChanged.
            uxRecorderGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Makes a single click on an editable combo cell start editing and drop the list open,
        /// instead of needing extra clicks.
        /// </summary>
        private void uxRecorderGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.ColumnIndex >= 0) && (e.RowIndex >= 0))
            {
                DataGridViewColumn column = uxRecorderGrid.Columns[e.ColumnIndex];
                if (column != null && column.GetType() == typeof(DataGridViewComboBoxColumn))
                {
                    if (!uxRecorderGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly)
                    {
                        uxRecorderGrid.BeginEdit(false);
                        // EditingControl can be null if BeginEdit did not start editing, so its
                        // type is checked before opening the drop-down.
                        if (uxRecorderGrid.EditingControl != null && uxRecorderGrid.EditingControl.GetType() == typeof(DataGridViewComboBoxEditingControl))
                        {
                            (uxRecorderGrid.EditingControl as DataGridViewComboBoxEditingControl).DroppedDown = true;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Searches the ChName values for text using the button caption as state: "Find" searches
        /// from the first row, and "Find Next" from the row after the current position. A hit moves
        /// the position there and sets "Find Next"; a miss shows a message and resets to "Find" so
        /// the next search starts from the top.
        /// </summary>
        private void FindGridChannel(string text)
        {
            // We could have used Find("ChName", text) here but it wouldn't let us search from a position past the beginning of the list.
            // So we've trusted the ListFindInfo route even if it's a bit more complicated.
            ListFindInfo findInfo = new ListFindInfo();
            if (uxFindNextChannel.Text == @"Find") findInfo.start = 0;
            else findInfo.start = uxRecBindingSource.Position + 1;
            findInfo.text = text;
            // The ListFindInfo object is handed as the key to the underlying list's search, which
            // returns the matching row or -1.
            int row = uxRecBindingSource.Find("ChName", findInfo);
            if (row > -1)
            {
                uxRecBindingSource.Position = row;
                uxFindNextChannel.Text = @"Find Next";
            }
            else
            {
                MessageBox.Show(@"Channel not found!", @"Find Channel", MessageBoxButtons.OK, MessageBoxIcon.Information);
                uxFindNextChannel.Text = @"Find";
            }
        }

        private void uxFindNextChannel_Click(object sender, EventArgs e)
        {
            // Each click continues the search from the state left in the button caption by
            // FindGridChannel.
            FindGridChannel(uxFindChannel.Text);
        }

        private void uxFindChannel_TextChanged(object sender, EventArgs e)
        {
            // The search button is usable only while there is text, and any edit restarts the
            // search from the first row.
            uxFindNextChannel.Enabled = !string.IsNullOrEmpty(uxFindChannel.Text);
            // reset find
            uxFindNextChannel.Text = @"Find";
        }

    }
}
