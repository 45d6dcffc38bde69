/*
 * Tracks DVR units attached over USB or as drives, and keeps the device selector, the status text
 * and which controls are usable in step with them. WndProc turns volume and device-interface
 * change notifications into calls to ShowConnectedDevices. That method rescans USB, updates the
 * shared connection manager, rebuilds the uxDevice list and picks which entry to select. Selecting
 * an entry runs uxDevice_SelectedIndexChanged, which reads the model index, adjusts the video and
 * recording controls, and then loads that connection's configuration into the form. EnableControls
 * and SetRepairMode decide which buttons can be used, and a group of helpers reads and sets radio
 * buttons inside group boxes by tab index or by tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Reflection;
using USBLib;

namespace DVRConfig
{
    public partial class Form1 : Form
    {
        /*** eR3 Buffer Memory Value = (67,233,832 - Plugin Size) * (4 / 5) 
               eR3p Buffer Memory Value = (251,273,536 - Plugin Size) ***/

        protected override void WndProc(ref Message m)
        {
            // Only device-change messages and the custom reload message are acted on here. Every
            // message, including these two, still reaches base.WndProc at the end of the method.
            if (m.Msg == 0x0219) // WM_DEVICECHANGE)
            {
                // WParam holds the event code. Only the arrival and removal-complete codes are
                // handled; any other code falls through the switch with no rescan.
                switch (m.WParam.ToInt32())
                {
                    case 0x8000: // DBT_DEVICEARRIVAL:
                    case 0x8004: // DBT_DEVICEREMOVALCOMPLETE:
                        {
                            unsafe
                            {
                                // LParam points at the broadcast header. Its dbch_devicetype
                                // decides whether the same block is read as a volume notice or
                                // reinterpreted as a device-interface notice with a trailing name.
                                _DEV_BROADCAST_HDR* hdr = (_DEV_BROADCAST_HDR*)m.LParam.ToInt32();

                                if (hdr->dbch_devicetype == 2)//DBT_DEVTYP_VOLUME
                                {
                                    // The unit mask holds one bit per drive letter, and the
                                    // integer part of its base-2 log gives the bit position. For
                                    // example, a mask of 0x10 gives log2 = 4, so the letter is 'A'
                                    // + 4 = 'E' and driveName is "E:". If several bits are set,
                                    // truncation picks the highest one.
                                    char drive = (char)(int)Math.Log((uint)hdr->dbcv_unitmask, 2);
                                    string driveName = (char)('A' + drive) + ":";

                                    if (m.WParam.ToInt32() == 0x8000)
                                    {
                                        DriveInfo drInfo = new DriveInfo(driveName);

                                        // Arrivals are handled when the volume reports itself as
                                        // Fixed, or as Removable as a card reader does. Any other
                                        // drive type is ignored on arrival.
                                        if (drInfo.DriveType == DriveType.Fixed || drInfo.DriveType == DriveType.Removable)
                                        {
                                            Trace.TraceInformation("Drive arrival {0}", driveName);

                                            // The drive name is passed with Removal false, so the
                                            // rescan can reselect the DVR whose configuration
                                            // drive or CF card has this letter.
                                            ShowConnectedDevices(driveName, null, false);

                                            //CF card upgrade
                                            if (Globals.IsState(OperationState.WaitingForCFCardReader))
                                            {
                                                // When an upgrade is waiting for a CF card reader, a
                                                // newly arrived fixed or removable drive is treated
                                                // as that reader, and the upgrade is finished right
                                                // after the rescan has registered it.
                                                CompleteUpgrade();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        DriveInfo drInfo = new DriveInfo(driveName);

                                        // On removal, every drive type except CD-ROM starts a
                                        // rescan that first drops the connection tied to that
                                        // drive letter.
                                        if (drInfo.DriveType != DriveType.CDRom)
                                        {
                                            Trace.TraceInformation("Drive removal {0}", driveName);
                                            ShowConnectedDevices(driveName, null, true);
                                        }
                                    }
                                }
                                else if (hdr->dbch_devicetype == 5)//DBT_DEVTYP_DEVICEINTERFACE
                                {
                                    _DEV_BROADCAST_DEVICEINTERFACE_NAME* name = (_DEV_BROADCAST_DEVICEINTERFACE_NAME*)hdr;
                                    string devName;
                                    // The name starts after 32 bytes of fixed fields. The
                                    // remaining bytes are halved because each character takes two
                                    // bytes; for example, a dbch_size of 132 gives (132 - 32) >> 1
                                    // = 50 characters.
                                    int nameLen = (hdr->dbch_size - 32) >> 1;

                                    // Get device name from event
                                    devName = Marshal.PtrToStringAuto((IntPtr)(name->dbcc_name), nameLen);
                                    // The name is converted to upper case with backslashes so that
                                    // the VID/PID test below matches regardless of case, and so
                                    // that ShowConnectedDevices can search this string for a
                                    // device's InstanceID.
                                    devName = devName.Replace('#', '\\').ToUpper();

                                    // This builds the text "VID_1FBD&PID_0004". Only interface
                                    // names that contain it are treated as DVR units, and any
                                    // other USB device is ignored.
                                    string DVRIdent = string.Format("VID_{0:X4}&PID_{1:X4}", 0x1FBD, 0x0004);

                                    if (devName.IndexOf(DVRIdent) > -1)
                                    {
                                        if (m.WParam.ToInt32() == 0x8004) //DBT_DEVICEREMOVALCOMPLETE
                                        {
                                            Trace.TraceInformation("Device removal {0}", devName);
                                            // The interface name goes in as DeviceName with no
                                            // drive, so the removal is looked up by device name
                                            // instead of drive letter.
                                            ShowConnectedDevices(null, devName, true);
                                        }
                                        else
                                        {
                                            Trace.TraceInformation("Device arrival {0}", devName);
                                            // On arrival, the interface name lets the rescan
                                            // select the unit whose InstanceID appears in it.
                                            ShowConnectedDevices(null, devName, false);
                                        }
                                    }
                                }
                            }

                        }
                        break;
                }
            }
            else if (m.Msg == (int)msgReload)
            {
                // The custom reload message acts like a click on Load, but only while that button
                // is enabled. In offline mode or with controls disabled, it does nothing.
                if (uxLoad.Enabled)
                    uxLoad.PerformClick();
            }

            base.WndProc(ref m);
        }

        private void uxExit_Click(object sender, EventArgs e)
        {
            // Close runs the form's normal closing sequence, the same as the window's own close
            // button.
            Close();
        }

        private void uxURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            uxURL.LinkVisited = true;
            // Process.Start hands the link text to the shell, which opens it with the default
            // handler for that kind of address.
            System.Diagnostics.Process.Start(uxURL.Text);
        }

        /// <summary>
        /// Rescans the devices and updates the device list
        /// </summary>
        /// <param name="DriveName">Name of the drive to be removed from the connectionlist</param>
        /// <param name="DeviceName">Name of the device to be removed from the connectionlist</param>
        /// <param name="Removal">Whether the drive is to be removed from the connectionlist</param>
        private void ShowConnectedDevices(string DriveName, string DeviceName, bool Removal)
        {
            DVRConnection DVR = null;
            string SerialNumber = null;
            string sSelectedDVR = null;
            List<USBDevice> Devices = null;
            bool bProgressStarted = false;
            string driveNameRemoved = null;

            // DoEvents below lets the message loop run, so a device-change message can call back
            // into this method. The flag turns that nested call into a no-op instead of a second,
            // overlapping scan.
            if (Module1.showingConnectedDevices == false) // set this bit so that we don't reenter
            {
                Module1.showingConnectedDevices = true;
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    // The status text is shown only when a unit was already connected and never
                    // while a CF card reader is awaited. DoEvents repaints it before the slow scan
                    // starts.
                    if (!Globals.IsState(OperationState.WaitingForCFCardReader))
                    {
                        if (connected)
                        {
                            uxProgramStatus.Text = "Reading Configuration...";
                            Application.DoEvents();
                        }
                    }

                    // The current selection is remembered first, so the same unit can be selected
                    // again after the list is rebuilt.
                    sSelectedDVR = uxDevice.Text;
                    DVR = null;
                    driveNameRemoved = string.Empty;

                    // Remove specified Drive/Device from the connectionlist
                    if (Removal)
                    {
                        // A drive letter takes precedence over a device name when both are given.
                        // When neither is set, nothing is removed, even though Removal is true.
                        if (!string.IsNullOrEmpty(DriveName))
                            conManager.RemoveConnectionByDriveName(DriveName, ref driveNameRemoved);
                        else if (!string.IsNullOrEmpty(DeviceName))
                            conManager.RemoveConnectionByDeviceName(DeviceName, ref driveNameRemoved);
                    }


                    // The USB scan runs after the removal, so the unit just removed is no longer
                    // expected among the connections it is compared with.
                    Devices = USB.GetConnectedDevices();

                    // Offline mode is chosen only when there are no connections left and no USB
                    // devices at all. Anything else switches to Normal below.
                    if ((conManager.Connections.Count == 0) && (Devices.Count == 0))
                    {
                        Globals.Mode.Set(OperationModes.Offline);
                    }
                    else
                    {
                        // remove the loaded configuration from the connection list before setting a new mode
                        if (CfgModified && Globals.Mode.Equals(OperationModes.Offline))
                        {
                            // Before the offline entry is discarded, edits made while offline that
                            // are still unsaved are exported through ExportConfiguration(false).
                            if (conManager.FindConnectionBySerialNumber("Offline", ref DVR))
                            {
                                // If no device connected, ask user to save config
                                if(Globals.Mode.Equals (OperationModes.Offline))
                                    ExportConfiguration(false);
                            }
                        }

                        // The placeholder connection keyed "Offline" is removed whether or not it
                        // held edits, and then the mode becomes Normal.
                        conManager.RemoveConnectionBySerialNumber("Offline");
                        DVR = null;

                        Globals.Mode.Set(OperationModes.Normal);
                    }

                    bProgressStarted = false;

                    foreach (USBDevice usbDev in Devices)
                    {
                        ushort usModelNumber = 0;

                        // A device whose serial number cannot be decoded is skipped entirely. The
                        // decoded SerialNumber is the key in the connection manager and the text
                        // shown in uxDevice.
                        if (Globals.DecodeSerialNumber(usbDev.SerialNumber, ref usModelNumber, ref SerialNumber))
                        {
                            // Setting connected makes later scans show the "Reading
                            // Configuration..." text.
                            connected = true;

                            // Serial number connection already exists
                            if (conManager.FindConnectionBySerialNumber(SerialNumber, ref DVR))
                            {
                                // Skip removals and Ethernet connections
                                if (Removal || DVR.IsConnectionType(DVRConnection.ConnectionType.Ethernet))
                                {
                                    continue; // loop back
                                }

                                // An existing USB entry receives the freshly enumerated device
                                // object, and its configuration is reloaded with the second
                                // argument true, unlike the false used for new connections.
                                DVR.Device = usbDev;
                                CheckLoadConfiguration(DVR, true, SerialNumber);
                            }
                            else
                            {
                                // Create new serial number
                                if (!Globals.IsState(OperationState.WaitingForCFCardReader))
                                {
                                    uxProgramStatus.Text = "Reading Configuration...";
                                    Application.DoEvents();
                                }
                                DVR = new DVRConnection(usbDev);
                                // The connection is registered before its configuration is read,
                                // so it appears in the list even if CheckLoadConfiguration then
                                // fails. While a CF card reader is awaited, the && short-circuit
                                // skips that read altogether and the entry can still be selected.
                                conManager.AddConnection(SerialNumber, DVR);

                                // Skip if the configuration could not be loaded or the device is being removed
                                if ((!Globals.IsState(OperationState.WaitingForCFCardReader) &&
                                    !CheckLoadConfiguration(DVR, false, SerialNumber)) || Removal)
                                {
                                    continue; // loop back

                                }
                            }

                            // Select last drive card was detected on
                            if (!string.IsNullOrEmpty(DriveName) && (usbDev.Disks.Count > 0))
                            {
                                // Only the first character is compared. For example, a DriveName
                                // of "E:" matches a CfgDrive named "E:\", and that unit becomes
                                // the one to select.
                                if ((DVR.CfgDrive != null) && !string.IsNullOrEmpty(DVR.CfgDrive.Name) &&
                                    (DVR.CfgDrive.Name[0] == DriveName[0]))
                                {
                                    sSelectedDVR = SerialNumber;
                                }
                                else if ((usbDev.Disks.Count == 1) &&
                                    !string.IsNullOrEmpty(DVR.CFCard.Name) &&
                                    DVR.CFCard.Name[0] == DriveName[0])
                                {
                                    // The CF card name is consulted only when the device exposes
                                    // exactly one disk.
                                    sSelectedDVR = SerialNumber;
                                }
                            }
                            // Select last device card was detected on
                            else if (!string.IsNullOrEmpty(DeviceName) && (DeviceName.IndexOf(DVR.Device.InstanceID) > -1))
                            {
                                // DeviceName comes from WndProc's converted interface name. The
                                // unit is chosen when its InstanceID appears anywhere inside that
                                // name.
                                sSelectedDVR = SerialNumber;
                            }
                        }
                    }

                    // Update device list panel in a threadsafe way
                    Monitor.Enter(conManager.Connections);
                    // The keys and the count are both read while Connections is locked, so the
                    // array and iCount agree even if another thread changes the collection.
                    string[] serialNumbers = new string[conManager.Connections.Count];
                    conManager.Connections.Keys.CopyTo(serialNumbers, 0);
                    int iCount = conManager.Connections.Count;
                    Monitor.Exit(conManager.Connections);

                    // With no connections, selDevice is cleared so that the next selection change
                    // refreshes the form even if it shows the same text.
                    if (iCount == 0)
                        selDevice = string.Empty;

                    uxDevice.Items.Clear();
                    // The list is rebuilt from the snapshot, so removed entries disappear and the
                    // selection has to be set again below.
                    uxDevice.Items.AddRange(serialNumbers);

                    if (!Globals.IsState(OperationState.WaitingForCFCardReader))
                    {
                        // With no devices, this disables the tabs and clears the displayed text.
                        // During a CF card reader wait it is skipped, and the controls are left as
                        // they are.
                        EnableControls(uxDevice.Items.Count > 0, true);
                    }

                    if (uxDevice.Items.Count > 0)
                    {
                        if (!Globals.IsState(OperationState.WaitingForCFCardReader))
                        {
                            uxProgramStatus.Text = rmStrings.GetString("uxProgramStatus.Text2");

                            bProgressStarted = true;
                        }

                        // The remembered or matched serial number is selected only if it is still
                        // in the list; otherwise the first entry is used. Changing the selection
                        // runs uxDevice_SelectedIndexChanged, which loads that unit into the form.
                        if (!string.IsNullOrEmpty(sSelectedDVR) && (-1 != uxDevice.FindStringExact(sSelectedDVR)))
                            uxDevice.SelectedItem = sSelectedDVR;
                        else
                            uxDevice.SelectedIndex = 0;

                        // Controls are enabled only if a connection is found for the selected
                        // entry. resetText false keeps what the selection handler has just
                        // displayed.
                        EnableControls(GetSelectedDevice(ref DVR), false);
                    }

                    // A selected unit whose configuration failed to load switches the form into
                    // repair mode, which overrides the enablement set just above.
                    if (GetSelectedDevice(ref DVR) && DVR.LoadConfigFailed)
                    {
                        SetRepairMode();
                    }

                    // ProgressForm.Stop is called only when the ready status text was set above,
                    // that is, when there are entries and no CF card reader wait.
                    if (bProgressStarted)
                        ProgressForm.Stop();
                }
                finally
                {
                    // Every exit path ends here, so a scan that throws leaves later scans free to run.
                    this.Cursor = Cursors.Default;
                    Module1.showingConnectedDevices = false; // clear the bit set above
                }
            }
        }

        private void ResetDeviceText()
        {
            // This blanks every device readout, clears the selector and both info lists, and
            // empties the CF card grid. Recording times show --:--:-- instead of zero.
            uxProgramStatus.Text = rmStrings.GetString("uxProgramStatus.Text1");
            uxDevice.Text = "";
            uxDevice.SelectedIndex = -1;
            uxVolume.Text = "";
            uxCapacity.Text = "";
            uxUsedSpace.Text = "";
            uxFreeSpace.Text = "";
            uxFormat.Text = "";
            uxRecUsed.Text = "--:--:--";
            uxRecFree.Text = "--:--:--";
            uxRecTotal.Text = "--:--:--";

            uxSaveIndicator.Text = "";
            uxConnectionInfo.Items.Clear();
            uxFeatureList.Items.Clear();

            uxCFCardGrid.RowCount = 0;
        }

        private void SetRepairMode()
        {
            // Put device in repair mode so the record and CF card settings can
            // be recovered
            EnableControls(false, false);
            // EnableControls runs first because it would otherwise overwrite these two buttons.
            // After it, only Load and Factory Reset can be used.
            uxLoad.Enabled = true;
            uxFactoryReset.Enabled = true;
            // Clearing CfgModified before the indicator update keeps a configuration that failed
            // to load from showing as unsaved.
            CfgModified = false;
            UpdateSaveIndicator();
        }

        /// <summary>
        /// Enables controls if there are devices to be selected
        /// </summary>
        /// <param name="enable">Enable controls</param>
        /// <param name="resetText">Signal events should reset text controls</param>
        private void EnableControls(bool enable, bool resetText)
        {
            // Each tab page follows enable, and disabling a page also disables every control on
            // it.
            foreach (TabPage tp in tabControl1.TabPages)
                tp.Enabled = enable;


            uxDevice.Enabled = enable;

            // In offline mode, the device actions stay off whatever enable says, and only Export
            // follows it. Text is cleared only when disabling is combined with resetText.
            if (Globals.Mode.Equals(OperationModes.Offline))
            {
                uxLoad.Enabled = false;
                uxSave.Enabled = false;
                uxFactoryReset.Enabled = false;
                uxFormatDrive.Enabled = false;
                uxUpgrade.Enabled = false;
                uxExport.Enabled = enable;

                if (!enable && resetText)
                    ResetDeviceText();
            }
            else
            {
                // Load, Save, Factory Reset and Export follow enable. Format and Upgrade are only
                // switched off here and are never switched on by this method.
                uxLoad.Enabled = enable;

                uxSave.Enabled = enable;
                uxFactoryReset.Enabled = enable;
                uxExport.Enabled = enable;

                if (!enable)
                {
                    if (resetText)
                        ResetDeviceText();

                    uxFormatDrive.Enabled = false;
                    uxUpgrade.Enabled = false;
                }
            }

        }

        private unsafe void Form1_Load(object sender, EventArgs e)
        {

            // DoubleBuffered is not public on DataGridView, so reflection sets it on uxCFCardGrid
            // to cut flicker while the grid redraws.
            typeof(DataGridView).InvokeMember(
    "DoubleBuffered",
    BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetProperty,
    null,
    uxCFCardGrid,
    new object[] { true }
    );

            // The pincode is checked against this serial number: it is edited in factory mode only.
            uxDVRSerialNo.ReadOnly = !Factory;

            // The recorder and alarm grids are set up before any device is scanned, since later
            // loads fill them with data.
            InitRecorderGrid();

            InitAlarmGrid();

            uxGSample.Items.AddRange(new string[] { "1.563", "3.125", "6.250", "12.500"});

            // Each image becomes one combo item, in the image list's order, so SelectedIndex 0
            // below picks the first image. Images[0] is used for sizing, so the list must hold at
            // least one image.
            foreach (Image img in uxPlaneImages.Images)
            {
                uxOrientation.Items.Add(img);
            }

            // Code to set the drop down height to an integral multiple of the item height
            uxOrientation.DropDownHeight = uxPlaneImages.Images[0].Height;
            // The width adds the scrollbar width to the image width, so the image is not clipped
            // when the drop-down shows a scrollbar.
            uxOrientation.DropDownWidth = uxPlaneImages.Images[0].Width + SystemInformation.VerticalScrollBarWidth;
            uxOrientation.Width = uxPlaneImages.Images[0].Width + SystemInformation.VerticalScrollBarWidth;
            // CB_SETITEMHEIGHT with wParam uint.MaxValue (-1 when read as a signed value) sets the
            // height of the selection field, so it matches the image height set on Height below.
            Module1.SendMessageW((HWND__*)uxOrientation.Handle.ToPointer(), 0x153 /* CB_SETITEMHEIGHT */, uint.MaxValue,
              uxPlaneImages.Images[0].Height);
            uxOrientation.Height = uxPlaneImages.Images[0].Height;

            uxOrientation.SelectedIndex = 0;

            // All controls start disabled with their text cleared, and they stay that way until a
            // device scan enables them.
            EnableControls(false, true);
        }

        private String ToMegaBytes(long Bytes)
        {
            double kb, mb, gb;

            // The thresholds switch units at 1000 of the smaller unit: 1048576000 is 1000 ×
            // 1048576 and 1024000 is 1000 × 1024. The factors are 1/2^30, 1/2^20 and 1/2^10, and
            // G3 keeps three significant digits.
            if (Bytes >= 1048576000)
            {
                // For example, 1,500,000,000 bytes × 2^-30 ≈ 1.397, which G3 shows as "1.4 GB".
                gb = Bytes * 9.313225746154785E-10;
                return gb.ToString("G3", CultureInfo.InvariantCulture) + " GB";
            }
            else if (Bytes >= 1024000)
            {
                // For example, 2,000,000 bytes × 2^-20 ≈ 1.907, shown as "1.91 MB".
                mb = Bytes * 9.5367431640625E-07;
                return mb.ToString("G3", CultureInfo.InvariantCulture) + " MB";
            }
            else
            {
                // For example, 1,000,000 bytes is below 1024000, so it is shown as 1,000,000 /
                // 1024 ≈ 976.56, which prints as "977 KB".
                kb = Bytes * 0.0009765625;
                return kb.ToString("G3", CultureInfo.InvariantCulture) + " KB";
            }
        }

        /// <summary>
        /// Selects the device to be displayed
        /// </summary>
        /// <param name="sender">The calling control</param>
        /// <param name="e">Parameters associated with the event</param>
        private void uxDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            DVRConnection DVR = null;

            // The form is refreshed only when the selected text differs from the device already
            // shown. Reselecting the same serial number after a rescan therefore does not reload
            // the form.
            if (string.IsNullOrEmpty(selDevice) || !selDevice.Equals(uxDevice.Text))
            {
                DVR = null;

                // The used recording time is cleared so that it does not carry over from the
                // previous unit.
                UsedTime = TimeSpan.Zero;

                // NoChangeUpdate stays true while this device's settings are pushed into the
                // controls, and it is cleared at the end even when no connection matches.
                NoChangeUpdate = true; //don't the item change update will be called (once) below

                selDevice = uxDevice.Text;


                // If no connection matches the text, only the fields reset above change, and the
                // form keeps the previous unit's settings.
                if (conManager.FindConnectionBySerialNumber(uxDevice.Text, ref DVR))
                {
                    if (DVR.IsConnectionType(DVRConnection.ConnectionType.Ethernet))
                    {
                        // The card reader tab is shown for Ethernet connections at position 1 and
                        // removed for others. The Contains checks prevent inserting it twice or
                        // removing it when it is absent.
                        if (!tabControl1.TabPages.Contains(tabCardReader))
                            tabControl1.TabPages.Insert(1, tabCardReader);
                    }
                    else
                    {
                        if (tabControl1.TabPages.Contains(tabCardReader))
                            tabControl1.TabPages.Remove(tabCardReader);
                    }

                    string modelSerialNumber = null;

                    // modelIndex is reset before the read, so it stays 0 if GetModelSerialNumber
                    // does not set it.
                    modelIndex = 0;
                    DVR.GetModelSerialNumber(ref modelIndex, ref modelSerialNumber);

                    // These two controls start disabled for every model, and only the cases below
                    // that enable uxIFrameOnly turn it back on.
                    uxVideoSource2.Enabled = false;
                    uxIFrameOnly.Enabled = false;

                    // numberOfCameras stays 0 unless a case sets it, and 0 disables uxFourOne
                    // further down.
                    numberOfCameras = 0;

                    // The PCB issue number rises with the model index. For example, modelIndex 20
                    // gives 4 and modelIndex 35 gives 5, while 16 or below keeps 3.
                    PCBIssueNo = 3;
                    modelNo = Globals.ModelNumberToString(modelIndex);

                    if (modelIndex >= 17)
                        PCBIssueNo = 4;

                    if (modelIndex >= 33)
                        PCBIssueNo = 5;



                    // Each case sets which recording-quality buttons, tagged "20", "15", "12" and
                    // "10", can be chosen, and whether the second bitrate and I-frame-only options
                    // can be used. Any index not listed changes none of these.
                    switch (modelIndex)
                    {
                        case 1:
                            uxVideoSource2.Checked = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            uxVideoBitrate2.Enabled = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", false);
                            EnableRecQuality("12", false);
                            EnableRecQuality("10", false);
                            break;
                        case 2:
                            uxVideoSource2.Checked = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            uxVideoBitrate2.Enabled = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", false);
                            EnableRecQuality("12", false);
                            EnableRecQuality("10", true);
                            break;
                        case 3:
                            uxVideoSource2.Checked = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            uxVideoBitrate2.Enabled = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", false);
                            EnableRecQuality("12", false);
                            EnableRecQuality("10", true);
                            break;
                        case 4:
                            uxVideoSource2.Enabled = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", false);
                            EnableRecQuality("12", false);
                            EnableRecQuality("10", false);
                            break;
                        case 5:
                            uxVideoSource2.Enabled = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            uxVideoBitrate2.Enabled = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", false);
                            EnableRecQuality("12", false);
                            EnableRecQuality("10", true);
                            break;
                        case 6:
                            uxVideoSource2.Enabled = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            break;
                        case 7:
                            uxVideoSource2.Enabled = false;
                            uxVideoBitrate2.Enabled = true;
                            uxIFrameOnly.Enabled = true;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            break;
                        // The empty cases leave the recording-quality buttons and uxVideoBitrate2
                        // as the previous selection left them, and numberOfCameras stays 0.
                        case 8:
                            break;
                        case 9:
                            break;
                        case 10:
                            break;
                        case 11:
                            break;
                        case 12:
                            break;
                        case 13:
                            break;
                        case 14:
                            break;
                        case 15:
                            break;
                        case 16:
                            break;
                        case 17:
                            uxVideoSource2.Checked = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            uxVideoBitrate2.Enabled = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", false);
                            EnableRecQuality("12", false);
                            EnableRecQuality("10", true);
                            numberOfCameras = 3;
                            break;
                        case 18:
                            uxVideoSource2.Checked = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            uxVideoBitrate2.Enabled = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", false);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 4;
                            break;
                        case 19:
                            uxVideoSource2.Enabled = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", false);
                            EnableRecQuality("12", false);
                            EnableRecQuality("10", true);
                            numberOfCameras = 3;
                            break;
                        case 20:
                            uxVideoSource2.Enabled = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            uxVideoBitrate2.Enabled = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", false);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 4;
                            break;
                        case 21:
                            uxVideoSource2.Enabled = false;
                            uxVideoBitrate2.Enabled = true;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 1;
                            break;
                        case 22:
                            uxVideoSource2.Enabled = false;
                            uxVideoBitrate2.Enabled = true;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 4;
                            break;
                        case 23:
                            uxVideoSource2.Enabled = false;
                            uxVideoBitrate2.Enabled = true;
                            uxIFrameOnly.Enabled = true;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 1;
                            break;
                        case 24:
                            uxVideoSource2.Enabled = false;
                            uxVideoBitrate2.Enabled = true;
                            uxIFrameOnly.Enabled = true;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 4;
                            break;
                        case 25:
                            uxVideoSource2.Enabled = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            uxVideoBitrate2.Enabled = false;
                            EnableRecQuality("20", false);
                            EnableRecQuality("15", false);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 1;
                            break;
                        case 26:
                            break;
                        case 27:
                            break;
                        case 28:
                            break;
                        case 29:
                            break;
                        case 30:
                            break;
                        case 31:
                            break;
                        case 32:
                            break;
                        case 33:
                            uxVideoSource2.Checked = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            uxVideoBitrate2.Enabled = false;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 3;
                            break;
                        case 34:
                            uxVideoSource2.Checked = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            uxVideoBitrate2.Enabled = false;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 4;
                            break;
                        case 35:
                            uxVideoSource2.Enabled = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            break;
                        case 36:
                            uxVideoSource2.Enabled = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 3;
                            break;
                        case 37:
                            uxVideoSource2.Enabled = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            uxVideoBitrate2.Enabled = false;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 1;
                            break;
                        case 38:
                            uxVideoSource2.Enabled = false;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            uxVideoBitrate2.Enabled = false;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 4;
                            break;
                        case 39:
                            uxVideoSource2.Enabled = false;
                            uxVideoBitrate2.Enabled = true;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 1;
                            break;
                        case 40:
                            uxVideoSource2.Enabled = false;
                            uxVideoBitrate2.Enabled = true;
                            CheckRadioButton(uxVideoBitrate, 0);
                            uxIFrameOnly.Checked = false;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 4;
                            break;
                        case 41:
                            uxVideoSource2.Enabled = false;
                            uxVideoBitrate2.Enabled = true;
                            uxIFrameOnly.Enabled = true;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 1;
                            break;
                        case 42:
                            uxVideoSource2.Enabled = false;
                            uxVideoBitrate2.Enabled = true;
                            uxIFrameOnly.Enabled = true;
                            EnableRecQuality("20", true);
                            EnableRecQuality("15", true);
                            EnableRecQuality("12", true);
                            EnableRecQuality("10", true);
                            numberOfCameras = 4;
                            break;
                    }



                    // modelNo was computed from modelIndex above, and DisplayConnectionInfo reuses
                    // it.
                    uxModel.Text = modelNo;

                    // Update the user interface with the new information
                    uxFourOne.Enabled = numberOfCameras != 0;
                    // The connection info is shown first, then the configuration file is loaded
                    // into the controls, and then the CF card details are refreshed. This runs
                    // after the model case has set which controls apply.
                    DisplayConnectionInfo(DVR);
                    ConfigToUI(DVR.CfgFile);
                    UpdateCFCardInfo(DVR, false);
                }
                // NoChangeUpdate is cleared on both paths, including when no connection was found.
                NoChangeUpdate = false;
            }

        }

        /// <summary>
        /// Adds connection info to a list
        /// </summary>
        /// <param name="name">Description of item</param>
        /// <param name="value">Value of item. If null only one the description will be displayed</param>
        private void AddConnectionInfoItem(string name, string value)
        {
            ListViewItem lvi = uxConnectionInfo.Items.Add(name);
            // Setting Name to the label gives the row a key that it can be looked up by in the
            // Items collection.
            lvi.Name = name;
            lvi.UseItemStyleForSubItems = false;//To set the item color to blue

            ListViewItem.ListViewSubItem lvsi = lvi.SubItems.Add(value);
            // The value column is drawn in blue. This colour only takes effect because the item
            // style is turned off for sub-items above.
            lvsi.ForeColor = Color.Blue;

        }

        /// <summary>
		/// Gets information about the device and shows it in the connection info list
		/// </summary>
		/// <param name="DVR">The device to get the connection info</param>
        private void DisplayConnectionInfo(DVRConnection DVR)
        {
            // DVR must not be null, since its Device is read before any mode check. Offline mode
            // is tested first, so an offline entry never shows USB or Ethernet details.
            USBDevice USBDev = DVR.Device;
            uxConnectionInfo.BeginUpdate();
            // BeginUpdate and EndUpdate wrap the rebuild, so the list redraws once after all the
            // rows are added.
            uxConnectionInfo.Items.Clear();

            if (Globals.Mode.Equals(OperationModes.Offline))
            {
                AddConnectionInfoItem("Connection: ", "Offline");
                AddConnectionInfoItem("Model:", modelNo);
            }
            else if (DVR.EthernetConnectionInfo != null)
            {
                AddConnectionInfoItem("Connection:", "Ethernet");
                AddConnectionInfoItem("Model:", modelNo);
                // Ethernet details come from EthernetConnectionInfo, and its presence alone
                // decides that the connection is listed as Ethernet.
                AddConnectionInfoItem("Firmware Version:", DVR.EthernetConnectionInfo.FirmwareVersion);
                AddConnectionInfoItem("MAC Address:", DVR.EthernetConnectionInfo.MACAddr);
                AddConnectionInfoItem("IP Address:", DVR.EthernetConnectionInfo.IPAddr);
            }
            else if (USBDev != null)
            {
                AddConnectionInfoItem("Connection:", "USB");
                AddConnectionInfoItem("Model:", modelNo);
                // For USB connections, the firmware row is added with an empty value.
                AddConnectionInfoItem("Firmware Version:", "");

                // The port number and speed rows appear only when the device reports a port.
                if (USBDev.Port != null)
                {
                    AddConnectionInfoItem("Port Number:", USBDev.Port.PortNumber.ToString());
                    AddConnectionInfoItem("Speed:", USBDev.Port.Speed);
                }
            }

            // Columns are sized to their content after all the rows are added, so the widest value
            // decides each column's width.
            uxConnectionInfo.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

            uxConnectionInfo.EndUpdate();
        }

        /// <summary>
        /// Sets a radio buttons in a radio group
        /// </summary>
        /// <param name="group">The radio group</param>
        /// <param name="Index">The radio button index to select</param>
        private void CheckRadioButton(GroupBox group, int Index)
        {
            // The radio button is matched by its TabIndex, not by its position in the group. The
            // bound check counts every child control, including ones that are not radio buttons.
            if (Index < group.Controls.Count && Index >= 0)
            {
                foreach (Control ctrl in group.Controls)
                {
                    // The exact type test skips any control derived from RadioButton as well as
                    // labels and other controls.
                    if (ctrl.GetType() == typeof(RadioButton))
                    {
                        if (ctrl.TabIndex == Index)
                        {
                            ((RadioButton)ctrl).Checked = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines which radio button is checked
        /// </summary>
        /// <param name="group">The radio group</param>
        /// <returns>The index of the checked radio button</returns>
        private int GetCheckedRadioButton(GroupBox group)
        {
            // This returns the TabIndex of the first checked radio button, which mirrors how
            // CheckRadioButton selects one, and returns -1 when none is checked.
            foreach (Control ctrl in group.Controls)
            {
                if (ctrl.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)ctrl).Checked)
                        return ctrl.TabIndex;
                }
            }
            return -1;
        }

        /// <summary>
        /// Determines which radio button is checked
        /// </summary>
        /// <param name="group">The radio group</param>
        /// <returns>The tag of the checked radio button</returns>
        private object GetCheckedRadioButtonData(GroupBox group)
        {
            // This returns the Tag of the first checked radio button, or null when none is
            // checked, which mirrors CheckRadioButtonByData.
            foreach (Control ctrl in group.Controls)
            {
                if (ctrl.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)ctrl).Checked)
                        return ctrl.Tag;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks a radio button based on the tag value
        /// </summary>
        /// <param name="group"></param>
        /// <param name="data"></param>
        private void CheckRadioButtonByData(GroupBox group, object data)
        {
            foreach (Control ctrl in group.Controls)
            {
                if (ctrl.GetType() == typeof(RadioButton))
                {
                    // Every radio button examined before a match must have a non-null Tag, since
                    // Equals is called on it. A string tag matches a string argument by value.
                    if (ctrl.Tag.Equals(data))
                    {
                        ((RadioButton)ctrl).Checked = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Find the radio button by the tag value
        /// </summary>
        /// <param name="group"></param>
        /// <param name="data"></param>
        private RadioButton FindRadioButtonByData(GroupBox group, object data)
        {
            // This returns the first radio button whose Tag equals data, or null when none
            // matches. Like CheckRadioButtonByData, it needs non-null tags on the buttons it
            // examines.
            foreach (Control ctrl in group.Controls)
            {
                if (ctrl.GetType() == typeof(RadioButton))
                {
                    if (ctrl.Tag.Equals(data))
                    {
                        return (RadioButton)ctrl;
                    }
                }
            }

            return null;
        }

        private void EnableRecQuality(object data, bool enable)
        {
            // The button is found by tag in uxRecQuality. If no button carries the given tag,
            // nothing changes.
            RadioButton rb = FindRadioButtonByData(uxRecQuality, data);

            if (rb != null)
            {
                rb.Enabled = enable;
            }
        }
        /// <summary>
        /// Unsets all the radio buttons in a radio group
        /// </summary>
        /// <param name="group">The radio group</param>
        private void ClearRadioButtons(GroupBox group)
        {
            // Every child of the group must be a RadioButton, since each one is cast without the
            // type check the other helpers use.
            foreach (Control ctrl in group.Controls)
            {
                ((RadioButton)ctrl).Checked = false;
            }
        }
    }
}
