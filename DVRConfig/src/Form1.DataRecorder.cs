/*
 * Drives the recorder-configuration parts of the main form: the alarm grid, the recorded-channel
 * counters, the CAN source list, the list of connected recorders and the download of card files
 * over Ethernet. CAN sources are files read from shared application-data folders, and selection
 * events route each choice either through ChangeCANSource, which may ask for confirmation, or
 * straight to LoadCANSource. Alarms live in an AlarmList bound to the grid through
 * uxAlarmBindingSource, whose ListChanged events pass edits on to Control_ValueChanged. Connection
 * events and background-download progress arrive off the user interface and are marshalled back
 * with BeginInvoke, or come through the BackgroundWorker's own events. The fields NoChangeUpdate,
 * userChangedCANSource, hideProgress and selDevice carry state between these handlers, so the
 * order in which the handlers set and clear them matters.
 */
namespace DVRConfig
{
    using Microsoft.VisualC;
    using Microsoft.Win32;
    using StackLtd.Framework;
    using StackLtd.Windows.Forms;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using USBLib;

    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Binds a new AlarmList to the grid and builds seven read-only text columns by hand.
        /// NoChangeUpdate stays true while this runs, so handlers that test it, such as
        /// uxSTProtocol_SelectedIndexChanged, skip their work until setup ends.
        /// </summary>
        private void InitAlarmGrid()
        {
            this.NoChangeUpdate = true;
            AlarmList list = new AlarmList();
            this.alarmList = list;
            this.uxAlarmBindingSource.DataSource = list;
            // This is set before DataSource is assigned. Otherwise binding would add generated
            // columns for every public Alarm property alongside the ones built below.
            this.uxAlarmGrid.AutoGenerateColumns = false;
            this.uxAlarmGrid.DataSource = this.uxAlarmBindingSource;
            this.uxAlarmGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.uxAlarmGrid.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Column Name values are looked up elsewhere by string: "Name" by the delete handler
            // and by the sort in RefreshAlarms, and "Value", "Condition" and "Action" by
            // uxAlarmGrid_CellFormatting. Renaming a column breaks those lookups.
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.DataPropertyName = "Name";
            column.Name = "Name";
            column.ReadOnly = true;
            column.SortMode = DataGridViewColumnSortMode.Automatic;
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // 0x32 is 50, so a Fill column can shrink to no less than 50 pixels.
            column.MinimumWidth = 0x32;
            column.FillWeight = 100f;
            this.uxAlarmGrid.Columns.Add(column);
            column = new DataGridViewTextBoxColumn();
            column.DataPropertyName = "ChName";
            column.Name = "Channel";
            column.ReadOnly = true;
            column.SortMode = DataGridViewColumnSortMode.Automatic;
            // Unlike its neighbours, the Channel column sizes to the cells currently displayed,
            // with a floor of 90 pixels, instead of sharing the spare width.
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            column.MinimumWidth = 90;
            column.FillWeight = 200f;
            this.uxAlarmGrid.Columns.Add(column);
            column = new DataGridViewTextBoxColumn();
            // The raw Operator value is replaced at display time by the alarm's OperatorText in
            // uxAlarmGrid_CellFormatting. Value and Action are rewritten there in the same way.
            column.DataPropertyName = "Operator";
            column.Name = "Condition";
            column.ReadOnly = true;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column.MinimumWidth = 0x32;
            column.FillWeight = 100f;
            this.uxAlarmGrid.Columns.Add(column);
            column = new DataGridViewTextBoxColumn();
            column.DataPropertyName = "Value";
            column.Name = "Value";
            column.ReadOnly = true;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column.MinimumWidth = 0x32;
            column.FillWeight = 100f;
            this.uxAlarmGrid.Columns.Add(column);
            column = new DataGridViewTextBoxColumn();
            column.DataPropertyName = "Delay";
            column.Name = "Delay (ms)";
            column.ReadOnly = true;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column.MinimumWidth = 0x32;
            column.FillWeight = 100f;
            this.uxAlarmGrid.Columns.Add(column);
            column = new DataGridViewTextBoxColumn();
            column.DataPropertyName = "GateName";
            column.Name = "Gate";
            column.ReadOnly = true;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column.MinimumWidth = 0x32;
            column.FillWeight = 100f;
            this.uxAlarmGrid.Columns.Add(column);
            column = new DataGridViewTextBoxColumn();
            column.DataPropertyName = "Action";
            column.Name = "Action";
            column.ReadOnly = true;
            column.SortMode = DataGridViewColumnSortMode.Automatic;
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column.MinimumWidth = 0x32;
            column.FillWeight = 100f;
            this.uxAlarmGrid.Columns.Add(column);
            this.NoChangeUpdate = false;
        }

        /// <summary>
        /// Adds the SampleRate of every recorded metadata channel and multiplies the total by 16.
        /// For example, two recorded channels at 100 and 50 give (100 + 50) × 16 = 2400. Channels
        /// that are not recorded add nothing, and with none recorded the result is 0.
        /// </summary>
        private double GetMetadataBitrate()
        {
            double bitrate = 0.0;
            foreach (MetaChannel channel in this.metaChannels)
            {
                if (channel.Recorded)
                {
                    // Each rate is converted to uint before it is added, so any fractional part of
                    // a rate is dropped first.
                    bitrate = (uint) channel.SampleRate + bitrate;
                }
            }
            return bitrate * 16.0;
        }

        /// <summary>
        /// True only when the protocol combo shows "ECU" and is also enabled. A disabled combo
        /// showing ECU counts as not ECU, so sources then come from .DEF files instead of gateway
        /// .master files.
        /// </summary>
        private bool IsECUProtocol
        {
            get
            {
                return this.uxSTProtocol.Text.Equals("ECU") && this.uxSTProtocol.Enabled;
            }
        }

        /// <summary>
        /// Rebuilds the source list from the files in one folder, keeping only the file names. Only
        /// non-ECU lists begin with "Configurable". With the CAN feature off, the list is left
        /// empty. The selection is chosen in this order: none if noSelect is set; otherwise
        /// sSelected if the list holds it; otherwise none for ECU; otherwise "Configurable". For
        /// example, with A.DEF and B.DEF present, the list is Configurable, A, B, and sSelected "C"
        /// falls back to Configurable.
        /// </summary>
        private void PopulateCANSourceComboBox(string sSelected, bool noSelect)
        {
            this.uxCANSource.Items.Clear();
            if (Globals.Features(Globals.FEATURE_FLAG_CAN_ENABLE))
            {
                string[] files;
                if (this.IsECUProtocol)
                {
                    // Directory.GetFiles throws when the folder does not exist, and that exception
                    // propagates out of this method to its caller.
                    files = Directory.GetFiles(this.GetECUGatewayPath(), "*.master", SearchOption.TopDirectoryOnly);
                }
                else
                {
                    this.uxCANSource.Items.Add("Configurable");
                    files = Directory.GetFiles(this.GetCANSourceFilePath(), "*.DEF", SearchOption.TopDirectoryOnly);
                }
                for (int i = 0; i < files.Length; i++)
                {
                    // Only the bare name is listed. LoadCANSource appends ".master" or ".DEF"
                    // again to rebuild the full path.
                    string sourceName = Path.GetFileNameWithoutExtension(files[i]);
                    this.uxCANSource.Items.Add(sourceName);
                }
                if (noSelect)
                {
                    this.uxCANSource.SelectedIndex = -1;
                }
                else if (!string.IsNullOrEmpty(sSelected) && (this.uxCANSource.FindStringExact(sSelected) > -1))
                {
                    // Setting Text selects the matching entry, which raises
                    // uxCANSource_SelectedIndexChanged. That handler then either reloads the
                    // source or treats the change as a user change, depending on
                    // userChangedCANSource.
                    this.uxCANSource.Text = sSelected;
                }
                else if (this.IsECUProtocol)
                {
                    this.uxCANSource.SelectedIndex = -1;
                }
                else
                {
                    this.uxCANSource.Text = "Configurable";
                }
            }
        }

        /// <summary>
        /// Folder holding the .DEF CAN source files. Like the ECU gateway folder, it sits under
        /// CommonApplicationData, so every user of the machine sees the same set.
        /// </summary>
        private string GetCANSourceFilePath()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            path = Path.Combine(path, "Valemark Systems\\DVRConfig");
            return Path.Combine(path, "Sources");
        }

        private string GetECUGatewayPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Valemark Systems\\Designer\\Database\\ECU Gateways");
        }

        private void uxCANSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            DVRConnection DVR = null;
            if (this.GetSelectedDevice(ref DVR))
            {
                // The flag is set only by SelectionChangeCommitted on the source or protocol
                // combo, which fires on a user choice and not on programmatic changes. A user
                // change goes through ChangeCANSource and its confirmation, while a programmatic
                // change just reloads the channels. Mono raises SelectionChangeCommitted after
                // this event, while the list is still dropped down.
                if (this.userChangedCANSource || this.uxCANSource.DroppedDown)
                {
                    this.ChangeCANSource(DVR);
                    // The flag is cleared after the change is handled, so later programmatic
                    // selections reload without asking again.
                    this.userChangedCANSource = false;
                }
                else
                {
                    this.LoadCANSource(DVR);
                }
            }
        }

        /// <summary>
        /// Loads the channels of the selected source into the device's configuration and sets up
        /// the wheel-circumference field. It returns false without changing anything when there is
        /// no device, no selection or no CAN feature. A Configurable source takes its channels from
        /// the configuration itself and never enables the circumference field. A file source
        /// enables the field only when GetWheelCircumference reports true.
        /// </summary>
        private bool LoadCANSource(DVRConnection DVR)
        {
            if ((DVR != null) && (this.uxCANSource.SelectedIndex != -1) && Globals.Features(Globals.FEATURE_FLAG_CAN_ENABLE))
            {
                bool loaded;
                string source = this.uxCANSource.Text;
                // The chosen source name is stored before the channels are loaded (the wheel
                // circumference reads it); a failed load puts back the one in force before.
                string previous = DVR.CfgFile.Params["pc_can_source"];
                DVR.CfgFile.Params["pc_can_source"] = source;
                if (source == "Configurable")
                {
                    // When importing, the channels come from the imported configuration.
                    // ImportCANChannels reports no result, so the load always counts as
                    // successful.
                    if (this.importing)
                    {
                        DVR.CfgFile.ImportCANChannels();
                        loaded = true;
                    }
                    else
                    {
                        loaded = DVR.LoadCANChannels();
                    }
                    ((Control) this.uxWheelCircum).Enabled = false;
                    // A Configurable source has no units to show. The field keeps its current
                    // number unless the configuration holds a stored pc_wheel_circ.
                    this.uxCircumUnits.Text = "";
                    string wheelCircumference = DVR.CfgFile.Params["pc_wheel_circ"];
                    if (!string.IsNullOrEmpty(wheelCircumference))
                    {
                        this.uxWheelCircum.Text = wheelCircumference;
                    }
                }
                else
                {
                    string sourcePath;
                    if (this.IsECUProtocol)
                    {
                        // ECU sources are gateway .master files and are loaded in ECU mode. All
                        // other sources are .DEF files from the sources folder.
                        sourcePath = Path.Combine(this.GetECUGatewayPath(), source + ".master");
                    }
                    else
                    {
                        sourcePath = Path.Combine(this.GetCANSourceFilePath(), source + ".DEF");
                    }
                    loaded = DVR.CfgFile.LoadCANChannels(sourcePath, this.IsECUProtocol);
                    if (loaded)
                    {
                        // These start at 1000 and "mm"; GetWheelCircumference receives them by
                        // reference and may replace them with the source's own values.
                        float circumference = 1000f;
                        string units = "mm";
                        ((Control) this.uxWheelCircum).Enabled = DVR.CfgFile.GetWheelCircumference(ref circumference, ref units);
                        // A circumference saved with the configuration is the one shown, so it
                        // rescales the source's wheel speed too.
                        if (!string.IsNullOrEmpty(DVR.CfgFile.Params["pc_wheel_circ"]))
                        {
                            DVR.CfgFile.SetWheelCircumference(circumference);
                        }
                        this.uxWheelCircum.FloatNumber = circumference;
                        this.uxCircumUnits.Text = units;
                    }
                    else
                    {
                        ((Control) this.uxWheelCircum).Enabled = false;
                    }
                }
                if (!loaded)
                {
                    // The source name stored before this call is put back, so the configuration
                    // never names a source whose channels failed to load.
                    DVR.CfgFile.Params["pc_can_source"] = previous;
                }
                return loaded;
            }
            return false;
        }

        /// <summary>
        /// Acts only when the combo text differs from the stored source. That check also stops
        /// re-entry: setting Text below raises SelectedIndexChanged again while
        /// userChangedCANSource is still true, but the text then matches the stored value, so the
        /// nested call does nothing.
        /// </summary>
        private void ChangeCANSource(DVRConnection DVR)
        {
            if (this.uxCANSource.Text != DVR.CfgFile.Params["pc_can_source"])
            {
                ConfigFile cfg = DVR.CfgFile;
                // The question is asked only when CAN channels are in use. Both No and Cancel
                // restore the previous source.
                if (this.CategoryUsed(cfg, "CAN Bus Channels") && (System.Windows.Forms.MessageBox.Show(this, "Source channels are being used on Video Overlay, Data Recorder and/or Alarms.\nChanging the source may alter this configuration!\n\nDo you want to continue?", "Source Channels Used", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes))
                {
                    this.uxCANSource.Text = cfg.Params["pc_can_source"];
                }
                else if (!this.LoadCANSource(DVR))
                {
                    // The source in force before is loaded again, which shows its wheel
                    // circumference as it was.
                    this.uxCANSource.Text = cfg.Params["pc_can_source"];
                    // This reload must be explicit. The re-entrant call raised by setting Text
                    // returns early because the text already matches the stored source.
                    this.LoadCANSource(DVR);
                    System.Windows.Forms.MessageBox.Show(this, "Source file contains errors!", "Source Errors Detected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    // After a successful load, the recorder channel list is rebuilt. The overlay
                    // parameters are then read and written back with the new channels in place.
                    // When GetGFXParams leaves them null, nothing is written.
                    this.RefreshDataRecorder(cfg);
                    GFXParamList gfxParams = null;
                    cfg.GetGFXParams(ref gfxParams);
                    if (gfxParams != null)
                    {
                        cfg.SetGFXParams(gfxParams);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the recorded-channel list from the configuration. The CAN, G sensor and GPS
        /// groups take part only when their checkbox is ticked and the device version supports
        /// them, while the Ethernet group depends on version support alone. The grid is then
        /// rebound, sorted by its Channel column, and the recorded and available counters are
        /// updated.
        /// </summary>
        private void RefreshDataRecorder(ConfigFile cfg)
        {
            bool gps = this.uxEnableGPS.Checked && Globals.VersionSupports(VersionFeature.GPSMetadata);
            bool gSensors = this.uxEnableGSensors.Checked && Globals.VersionSupports(VersionFeature.ADXLMetadata);
            bool can = this.uxEnableCAN.Checked && Globals.VersionSupports(VersionFeature.Metadata);
            cfg.RefreshMetaChannels(this.metaChannels, can, gSensors, gps, Globals.VersionSupports(VersionFeature.Ethernet));
            this.uxRecBindingSource.ResetBindings(false);
            this.uxRecorderGrid.AutoResizeColumns();
            this.uxRecorderGrid.Sort(this.uxRecorderGrid.Columns["Channel"], ListSortDirection.Ascending);
            this.uxRecordedChannels.Text = this.GetRecordedChannels().ToString();
            this.uxAvailableChannels.Text = this.metaChannels.Count.ToString();
        }

        /// <summary>
        /// Applies the same group rules as RefreshDataRecorder to the alarm list, then rebinds the
        /// grid and sorts it by the Name column built in InitAlarmGrid.
        /// </summary>
        private void RefreshAlarms(ConfigFile cfg)
        {
            bool gps = this.uxEnableGPS.Checked && Globals.VersionSupports(VersionFeature.GPSMetadata);
            bool gSensors = this.uxEnableGSensors.Checked && Globals.VersionSupports(VersionFeature.ADXLMetadata);
            bool can = this.uxEnableCAN.Checked && Globals.VersionSupports(VersionFeature.Metadata);
            cfg.RefreshAlarms(this.alarmList, can, gSensors, gps, Globals.VersionSupports(VersionFeature.Ethernet));
            this.uxAlarmBindingSource.ResetBindings(false);
            this.uxAlarmGrid.Sort(this.uxAlarmGrid.Columns["Name"], ListSortDirection.Ascending);
        }

        private void uxCANSource_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The delegate posted below runs only after the current message has been handled, so
            // the flag lasts just long enough for the SelectedIndexChanged raised by the same user
            // choice.
            this.userChangedCANSource = true;
            // Where this comes after SelectedIndexChanged (Mono), nothing clears the flag.
            base.BeginInvoke(new MethodInvoker(delegate { this.userChangedCANSource = false; }));
        }

        /// <summary>
        /// When a recorded tick would push the total past the device limit, it is refused. The
        /// comparison is strict, so a total equal to the limit is accepted. Setting the cell back
        /// to false raises this handler again, but a false value skips the check, so the warning is
        /// not repeated.
        /// </summary>
        private void uxRecorderGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.ColumnIndex >= 0) && (e.RowIndex >= 0))
            {
                DataGridViewColumn column = this.uxRecorderGrid.Columns[e.ColumnIndex];
                if ((column != null) && (column.GetType() == typeof(DataGridViewCheckBoxColumn)))
                {
                    DataGridViewCell cell = this.uxRecorderGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    if ((cell != null) && (cell.ValueType == typeof(bool)))
                    {
                        bool recorded = (bool) cell.Value;
                        if (recorded && (this.metaChannels.GetTotalRecordedChannels() > Globals.GetDataRecorderLimit()))
                        {
                            System.Windows.Forms.MessageBox.Show("Channel limit would be exceeded!", "Channel Limit", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            cell.Value = false;
                        }
                    }
                }
                // Mono's BindingSource raises no ListChanged when a cell sets a channel's
                // property, so the edit would not reach the configuration.
                this.uxRecBindingSource.ResetItem(e.RowIndex);
            }
        }

        /// <summary>
        /// Adds a pending alarm with a unique name, then opens AlarmForm in new-alarm mode. When no
        /// alarm channels are available, no alarm is added and the user is told which inputs to
        /// enable.
        /// </summary>
        private void uxNewAlarm_Click(object sender, EventArgs e)
        {
            DVRConnection DVR = null;
            if (this.GetSelectedDevice(ref DVR))
            {
                StringCollection channels = null;
                DVR.CfgFile.GetAlarmChannelList(ref channels);
                if ((channels != null) && (channels.Count != 0))
                {
                    this.NoChangeUpdate = true;
                    // AddNew puts the pending Alarm into the bound AlarmList straight away.
                    // NoChangeUpdate is held around this and the naming so those steps are not
                    // taken as user edits.
                    Alarm alarm = this.uxAlarmBindingSource.AddNew() as Alarm;
                    alarm.Name = this.alarmList.UniqueName;
                    this.NoChangeUpdate = false;
                    AlarmForm form = new AlarmForm(alarm, channels, this.alarmList, true);
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        // OK commits the pending alarm, and any other result removes it. The
                        // alarm name was made unique before the dialog opened. EndEdit raises no
                        // ListChanged, so the reset carries the new alarm into the configuration.
                        this.uxAlarmBindingSource.EndEdit();
                        this.uxAlarmBindingSource.ResetBindings(false);
                    }
                    else
                    {
                        // Mono's CancelEdit leaves the pending alarm in the list.
                        this.uxAlarmBindingSource.Remove(alarm);
                    }
                    // The dialog is disposed after either outcome. The alarm object stays in the
                    // list only on OK.
                    form.Dispose();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("No channels available!\n\nPlease enable G Sensors,\nGPS Receiver or CAN bus.", "No Channels", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Edits the grid's current alarm. Changes are copied back into the listed Alarm from the
        /// dialog's _alarm only on OK, so Cancel leaves the original untouched. ResetCurrentItem
        /// then redraws the row and raises ListChanged, which passes the edit on through
        /// uxAlarmBindingSource_ListChanged. Unlike New, an empty channel list does not stop the
        /// dialog from opening.
        /// </summary>
        private void uxEditAlarm_Click(object sender, EventArgs e)
        {
            DVRConnection DVR = null;
            if (this.GetSelectedDevice(ref DVR) && (this.uxAlarmBindingSource.Current != null))
            {
                StringCollection channels = null;
                DVR.CfgFile.GetAlarmChannelList(ref channels);
                Alarm alarm = this.uxAlarmBindingSource.Current as Alarm;
                AlarmForm form = new AlarmForm(alarm, channels, this.alarmList, false);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    alarm.Copy(form._alarm);
                    this.uxAlarmBindingSource.ResetCurrentItem();
                }
                form.Dispose();
            }
        }

        /// <summary>
        /// Changes only how cells look, never the bound data. Value gets the channel's unit text
        /// appended when the alarm has scaling info; for example, 120 with units "mm" shows as "120
        /// mm". Condition and Action are replaced by the alarm's own text, and every other column
        /// is left as it is.
        /// </summary>
        private void uxAlarmGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if ((e.ColumnIndex >= 0) && (e.RowIndex >= 0))
            {
                Alarm boundItem = this.uxAlarmGrid.Rows[e.RowIndex].DataBoundItem as Alarm;
                if (((e.Value != null) && (e.DesiredType == typeof(string))) && (boundItem != null))
                {
                    if (this.uxAlarmGrid.Columns[e.ColumnIndex].Name.Equals("Value"))
                    {
                        if ((boundItem.Info != null) && (boundItem.Info.Scaling != null))
                        {
                            e.Value = string.Format("{0} {1}", e.Value, boundItem.Info.Scaling.Units.ToDefString());
                            e.FormattingApplied = true;
                        }
                    }
                    else if (this.uxAlarmGrid.Columns[e.ColumnIndex].Name.Equals("Condition"))
                    {
                        e.Value = boundItem.OperatorText;
                        e.FormattingApplied = true;
                    }
                    else if (this.uxAlarmGrid.Columns[e.ColumnIndex].Name.Equals("Action"))
                    {
                        e.Value = boundItem.ActionAbbreviation;
                        e.FormattingApplied = true;
                    }
                }
            }
        }

        private void uxDeleteAlarm_Click(object sender, EventArgs e)
        {
            // The wording turns plural only when more than one row is selected. With no row
            // selected the question is still asked, but nothing is deleted.
            string target = (this.uxAlarmGrid.SelectedRows.Count > 1) ? "these Alarms" : "this Alarm";
            if (System.Windows.Forms.MessageBox.Show(this, "All references to " + target + " will be removed.\n\nAre you sure you want to continue?", "Deleting Alarm(s)", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Alarms are deleted by the name read from the Name column, so names act as keys;
                // new alarms get a unique name for this reason. The loop runs from the last
                // selected row back to the first, so earlier indices stay valid if deletion
                // shrinks SelectedRows.
                for (int i = this.uxAlarmGrid.SelectedRows.Count - 1; i >= 0; i--)
                {
                    DataGridViewCell cell = this.uxAlarmGrid.SelectedRows[i].Cells["Name"];
                    if ((cell != null) && (cell.Value != null) && (cell.Value.GetType() == typeof(string)))
                    {
                        this.alarmList.DeleteAlarm(cell.Value as string);
                    }
                }
            }
        }

        private void uxAlarmGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the header row (index -1) is ignored. PerformClick has no effect
            // while uxEditAlarm is disabled, so editing starts only when exactly one row is
            // selected.
            if (e.RowIndex >= 0)
            {
                this.uxEditAlarm.PerformClick();
            }
        }

        private void uxAlarmBindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Alarm list edits mark the configuration as changed only on device versions that
            // support alarms.
            if (Globals.VersionSupports(VersionFeature.Alarms))
            {
                this.Control_ValueChanged(sender, e);
            }
        }

        private void alarmLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.tabControl1.SelectedTab = this.tabAlarms;
        }

        /// <summary>
        /// Enables each menu item by the current selection: Edit needs exactly one selected row,
        /// Delete Selected needs at least one, and Delete All needs any row. Items missing from the
        /// menu are skipped.
        /// </summary>
        private void uxAlarmContextMenu_Opening(object sender, CancelEventArgs e)
        {
            ToolStripItem editItem = this.uxAlarmContextMenu.Items["menuItemEditAlarm"];
            if (editItem != null)
            {
                editItem.Enabled = this.uxAlarmGrid.SelectedRows.Count == 1;
            }
            ToolStripItem deleteSelectedItem = this.uxAlarmContextMenu.Items["menuItemDeleteSelAlarms"];
            if (deleteSelectedItem != null)
            {
                deleteSelectedItem.Enabled = this.uxAlarmGrid.SelectedRows.Count > 0;
            }
            ToolStripItem deleteAllItem = this.uxAlarmContextMenu.Items["menuItemDeleteAllAlarms"];
            if (deleteAllItem != null)
            {
                deleteAllItem.Enabled = this.uxAlarmGrid.Rows.Count > 0;
            }
        }

        private void uxAlarmContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Mono leaves the menu open, and live, over the dialog an item opens and after it.
            this.uxAlarmContextMenu.Close();
            if (e.ClickedItem != null)
            {
                if (ReferenceEquals(e.ClickedItem, this.menuItemNewAlarm))
                {
                    this.uxNewAlarm.PerformClick();
                }
                else if (ReferenceEquals(e.ClickedItem, this.menuItemEditAlarm))
                {
                    this.uxEditAlarm.PerformClick();
                }
                else if (ReferenceEquals(e.ClickedItem, this.menuItemDeleteSelAlarms))
                {
                    this.uxDeleteAlarm.PerformClick();
                }
                else if (ReferenceEquals(e.ClickedItem, this.menuItemDeleteAllAlarms))
                {
                    // Delete All selects every row and reuses the normal delete path. The
                    // confirmation still appears, and answering No leaves all rows selected.
                    this.uxAlarmGrid.SelectAll();
                    this.uxDeleteAlarm.PerformClick();
                }
            }
        }

        private void uxAlarmGrid_SelectionChanged(object sender, EventArgs e)
        {
            // These enabled states also govern the menu and double-click paths, because
            // PerformClick does nothing on a disabled button.
            this.uxEditAlarm.Enabled = this.uxAlarmGrid.SelectedRows.Count == 1;
            this.uxDeleteAlarm.Enabled = this.uxAlarmGrid.SelectedRows.Count > 0;
        }

        private void uxSTProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.NoChangeUpdate)
            {
                // Keeps the current source if the new protocol's list also contains it. Otherwise
                // the list falls back to Configurable, or to no selection for ECU.
                this.PopulateCANSourceComboBox(this.uxCANSource.Text, false);
            }
        }

        private void uxRecorderGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Grid data errors are written to the application log instead of being shown in the
            // default error dialog.
            e.ThrowException = false;
            StackLtd.Framework.ApplicationLog.WriteError(e.Exception);
        }

        /// <summary>
        /// Signature of UpdateConnectionList, so a connection event raised off the user-interface
        /// thread can be posted back to it with BeginInvoke.
        /// </summary>
        private delegate void UpdateConnectionDelegate(string serialNumber, bool connected);

        /// <summary>
        /// Rebuilds the recorder list after a connection change and switches between offline and
        /// normal mode. The combo selection is chosen in this order: the recorder that just
        /// connected, then the previous selection, then the first entry. Any progress form opened
        /// for a booting recorder is closed at the end.
        /// </summary>
        private void UpdateConnectionList(string serialNumber, bool connected)
        {
            string previousSelection = this.uxDevice.Text;
            if (connected)
            {
                DVRConnection connection = null;
                // Before a real recorder replaces the offline entry, unsaved offline changes are
                // exported; the offline connection is then removed.
                if (this.CfgModified && Globals.Mode.Equals(OperationModes.Offline) && this.conManager.FindConnectionBySerialNumber("Offline", ref connection))
                {
                    this.ExportConfiguration(false);
                }
                this.conManager.RemoveConnectionBySerialNumber("Offline");
            }
            // The connection keys and their count are copied under the collection's lock, so the
            // combo is filled from one consistent snapshot without holding the lock during the UI
            // work.
            Monitor.Enter(this.conManager.Connections);
            string[] items = new string[this.conManager.Connections.Count];
            this.conManager.Connections.Keys.CopyTo(items, 0);
            int count = this.conManager.Connections.Count;
            Monitor.Exit(this.conManager.Connections);
            this.uxDevice.Items.Clear();
            this.uxDevice.Items.AddRange(items);
            // With no connections left, the form falls back to offline mode and clears the
            // selected device.
            if (count == 0)
            {
                this.selDevice = string.Empty;
                Globals.Mode.Set(OperationModes.Offline);
                this.EnableControls(false, true);
            }
            else
            {
                Globals.Mode.Set(OperationModes.Normal);
                this.EnableControls(true, false);
                this.uxProgramStatus.Text = rmStrings.GetString("uxProgramStatus.Text2");
                if (connected && (!string.IsNullOrEmpty(serialNumber) && (this.uxDevice.FindStringExact(serialNumber) > -1)))
                {
                    this.uxDevice.SelectedItem = serialNumber;
                }
                else if (!string.IsNullOrEmpty(previousSelection) && (this.uxDevice.FindStringExact(previousSelection) > -1))
                {
                    this.uxDevice.SelectedItem = previousSelection;
                }
                else
                {
                    this.uxDevice.SelectedIndex = 0;
                }
            }
            if (this.hideProgress)
            {
                ProgressForm.Stop();
                this.hideProgress = false;
            }
        }

        private void uxEthernet_Click(object sender, EventArgs e)
        {
            LANConnectionForm form = new LANConnectionForm(this.conManager);
            form.ShowDialog(this);
            form.Dispose();
            // Mono reports this form's controls disabled while the window is open, and loading
            // reads back the Enabled of some (CAN PTS and record switch, the protocol), so a
            // recorder selected meanwhile is shown again now that they read as they are.
            this.selDevice = null;
            this.uxDevice_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Can run on a thread other than the user-interface thread, so the list update is posted
        /// with BeginInvoke rather than called directly. The serial number becomes a string to
        /// match the connection keys and the combo entries. hideProgress is set when the connected
        /// recorder's address equals bootingIP, and UpdateConnectionList then closes the progress
        /// form.
        /// </summary>
        private void ConnectionManager_EthernetDVRConnection(object sender, EthernetDVRConnectionEventArgs e)
        {
            object[] args = new object[2];
            args[0] = Convert.ToString(e.Info.SerialNo);
            args[1] = e.State == ConnectionState.Connected;
            if ((e.State == ConnectionState.Connected) && e.Info.IPAddr.Equals(this.bootingIP))
            {
                this.hideProgress = true;
            }
            base.BeginInvoke(new UpdateConnectionDelegate(this.UpdateConnectionList), args);
        }

        private void uxSTProtocol_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Left set here, so the source change that repopulating the list may cause is handled
            // by uxCANSource_SelectedIndexChanged as a user change, which also clears the flag. If
            // no source change follows, the flag stays set until the next one.
            this.userChangedCANSource = true;
        }

        /// <summary>
        /// Opens the Ethernet channel editor with OnRemoveEthernetChannel subscribed, so each
        /// removal can be vetoed. On OK, Control_ValueChanged runs with ethernetChannels as the
        /// sender.
        /// </summary>
        private void uxEthChEditor_Click(object sender, EventArgs e)
        {
            DialogResult result;
            EthernetChannelForm form = new EthernetChannelForm(this.ethernetChannels);
            form.RemoveEthernetChannel += new EventHandler<RemoveEthernetChannelEventArgs>(this.OnRemoveEthernetChannel);
            result = form.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                base.Invoke(new EventHandler(this.Control_ValueChanged), new object[] { this.ethernetChannels, EventArgs.Empty });
            }
            form.Dispose();
        }

        /// <summary>
        /// Asks only when a device is selected and the channel is in use, and cancels the removal
        /// unless the answer is Yes. In every other case Cancel is left as the editor set it.
        /// </summary>
        private void OnRemoveEthernetChannel(object sender, RemoveEthernetChannelEventArgs args)
        {
            DVRConnection DVR = null;
            if (this.GetSelectedDevice(ref DVR) && DVR.CfgFile.ChannelUsed(args.ChName))
            {
                args.Cancel = System.Windows.Forms.MessageBox.Show(this, "Channel is being used in Video Overlay,\nAlarms and/or Data Recorder.\nIf you disable or erase this channel then\nthese associated functions will also be removed!\n\nDo you want to continue?", "Channel In Use", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes;
            }
        }

        /// <summary>
        /// Supplies card-file cells on demand from the selected Ethernet connection's entry for the
        /// row. Column 0 is the download tick, 1 the name, 2 the start time in the culture's short
        /// general format, 3 the duration (blank when zero), 4 the size in megabytes and 5 the
        /// progress. Other connection types, a missing entry or any other column leave e.Value
        /// unset.
        /// </summary>
        private void uxCFCardGrid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            DVRConnection connection;
            CFCardFileSpec spec = null;
            if ((e.RowIndex >= 0) && (e.ColumnIndex >= 0))
            {
                connection = null;
                if ((this.GetSelectedDevice(ref connection) && connection.IsConnectionType(DVRConnection.ConnectionType.Ethernet)) && connection.GetCFCardFileEntry((uint) e.RowIndex, ref spec))
                {
                    switch (e.ColumnIndex)
                    {
                        case 0:
                            e.Value = spec.Download;
                            return;

                        case 1:
                            e.Value = spec.FileName;
                            return;

                        case 2:
                            e.Value = spec.StartDate.ToString("g");
                            return;

                        case 3:
                            if (spec.Duration != TimeSpan.Zero)
                            {
                                e.Value = spec.Duration.ToString();
                            }
                            return;

                        case 4:
                            e.Value = ToMegaBytes(spec.FileSize);
                            return;

                        case 5:
                            e.Value = spec.Progress;
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Only ticks in column 0 are stored back: the file is marked or unmarked for download on
        /// the connection, and the download button is re-evaluated.
        /// </summary>
        private void uxCFCardGrid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            DVRConnection connection;
            if ((e.RowIndex >= 0) && (e.ColumnIndex == 0))
            {
                connection = null;
                if ((this.GetSelectedDevice(ref connection) && connection.IsConnectionType(DVRConnection.ConnectionType.Ethernet)) && (e.Value.GetType() == typeof(bool)))
                {
                    connection.MarkCFCardFileForDownload((uint) e.RowIndex, (bool) e.Value);
                    this.EnableCFCardDownload();
                }
            }
        }

        /// <summary>
        /// Enables Download only when the save folder exists and at least one row's tick cell holds
        /// true. The scan stops at the first tick it finds.
        /// </summary>
        private void EnableCFCardDownload()
        {
            bool anyTicked = false;
            if (!string.IsNullOrEmpty(this.uxSaveTo.Text) && Directory.Exists(this.uxSaveTo.Text))
            {
                for (int i = 0; i < this.uxCFCardGrid.RowCount; i++)
                {
                    object download = this.uxCFCardGrid.Rows[i].Cells[0].Value;
                    if (((download != null) && (download.GetType() == typeof(bool))) && ((bool) download))
                    {
                        anyTicked = true;
                        break;
                    }
                }
            }
            this.uxCFDownload.Enabled = anyTicked;
        }

        private void uxCFCardGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits a tick as soon as it is clicked, so CellValuePushed and the download button
            // react at once instead of waiting until the current cell moves.
            this.uxCFCardGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Locks the form for the download and attaches a fresh BackgroundWorker to the connection,
        /// with progress and cancellation switched on. Its completion and progress handlers are
        /// attached before DownloadCFCardFiles is handed the destination folder.
        /// </summary>
        private void uxCFDownload_Click(object sender, EventArgs e)
        {
            DVRConnection connection = null;
            if (this.GetSelectedDevice(ref connection) && connection.IsConnectionType(DVRConnection.ConnectionType.Ethernet))
            {
                this.EnableControlsDuringDownloading(true);
                connection.downloadThread = new BackgroundWorker();
                connection.downloadThread.WorkerReportsProgress = true;
                connection.downloadThread.WorkerSupportsCancellation = true;
                connection.downloadThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CFCardDownload_RunWorkerCompleted);
                connection.downloadThread.ProgressChanged += new ProgressChangedEventHandler(this.CFCardDownload_ProgressChanged);
                this.uxDownloadStatus.Visible = true;
                connection.DownloadCFCardFiles(this.uxSaveTo.Text);
            }
        }

        private void CFCardDownload_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState must be a ProgressInfo, or the cast throws. Invalidating the row's
            // progress cell (column 5) makes CellValueNeeded read the new progress, and the status
            // line shows, for example, "Downloading name (40%)".
            ProgressInfo info = (ProgressInfo) e.UserState;
            CFCardFileSpec spec = null;
            this.uxCFCardGrid.InvalidateCell(5, (int) info.FileNo);
            if (info.Connection.GetCFCardFileEntry(info.FileNo, ref spec))
            {
                this.uxDownloadStatus.Text = "Downloading " + spec.FileName + " (" + e.ProgressPercentage + "%)";
            }
        }

        private void CFCardDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result must be the DVRConnection. Its FileDownloadResult chooses between the
            // complete and stopped messages, and the whole grid is redrawn to show the final state
            // of every file.
            DVRConnection connection = (DVRConnection) e.Result;
            this.EnableControlsDuringDownloading(false);
            this.uxCFCardGrid.Invalidate();
            this.uxDownloadStatus.Text = connection.FileDownloadResult ? "Download complete" : "Download stopped";
        }

        private void uxSaveBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // The browser opens at the current save path. Choosing a folder updates that path
                // and re-checks whether Download can be enabled.
                dialog.SelectedPath = this.uxSaveTo.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.uxSaveTo.Text = dialog.SelectedPath;
                    this.EnableCFCardDownload();
                }
            }
        }

        private void uxCFCancel_Click(object sender, EventArgs e)
        {
            DVRConnection connection = null;
            if (this.GetSelectedDevice(ref connection) && (connection.downloadThread != null))
            {
                // This only requests cancellation. The download ends, and RunWorkerCompleted
                // restores the controls, only once the worker acts on the request.
                connection.downloadThread.CancelAsync();
            }
        }

        /// <summary>
        /// While downloading, only the card-reader tab and Cancel stay usable. When the download
        /// ends, Download is not simply re-enabled but re-checked against the folder and the ticks.
        /// </summary>
        private void EnableControlsDuringDownloading(bool downloading)
        {
            if (!downloading)
            {
                this.EnableCFCardDownload();
            }
            else
            {
                this.uxCFDownload.Enabled =  false;
            }
            this.uxSaveBrowse.Enabled =  (!downloading);
            this.uxCFCardGrid.Enabled =  (!downloading);
            this.uxCFCancel.Enabled = downloading;
            foreach (TabPage page in this.tabControl1.TabPages)
            {
                if (!ReferenceEquals(page, this.tabCardReader))
                {
                    page.Enabled =  (!downloading);
                }
            }
            this.uxLoad.Enabled =  (!downloading);
            this.uxSave.Enabled =  (!downloading);
            this.uxFactoryReset.Enabled =  (!downloading);
            this.uxImport.Enabled =  (!downloading);
            this.uxExport.Enabled =  (!downloading);
            this.uxRefresh.Enabled =  (!downloading);
        }
    }
}
