/*
 * Builds the dialog in code, then fills the combos from the channel names, the alarm's own keyword
 * lists and the names of the other alarms. Values are shown clamped to the controls' ranges. The
 * alarm is only written on OK, after the name check passes. Every combo is then read back by index
 * into the same keyword list used to fill it, so list order and combo order must stay in step.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace DVRConfig
{
    /// <summary>
    /// Edits one alarm: name, channel, condition, threshold, delay, action and gate. A new alarm is
    /// edited in place (the caller ends or cancels the pending row); an existing one through the
    /// copy _alarm, which the caller copies back on OK.
    /// </summary>
    internal class AlarmForm : Form
    {
        /// <summary>
        /// Public so the caller can read the edited alarm after OK; for a new alarm it is the
        /// caller's own object.
        /// </summary>
        public Alarm _alarm;
        /// <summary>
        /// Kept so the duplicate-name check skips the alarm being edited.
        /// </summary>
        private Alarm original;
        private AlarmList alarms;
        private KeywordInfoList gates;

        private TableLayoutPanel uxLayout;
        private TextBox uxName;
        private ComboBox uxChannel;
        private ComboBox uxOperator;
        private NumericUpDown uxValue;
        private Label uxUnits;
        private NumericUpDown uxDelay;
        private ComboBox uxAction;
        private ComboBox uxGate;
        private Button uxOK;
        private Button uxCancel;

        public AlarmForm(Alarm alarm, StringCollection channels, AlarmList alarms, bool isNew)
        {
            InitializeComponent();
            this.original = alarm;
            this.alarms = alarms;
            if (isNew)
            {
                _alarm = alarm;
            }
            else
            {
                _alarm = new Alarm();
                _alarm.Copy(alarm);
            }

            foreach (string ch in channels)
                uxChannel.Items.Add(ch);
            // A channel the list no longer holds is appended, so the alarm's current channel can
            // still be shown and kept.
            if (!string.IsNullOrEmpty(_alarm.ChName) && !channels.Contains(_alarm.ChName))
                uxChannel.Items.Add(_alarm.ChName);
            // The gate is another alarm (or none) whose condition must hold as well.
            alarms.GetAlarmNames(ref gates, alarm.Name);
            // Index 0 has the empty keyword, so an alarm with no gate selects it, and choosing it
            // clears the gate on OK.
            gates.Insert(0, new KeywordInfo(string.Empty, "(none)", null));
            Fill(uxOperator, _alarm.Operators, _alarm.Operator);
            Fill(uxAction, _alarm.Actions, _alarm.Action);
            Fill(uxGate, gates, _alarm.GateName ?? string.Empty);

            uxName.Text = _alarm.Name;
            // Setting the index raises SelectedIndexChanged, which fills the units label; a name
            // not found gives -1 and falls back to the first channel.
            uxChannel.SelectedIndex = Math.Max(0, uxChannel.Items.IndexOf(_alarm.ChName ?? string.Empty));
            // Clamped because NumericUpDown throws outside its range; e.g. 2500000 shows as
            // 1000000 and is saved as such on OK.
            uxValue.Value = (decimal)Math.Max(Math.Min(_alarm.Value, (double)uxValue.Maximum), (double)uxValue.Minimum);
            uxDelay.Value = Math.Max(_alarm.Delay, (short)0);
        }

        // Lists the display texts; the combo index is the index into the keyword list.
        private static void Fill(ComboBox combo, KeywordInfoList list, string keyword)
        {
            foreach (KeywordInfo k in list)
                combo.Items.Add(k.DisplayText);
            // A keyword not in the list gives -1, so the first entry is selected; e.g. a null gate
            // name is passed as empty and lands on (none).
            combo.SelectedIndex = Math.Max(0, list.FindIndex(k => k.Keyword == keyword));
        }

        private void uxChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            GFXParamInfo info;
            uxUnits.Text = GFXParamInfoCollection.Items.TryGetValue(uxChannel.Text, out info) && info.Scaling != null
                ? info.Scaling.Units.ToDefString() : string.Empty;
        }

        private void uxOK_Click(object sender, EventArgs e)
        {
            string name = uxName.Text.Trim();
            // The config line is comma separated, so a name cannot hold a comma.
            if (name.Length == 0 || name.Contains(",") || alarms.Exists(name, original))
            {
                MessageBox.Show(this, "Enter a name without commas that no other alarm uses.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                uxName.Focus();
                return;
            }
            _alarm.Name = name;
            _alarm.ChName = uxChannel.Text;
            _alarm.Operator = _alarm.Operators[uxOperator.SelectedIndex].Keyword;
            _alarm.Value = (double)uxValue.Value;
            _alarm.Delay = (short)uxDelay.Value;
            _alarm.Action = _alarm.Actions[uxAction.SelectedIndex].Keyword;
            // All combos are drop-down lists filled by Fill, so each SelectedIndex is a valid
            // index into its keyword list.
            _alarm.GateName = gates[uxGate.SelectedIndex].Keyword;
            // A gate's number is set from its name when the alarms are saved (ConfigFile.SetAlarms).
            if (_alarm.GateName.Length == 0)
                _alarm.GateNo = -1;
            // Only reached after the checks pass; a rejected name keeps the dialog open because
            // uxOK has no DialogResult of its own.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.uxLayout = new TableLayoutPanel();
            this.uxName = new TextBox();
            this.uxChannel = new ComboBox();
            this.uxOperator = new ComboBox();
            this.uxValue = new NumericUpDown();
            this.uxUnits = new Label();
            this.uxDelay = new NumericUpDown();
            this.uxAction = new ComboBox();
            this.uxGate = new ComboBox();
            this.uxOK = new Button();
            this.uxCancel = new Button();
            this.SuspendLayout();

            this.uxLayout.ColumnCount = 3;
            this.uxLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.uxLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            this.uxLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.uxLayout.Dock = DockStyle.Top;
            this.uxLayout.AutoSize = true;
            this.uxLayout.Padding = new Padding(8);
            this.uxLayout.Name = "uxLayout";

            this.uxChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.uxChannel.SelectedIndexChanged += new EventHandler(this.uxChannel_SelectedIndexChanged);
            this.uxOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            this.uxAction.DropDownStyle = ComboBoxStyle.DropDownList;
            this.uxGate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.uxValue.DecimalPlaces = 3;
            this.uxValue.Minimum = -1000000;
            this.uxValue.Maximum = 1000000;
            this.uxDelay.Maximum = short.MaxValue;
            this.uxUnits.AutoSize = true;
            this.uxUnits.Anchor = AnchorStyles.Left;

            AddRow("Name:", this.uxName, null);
            AddRow("Channel:", this.uxChannel, null);
            AddRow("Condition:", this.uxOperator, null);
            AddRow("Value:", this.uxValue, this.uxUnits);
            AddRow("Delay (ms):", this.uxDelay, null);
            AddRow("Action:", this.uxAction, null);
            AddRow("Gate:", this.uxGate, null);

            this.uxOK.Name = "uxOK";
            this.uxOK.Text = "OK";
            this.uxOK.Location = new Point(98, 226);
            this.uxOK.Click += new EventHandler(this.uxOK_Click);
            this.uxCancel.Name = "uxCancel";
            this.uxCancel.Text = "Cancel";
            this.uxCancel.DialogResult = DialogResult.Cancel;
            this.uxCancel.Location = new Point(184, 226);

            this.AcceptButton = this.uxOK;
            this.CancelButton = this.uxCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(340, 260);
            this.Controls.Add(this.uxLayout);
            this.Controls.Add(this.uxOK);
            this.Controls.Add(this.uxCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlarmForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Alarm";
            this.ResumeLayout(false);
        }

        private void AddRow(string caption, Control control, Control extra)
        {
            // RowCount++ yields the old count, so the first call fills row 0 and each later call
            // appends one row.
            int row = this.uxLayout.RowCount++;
            this.uxLayout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            control.Dock = DockStyle.Fill;
            this.uxLayout.Controls.Add(control, 1, row);
            if (extra != null)
                this.uxLayout.Controls.Add(extra, 2, row);
        }
    }
}
