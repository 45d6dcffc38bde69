/*
 * Presents a dialog that edits a list of Ethernet channels through a virtual-mode grid of 255
 * fixed rows, where each row stands for the channel ID obtained from its row index. Edits go into
 * a separate cache list, and the grid reads and writes cell values against that cache through
 * CellValueNeeded and CellValuePushed. OK validates every enabled cached channel; only when all
 * pass does it clear the caller's list and refill it with the named cached channels. Disabling or
 * erasing a row with a valid name first raises RemoveEthernetChannel, so subscribers can cancel
 * the change.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace DVRConfig
{
    internal class EthernetChannelForm : Form
    {
        /// <summary>
        /// The caller's list, which is written only when OK passes validation.
        /// </summary>
        private EthernetChannelList ethChList;
        /// <summary>
        /// Working list keyed by channel ID that the grid reads and writes, so Cancel leaves the
        /// membership of ethChList untouched.
        /// </summary>
        private EthernetChannelList cache;
        private EventHandler<RemoveEthernetChannelEventArgs> removeEthernetChannelHandler;
        private DataGridView uxEthChannels;
        private Button uxCancel;
        private DataGridViewTextBoxColumn ChName;
        private DataGridViewComboBoxColumn DataWidth;
        private DataGridViewCheckBoxColumn Enable;
        private DataGridViewButtonColumn Erase;
        private Button uxOK;
        private IContainer components;

        public EthernetChannelForm(EthernetChannelList list)
        {
            // If InitializeComponent or InitGrid throws, the finally block disposes the partly
            // built form before the exception propagates.
            bool constructed = false;
            try
            {
                this.InitializeComponent();
                this.ethChList = list;
                this.cache = new EthernetChannelList(list);
                // Must run after InitializeComponent, because it looks up columns that are created
                // there.
                this.InitGrid();
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    base.Dispose(true);
                }
            }
        }

        private void DisposeComponents()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        public event EventHandler<RemoveEthernetChannelEventArgs> RemoveEthernetChannel
        {
            // Synchronized accessors lock on the form instance, so concurrent subscribe and
            // unsubscribe calls cannot lose a handler while Delegate.Combine or Remove builds the
            // new chain.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.removeEthernetChannelHandler = (EventHandler<RemoveEthernetChannelEventArgs>) System.Delegate.Combine(this.removeEthernetChannelHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.removeEthernetChannelHandler = (EventHandler<RemoveEthernetChannelEventArgs>) System.Delegate.Remove(this.removeEthernetChannelHandler, value);
            }
        }

        protected void OnRemoveEthernetChannel(object sender, RemoveEthernetChannelEventArgs e)
        {
            // Reading the field once into a local keeps an unsubscribe between the null check and
            // the call from leaving a null delegate.
            EventHandler<RemoveEthernetChannelEventArgs> handler = this.removeEthernetChannelHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void InitGrid()
        {
            // Adds 0xff (255) empty rows. In virtual mode the rows hold no data, so row 0 shows ID
            // 0x164 and row 254 shows ID 0x262.
            this.uxEthChannels.Rows.Add(0xff);
            // Fixes the value types so that pushed values arrive as string and bool, which
            // CellValuePushed casts to.
            this.uxEthChannels.Columns["ChName"].ValueType = typeof(string);
            this.uxEthChannels.Columns["Enable"].ValueType = typeof(bool);
            this.uxEthChannels.TopLeftHeaderCell.Value = "ID";
        }

        /// <summary>
        /// Column order matters: ChName is index 0, DataWidth 1, Enable 2 and Erase 3, and every
        /// handler tests these indexes. Cancel carries DialogResult.Cancel and skips validation,
        /// while OK has no DialogResult and sets one itself only after ChannelsValid succeeds.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle style1 = new DataGridViewCellStyle();
            this.uxEthChannels = new DataGridView();
            this.ChName = new DataGridViewTextBoxColumn();
            this.DataWidth = new DataGridViewComboBoxColumn();
            this.Enable = new DataGridViewCheckBoxColumn();
            this.Erase = new DataGridViewButtonColumn();
            this.uxCancel = new Button();
            this.uxOK = new Button();
            ((ISupportInitialize) this.uxEthChannels).BeginInit();
            base.SuspendLayout();
            this.uxEthChannels.AllowUserToAddRows = false;
            this.uxEthChannels.AllowUserToDeleteRows = false;
            style1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style1.BackColor = SystemColors.Control;
            style1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            style1.ForeColor = SystemColors.WindowText;
            style1.SelectionBackColor = SystemColors.Highlight;
            style1.SelectionForeColor = SystemColors.HighlightText;
            style1.WrapMode = DataGridViewTriState.True;
            this.uxEthChannels.ColumnHeadersDefaultCellStyle = style1;
            this.uxEthChannels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.uxEthChannels.Columns.AddRange(new DataGridViewColumn[] { this.ChName, this.DataWidth, this.Enable, this.Erase });
            this.uxEthChannels.Location = new Point(12, 12);
            this.uxEthChannels.MultiSelect = false;
            this.uxEthChannels.Name = "uxEthChannels";
            this.uxEthChannels.RowHeadersWidth = 60;
            this.uxEthChannels.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.uxEthChannels.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.uxEthChannels.ShowCellToolTips = false;
            this.uxEthChannels.ShowEditingIcon = false;
            this.uxEthChannels.Size = new Size(0x142, 0xf4);
            this.uxEthChannels.TabIndex = 0;
            this.uxEthChannels.VirtualMode = true;
            this.uxEthChannels.CellClick += new DataGridViewCellEventHandler(this.uxEthChannels_CellClick);
            this.uxEthChannels.CellContentClick += new DataGridViewCellEventHandler(this.uxEthChannels_CellContentClick);
            this.uxEthChannels.CellValueNeeded += new DataGridViewCellValueEventHandler(this.uxEthChannels_CellValueNeeded);
            this.uxEthChannels.CellValuePushed += new DataGridViewCellValueEventHandler(this.uxEthChannels_CellValuePushed);
            this.uxEthChannels.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.uxEthChannels_EditingControlShowing);
            this.uxEthChannels.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.uxEthChannels_RowPostPaint);
            this.ChName.HeaderText = "Name";
            this.ChName.MaxInputLength = 8;
            this.ChName.Name = "ChName";
            this.DataWidth.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.DataWidth.HeaderText = "Bytes";
            this.DataWidth.Items.AddRange(new object[] { "1", "2", "4", "8" });
            this.DataWidth.Name = "DataWidth";
            this.DataWidth.Width = 0x27;
            this.Enable.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.Enable.HeaderText = "Enabled";
            this.Enable.Name = "Enable";
            this.Enable.Width = 0x34;
            this.Erase.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Erase.HeaderText = "";
            this.Erase.Name = "Erase";
            this.Erase.Text = "Erase";
            this.Erase.UseColumnTextForButtonValue = true;
            this.uxCancel.CausesValidation = false;
            this.uxCancel.DialogResult = DialogResult.Cancel;
            this.uxCancel.Location = new Point(0x103, 0x106);
            this.uxCancel.Name = "uxCancel";
            this.uxCancel.Size = new Size(0x4b, 0x17);
            this.uxCancel.TabIndex = 1;
            this.uxCancel.Text = "Cancel";
            this.uxCancel.UseVisualStyleBackColor = true;
            this.uxOK.Location = new Point(0xb2, 0x106);
            this.uxOK.Name = "uxOK";
            this.uxOK.Size = new Size(0x4b, 0x17);
            this.uxOK.TabIndex = 2;
            this.uxOK.Text = "OK";
            this.uxOK.UseVisualStyleBackColor = true;
            this.uxOK.Click += new EventHandler(this.uxOK_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x15a, 0x127);
            base.Controls.Add(this.uxOK);
            base.Controls.Add(this.uxCancel);
            base.Controls.Add(this.uxEthChannels);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "EthernetChannelForm";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Ethernet Channel Editor";
            ((ISupportInitialize) this.uxEthChannels).EndInit();
            base.ResumeLayout(false);
        }

        private void uxEthChannels_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws the channel ID in the row header, for example row 3 gives 0x167 (359).
            int channelId = e.RowIndex + 0x164;
            DataGridViewRowHeaderCell headerCell = this.uxEthChannels.Rows[e.RowIndex].HeaderCell;
            // Mono leaves the inherited row style empty (no font, no colour); the grid's own are
            // the same ones.
            using (SolidBrush brush = new SolidBrush(this.uxEthChannels.ForeColor))
            {
                RectangleF layoutRectangle = new RectangleF((PointF) e.RowBounds.Location, headerCell.Size);
                StringFormat format = new StringFormat(StringFormat.GenericDefault) {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                e.Graphics.DrawString(channelId.ToString(), this.uxEthChannels.Font, brush, layoutRectangle, format);
                format.Dispose();
            }
        }

        private void uxEthChannels_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            TextBox control;
            // Only the name column's text editor is changed, so that it uppercases input and
            // filters keys. The editing control can be reused across edits, so the handler is
            // removed before it is added to keep it attached once.
            if ((((this.uxEthChannels.CurrentCell != null) && (0 == this.uxEthChannels.CurrentCell.ColumnIndex)) && (e.Control != null)) && (e.Control.GetType() == typeof(DataGridViewTextBoxEditingControl)))
            {
                control = (TextBox) e.Control;
                control.CharacterCasing = CharacterCasing.Upper;
                control.KeyPress -= new KeyPressEventHandler(this.ChName_KeyPress);
                control.KeyPress += new KeyPressEventHandler(this.ChName_KeyPress);
            }
        }

        private void ChName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through control keys such as Backspace, letters, digits and underscore, and
            // swallows every other character.
            if (!(char.IsControl(e.KeyChar) || char.IsLetterOrDigit(e.KeyChar)) && ('_' != e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private bool DuplicateExists(EthernetChannel item)
        {
            // An empty name is never treated as a duplicate.
            if (string.IsNullOrEmpty(item.ChName))
            {
                return false;
            }
            foreach (EthernetChannel channel in this.cache.Values)
            {
                // Only enabled channels with another ID count. The comparison is case-sensitive.
                if (((channel.Enabled && (item.ID != channel.ID)) && !string.IsNullOrEmpty(channel.ChName)) && channel.ChName.Equals(item.ChName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each enabled channel is checked in turn for a valid name, then for duplicates, then for
        /// a clash with another category. The first failure sets the row's ErrorText and skips the
        /// later checks, and the loop continues so that every bad row is marked.
        /// </summary>
        private bool ChannelsValid()
        {
            string category = string.Empty;
            bool valid = true;
            foreach (EthernetChannel channel in this.cache.Values)
            {
                // Inverts the row-to-ID mapping, so ID 0x165 maps to row 1.
                int index = channel.ID - 0x164;
                DataGridViewRow row = this.uxEthChannels.Rows[index];
                if (channel.Enabled)
                {
                    if (!Globals.IsValidChannelName(channel.ChName))
                    {
                        row.ErrorText = "Invalid channel name";
                        valid = false;
                        continue;
                    }
                    if (this.DuplicateExists(channel))
                    {
                        row.ErrorText = "Duplicate channel(s) exists";
                        valid = false;
                        continue;
                    }
                    // ChannelExists fills category through ref. A name already defined under
                    // "Ethernet" is accepted.
                    if (GFXParamInfoCollection.ChannelExists(channel.ChName, ref category) && !category.Equals("Ethernet"))
                    {
                        row.ErrorText = "Channel already defined.";
                        valid = false;
                    }
                }
            }
            return valid;
        }

        private void uxOK_Click(object sender, EventArgs e)
        {
            if (this.ChannelsValid())
            {
                // Named channels are kept even when disabled, and unnamed ones are dropped.
                this.ethChList.Clear();
                foreach (EthernetChannel channel in this.cache.Values)
                {
                    if (!string.IsNullOrEmpty(channel.ChName))
                    {
                        this.ethChList.Add(channel.ID, channel);
                    }
                }
                // Setting DialogResult closes the modal dialog. On failure the form stays open
                // with the error marks showing.
                base.DialogResult = DialogResult.OK;
            }
        }

        private void uxEthChannels_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            EthernetChannel channel = null;
            int channelId = e.RowIndex + 0x164;
            // Rows with no cached channel leave e.Value null and show blank. Column 3 is not
            // supplied because the button text comes from UseColumnTextForButtonValue.
            if ((e.RowIndex >= 0) && this.cache.TryGetValue((ushort) channelId, out channel))
            {
                if (0 == e.ColumnIndex)
                {
                    e.Value = channel.ChName;
                }
                else if (1 == e.ColumnIndex)
                {
                    // Width is given as text to match the combo items "1", "2", "4" and "8".
                    e.Value = channel.Width.ToString();
                }
                else if (2 == e.ColumnIndex)
                {
                    e.Value = channel.Enabled;
                }
            }
        }

        private void uxEthChannels_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            EthernetChannel channel = null;
            int channelId = e.RowIndex + 0x164;
            if (e.RowIndex >= 0)
            {
                ushort index = (ushort) channelId;
                // The first edit on a blank row creates its channel, so setting only the width or
                // the checkbox still adds a cache entry with no name.
                if (!this.cache.TryGetValue(index, out channel))
                {
                    channel = new EthernetChannel {
                        ID = index
                    };
                    this.cache.Add(index, channel);
                }
                if (0 == e.ColumnIndex)
                {
                    // A cleared name comes as DBNull and leaves the channel without a name.
                    channel.ChName = e.Value as string;
                }
                else if (1 == e.ColumnIndex)
                {
                    // Parses the chosen combo text, for example "8" gives 8.
                    channel.Width = byte.Parse((string) e.Value);
                }
                else if (2 == e.ColumnIndex)
                {
                    channel.Enabled = (bool) e.Value;
                }
            }
        }

        private void uxEthChannels_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A single click on a name cell starts editing at once.
            if ((-1 < e.RowIndex) && (0 == e.ColumnIndex))
            {
                this.uxEthChannels.BeginEdit(false);
            }
            if ((-1 < e.RowIndex) && (1 == e.ColumnIndex))
            {
                this.uxEthChannels.BeginEdit(false);
                // Opens the dropdown so that one click shows the width choices.
                if ((this.uxEthChannels.EditingControl != null) && (this.uxEthChannels.EditingControl.GetType() == typeof(DataGridViewComboBoxEditingControl)))
                {
                    (this.uxEthChannels.EditingControl as DataGridViewComboBoxEditingControl).DroppedDown = true;
                }
            }
        }

        private void uxEthChannels_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only rows whose name cell holds a valid name reach the disable and erase logic. Rows
            // without one get no event.
            if ((-1 < e.RowIndex) && (this.uxEthChannels.Rows[e.RowIndex].Cells[0].Value != null))
            {
                string chName = (string) this.uxEthChannels.Rows[e.RowIndex].Cells[0].Value;
                if (Globals.IsValidChannelName(chName))
                {
                    if ((-1 < e.RowIndex) && (2 == e.ColumnIndex))
                    {
                        DataGridViewCell cell = this.uxEthChannels.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        if (typeof(DataGridViewCheckBoxCell) == cell.GetType())
                        {
                            DataGridViewCheckBoxCell checkBoxCell = (DataGridViewCheckBoxCell) cell;
                            // EditingCellFormattedValue is the new checkbox state, so a change to
                            // false means the box is being unchecked. A subscriber that sets
                            // Cancel makes CancelEdit restore the tick.
                            if (checkBoxCell.EditingCellValueChanged && !((bool) checkBoxCell.EditingCellFormattedValue))
                            {
                                RemoveEthernetChannelEventArgs disableArgs = new RemoveEthernetChannelEventArgs(chName);
                                this.OnRemoveEthernetChannel(this, disableArgs);
                                if (disableArgs.Cancel)
                                {
                                    this.uxEthChannels.CancelEdit();
                                }
                            }
                        }
                    }
                    if ((-1 < e.RowIndex) && (3 == e.ColumnIndex))
                    {
                        // Subscribers are asked before erasing, and setting Cancel keeps the
                        // channel.
                        RemoveEthernetChannelEventArgs eraseArgs = new RemoveEthernetChannelEventArgs(chName);
                        this.OnRemoveEthernetChannel(this, eraseArgs);
                        if (!eraseArgs.Cancel)
                        {
                            ushort key = (ushort) (e.RowIndex + 0x164);
                            if (this.cache.ContainsKey(key))
                            {
                                this.cache.Remove(key);
                                // Refreshing the three data cells makes CellValueNeeded find no
                                // channel and blank them.
                                this.uxEthChannels.UpdateCellValue(0, e.RowIndex);
                                this.uxEthChannels.UpdateCellValue(1, e.RowIndex);
                                this.uxEthChannels.UpdateCellValue(2, e.RowIndex);
                            }
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit Dispose, and the finally block
            // still lets the base form release its resources if that throws.
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
