/*
 * Lists the Ethernet DVR addresses held by a shared ConnectionManager, lets the user add static
 * addresses, and connects, disconnects or removes the checked rows. Rows are filled once on load
 * from the manager's address list. After that they change when the manager raises its connection
 * event, which is marshalled to the form's thread. The form keeps no connection state of its own:
 * the manager keeps it, and each row's columns only display it, indexed 1 to 5 after the address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;


namespace DVRConfig {
	internal class LANConnectionForm : Form {
		private ConnectionManager conManager = null;
		private System.Windows.Forms.GroupBox uxOperations;
		private System.Windows.Forms.CheckBox uxSelectAll;
		private System.Windows.Forms.Button uxRemove;
		private System.Windows.Forms.ListView uxLANList;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private StackLtd.Windows.Forms.IPAddressControl uxStaticIP;
		private System.Windows.Forms.Button uxAddStaticIP;
		private System.Windows.Forms.ToolTip uxToolTips;
		private System.Windows.Forms.Button uxDiscover;
		private System.Windows.Forms.Button uxConnect;
		private System.Windows.Forms.Button uxDisconnect;
		private System.ComponentModel.IContainer components;

		public LANConnectionForm(ConnectionManager manager) {
			conManager = manager;

			// If building the controls or subscribing fails, the half-built form is released
			// before the exception goes on to the caller.
			try {
				InitializeComponent();

				conManager.EthernetDVRConnection += new EthernetDVRConnectionEventHandler(ConnectionManager_EthernetDVRConnection);
			}
			catch {
				base.Dispose(true);
				throw;
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				try {
					// The manager's event holds a reference to this form, so the handler is
					// detached here. A fresh delegate removes the old one because delegates
					// compare by target and method.
					conManager.EthernetDVRConnection -= new EthernetDVRConnectionEventHandler(ConnectionManager_EthernetDVRConnection);
					
					if (components != null) {
						components.Dispose();
					}
				}
				finally {
					base.Dispose(true);
				}
			}
			else {
				// On the finalizer path no managed members are touched.
				base.Dispose(false);
			}
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.uxLANList = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.uxStaticIP = new StackLtd.Windows.Forms.IPAddressControl();
			this.uxAddStaticIP = new System.Windows.Forms.Button();
			this.uxDiscover = new System.Windows.Forms.Button();
			this.uxToolTips = new System.Windows.Forms.ToolTip(this.components);
			this.uxConnect = new System.Windows.Forms.Button();
			this.uxDisconnect = new System.Windows.Forms.Button();
			this.uxOperations = new System.Windows.Forms.GroupBox();
			this.uxRemove = new System.Windows.Forms.Button();
			this.uxSelectAll = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.uxOperations.SuspendLayout();
			this.SuspendLayout();
			// 
			// uxLANList
			// 
			this.uxLANList.Anchor = ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
			            | System.Windows.Forms.AnchorStyles.Left )
			            | System.Windows.Forms.AnchorStyles.Right );
			this.uxLANList.CheckBoxes = true;
			this.uxLANList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
									this.columnHeader1,
									this.columnHeader6,
									this.columnHeader2,
									this.columnHeader3,
									this.columnHeader4,
									this.columnHeader5});
			this.uxLANList.FullRowSelect = true;
			this.uxLANList.Location = new System.Drawing.Point(12, 12);
			this.uxLANList.Name = "uxLANList";
			this.uxLANList.Size = new System.Drawing.Size(580, 232);
			this.uxLANList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.uxLANList.TabIndex = 0;
			this.uxLANList.UseCompatibleStateImageBehavior = false;
			this.uxLANList.View = System.Windows.Forms.View.Details;
			this.uxLANList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.uxLANList_ItemChecked);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "IP Address";
			this.columnHeader1.Width = 100;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Status";
			this.columnHeader6.Width = 100;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "MAC Address";
			this.columnHeader2.Width = 120;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Serial No.";
			this.columnHeader3.Width = 80;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Model";
			this.columnHeader4.Width = 80;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Firmware";
			this.columnHeader5.Width = 80;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left );
			this.groupBox1.Controls.Add(this.groupBox2);
			this.groupBox1.Controls.Add(this.uxDiscover);
			this.groupBox1.Location = new System.Drawing.Point(12, 250);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(244, 116);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Configure List";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.uxStaticIP);
			this.groupBox2.Controls.Add(this.uxAddStaticIP);
			this.groupBox2.Location = new System.Drawing.Point(12, 48);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(220, 56);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Static IP";
			// 
			// uxStaticIP
			// 
			this.uxStaticIP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ));
			this.uxStaticIP.Location = new System.Drawing.Point(6, 19);
			this.uxStaticIP.Name = "uxStaticIP";
			this.uxStaticIP.Size = new System.Drawing.Size(120, 23);
			this.uxStaticIP.TabIndex = 1;
			this.uxStaticIP.Text = "0.0.0.0";
			this.uxToolTips.SetToolTip(this.uxStaticIP, "Enter a static IP address.");
			// 
			// uxAddStaticIP
			// 
			this.uxAddStaticIP.Location = new System.Drawing.Point(132, 19);
			this.uxAddStaticIP.Name = "uxAddStaticIP";
			this.uxAddStaticIP.Size = new System.Drawing.Size(75, 23);
			this.uxAddStaticIP.TabIndex = 0;
			this.uxAddStaticIP.Text = "Add";
			this.uxToolTips.SetToolTip(this.uxAddStaticIP, "Add static IP to connection list.");
			this.uxAddStaticIP.UseVisualStyleBackColor = true;
			this.uxAddStaticIP.Click += new System.EventHandler(this.uxAddStaticIP_Click);
			// 
			// uxDiscover
			// 
			this.uxDiscover.Enabled = false;
			this.uxDiscover.Location = new System.Drawing.Point(12, 19);
			this.uxDiscover.Name = "uxDiscover";
			this.uxDiscover.Size = new System.Drawing.Size(75, 23);
			this.uxDiscover.TabIndex = 0;
			this.uxDiscover.Text = "Discover";
			this.uxToolTips.SetToolTip(this.uxDiscover, "Searches local network for devices.");
			this.uxDiscover.UseVisualStyleBackColor = true;
			// 
			// uxConnect
			// 
			this.uxConnect.Location = new System.Drawing.Point(15, 17);
			this.uxConnect.Name = "uxConnect";
			this.uxConnect.Size = new System.Drawing.Size(75, 23);
			this.uxConnect.TabIndex = 2;
			this.uxConnect.Text = "Connect";
			this.uxToolTips.SetToolTip(this.uxConnect, "Connect devices selected in the above list.");
			this.uxConnect.UseVisualStyleBackColor = true;
			this.uxConnect.Click += new System.EventHandler(this.uxConnect_Click);
			// 
			// uxDisconnect
			// 
			this.uxDisconnect.Location = new System.Drawing.Point(15, 46);
			this.uxDisconnect.Name = "uxDisconnect";
			this.uxDisconnect.Size = new System.Drawing.Size(75, 23);
			this.uxDisconnect.TabIndex = 3;
			this.uxDisconnect.Text = "Disconnect";
			this.uxToolTips.SetToolTip(this.uxDisconnect, "Disconnect devices selected in the above list.");
			this.uxDisconnect.UseVisualStyleBackColor = true;
			this.uxDisconnect.Click += new System.EventHandler(this.uxDisconnect_Click);
			// 
			// uxOperations
			// 
			this.uxOperations.Anchor = ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right );
			this.uxOperations.Controls.Add(this.uxRemove);
			this.uxOperations.Controls.Add(this.uxDisconnect);
			this.uxOperations.Controls.Add(this.uxConnect);
			this.uxOperations.Location = new System.Drawing.Point(489, 252);
			this.uxOperations.Name = "uxOperations";
			this.uxOperations.Size = new System.Drawing.Size(103, 114);
			this.uxOperations.TabIndex = 4;
			this.uxOperations.TabStop = false;
			this.uxOperations.Text = " List Operations";
			// 
			// uxRemove
			// 
			this.uxRemove.Location = new System.Drawing.Point(14, 75);
			this.uxRemove.Name = "uxRemove";
			this.uxRemove.Size = new System.Drawing.Size(75, 23);
			this.uxRemove.TabIndex = 5;
			this.uxRemove.Text = "Remove";
			this.uxRemove.UseVisualStyleBackColor = true;
			this.uxRemove.Click += new System.EventHandler(this.uxRemove_Click);
			// 
			// uxSelectAll
			// 
			this.uxSelectAll.Anchor = ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left );
			this.uxSelectAll.AutoSize = true;
			this.uxSelectAll.Location = new System.Drawing.Point(307, 252);
			this.uxSelectAll.Name = "uxSelectAll";
			this.uxSelectAll.Size = new System.Drawing.Size(70, 17);
			this.uxSelectAll.TabIndex = 5;
			this.uxSelectAll.Text = "Select All";
			this.uxSelectAll.UseVisualStyleBackColor = true;
			this.uxSelectAll.CheckedChanged += new System.EventHandler(this.uxSelectAll_CheckedChanged);
			// 
			// LANConnectionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(604, 377);
			this.Controls.Add(this.uxSelectAll);
			this.Controls.Add(this.uxOperations);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.uxLANList);
			this.MinimizeBox = false;
			this.Name = "LANConnectionForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Ethernet Connection Manager";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LANConnectionForm_FormClosing);
			this.Load += new System.EventHandler(this.LANConnectionForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.uxOperations.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void LANConnectionForm_Load(object sender, System.EventArgs e) {
			uxStaticIP.ClearAddress();

			// One variable is reused for every address as the ref output of
			// FindConnectionByIPAddress.
			DVRConnection connection = null;
			string[] ipList = conManager.IPList;

			foreach (string ip in ipList) {
				AddIPAddress(ip, false);

				ConnectionState state = conManager.GetConnectionState(ip);

				// With a live connection, the detail columns and the status are filled together.
				// Otherwise only the status column is set on the row just added.
				if (conManager.FindConnectionByIPAddress(ip, ref connection) == true) {
					OnDVRConnection(connection.EthernetConnectionInfo, state);
				}
				else {
					ListViewItem item = uxLANList.FindItemWithText(ip, false, 0, false);

					DisplayState(item, state);
				}
			}
		}
		private void AddIPAddress(string ipAddr, bool @checked) {
			// The manager refuses a malformed address before a row is made for it, and an address
			// already listed keeps its one row.
			conManager.Add(ipAddr);
			if (uxLANList.Items.Count > 0 && uxLANList.FindItemWithText(ipAddr, false, 0, false) != null)
				return;

			// The five subitems match the Status, MAC, Serial, Model and Firmware columns.
			// DisplayInfo and SetConnectionState write to indices 1 to 5 and depend on this
			// layout.
			ListViewItem item = uxLANList.Items.Add(ipAddr);
			// Without this, the per-subitem ForeColor that gives the status its colour would be
			// ignored.
			item.UseItemStyleForSubItems = false;
			item.SubItems.AddRange(new string[] { "Disconnected", "", "", "", "" });
			// Setting Checked raises ItemChecked, which enables or disables the operations group.
			item.Checked = @checked;
		}
		private void uxAddStaticIP_Click(object sender, System.EventArgs e) {
			// A blank or malformed address is refused by the manager; the field is kept to be corrected.
			try {
				AddIPAddress(uxStaticIP.Text, true);
			}
			catch (ArgumentException) {
				MessageBox.Show(this, "Enter a valid IP address.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			// The field is cleared only when the add succeeded.
			uxStaticIP.ClearAddress();
		}

		private void uxConnect_Click(object sender, System.EventArgs e) {
			foreach (ListViewItem item in uxLANList.CheckedItems) {
				// Rows the manager refuses keep their status. Accepted rows show Connecting...
				// until a later connection event sets their final state.
				if (conManager.Connect(item.Text) == true) {
					item.SubItems[1].ForeColor = Color.Black;
					item.SubItems[1].Text = "Connecting...";
				}
			}
		}

		private void LANConnectionForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
		}
		
		private void uxLANList_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e) {
			// The operations group is enabled only while at least one row is checked.
			if (uxLANList.CheckedItems.Count == 0) {
				uxOperations.Enabled = false;
			}
			else {
				uxOperations.Enabled = true;
			}
		}

		private void uxDisconnect_Click(object sender, System.EventArgs e) {
			foreach (ListViewItem item in uxLANList.CheckedItems) {
				// The row text is left as is here. It changes only when DisplayState runs, for
				// example through the connection event.
				conManager.Disconnect(item.Text);
			}
		}

			
		/// <summary>
		/// Returns null when no row matches the address, and DisplayState ignores that null.
		/// </summary>
		private ListViewItem DisplayInfo(EthernetInfo info) {
			if (uxLANList.Items.Count == 0) {
				return null;
			}

			// Looks the row up by its whole address text, so 10.0.0.1 does not find 10.0.0.12.
			ListViewItem lvItem = uxLANList.FindItemWithText(info.IPAddr, false, 0, false);

			if (lvItem == null) {
				return null;
			}

			lvItem.SubItems[2].Text = info.MACAddr;
			lvItem.SubItems[1].ForeColor = SystemColors.WindowText;
			lvItem.SubItems[3].Text = info.SerialNo.ToString();
			lvItem.SubItems[4].Text = Globals.ModelNumberToString(info.Model);
			lvItem.SubItems[5].Text = info.FirmwareVersion;


			return lvItem;
		}
		private void DisplayState(ListViewItem lvItem, ConnectionState state) {
			if (lvItem != null) {
				// The flags are tested in a fixed order and the first match wins. For example, a
				// state holding both TimedOut and Disconnected shows Timed Out in red. A state
				// with none of the tested flags leaves the row unchanged.
				if ((state & ConnectionState.TimedOut) == ConnectionState.TimedOut) {
					SetConnectionState(lvItem, "Timed Out", Color.Red);
				}
				else if ((state & ConnectionState.Busy) == ConnectionState.Busy) {
					SetConnectionState(lvItem, "Connecting", Color.Black);
				}
				else if ((state & ConnectionState.LoadFailed) == ConnectionState.LoadFailed) {
					SetConnectionState(lvItem, "Load Failed", Color.OrangeRed);
				}
				else if ((state & ConnectionState.USBConnection) == ConnectionState.USBConnection) {
					SetConnectionState(lvItem, "USB Connection", Color.DarkOrange);
				}
				else if ((state & ConnectionState.Disconnected) == ConnectionState.Disconnected) {
					SetConnectionState(lvItem, "Disconnected", Color.Red);
				}
				else if ((state & ConnectionState.Connected) == ConnectionState.Connected) {
					SetConnectionState(lvItem, "Connected", Color.Green);
				}
			}
		}

		private void SetConnectionState(ListViewItem lvItem, string text, Color foreColor) {
			lvItem.SubItems[1].ForeColor = foreColor;
			lvItem.SubItems[1].Text = text;
		}

		private delegate void DVRConnectionDelegate(EthernetInfo info, ConnectionState state);
		private void OnDVRConnection(EthernetInfo info, ConnectionState state) {
			DisplayState(DisplayInfo(info), state);
		}
		/// <summary>
		/// BeginInvoke queues OnDVRConnection onto the thread that owns the form's handle, so the
		/// list is updated there. The code that raised the event does not wait for it.
		/// </summary>
		private void ConnectionManager_EthernetDVRConnection(object sender, EthernetDVRConnectionEventArgs e) {
			this.BeginInvoke(new DVRConnectionDelegate(OnDVRConnection), new object[] { e.Info, e.State });
		}

		private void uxRemove_Click(object sender, System.EventArgs e) {
			foreach (ListViewItem item in uxLANList.CheckedItems) {
				uxLANList.Items.Remove(item);

				conManager.Remove(item.Text);
			}
		}

		private void uxSelectAll_CheckedChanged(object sender, System.EventArgs e) {
            foreach (ListViewItem item in uxLANList.Items) {
				// Each change raises ItemChecked, so the operations group follows the Select All
				// box.
				item.Checked = uxSelectAll.Checked;
			}
		}
	}
}
