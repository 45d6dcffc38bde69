/*
 * Shows a dialog for laying out the recorder's text overlay on a character grid and writing that
 * layout back into a ConfigFile. The constructor reads video mode, grid size, enabled hardware and
 * stored overlay entries from the config, sizes the grid and fills the shared overlay list of
 * OverlayItem objects. Clicking a cell selects or creates an item, LoadEditor copies it into the
 * category, channel, label, format and unit controls, and UpdateVideoOverlay writes edits back
 * into it. The AllowUpdate and AllowUnitUpdate flags keep the controls from writing back while the
 * code itself is filling them. OK, or Yes at the closing prompt, saves the list through
 * WriteOverlayConfig.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using StackLtd.Windows.Forms;
using System.Drawing;
using StackLtd.Framework.UnitsOfMeasure;

namespace DVRConfig
{
    partial class OverlayForm : Form
    {
        ConfigFile cfgFile;
        List<StackLtd.Windows.Forms.VideoOverlay.IOverlayTextItem> overlay;
        OverlayItem overlayItem;
        /// <summary>
        /// Indexes into uxBackdrop's three items, in the order they are added in
        /// InitializeComponent; the saved BackdropSelectedIndex is compared against them.
        /// </summary>
        public static int backdropCustom = 0;
        static int backdropDefault = 1;
        static int backdropNone = 2;
        /// <summary>
        /// While false, control change events do not write into overlayItem; LoadEditor,
        /// ResetEditor and the category and channel handlers clear it while they fill controls.
        /// </summary>
        bool AllowUpdate;
        /// <summary>
        /// Set by edits, moves and erase; FormClosing asks to save only while it is true.
        /// </summary>
        bool Dirty;
        /// <summary>
        /// True for the whole constructor so SelectionChanged keeps blank items during setup.
        /// </summary>
        bool startup;
        /// <summary>
        /// Set by uxErase_Click so the SelectionChanged raised by its own new blank item does not
        /// delete that item again.
        /// </summary>
        bool clearIt;
        bool GPSEnabled;
        /// <summary>
        /// While false, uxUnits_SelectedIndexChanged ignores selection changes, such as those
        /// raised by rebinding DataSource.
        /// </summary>
        bool AllowUnitUpdate;
        bool GSensorsEnabled;
        bool CANEnabled;

        private StackLtd.Windows.Forms.VideoOverlay uxVideoOverlay;
        private System.Windows.Forms.Button uxOK;
        private System.Windows.Forms.Button uxCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label uxRow;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label uxColumn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListBox uxChannels;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ListBox uxCategory;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox uxLabel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox uxUnits;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox uxFormat;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox uxUnitLabel;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button uxDefault;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolLock;
        private System.Windows.Forms.ToolStripButton toolUnlock;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button uxErase;
        private System.Windows.Forms.Button uxBrowse;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox uxBackdrop;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox uxDefaultBackdrop;

        public OverlayForm(ConfigFile cfg)
        {
            overlay = new List<StackLtd.Windows.Forms.VideoOverlay.IOverlayTextItem>();
            overlayItem = null;
            AllowUpdate = true;
            Dirty = false;
            startup = true;
            clearIt = false;
            AllowUnitUpdate = true;
            InitializeComponent();

            // The overlay is placed at label10's position, so the 3D-bordered label lies where the
            // overlay is drawn.
            this.uxVideoOverlay.Location = this.label10.Location;

            // The binding shows the saved index only once the combo is created, so falling back to
            // the default below writes the index into the settings themselves.
            Binding binding = new Binding("SelectedIndex", Globals.Settings, "BackdropSelectedIndex", true, DataSourceUpdateMode.OnPropertyChanged);
            this.uxBackdrop.DataBindings.Add(binding);

            if (Globals.Settings.BackdropSelectedIndex == OverlayForm.backdropCustom)
            {
                if (!String.IsNullOrEmpty(Globals.Settings.CustomBackdrop) && System.IO.File.Exists(Globals.Settings.CustomBackdrop))
                {
                    this.uxVideoOverlay.BackgroundImage = Image.FromFile(Globals.Settings.CustomBackdrop);
                }
                else
                {
                    Globals.Settings.BackdropSelectedIndex = OverlayForm.backdropDefault;
                }
            }

            // The order below matters: ConfigToUI sets the grid size and the GPS, G sensor and CAN
            // flags that InitializeEditor reads, and fills the overlay list before it is handed to
            // the control.
            cfgFile = cfg;
            ConfigToUI();
            InitializeEditor();
            EnableEditor(Globals.Settings.OverlayLocked == false);
            this.uxVideoOverlay.OverlayText = overlay;
            // If no loaded item sits under the caret, a blank item is added there so the editor
            // always has an overlayItem to write into.
            OverlayItem o = FindOverlayItem(this.uxVideoOverlay.Caret);
            this.overlayItem = o;
            if (o == null)
            {
                OverlayItem item = new OverlayItem(this.uxVideoOverlay.Caret);
                overlayItem = item;
                overlay.Add(item);
            }
            this.uxVideoOverlay.SelectedItem = overlayItem;
            // Filling the controls above can raise change events that set Dirty, so it is cleared
            // once setup is done.
            Dirty = false;
            ActiveControl = uxVideoOverlay;
            startup = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and wires the controls; the grid values here (46 columns by 21 rows, 690 by 567
        /// pixels) are replaced by SetLayoutPAL or SetLayoutNTSC when ConfigToUI runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverlayForm));
            this.uxOK = new System.Windows.Forms.Button();
            this.uxCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.uxRow = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.uxColumn = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.uxDefault = new System.Windows.Forms.Button();
            this.uxUnitLabel = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.uxLabel = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.uxUnits = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.uxFormat = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.uxChannels = new System.Windows.Forms.ListBox();
            this.label4 = new System.Windows.Forms.Label();
            this.uxCategory = new System.Windows.Forms.ListBox();
            this.label5 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolLock = new System.Windows.Forms.ToolStripButton();
            this.toolUnlock = new System.Windows.Forms.ToolStripButton();
            this.label10 = new System.Windows.Forms.Label();
            this.uxErase = new System.Windows.Forms.Button();
            this.uxBrowse = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.uxBackdrop = new System.Windows.Forms.ComboBox();
            this.uxDefaultBackdrop = new System.Windows.Forms.PictureBox();
            this.uxVideoOverlay = new StackLtd.Windows.Forms.VideoOverlay();
            this.groupBox1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxDefaultBackdrop)).BeginInit();
            this.SuspendLayout();
            // 
            // uxOK
            // 
            this.uxOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.uxOK, "uxOK");
            this.uxOK.Name = "uxOK";
            this.uxOK.UseVisualStyleBackColor = true;
            this.uxOK.Click += new System.EventHandler(this.uxOK_Click);
            // 
            // uxCancel
            // 
            this.uxCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.uxCancel, "uxCancel");
            this.uxCancel.Name = "uxCancel";
            this.uxCancel.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // uxRow
            // 
            resources.ApplyResources(this.uxRow, "uxRow");
            this.uxRow.ForeColor = System.Drawing.Color.Blue;
            this.uxRow.Name = "uxRow";
            this.uxRow.UseMnemonic = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // uxColumn
            // 
            resources.ApplyResources(this.uxColumn, "uxColumn");
            this.uxColumn.ForeColor = System.Drawing.Color.Blue;
            this.uxColumn.Name = "uxColumn";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.uxDefault);
            this.groupBox1.Controls.Add(this.uxUnitLabel);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.uxLabel);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.uxUnits);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.uxFormat);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.uxChannels);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.uxCategory);
            this.groupBox1.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // uxDefault
            // 
            resources.ApplyResources(this.uxDefault, "uxDefault");
            this.uxDefault.Name = "uxDefault";
            this.uxDefault.UseVisualStyleBackColor = true;
            this.uxDefault.Click += new System.EventHandler(this.uxDefault_Click);
            // 
            // uxUnitLabel
            // 
            resources.ApplyResources(this.uxUnitLabel, "uxUnitLabel");
            this.uxUnitLabel.Name = "uxUnitLabel";
            this.uxUnitLabel.TextChanged += new System.EventHandler(this.OnEditOverlayItem);
            this.uxUnitLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxUnitLabel_KeyDown);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // uxLabel
            // 
            resources.ApplyResources(this.uxLabel, "uxLabel");
            this.uxLabel.Name = "uxLabel";
            this.uxLabel.TextChanged += new System.EventHandler(this.OnEditOverlayItem);
            this.uxLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxLabel_KeyDown);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // uxUnits
            // 
            this.uxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxUnits.FormattingEnabled = true;
            resources.ApplyResources(this.uxUnits, "uxUnits");
            this.uxUnits.Name = "uxUnits";
            this.uxUnits.SelectedIndexChanged += new System.EventHandler(this.uxUnits_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // uxFormat
            // 
            this.uxFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxFormat.FormattingEnabled = true;
            resources.ApplyResources(this.uxFormat, "uxFormat");
            this.uxFormat.Name = "uxFormat";
            this.uxFormat.SelectedIndexChanged += new System.EventHandler(this.OnEditOverlayItem);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // uxChannels
            // 
            this.uxChannels.FormattingEnabled = true;
            resources.ApplyResources(this.uxChannels, "uxChannels");
            this.uxChannels.Name = "uxChannels";
            this.uxChannels.Sorted = true;
            this.uxChannels.SelectedIndexChanged += new System.EventHandler(this.uxChannels_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // uxCategory
            // 
            this.uxCategory.FormattingEnabled = true;
            resources.ApplyResources(this.uxCategory, "uxCategory");
            this.uxCategory.Name = "uxCategory";
            this.uxCategory.Sorted = true;
            this.uxCategory.SelectedIndexChanged += new System.EventHandler(this.uxCategory_SelectedIndexChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolLock,
            this.toolUnlock});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolLock
            // 
            this.toolLock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolLock, "toolLock");
            this.toolLock.Name = "toolLock";
            this.toolLock.Click += new System.EventHandler(this.toolLock_Click);
            // 
            // toolUnlock
            // 
            this.toolUnlock.Checked = true;
            this.toolUnlock.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolUnlock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolUnlock, "toolUnlock");
            this.toolUnlock.Name = "toolUnlock";
            this.toolUnlock.Click += new System.EventHandler(this.toolUnlock_Click);
            // 
            // label10
            // 
            this.label10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.label10.UseMnemonic = false;
            // 
            // uxErase
            // 
            resources.ApplyResources(this.uxErase, "uxErase");
            this.uxErase.Name = "uxErase";
            this.uxErase.UseVisualStyleBackColor = true;
            this.uxErase.Click += new System.EventHandler(this.uxErase_Click);
            // 
            // uxBrowse
            // 
            resources.ApplyResources(this.uxBrowse, "uxBrowse");
            this.uxBrowse.Name = "uxBrowse";
            this.uxBrowse.UseVisualStyleBackColor = true;
            this.uxBrowse.Click += new System.EventHandler(this.uxBrowse_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.uxBackdrop);
            this.groupBox2.Controls.Add(this.uxBrowse);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // uxBackdrop
            // 
            this.uxBackdrop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxBackdrop.FormattingEnabled = true;
            this.uxBackdrop.Items.AddRange(new object[] {
            resources.GetString("uxBackdrop.Items"),
            resources.GetString("uxBackdrop.Items1"),
            resources.GetString("uxBackdrop.Items2")});
            resources.ApplyResources(this.uxBackdrop, "uxBackdrop");
            this.uxBackdrop.Name = "uxBackdrop";
            this.uxBackdrop.SelectedIndexChanged += new System.EventHandler(this.uxBackdrop_SelectedIndexChanged);
            // 
            // uxDefaultBackdrop
            // 
            resources.ApplyResources(this.uxDefaultBackdrop, "uxDefaultBackdrop");
            this.uxDefaultBackdrop.Name = "uxDefaultBackdrop";
            this.uxDefaultBackdrop.TabStop = false;
            // 
            // uxVideoOverlay
            // 
            this.uxVideoOverlay.AllowDrop = true;
            this.uxVideoOverlay.AllowEdit = true;
            resources.ApplyResources(this.uxVideoOverlay, "uxVideoOverlay");
            this.uxVideoOverlay.FontName = "MonospaceTypewriter";
            this.uxVideoOverlay.Glass = true;
            this.uxVideoOverlay.GlassAlpha = ((byte)(40));
            this.uxVideoOverlay.GlassColor = System.Drawing.Color.WhiteSmoke;
            this.uxVideoOverlay.Grid.Alpha = ((byte)(255));
            this.uxVideoOverlay.Grid.Columns = ((ushort)(46));
            this.uxVideoOverlay.Grid.DeciBars = false;
            this.uxVideoOverlay.Grid.ForeColor = System.Drawing.Color.Blue;
            this.uxVideoOverlay.Grid.Height = 567;
            this.uxVideoOverlay.Grid.Left = 17;
            this.uxVideoOverlay.Grid.Location = new System.Drawing.Point(17, 7);
            this.uxVideoOverlay.Grid.Rows = ((ushort)(21));
            this.uxVideoOverlay.Grid.Size = new System.Drawing.Size(690, 567);
            this.uxVideoOverlay.Grid.Top = 7;
            this.uxVideoOverlay.Grid.Width = 690;
            this.uxVideoOverlay.Name = "uxVideoOverlay";
            this.uxVideoOverlay.NoOverlap = true;
            this.uxVideoOverlay.SelectionChanged += new System.EventHandler<StackLtd.Windows.Forms.VideoOverlay.SelectedItemEventArgs>(this.uxVideoOverlay_SelectionChanged);
            this.uxVideoOverlay.ItemTextMoved += new System.EventHandler<StackLtd.Windows.Forms.VideoOverlay.TextMovedEventArgs>(this.uxVideoOverlay_ItemTextMoved);
            this.uxVideoOverlay.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.uxVideoOverlay_KeyPress);
            this.uxVideoOverlay.MouseCoordinate += new System.EventHandler<StackLtd.Windows.Forms.VideoOverlay.MouseCoordinateEventArgs>(this.uxVideoOverlay_MouseCoordinate);
            // 
            // OverlayForm
            // 
            this.AcceptButton = this.uxOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.uxCancel;
            this.Controls.Add(this.uxDefaultBackdrop);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.uxErase);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.uxColumn);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.uxRow);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.uxCancel);
            this.Controls.Add(this.uxOK);
            this.Controls.Add(this.uxVideoOverlay);
            this.Controls.Add(this.label10);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OverlayForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OverlayForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OverlayForm_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uxDefaultBackdrop)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OverlayForm_Load(object sender, EventArgs e)
        {
        }

        private void ConfigToUI()
        {
            // Each GetParam call writes into the ref variable; param is reused, so each comparison
            // reads the value from the call just before it.
            UInt16 param = 0;
            UInt16 rows = 0;
            bool bWide;
            UInt16 cols = 46;
            this.cfgFile.GetParam("sk_gfx_max_x", ref cols, 46);
            this.cfgFile.GetParam("sk_record_resolution", ref param, 0);
            // A record resolution of 4 selects the layout with blacked-out bands.
            bWide = (param == 4);
            this.cfgFile.GetParam("sk_video_input", ref param, 0);
            // A video input of 0 uses the PAL row count and layout; any other value uses NTSC.
            if (param == 0)
            {
                this.cfgFile.GetParam("sk_gfx_max_y_pal", ref rows, 21);
                SetLayoutPAL(cols, rows, bWide);
            }
            else
            {
                this.cfgFile.GetParam("sk_gfx_max_y_ntsc", ref rows, 18);
                SetLayoutNTSC(cols, rows, bWide);
            } 
            // Must follow the layout call, because ReadOverlayConfig drops entries against the
            // grid's row count.
            ReadOverlayConfig();
            this.cfgFile.GetParam("sk_gps_enable", ref param, 0);
            bool enabled = (param == 1);
            this.GPSEnabled = enabled;
            // Items of hardware that is switched off are removed from the loaded layout, so they
            // are also left out when it is saved.
            if(enabled == false)
                RemoveOverlayCategory("GPS Receiver (DVR)");
            this.cfgFile.GetParam("sk_adxl_enable", ref param, 0);
            enabled = (param == 1);
            this.GSensorsEnabled = enabled;
            if (enabled == false)
                RemoveOverlayCategory("G Sensors (DVR)");
            this.cfgFile.GetParam("sk_can_enable", ref param, 0);
            enabled = (param == 1);
            this.CANEnabled = enabled;
            if (enabled == false)
                RemoveOverlayCategory("CAN Bus Channels");

            this.Dirty = false;
        }

        private void UIToConfig()
        {
            WriteOverlayConfig();
            this.Dirty = false;
        }

        private void ReadOverlayConfig()
        {
            GFXParamList list = null;
            // Entries whose X is not below Grid.Rows are skipped; with 21 rows, an entry with X of
            // 21 is dropped and is lost on the next save.
            this.cfgFile.GetGFXParams(ref list);
            if (list != null)
                foreach (GFXParamEx g in list)
                    if (g.X < this.uxVideoOverlay.Grid.Rows)
                        this.overlay.Add(OverlayItem.FromGFX(g));
        }

        private void WriteOverlayConfig()
        {
            OverlayItem item;
            GFXParamList list = new GFXParamList();
            foreach (StackLtd.Windows.Forms.VideoOverlay.IOverlayTextItem i in this.overlay)
            {
                item = (OverlayItem)i;
                // Non-text items are always kept; a text item is kept only if its text has
                // something besides whitespace, so a label of "   " is dropped.
                if (!item.gfx.IsText() || (!String.IsNullOrEmpty(item.Text) && !String.IsNullOrEmpty(item.Text.Trim())))
                {
                    list.Add(item.gfx);
                }
            }
            // The complete list is handed to SetGFXParams in one call, so the order of the overlay
            // list is the order written.
            this.cfgFile.SetGFXParams(list);
 
        }

        /// <summary>
        /// Set the display parameters for PAL video
        /// </summary>
        private void SetLayoutPAL(int cols, int rows, bool widescreen)
        {
            // Each cell is 15 by 27 pixels; 46 columns and 21 rows give a 690 by 567 grid from
            // (18, 7), inside the 720 by 576 frame.
            this.uxVideoOverlay.Width = 720;
            this.uxVideoOverlay.Height = 576;
            this.uxVideoOverlay.Grid.Left = 18;
            this.uxVideoOverlay.Grid.Top = 7;
            this.uxVideoOverlay.Grid.Width = cols * 15;
            this.uxVideoOverlay.Grid.Height = rows * 27;
            this.uxVideoOverlay.Grid.Columns = (UInt16)cols;
            this.uxVideoOverlay.Grid.Rows = (UInt16)rows;
            if (widescreen)
            {
                // Bands cover y 0 to 87 and y 493 to 582 across the full width.
                this.uxVideoOverlay.Blackouts = new Rectangle[] { new Rectangle(0, 0, 720, 88), new Rectangle(0, 493, 720, 90) };
            }
            else
                this.uxVideoOverlay.Blackouts = null;
        }

        /// <summary>
        /// Set the display parameters for NTSC video
        /// </summary>
        private void SetLayoutNTSC(int cols, int rows, bool widescreen)
        {
            // NTSC cells are 15 by 25 pixels; 46 columns and 18 rows give a 690 by 450 grid from
            // (16, 16), ending at y 466 within the 480-pixel frame.
            this.uxVideoOverlay.Width = 720;
            this.uxVideoOverlay.Height = 480;
            this.uxVideoOverlay.Grid.Left = 16;
            this.uxVideoOverlay.Grid.Top = 16;
            this.uxVideoOverlay.Grid.Width = cols * 15;
            this.uxVideoOverlay.Grid.Height = rows * 25;
            this.uxVideoOverlay.Grid.Columns = (UInt16)cols;
            this.uxVideoOverlay.Grid.Rows = (UInt16)rows;
            if (widescreen)
            {
                // Bands cover y 0 to 40 and y 424 to 479.
                this.uxVideoOverlay.Blackouts = new Rectangle[] { new Rectangle(0, 0, 720, 41), new Rectangle(0, 424, 720, 56) };
            }
            else
                this.uxVideoOverlay.Blackouts = null;
        }

        private void uxVideoOverlay_MouseCoordinate(object sender, StackLtd.Windows.Forms.VideoOverlay.MouseCoordinateEventArgs e)
        {
            // Shows the grid row and column under the pointer.
            this.uxRow.Text = String.Format("{0}", e.Coordinate.Row);
            this.uxColumn.Text = String.Format("{0}", e.Coordinate.Column);
        }

        private void uxVideoOverlay_SelectionChanged(object sender, StackLtd.Windows.Forms.VideoOverlay.SelectedItemEventArgs e)
        {
            // Setting SelectedItem below raises SelectionChanged again. The
            // Module1.overlaySelectionChanging flag makes the nested call do nothing.
            if (!Module1.overlaySelectionChanging)
            {
                Module1.overlaySelectionChanging = true;
                OverlayItem item;
                // The item being left is removed if it is a blank text item, so clicking empty
                // cells does not pile up empty entries; this is skipped during setup and right
                // after an erase.
                if (!clearIt && !startup)
                    if ((this.overlayItem != null) && (this.overlayItem.gfx.IsText()))
                    {
                        if (String.IsNullOrEmpty(this.overlayItem.Text) || String.IsNullOrEmpty(this.overlayItem.Text.Trim()))
                            this.overlay.Remove(this.overlayItem);
                    }
                clearIt = false;
                if (e.Item == null)
                {
                    // An empty cell was clicked: a new item is made there and selected, and the
                    // editor is loaded from it when editing is allowed or cleared when the overlay
                    // is locked.
                    item = new OverlayItem(e.Coordinate);
                    this.overlayItem = item;
                    this.overlay.Add(item);
                    e.Refreshed = true;
                    this.uxVideoOverlay.SelectedItem = this.overlayItem;
                    if (this.uxVideoOverlay.AllowEdit)
                        LoadEditor();
                    else
                        ResetEditor();
                }
                else
                {
                    this.overlayItem = (OverlayItem)this.uxVideoOverlay.SelectedItem;
                    LoadEditor();
                }
                Module1.overlaySelectionChanging = false;
            }
        }

        private void LoadEditor()
        {
            AllowUpdate = false;
            // Text items leave the category as it is; for other items, a type not in the list
            // leaves no selection, and the next step falls back to "All".
            if (!this.overlayItem.gfx.Info.IsCategory("Text"))
                this.uxCategory.SelectedItem = this.overlayItem.gfx.Info.Type;
            if (this.uxCategory.SelectedItem == null)
                this.uxCategory.SelectedItem = "All";
            this.uxChannels.SelectedItem = this.overlayItem.gfx.Channel;
            this.uxLabel.Text = this.overlayItem.gfx.Label;
            this.uxFormat.SelectedItem = this.overlayItem.gfx.Format;
            SelectUnits(overlayItem.gfx.Unit);
            // The unit label is set after AllowUpdate is restored, so if its text changes
            // TextChanged writes the editor back into the item and marks the layout dirty.
            AllowUpdate = true;
            this.uxUnitLabel.Text = this.overlayItem.gfx.UnitString;
        }

        private void SelectUnits(int utIndex)
        {
            // With a UnitItem list the unit is matched by its UT value; otherwise utIndex is used
            // as a position, so 2 selects the third entry and is ignored when there are only two.
            if ((this.uxUnits.DataSource != null) && (this.uxUnits.DataSource.GetType() == typeof(List<UnitItem>)))
            {
                foreach (UnitItem ut in ((List<UnitItem>)this.uxUnits.DataSource))
                {
                    if (((int)ut.UT == utIndex))
                    {
                        this.uxUnits.SelectedItem = ut;
                        break;
                    }
                }
            }
            else if (uxUnits.Items.Count > utIndex)
                this.uxUnits.SelectedIndex = utIndex;
        }

        private void ResetEditor()
        {
            AllowUpdate = false;
            this.uxCategory.SelectedItem = "All";
            this.uxChannels.SelectedItem = "Text";
            this.uxLabel.Text = String.Empty;
            // The format and unit lists are emptied, leaving no selection in either.
            this.uxFormat.Items.Clear();
            this.uxUnits.Items.Clear();
            this.uxUnitLabel.Text = string.Empty;
            AllowUpdate = true;
        }

        private void OnEditOverlayItem(object sender, EventArgs e)
        {
            UpdateVideoOverlay();
        }

        private void UpdateVideoOverlay()
        {
            if(AllowUpdate && this.uxVideoOverlay.AllowEdit)
            {
                // With a string array as the unit source the stored unit is the list position, -1
                // when nothing is selected; with UnitItems it is the item's UT value.
                int unit = this.uxUnits.SelectedIndex;
                if ((this.uxUnits.SelectedItem != null) && (this.uxUnits.SelectedItem.GetType() == typeof(UnitItem)))
                    unit = (int)((UnitItem)this.uxUnits.SelectedItem).UT;
                this.overlayItem.SetGFXParam(this.uxChannels.Text, this.uxLabel.Text, this.uxFormat.Text, this.uxUnitLabel.Text, (short)(unit));
                // Refresh redraws the grid so the changed text shows at once.
                this.uxVideoOverlay.Refresh();
                this.Dirty = true;
            }
        }

        private OverlayItem FindOverlayItem(StackLtd.Windows.Forms.VideoOverlay.Coordinate coord)
        {
            OverlayItem item;
            foreach (StackLtd.Windows.Forms.VideoOverlay.IOverlayTextItem i in overlay)
            {
                item = (OverlayItem)i;
                // Returns the first item at that grid cell, or null when the cell is empty.
                if (item.Coordinate.Equals(coord))
                    return item;
            }
            return null;
        }

        private OverlayItem FindOverlayItem(GFXParamInfo info)
        {
            OverlayItem item;
            foreach (StackLtd.Windows.Forms.VideoOverlay.IOverlayTextItem i in overlay)
            {
                item = (OverlayItem)i;
                // Returns the first item showing the same channel info, or null if that channel is
                // not placed.
                if (item.gfx.Info.Equals(info))
                    return item;
            }
            return null;
        }

        private void PopulateFormatCombo(GFXParamInfo info, string selItem)
        {
            // Adds to uxFormat without clearing it; callers clear it first.
            if (info != null)
            {
                int idx;
                string[] formats = info.Format;
                if (formats != null && formats.Length > 0)
                {
                    // Without the 1 ms clock feature, the Time channel offers only its default
                    // format.
                    if (info.Name.Equals("Time") && !Globals.Features(Globals.FEATURE_FLAG_1MS_RTC))
                        this.uxFormat.Items.Add(info.DefVal);
                    else
                        this.uxFormat.Items.AddRange(info.Format);
                    // The previous format is reselected by exact text; when it is missing or not
                    // given, the default value is selected instead.
                    if (!String.IsNullOrEmpty(selItem))
                    {
                        idx = this.uxFormat.FindStringExact(selItem);
                        if (idx > -1)
                            this.uxFormat.SelectedIndex = idx;
                    }
                    if (!String.IsNullOrEmpty(info.DefVal) && this.uxFormat.SelectedIndex == -1)
                        this.uxFormat.SelectedItem = info.DefVal;
                }
            }
        }

        /// <summary>
        /// Offers "All" and the categories whose hardware is enabled; the Text channel is listed
        /// under every category.
        /// </summary>
        private void InitializeEditor()
        {
            this.uxCategory.Items.Add("All");
            foreach (GFXParamInfo info in GFXParamInfoCollection.Items.Values)
            {
                // Duplicate types are skipped, since many channels share one category.
                if (info.IsCategory("Text") || this.uxCategory.Items.Contains(info.Type))
                    continue;
                if ((info.IsCategory("GPS Receiver (DVR)") && !GPSEnabled) || (info.IsCategory("G Sensors (DVR)") && !GSensorsEnabled) ||
                    (info.IsCategory("CAN Bus Channels") && !CANEnabled))
                    continue;
                this.uxCategory.Items.Add(info.Type);
            }
            // Selecting "All" raises uxCategory_SelectedIndexChanged, which fills the channel
            // list.
            this.uxCategory.SelectedItem = "All";
        }

        private void uxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            string category = (string)this.uxCategory.SelectedItem;
            // The caller's AllowUpdate is saved and restored, so refilling the channel list never
            // writes into the item.
            bool update = AllowUpdate;
            AllowUpdate = false;
            this.uxChannels.Items.Clear();
            foreach (GFXParamInfo info in GFXParamInfoCollection.Items.Values)
            {
                // Text is always listed; other channels only if their category was offered in
                // uxCategory, which leaves out disabled hardware, and if it matches the chosen
                // category or "All" is chosen.
                if (info.IsCategory("Text") || (this.uxCategory.Items.Contains(info.Type) && ("All".Equals(category) || info.IsCategory(category))))
                    this.uxChannels.Items.Add(info.Name);
            }
            // The edited item stays selected when the new list holds its channel; otherwise Text is
            // shown, so the next edit never meets an empty channel.
            if (this.overlayItem != null)
            {
                this.uxChannels.SelectedItem = this.overlayItem.gfx.Channel;
                if (this.uxChannels.SelectedIndex < 0)
                    this.uxChannels.SelectedItem = "Text";
            }
            AllowUpdate = update;
        }

        /// <summary>
        /// Fills the format and unit combos for the channel in uxChannels. When the user picked
        /// the channel (AllowUpdate) the unit label follows the first unit; otherwise the item's
        /// own unit is selected without touching the label.
        /// </summary>
        private void PopulateFormatAndUnitCombos()
        {
            // The channel is looked up by the name shown in uxChannels.
            GFXParamInfo info = GFXParamInfoCollection.Items[this.uxChannels.Text];
            this.uxFormat.Items.Clear();
            PopulateFormatCombo(info, this.overlayItem.gfx.Format);
            // Rebinding DataSource below raises uxUnits_SelectedIndexChanged; copying AllowUpdate
            // lets that handler set the unit label only when the user picked the channel.
            AllowUnitUpdate = AllowUpdate;
            // Clearing DataSource first drops the previous channel's units.
            this.uxUnits.DataSource = null;
            if (info.UnitList != null && info.UnitList.Count > 0)
                this.uxUnits.DataSource = info.UnitList;
            else if (info.Units != null && info.Units.Length > 0)
                this.uxUnits.DataSource = info.Units;
            else if (AllowUpdate)
                this.uxUnitLabel.Text = string.Empty;
            if (!AllowUpdate)
                SelectUnits(this.overlayItem.gfx.Unit);
            AllowUnitUpdate = true;
        }

        private void uxChannels_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.uxChannels.SelectedItem != null)
            {
                // The channel with ID 0 skips the search for an existing item and only refills the
                // combos.
                GFXParamInfo gidNone = GFXParamInfoCollection.Find(0);
                if (!this.uxChannels.Text.Equals(gidNone.Name))
                {
                    OverlayItem item = FindOverlayItem(GFXParamInfoCollection.Items[this.uxChannels.Text]);
                    if (this.overlayItem != null && item != null)
                    {
                        // When the channel is already placed in another item, that item is
                        // selected in its place, with the combos filled without write-back;
                        // SelectionChanged then loads it into the editor.
                        if (!this.overlayItem.Equals(item))
                        {
                            bool update = AllowUpdate;
                            AllowUpdate = false;
                            PopulateFormatAndUnitCombos();
                            AllowUpdate = update;
                            this.uxVideoOverlay.SelectedItem = item;
                        }
                        // If the units combo is already bound to this channel's units, nothing
                        // more is refilled.
                        if (UnitsSet(item.gfx.Info))
                            return;
                    }
                }
                PopulateFormatAndUnitCombos();
            }
        }

        private bool UnitsSet(GFXParamInfo info)
        {
            // Returns true only when uxUnits is bound to this very info's unit list or unit array;
            // the match is by reference, so an equal copy does not count.
            if (this.uxUnits.DataSource == null)
                return false;
            List<UnitItem> unitList = info.UnitList;
            if(unitList != null && unitList.Count > 0)
            {
                if(object.ReferenceEquals(this.uxUnits.DataSource, info.UnitList))
                    return true;
                else
                    return false;
            }
            string[] units = info.Units;
            if (units != null && units.Length > 0)
            {
                if (object.ReferenceEquals(this.uxUnits.DataSource, units))
                    return true;
            }
            return false;
        }

        private void EnableEditor(bool enable)
        {
            this.uxCategory.Enabled = enable;
            this.uxChannels.Enabled = enable;
            this.uxLabel.Enabled = enable;
            this.uxFormat.Enabled = enable;
            this.uxUnits.Enabled = enable;
            this.uxUnitLabel.Enabled = enable;
            this.uxDefault.Enabled = enable;
            this.uxErase.Enabled = enable;
            // Locking the editor also turns off AllowEdit on the overlay, which UpdateVideoOverlay
            // and SelectionChanged both check.
            LockOverlay(!enable);
        }

        private void uxUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.AllowUnitUpdate)
            {
                if (this.uxUnits.SelectedItem != null)
                {
                    // The unit label gets a leading space, so a unit name "X" becomes " X".
                    string units = String.Empty;
                    if (this.uxUnits.SelectedItem.GetType() == typeof(UnitItem))
                        units = ((UnitItem)(this.uxUnits.SelectedItem)).Name;
                    else
                        units = this.uxUnits.Text;
                    if (!String.IsNullOrEmpty(units))
                        this.uxUnitLabel.Text = " " + units;
                }
                // The item is updated with the new unit first, then the format list is rebuilt for
                // it.
                UpdateVideoOverlay();
                UpdateFormatString();
            }
        }

        private void UpdateFormatString()
        {
            // Only UnitItem lists carry unit types that can be rescaled; a string array source
            // leaves the formats unchanged.
            if ((this.uxUnits.DataSource != null) && (this.uxUnits.DataSource.GetType() == typeof(List<UnitItem>)))
            {
                UnitItem selectedUnits = (UnitItem)(this.uxUnits.SelectedItem);
                if (selectedUnits != null)
                {
                    UnitType selectedUnitType = selectedUnits.UT;
                    GFXParamInfo info = GFXParamInfoCollection.Items[this.uxChannels.Text];
                    if (info != null)
                    {
                        StackLtd.Framework.DataPro.ScalingItem scaling = info.Scaling;
                        if (scaling != null)
                        {
                            // A clone is rescaled to the chosen unit type and given to SetFormat.
                            StackLtd.Framework.DataPro.ScalingItem scalingCopy = (StackLtd.Framework.DataPro.ScalingItem)scaling.Clone();
                            if (scalingCopy != null)
                            {
                                if (scalingCopy.Units.GetUnitType() != selectedUnitType)
                                    scalingCopy.Rescale(selectedUnitType);
                                // The current format text is read before the list is cleared, so
                                // PopulateFormatCombo can reselect it, or the default if the
                                // rescaled list lacks it.
                                string selectedFormat = this.uxFormat.Text;
                                info.SetFormat(scalingCopy);
                                this.uxFormat.Items.Clear();
                                PopulateFormatCombo(info, selectedFormat);
                            }
                        }
                    }
                }
            }
        }

        private void toolLock_Click(object sender, EventArgs e)
        {
            // The lock state is kept in the settings, which the constructor reads to set the
            // editor state when the dialog next opens.
            Globals.Settings.OverlayLocked = true;
            EnableEditor(false);
        }

        private void toolUnlock_Click(object sender, EventArgs e)
        {
            Globals.Settings.OverlayLocked = false;
            EnableEditor(true);
            // While locked, selections only reset the editor, so on unlock it is reloaded from the
            // item the overlay has selected.
            if ((this.uxVideoOverlay.SelectedItem != null))
            {
                this.overlayItem = (OverlayItem)this.uxVideoOverlay.SelectedItem;
                LoadEditor();
            }
        }

        private void LockOverlay(bool @lock)
        {
            this.toolLock.Checked = @lock;
            this.toolUnlock.Checked = !@lock;
            this.uxVideoOverlay.AllowEdit = !@lock;
        }

        private void uxDefault_Click(object sender, EventArgs e)
        {
            // The item's parameters are reset, copied into the controls, then written back and
            // marked dirty.
            this.overlayItem.gfx.Default();
            LoadEditor();
            UpdateVideoOverlay();
        }

        private void uxOK_Click(object sender, EventArgs e)
        {
            // UIToConfig clears Dirty, so when the OK button's DialogResult closes the form,
            // FormClosing does not ask to save again.
            UIToConfig();
        }

        private void OverlayForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Settings such as backdrop and lock state are saved however the dialog closes.
            Globals.Settings.Save();
            if (Dirty)
            {
                DialogResult dr = MessageBox.Show("Do you want to save changes?", "Layout Changed", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                // Cancel keeps the dialog open, Yes saves the layout, and No closes without saving
                // it.
                if (dr == DialogResult.Cancel)
                    e.Cancel = true;
                else if (dr == DialogResult.Yes)
                    UIToConfig();
            }
        }

        private void uxLabel_KeyDown(object sender, KeyEventArgs e)
        {
            // Typing is blocked once the text would no longer fit on the row; Delete, Backspace
            // and typing over selected text are still allowed.
            if (uxLabel.SelectionLength <= 0 && uxLabel.SelectionLength <= 0 && e.KeyCode != Keys.Delete &&
                e.KeyCode != Keys.Back && !TextInGrid())
            {
                e.SuppressKeyPress = true;
            }
        }

        private void uxUnitLabel_KeyDown(object sender, KeyEventArgs e)
        {
            if (uxUnitLabel.SelectionLength <= 0 && uxUnitLabel.SelectionLength <= 0 && e.KeyCode != Keys.Delete &&
                e.KeyCode != Keys.Back && !TextInGrid())
            {
                e.SuppressKeyPress = true;
            }
        }

        private bool TextInGrid()
        {
            StackLtd.Windows.Forms.VideoOverlay.Coordinate pos = this.overlayItem.Coordinate;

            // Adds format, unit label and label lengths to the item's column plus one; at column
            // 40 with a 5-character format, a 3-character unit label and a 3-character label, the
            // sum is 52, which exceeds 46 columns and returns false.
            int len = this.uxFormat.Text.Length + this.uxUnitLabel.Text.Length + this.uxLabel.Text.Length + pos.Column + 1;

            return (len <= this.uxVideoOverlay.Grid.Columns);
        }

        private void uxVideoOverlay_ItemTextMoved(object sender, StackLtd.Windows.Forms.VideoOverlay.TextMovedEventArgs e)
        {
            // A group move changes every item's position, so all coordinates are stored; otherwise
            // only the edited item's.
            if (e.Group)
            {
                OverlayItem item;
                foreach (StackLtd.Windows.Forms.VideoOverlay.IOverlayTextItem i in this.overlay)
                {
                    item = (OverlayItem)i;
                    item.StoreCoordinate();
                }
            }
            else
                overlayItem.StoreCoordinate();
            Dirty = true;
        }

        /// <summary>
        /// Most probably called because of config change
        /// </summary>
        private void RemoveOverlayCategory(string category)
        {
            // The selection is cleared first if it belongs to the category being removed.
            if (this.uxVideoOverlay.SelectedItem != null && ((OverlayItem)this.uxVideoOverlay.SelectedItem).gfx.Info.IsCategory(category))
                this.uxVideoOverlay.SelectedItem = null;
            // The loop runs from the end so RemoveAt does not shift items that are still to be
            // checked.
            for (int n = this.overlay.Count - 1; n >= 0; n--)
            {
                if (((OverlayItem)this.overlay[n]).gfx.Info.IsCategory(category))
                {
                    this.overlay.RemoveAt(n);
                }
            }
            this.uxVideoOverlay.Refresh();
        }

        private void uxGPSBaud_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Dirty = true;
        }

        private void uxVideoOverlay_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Printable keys typed on the grid are appended to uxLabel up to the item's text
            // limit; the label's TextChanged then writes the text into the item.
            if (!Char.IsControl(e.KeyChar))
            {
                if (uxLabel.Text.Length < this.uxVideoOverlay.TextLimit(overlayItem))
                    uxLabel.Text = uxLabel.Text + e.KeyChar;
                e.Handled = true;
            }
            else if (e.KeyChar == Convert.ToChar(Keys.Back))
            {
                if (uxLabel.Text.Length > 0)
                    uxLabel.Text = uxLabel.Text.Substring(0, uxLabel.Text.Length - 1);
                e.Handled = true;
            }
        }

        private void uxErase_Click(object sender, EventArgs e)
        {
            // The list is emptied and one blank item is put at the caret; clearIt keeps the
            // SelectionChanged raised below from deleting that blank item.
            clearIt = true;
            this.overlay.Clear();
            OverlayItem item = new OverlayItem(this.uxVideoOverlay.Caret);
            this.overlayItem = item;
            this.overlay.Add(item);
            this.uxVideoOverlay.SelectedItem = this.overlayItem;
            this.Dirty = true;
        }

        private void uxBrowse_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = "All image files(*.bmp,*.gif,*.jpg,*.jpeg,*.png,*.ico,*.emf,*.wmf)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.ico;*.emf;*.wmf" +
                                    "|Bitmap files(*.bmp,*.gif,*.jpg,*.jpeg,*.png,*.ico)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.ico|Metafiles(*.emf,*.wmf)|*.emf;*.wmf";
            // The dialog opens in the user's Pictures folder.
            this.openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (this.openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                // The path is stored so the constructor can reload the image when the Custom
                // backdrop is selected.
                Globals.Settings.CustomBackdrop = this.openFileDialog1.FileName;
                this.uxVideoOverlay.BackgroundImage = Image.FromFile(this.openFileDialog1.FileName);
            }
        }

        private void uxBackdrop_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Browse is enabled only when the Custom item is selected; choosing Custom keeps
            // whatever image is already shown.
            this.uxBrowse.Enabled = this.uxBackdrop.SelectedItem.Equals("Custom");
            if (this.uxBackdrop.SelectedIndex == OverlayForm.backdropNone)
            {
                this.uxVideoOverlay.BackgroundImage = null;
                this.uxVideoOverlay.BackColor = Color.Black;
            }
            else if (this.uxBackdrop.SelectedIndex == OverlayForm.backdropDefault)
                this.uxVideoOverlay.BackgroundImage = this.uxDefaultBackdrop.Image;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Escape and Return are consumed here, so neither closes the dialog through
            // CancelButton or AcceptButton; other keys return false without base dialog-key
            // handling.
            if (keyData == Keys.Escape || keyData == Keys.Return)
                return true;
            return false;
        }
    }
}
