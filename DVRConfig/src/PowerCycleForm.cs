/*
 * Lays out a fixed-size dialog with a set instruction label and an OK button; under ShowDialog,
 * pressing OK or Enter returns DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DVRConfig
{
	/// <summary>
	/// Asks the user to switch the recorder off and on again; the caption comes from the caller.
	/// </summary>
	public class PowerCycleForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label uxInfo;
		private System.Windows.Forms.Button uxOK;

		public PowerCycleForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.uxInfo = new System.Windows.Forms.Label();
			this.uxOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// uxInfo
			//
			this.uxInfo.Location = new System.Drawing.Point(12, 12);
			this.uxInfo.Name = "uxInfo";
			this.uxInfo.Size = new System.Drawing.Size(300, 40);
			this.uxInfo.TabIndex = 0;
			this.uxInfo.Text = "Switch the recorder off, then on again, and press OK when it has started.";
			this.uxInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// uxOK
			//
			this.uxOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.uxOK.Location = new System.Drawing.Point(125, 62);
			this.uxOK.Name = "uxOK";
			this.uxOK.Size = new System.Drawing.Size(75, 23);
			this.uxOK.TabIndex = 1;
			this.uxOK.Text = "OK";
			//
			// PowerCycleForm
			//
			this.AcceptButton = this.uxOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(324, 97);
			this.Controls.Add(this.uxOK);
			this.Controls.Add(this.uxInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PowerCycleForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
