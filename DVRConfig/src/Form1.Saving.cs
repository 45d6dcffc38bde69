/*
 * Writes edited recorder configurations back to their devices and keeps the form consistent while
 * the user edits them. InstallEventHandler wires the controls it finds to Control_ValueChanged.
 * That handler confirms changes that remove dependent channels or need an immediate write, then
 * copies the UI into the selected device's ConfigFile through UIToConfig and updates CfgModified
 * and the save indicator. SaveConfigurations runs ValidConfiguration first, which may unlock
 * features from a pincode, then saves each chosen connection and starts either a reboot progress
 * form or a power-cycle dialog. The selected device is looked up again from selDevice through
 * conManager on each use rather than held between calls. The handlingChange flag is shared by
 * these methods so that control changes they make themselves are not handled a second time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

using StackLtd.Framework;
using StackLtd.Windows.Forms;


namespace DVRConfig 
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Application settings and the connection list are saved before any prompt, so they are
        /// kept even when the close is then cancelled. In Normal mode, Yes saves every device, No
        /// closes without saving, and Cancel keeps the form open through e.Cancel. In Offline mode
        /// the choice is passed to ExportConfiguration. In any other mode, or when nothing is
        /// modified, the form closes with no prompt.
        /// </summary>
        private void Form1_FormClosing(System.Object sender, FormClosingEventArgs e)
        {
            ((ApplicationSettingsBase)Globals.Settings).Save();
            conManager.Export();
            DVRConnection dvr = null;
            bool modified = false;
            // The scan stops at the first connection whose file is modified. Serial numbers that
            // conManager cannot resolve are skipped.
            foreach (string Sno in uxDevice.Items)
            {
                // The && short-circuits, so dvr is dereferenced only after the lookup has filled
                // it.
                if (conManager.FindConnectionBySerialNumber(Sno, ref dvr) && dvr.CfgFile.IsModified)
                {
                    modified = true;
                    break;
                }
            }

            if (modified)
            {
                if (Globals.Mode.Equals(OperationModes.Normal))
                {
                    DialogResult dialogResult = MessageBox.Show(this, string.Concat(rmStrings.GetString("MessageBox3.Text1"), "\n", rmStrings.GetString("MessageBox3.Text2")), rmStrings.GetString("MessageBox3.Caption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dialogResult != DialogResult.Cancel)
                    {
                        if (dialogResult == DialogResult.Yes)
                        {
                            SaveConfigurations(true);
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
                else if (Globals.Mode.Equals(OperationModes.Offline))
                {
                    e.Cancel = ExportConfiguration(true);
                }
            }
        }

        /// <summary>
        /// Returns true only when the user picks Cancel, and that button is offered only when
        /// cancel is true. The closing handler uses the result to abort the close. Yes and No both
        /// return false.
        /// </summary>
        private bool ExportConfiguration(bool cancel)
        {
            MessageBoxButtons buttons;

            if (cancel == false)
            {
                buttons = MessageBoxButtons.YesNo;
            }
            else
            {
                buttons = MessageBoxButtons.YesNoCancel;
            }

            DialogResult dlgResult = MessageBox.Show(
                this,
                "Do you want to export the modified\nconfiguration to disk?",
                rmStrings.GetString("MessageBox3.Caption"),
                buttons,
                MessageBoxIcon.Question);

            switch (dlgResult)
            {
                case DialogResult.Yes:
                    {
                        // PerformClick runs uxExport's Click handlers synchronously, so the export
                        // goes through the same code as a user click and finishes before this
                        // method returns.
                        uxExport.PerformClick();
                    }
                    break;
                case DialogResult.Cancel:
                    {
                        return true;
                    }
            }

            return false;
        }

        private void GetNewVideoHeight(int curVal, ref ushort start, ref ushort end)
        {
            // The height is taken before end is clamped, so the original window height is kept. If
            // end is below start, the ushort cast wraps to a large value and the branch below sets
            // start to 0.
            ushort height = (ushort)(end - start);

            // Value 0 is PAL, the input being left, so the window is fitted to NTSC: it is clamped
            // to MAX_HEIGHT_NTSC and keeps its height if it fits; otherwise it starts at 0. Example:
            // with an NTSC maximum of 480, start 100 and end 576 become start 4 and end 480.
            if (curVal == 0)
            {
                if (end > MAX_HEIGHT_NTSC)
                {
                    end = (ushort)MAX_HEIGHT_NTSC;
                }
                if (height <= MAX_HEIGHT_NTSC)
                {
                    start = (ushort)(end - height);
                }
                else
                {
                    start = 0;
                }
            }
            else
            {
                // For any other input value, only an end that sits exactly at the NTSC maximum is
                // moved to the PAL maximum, and start is left as it is. A full window
                // 0..MAX_HEIGHT_NTSC therefore becomes 0..MAX_HEIGHT_PAL, while an end below the
                // maximum is kept.
                if (end == MAX_HEIGHT_NTSC)
                {
                    end = (ushort)(MAX_HEIGHT_PAL);
                }
            }
        }

        /// <summary>
        /// Refits the vertical input and output windows of cameras 0 to 3 and writes the results
        /// back into cfg.Params as decimal strings. The start and end locals are reused across
        /// every read and every camera.
        /// </summary>
        private void FixVideoHeight(int curVal, ConfigFile cfg)
        {
            string startKey = string.Empty;
            string outEndKey = string.Empty;
            ushort start = 0;
            ushort end = 0;
            for (int i = 0; i < 4; i++)
            {
                startKey = string.Format("sk_cam_{0}_in_y_start", i);
                // The in_y_start key decides the whole camera: when it is absent, neither the
                // input nor the output window of that camera is touched.
                if (cfg.GetParam(startKey, ref start, 0))
                {
                    string inEndKey = string.Format("sk_cam_{0}_in_y_end", i);
                    cfg.GetParam(inEndKey, ref end, 0);

                    GetNewVideoHeight(curVal, ref start, ref end);

                    cfg.Params[startKey] = start.ToString();
                    cfg.Params[inEndKey] = end.ToString();

                    startKey = string.Format("sk_cam_{0}_out_y_start", i);
                    cfg.GetParam(startKey, ref start, 0);
                    outEndKey = string.Format("sk_cam_{0}_out_y_end", i);
                    cfg.GetParam(outEndKey, ref end, 0);

                    GetNewVideoHeight(curVal, ref start, ref end);

                    cfg.Params[startKey] = start.ToString();
                    cfg.Params[outEndKey] = end.ToString();
                }
            }
        }

        /// <summary>
        /// Reports whether any channel of the category is referenced by the file's GFX parameters,
        /// by metaChannels or by alarmList. The checks short-circuit in that order. The enable
        /// handlers call this before disabling a source, to decide whether to warn.
        /// </summary>
        private bool CategoryUsed(ConfigFile cfgFile, string category)
        {
            if (cfgFile.IsGFXParamUsed(category) ||
                metaChannels.CategoryUsed(category) ||
                alarmList.CategoryUsed(category))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Acts as the common change handler for the wired controls. It does nothing while
        /// handlingChange is set or NoChangeUpdate is true. For a radio button, only the one that
        /// becomes checked is handled, so switching a group is processed once rather than once for
        /// each button.
        /// </summary>
        private void Control_ValueChanged(System.Object sender, System.EventArgs e)
        {
            DVRConnection dvr = null;

            // Every early return below clears handlingChange first. If it were left set, all later
            // edits would be ignored.
            if (!handlingChange && !NoChangeUpdate)
            {
                if (sender.GetType() != typeof(RadioButton) || ((RadioButton)sender).Checked)
                {
                    handlingChange = true;
                    dvr = null;
                    bool saveAll = false;

                    GetSelectedDevice(ref dvr);
                    // The video-input check needs at least one camera and a resolved device.
                    if (numberOfCameras > 0 && dvr != null)
                    {
                        if (sender.Equals(uxVideoInput1) || sender.Equals(uxVideoInput2))
                        {
                            // The stored sk_video_input must be a decimal integer, or int.Parse
                            // throws. It is compared with the index of the checked button in the
                            // uxVideoInput group.
                            int previousInput = int.Parse(dvr.CfgFile.CurrentParam("sk_video_input"));
                            int checkedInput = GetCheckedRadioButton(uxVideoInput);

                            if (previousInput != checkedInput)
                            {
                                // When online, any answer other than Yes restores the previous
                                // radio button and abandons the change. Yes sets saveAll, so the
                                // write happens at the end of this handler. In Offline mode the
                                // heights are refitted without a prompt.
                                if (!Globals.Mode.Equals(OperationModes.Offline))
                                {
                                    DialogResult dialogResult = MessageBox.Show(this, "Changing the Video Input requires that the configuration be\n" + "written immediately to the DVR before any other changes are made.\n\n" + "Do you want to continue with the Video Input change?", "Write Configuration Required", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                    if (dialogResult != DialogResult.Yes)
                                    {
                                        // Checking the button again raises CheckedChanged, but
                                        // handlingChange is still true, so that nested call
                                        // returns at once.
                                        CheckRadioButton(uxVideoInput, previousInput);
                                        handlingChange = false;
                                        return;
                                    }
                                    saveAll = true;
                                }

                                // previousInput is the video input that was in effect before the
                                // change, not the newly checked one. The heights are fitted using
                                // that value.
                                FixVideoHeight(previousInput, dvr.CfgFile);
                            }
                        }
                    }

                    // The GPS, G sensor and CAN blocks follow one pattern. Unchecking a source
                    // whose category is in use asks first. Declining re-checks the box and
                    // returns. Accepting removes that category's GFX parameters and refreshes the
                    // alarms. The data recorder is refreshed whether the box was turned on or off.
                    if (sender.Equals(uxEnableGPS) && dvr != null)
                    {
                        if (!uxEnableGPS.Checked && CategoryUsed(dvr.CfgFile, "GPS Receiver (DVR)"))
                        {
                            DialogResult dialogResult = MessageBox.Show(this, "Disabling the GPS receiver will delete any\n" + "GPS channels used in the Text Overlay,\n" + "Data Recorder and Alarms functions.\n\n" + "Do you want to continue?", "GPS Channels in Use", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                            if (dialogResult != DialogResult.Yes)
                            {
                                uxEnableGPS.Checked = true;
                                handlingChange = false;
                                return;
                            }
                            dvr.CfgFile.RemoveGFXParams("GPS Receiver (DVR)");
                            RefreshAlarms(dvr.CfgFile);
                        }
                        RefreshDataRecorder(dvr.CfgFile);
                    }

                    // Same pattern as GPS, for the "G Sensors (DVR)" category.
                    if (sender.Equals(uxEnableGSensors) && dvr != null)
                    {
                        if (!uxEnableGSensors.Checked && CategoryUsed(dvr.CfgFile, "G Sensors (DVR)"))
                        {
                            DialogResult dialogResult = MessageBox.Show(this, "Disabling the G Sensors will delete the\n" + "G Sensor channels used in the Text Overlay,\n" + "Data Recorder and Alarms functions.\n\n" + "Do you want to continue?", "G Sensor Channels in Use", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                            if (dialogResult != DialogResult.Yes)
                            {
                                uxEnableGSensors.Checked = true;
                                handlingChange = false;
                                return;
                            }
                            dvr.CfgFile.RemoveGFXParams("G Sensors (DVR)");
                            RefreshAlarms(dvr.CfgFile);
                        }
                        RefreshDataRecorder(dvr.CfgFile);
                    }

                    // Same pattern, for "CAN Bus Channels". Because the sender is uxEnableCAN, the
                    // branch below then updates the lap marker channels.
                    if (sender.Equals(uxEnableCAN) && dvr != null)
                    {
                        if (!uxEnableCAN.Checked && CategoryUsed(dvr.CfgFile, "CAN Bus Channels"))
                        {
                            DialogResult dialogResult = MessageBox.Show(this, "Disabling the CAN will delete the\n" + "CAN channels used in the Text Overlay," + "Data Recorder and Alarms functions.\n\n" + "Do you want to continue?", "CAN Channels in Use", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                            if (dialogResult != DialogResult.Yes)
                            {
                                uxEnableCAN.Checked = true;
                                handlingChange = false;
                                return;
                            }
                            dvr.CfgFile.RemoveGFXParams("CAN Bus Channels");
                            RefreshAlarms(dvr.CfgFile);
                        }
                        RefreshDataRecorder(dvr.CfgFile);
                    }

                    // The three-way chain picks one action. The Ethernet channel list is synced
                    // into the file. Senders other than the CAN box and uxCANSource may reset the
                    // lap conditions. The CAN box and uxCANSource rebuild the lap marker channels.
                    if (sender.Equals(ethernetChannels) && dvr != null)
                    {
                        dvr.CfgFile.SyncEthernetChannels(ethernetChannels);
                        RefreshAlarms(dvr.CfgFile);
                        RefreshDataRecorder(dvr.CfgFile);
                    }
                    else if (!sender.Equals(uxEnableCAN) && !sender.Equals(uxCANSource))
                    {
                        // Only the lap marker radio button that became checked refills the
                        // condition list, and it always selects its first entry.
                        if (sender.Equals(uxLapMarkerSwitch))
                        {
                            if (uxLapMarkerSwitch.Checked)
                            {
                                SetLapConditions(false, 0);
                            }
                        }
                        else if (sender.Equals(uxLapMarkerCanbus) && uxLapMarkerCanbus.Checked)
                        {
                            SetLapConditions(true, 0);
                        }
                    }
                    else if (dvr != null)
                    {
                        UpdateLapMarkerChannels(dvr.CfgFile);
                    }

                    // This also runs with no selected device, as when a save or factory reset has
                    // just disconnected it.
                    ModifyControls(dvr == null ? null : dvr.CfgFile);

                    // The device is looked up again instead of testing dvr. UIToConfig runs only
                    // when selDevice still resolves to a connection, and CfgModified then follows
                    // that device's IsModified flag.
                    if (GetSelectedDevice(ref dvr))
                    {
                        UIToConfig(dvr.CfgFile);
                        CfgModified = dvr.CfgFile.IsModified;
                        UpdateSaveIndicator();
                    }

                    // The recording-time estimate is refreshed for the video bitrate buttons and
                    // uxRecBindingSource on any change, and for uxEnableAudio on any change. The
                    // quality and audio bitrate senders refresh it only when checked; they are
                    // cast to RadioButton, so they must be radio buttons. Other senders leave the
                    // estimate as it is.
                    if (!sender.Equals(uxVideoBitrate1) && !sender.Equals(uxVideoBitrate2) && !sender.Equals(uxRecBindingSource))
                    {
                        if (!sender.Equals(uxRecQuality1) && !sender.Equals(uxRecQuality2) && !sender.Equals(uxRecQuality3) && !sender.Equals(uxRecQuality4) && !sender.Equals(uxRecQuality5) && !sender.Equals(uxRecQuality6) && !sender.Equals(uxRecQuality7) && !sender.Equals(uxRecQuality8) && !sender.Equals(uxRecQuality9) && !sender.Equals(uxRecQuality10) && !sender.Equals(uxRecBitrate1) && !sender.Equals(uxRecBitrate2))
                        {
                            if (sender.Equals(uxEnableAudio))
                            {
                                UpdateRecordingTimes();
                            }
                        }
                        else if (((RadioButton)sender).Checked)
                        {
                            UpdateRecordingTimes();
                        }
                    }
                    else
                    {
                        UpdateRecordingTimes();
                    }

                    handlingChange = false;

                    // The save runs after handlingChange is cleared, so control events raised
                    // during the save are not suppressed by the flag. SaveConfigurations(false)
                    // writes only the device named in uxDevice.
                    if (saveAll)
                    {
                        SaveConfigurations(false);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the lap marker's conditions for a CAN channel or the record switch and selects one.
        /// </summary>
        private void SetLapConditions(bool canbus, int selected)
        {
            // The list is cleared before it is refilled, so switching between switch and CAN
            // conditions never mixes the two sets. The selected argument must index one of the
            // three items.
            uxLapCondition.Items.Clear();
            string[] items = canbus ? new string[]
            {
                "Increment",
                "Decrement",
                "Value Change"
            } : new string[]
            {
                "Switch Closed",
                "Switch Open",
                "Switch Change"
            };
            uxLapCondition.Items.AddRange(items);
            uxLapCondition.SelectedIndex = selected;
        }

        /// <summary>
        /// A zero features value changes nothing, not even Globals.FeatureFlags. Otherwise the
        /// flags are stored, and the controls of each option that Globals.Features reports are
        /// enabled and checked. No option is ever disabled here. Setting Checked raises the usual
        /// change events.
        /// </summary>
        private void EnableFeatures(uint features)
        {
            if (features != 0u)
            {
                Globals.FeatureFlags = features;
                if (Globals.Features(Globals.FEATURE_FLAG_GPS_20HZ | Globals.FEATURE_FLAG_GPS_5HZ))
                {
                    uxEnableGPS.Enabled = true;
                    uxEnableGPS.Checked = true;
                }
                if (Globals.Features(Globals.FEATURE_FLAG_CAN_ENABLE))
                {
                    // firstUnlock is true only when the CAN box was both disabled and unchecked.
                    // The protocol default of index 1 is applied only then, so a protocol the user
                    // already chose is not overwritten by later validations.
                    bool firstUnlock = !uxEnableCAN.Enabled && !uxEnableCAN.Checked;
                    uxEnableCAN.Enabled = true;
                    uxSTProtocol.Enabled = true;
                    uxEnableCAN.Checked = true;
                    if (firstUnlock)
                    {
                        uxSTProtocol.SelectedIndex = 1;
                    }
                }
                if (Globals.Features(Globals.FEATURE_FLAG_CAN_PTS))
                {
                    uxCANPTS.Enabled = true;
                    uxCANPTS.Checked = true;
                }
            }
        }

        /// <summary>
        /// Returns false with a message in msg and focus on the offending control. An ECU protocol
        /// needs a source. An empty pincode is accepted. A non-empty pincode must pass Valid and
        /// decrypt to this unit's serial number and modelIndex, and only then are its features
        /// unlocked.
        /// </summary>
        private bool ValidConfiguration(ref string msg)
        {
            if (IsECUProtocol && string.IsNullOrEmpty(uxCANSource.Text))
            {
                msg = "Please select an ECU protocol source!";
                ActiveControl = uxCANSource;
                return false;
            }
            uint features = 0u;
            byte model = 0;
            uint sn = 0u;
            if (!string.IsNullOrEmpty(uxPincode.Text))
            {
                if (!ProductKeys.DVRPincode.Valid(uxPincode.Text))
                {
                    msg = "Invalid pincode supplied!";
                    ActiveControl = uxPincode;
                    return false;
                }
                ProductKeys.DVRPincode.Decrypt(uxPincode.Text, ref sn, ref model, ref features);

                // uxDVRSerialNo must hold an unsigned decimal number, or uint.Parse throws here
                // instead of returning a message.
                if (sn == uint.Parse(uxDVRSerialNo.Text) && model == modelIndex)
                {
                    EnableFeatures(features);
                }
                else
                {
                    msg = "Invalid pincode supplied!";
                    ActiveControl = uxPincode;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// When saveAll is true, every listed device that conManager resolves is saved. When it is
        /// false, only the device whose serial equals uxDevice.Text is saved. The serial numbers
        /// are copied into an array first, so the loop works on a fixed snapshot of the list.
        /// </summary>
        private void SaveConfigurations(bool saveAll)
        {
            DVRConnection dvr = null;
            string array = null;
            array = string.Empty;
            if (!ValidConfiguration(ref array))
            {
                MessageBox.Show(this, array, "Validation Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                dvr = null;
                Cursor = Cursors.WaitCursor;
                // CancelAsync only sets the worker's cancellation flag. Work such as GetVideoTime
                // checks that flag between files.
                uxBackgroundWorker.CancelAsync();
                string[] serialNumbers = new string[uxDevice.Items.Count];
                uxDevice.Items.CopyTo(serialNumbers, 0);
                bool diskConfigSaved = false;
                bool failed = false;
                string Sno = null;
                for (int i = 0; i < serialNumbers.Length; i++)
                {
                    Sno = serialNumbers[i];
                    if (conManager.FindConnectionBySerialNumber(Sno, ref dvr) && (saveAll || uxDevice.Text.Equals(Sno)))
                    {
                        if (dvr.DiskConfigFile)
                        {
                            diskConfigSaved = true;
                        }
                        if (Factory && !string.IsNullOrEmpty(dvr.CfgFile.CurrentSerialNumber))
                        {
                            // In factory mode the serial is padded to twelve digits and split into
                            // three four-digit ids. For example, 123456789 becomes 000123456789,
                            // which gives sk_id_2 0001, sk_id_1 2345 and sk_id_0 6789. ulong.Parse
                            // throws on a serial that is not numeric.
                            string paddedSerial = string.Format("{0:000000000000}", ulong.Parse(dvr.CfgFile.CurrentSerialNumber));
                            dvr.CfgFile.Params["sk_id_2"] = paddedSerial.Substring(0, 4);
                            dvr.CfgFile.Params["sk_id_1"] = paddedSerial.Substring(4, 4);
                            dvr.CfgFile.Params["sk_id_0"] = paddedSerial.Substring(8, 4);
                        }
                        dvr.CfgFile.Params["sk_config_sw_version"] = uxProductVersion.Text;
                        string daylightSaving;
                        // The value is 1 when the PC's clock is in daylight saving time at the
                        // moment of the save, and 0 otherwise.
                        if (DateTime.Now.IsDaylightSavingTime())
                        {
                            daylightSaving = "1";
                        }
                        else
                        {
                            daylightSaving = "0";
                        }
                        dvr.CfgFile.Params["sk_gps_time_zone"] = daylightSaving;
                        // decimal.ToUInt16 throws OverflowException for a counter start outside
                        // 0..65535. On the first failed save the loop stops, and Sno keeps that
                        // serial for the message. Devices saved earlier in the loop stay saved.
                        if (!dvr.Save(uxResetCounter.Checked, decimal.ToUInt16(uxFileCounterStart.Value), false))
                        {
                            failed = true;
                            break;
                        }
                        // bootingIP takes the configured static address, so with several Ethernet
                        // devices the last one saved wins. If the address changes, the old
                        // connection is dropped.
                        if (dvr.IsConnectionType(DVRConnection.ConnectionType.Ethernet))
                        {
                            bootingIP = dvr.CfgFile.Params["sk_static_ip"];
                            if (dvr.CfgFile.Params["sk_static_ip"] != dvr.EthernetConnectionInfo.IPAddr)
                            {
                                conManager.Disconnect(dvr.EthernetConnectionInfo.IPAddr);
                            }
                        }
                        // SafeRemoval runs on disk-config devices only after their file has been
                        // written.
                        if (dvr.DiskConfigFile)
                        {
                            SafeRemoval(dvr.Device);
                        }
                    }
                }
                // After a failure CfgModified is left set, so the indicator still shows unsaved
                // changes.
                if (failed)
                {
                    Cursor = Cursors.Default;
                    MessageBox.Show(this, rmStrings.GetString("MessageBox4.Text1") + "\n\n" + rmStrings.GetString("MessageBox4.Text2") + Sno, rmStrings.GetString("MessageBox4.Caption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                CfgModified = false;
                UpdateSaveIndicator();
                uxResetCounter.Checked = false;
                Cursor = Cursors.Default;
                // If any saved device used a disk config file, only the power-cycle dialog is
                // shown, even when other saved devices are directly connected.
                if (!diskConfigSaved)
                {
                    ProgressForm.Start(this, "Rebooting DVR ...", 34);
                }
                else
                {
                    PowerCycleForm powerCycleForm = new PowerCycleForm();
                    powerCycleForm.ShowDialog(this);
                    if (powerCycleForm != null)
                    {
                        powerCycleForm.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// For an Ethernet connection the card reader button is hidden and the link is shown. For
        /// other connections the button is visible and is enabled only outside Offline mode.
        /// </summary>
        private void EnableCardReaderButton(DVRConnection dvr)
        {
            uxCardReader.Enabled = (!Globals.Mode.Equals(OperationModes.Offline) && !dvr.IsConnectionType(DVRConnection.ConnectionType.Ethernet));
            uxCardReader.Visible = !dvr.IsConnectionType(DVRConnection.ConnectionType.Ethernet);
            uxCardReaderLink.Visible = dvr.IsConnectionType(DVRConnection.ConnectionType.Ethernet);
        }

        /// <summary>
        /// Shows the modified text in red or the saved text in green, following CfgModified. It
        /// then re-applies the card reader controls for the selected device, if one resolves.
        /// </summary>
        private void UpdateSaveIndicator()
        {
            string text;
            if (CfgModified == true)
            {
                text = rmStrings.GetString("uxSaveIndicator.Text1");
            }
            else
            {
                text = rmStrings.GetString("uxSaveIndicator.Text2");
            }
            uxSaveIndicator.Text = text;
            Color foreColor;
            if (CfgModified == true)
            {
                foreColor = Color.Red;
            }
            else
            {
                foreColor = Color.Green;
            }
            uxSaveIndicator.ForeColor = foreColor;
            DVRConnection dvr = null;
            if (GetSelectedDevice(ref dvr))
            {
                EnableCardReaderButton(dvr);
            }
        }

        /// <summary>
        /// Matching uses the exact runtime type, so subclasses of these controls are not wired.
        /// Only GroupBoxes are searched recursively; controls inside other containers are not
        /// reached. Calling this twice on the same controls would subscribe them twice. TrackBar
        /// uses Scroll, which fires for user moves but not when Value is set in code.
        /// </summary>
        private void InstallEventHandler(Control.ControlCollection container)
        {
            foreach (Control control in container)
            {
                Type type = control.GetType();
                // A GroupBox without children matches none of the branches below and is skipped.
                if (control.HasChildren && type == typeof(GroupBox))
                {
                    InstallEventHandler(control.Controls);
                }
                else if (type == typeof(RadioButton))
                {
                    ((RadioButton)control).CheckedChanged += Control_ValueChanged;
                }
                else if (type == typeof(CheckBox))
                {
                    ((CheckBox)control).CheckedChanged += Control_ValueChanged;
                }
                else if (type == typeof(NumericUpDown))
                {
                    ((NumericUpDown)control).ValueChanged += Control_ValueChanged;
                }
                else if (type == typeof(TrackBar))
                {
                    ((TrackBar)control).Scroll += Control_ValueChanged;
                }
                else if (type == typeof(TextBox))
                {
                    ((TextBox)control).TextChanged += Control_ValueChanged;
                }
                else if (type == typeof(MaskedTextBox))
                {
                    ((MaskedTextBox)control).TextChanged += Control_ValueChanged;
                }
                else if (type == typeof(ComboBox))
                {
                    ((ComboBox)control).SelectedIndexChanged += Control_ValueChanged;
                }
                else if (type == typeof(NumericTextBox))
                {
                    ((NumericTextBox)control).TextChanged += Control_ValueChanged;
                }
                else if (type == typeof(TimeSpanControl))
                {
                    ((TimeSpanControl)control).ValueChanged += Control_ValueChanged;
                }
                else if (type == typeof(IPAddressControl))
                {
                    ((IPAddressControl)control).FieldChanged += IPAddressControl_FieldChanged;
                }
            }
        }

        /// <summary>
        /// Passes the form itself as sender. In Control_ValueChanged no sender-specific branch
        /// matches, so only the common steps run: ModifyControls, UIToConfig, the save indicator,
        /// and the lap-condition check that matches nothing.
        /// </summary>
        private void IPAddressControl_FieldChanged(object sender, FieldChangedEventArgs e)
        {
            Control_ValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// For a serial connection, the recorder formats its card after the user confirms; any
        /// answer other than Yes returns before the card info refresh. Otherwise the system format
        /// dialog opens for the card's drive, whose number comes from the first letter of its name
        /// counted from 'A', so a card at E:\ gives 4. After either path the card info is refreshed
        /// with its cache cleared.
        /// </summary>
        private unsafe void uxFormatDrive_Click(object sender, System.EventArgs e)
        {
            DVRConnection dvr = null;
            if (GetSelectedDevice(ref dvr))
            {
                uxBackgroundWorker.CancelAsync();
                if (dvr.IsSerialConnection)
                {
                    if (MessageBox.Show(this, "Contents of the CF Card will be lost!\n\nAre you sure you want to format the card?", "Format Compact Flash Card", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                    {
                        return;
                    }
                    Cursor = Cursors.WaitCursor;
                    bool formatted = dvr.FormatCFCard();
                    Cursor = Cursors.Default;
                    if (formatted)
                    {
                        MessageBox.Show("CF card formatted!", "Compact Flash Card Format", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show("CF card format failed!", "Compact Flash Card Format", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    if (dvr.CFCard != null)
                    {
                        IntPtr handle = Handle;
                        Module1.SHFormatDrive((HWND__*)handle.ToPointer(), (uint)(dvr.CFCard.Name[0] - 'A'), 65535u, 1u);
                    }
                }
                UpdateCFCardInfo(dvr, true);
            }
        }

        /// <summary>
        /// ReadVideoOnCard runs before any cache clear and ReadCFCardContents runs after it. The
        /// recording-time estimate is recomputed last, after both card reads.
        /// </summary>
        private void UpdateCFCardInfo(DVRConnection dvr, bool clear)
        {
            ReadVideoOnCard(dvr);
            if (clear)
            {
                dvr.ClearCFCardCache();
            }
            ReadCFCardContents(dvr);
            UpdateRecordingTimes();
        }

        /// <summary>
        /// Save(true, 0, true) is the reset path: the counter is reset with a start of 0 and no
        /// pincode validation is done. A missing selected device and a failed save show the same
        /// error. For Ethernet, bootingIP keeps the current address, not a configured static
        /// address.
        /// </summary>
        private void uxFactoryReset_Click(System.Object sender, System.EventArgs e)
        {
            DVRConnection dvr = null;
            if (MessageBox.Show(this, rmStrings.GetString("MessageBox5.Text1") + "\n\n" + rmStrings.GetString("MessageBox5.Text2"), rmStrings.GetString("MessageBox5.Caption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                dvr = null;
                bool found = GetSelectedDevice(ref dvr);
                // Whether the device uses a disk config file is read before the save, and this
                // value later chooses between the reboot progress form and the power-cycle dialog.
                bool diskConfig = found && dvr.DiskConfigFile;

                if (found && dvr.Save(true, 0, true))
                {
                    CfgModified = false;
                    UpdateSaveIndicator();
                    uxResetCounter.Checked = false;
                    // The recorder reboots and comes back on its address, where the connection
                    // manager connects it again.
                    if (dvr.IsConnectionType(DVRConnection.ConnectionType.Ethernet))
                    {
                        bootingIP = dvr.EthernetConnectionInfo.IPAddr;
                    }
                    if (!diskConfig)
                    {
                        ProgressForm.Start(this, "Rebooting DVR ...", 34);
                    }
                    else
                    {
                        SafeRemoval(dvr.Device);
                        PowerCycleForm powerCycleForm = new PowerCycleForm();
                        powerCycleForm.Text = rmStrings.GetString("PowerCycleForm.Text1");
                        powerCycleForm.ShowDialog(this);
                        if (powerCycleForm != null)
                        {
                            powerCycleForm.Dispose();
                        }
                    }
                }
                else
                {
                    MessageBox.Show(this, rmStrings.GetString("MessageBox6.Text"), rmStrings.GetString("MessageBox6.Caption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Every matching path under Path is listed up front, so cancellation cannot interrupt the
        /// listing itself. Only MPEG-2 files outside a "$RECYCLE.BIN" folder are counted. On
        /// cancellation, the durations summed so far are returned.
        /// </summary>
        private TimeSpan GetVideoTime(BackgroundWorker worker, string Path)
        {
            string[] files = Directory.GetFiles(Path, "*.m??", SearchOption.AllDirectories);
            TimeSpan result = default(TimeSpan);
            foreach (string file in files)
            {
                if (worker.CancellationPending)
                {
                    break;
                }
                if (VideoFile.IsMPEG2File(file) && file.IndexOf("$RECYCLE.BIN") == -1)
                {
                    TimeSpan videoDuration = VideoFile.GetVideoDuration(file);
                    result += videoDuration;
                }
            }
            return result;
        }

        private void uxSetDateTime_Click(object sender, EventArgs e)
        {
            DVRConnection DVR = null;
            // The recorder's clock is set to the PC's, as a save does it.
            if (GetSelectedDevice(ref DVR))
            {
                // A non-serial connection uses Command.SetDate. A serial connection opens the
                // controller, sets the time and closes it. If the controller fails to open,
                // nothing happens and no message is shown.
                if (!DVR.IsSerialConnection)
                {
                    DVR.Command.SetDate();
                }
                else if (DVR.Controller.Open())
                {
                    DVR.Controller.SetDateTime();
                    DVR.Controller.Close();
                }
            }
        }

        /// <summary>
        /// Shows the PC's date and time and, while the Time tab is open, the selected recorder's.
        /// </summary>
        private void Clock_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            DVRConnection DVR = null;
            DateTime rtc = DateTime.MinValue;

            uxPCDate.Text = DateTime.Now.ToShortDateString();
            uxPCTime.Text = DateTime.Now.ToLongTimeString();
            // The recorder's clock is read only for a serial connection whose controller opens,
            // and only while no communication is running. Otherwise rtc stays at MinValue, and the
            // labels below show dashes.
            if (tabControl1.SelectedTab == tabTime && !commsBusy && GetSelectedDevice(ref DVR) && DVR.IsSerialConnection && DVR.Controller.Open())
            {
                DVR.Controller.GetDateTime(ref rtc);
                DVR.Controller.Close();
            }
            uxDVRDate.Text = rtc == DateTime.MinValue ? "--/--/--" : rtc.ToShortDateString();
            uxDVRTime.Text = rtc == DateTime.MinValue ? "--:--:--" : rtc.ToLongTimeString();
        }

        /// <summary>
        /// An empty selDevice returns false without a lookup. DVR holds a usable connection only
        /// when the result is true.
        /// </summary>
        private bool GetSelectedDevice(ref DVRConnection DVR)
        {
            return !string.IsNullOrEmpty(selDevice) && conManager.FindConnectionBySerialNumber(selDevice, ref DVR);
        }

        /// <summary>
        /// Estimates the free and total recording time from the card's free space and the combined
        /// metadata, audio and video bitrate. Video bitrate option 1 shows dashes. When there is no
        /// device, communication is busy, no card is present or the quality yields no bitrate, the
        /// labels keep their previous text.
        /// </summary>
        private void UpdateRecordingTimes()
        {
            if (GetCheckedRadioButton(uxVideoBitrate) == 1)
            {
                uxRecFree.Text = "--:--:--";
                uxRecTotal.Text = "--:--:--";
            }
            else
            {
                double videoBitrate = 0;
                TimeSpan freeTime = default(TimeSpan);
                object checkedRadioButtonData = GetCheckedRadioButtonData(uxRecQuality);
                if (checkedRadioButtonData != null && double.TryParse(checkedRadioButtonData.ToString(), out videoBitrate))
                {
                    // The quality button's data is scaled by 1048576, so a value of 2 gives
                    // 2,097,152.
                    videoBitrate = videoBitrate * 1048576;
                }
                double audioBitrate = 0.0;
                // Audio option 0 gives 131072 and option 1 gives 262144; any other index gives 0.
                // The rate is doubled for two channels and set to 0 when audio is disabled.
                switch (GetCheckedRadioButton(uxRecBitrate))
                {
                    case 0:
                        audioBitrate = 131072.0;
                        break;
                    case 1:
                        audioBitrate = 262144.0;
                        break;
                }
                if (!uxEnableAudio.Checked)
                {
                    audioBitrate = 0.0;
                }
                else if (uxChannels2.Checked)
                {
                    audioBitrate *= 2.0;
                }
                DVRConnection dvr = null;
                if (GetSelectedDevice(ref dvr) && !commsBusy && cfInfo.present && videoBitrate > 0.0)
                {
                    freeTime = default(TimeSpan);
                    try
                    {
                        double freeBits = cfInfo.freeSpace * 8.0;
                        // For example, 1 GiB free is 8,589,934,592 bits. Divided by 2,228,224
                        // (video 2,097,152 plus mono audio 131,072, with no metadata) that gives
                        // about 3855.06 seconds, shown as 01:04:15.
                        freeTime = TimeSpan.FromSeconds(freeBits / (GetMetadataBitrate() + (audioBitrate + videoBitrate)));
                        // The milliseconds component is subtracted before the time is formatted.
                        TimeSpan subSeconds = TimeSpan.FromMilliseconds(freeTime.Milliseconds);
                        freeTime -= subSeconds;
                        uxRecFree.Text = freeTime.ToString();
                        TimeSpan totalTime = freeTime + UsedTime;
                        uxRecTotal.Text = totalTime.ToString();
                    }
                    catch (OverflowException)
                    {
                        return;
                    }
                }
            }
        }
    }
}
