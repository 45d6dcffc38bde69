/*
 * Builds a fixed-size dialog with no control box, whose one centred label fills it and prints any
 * ampersand literally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DVRConfig
{
	/// <summary>
	/// Modeless notice shown while the program waits; the caller sets the caption and uxInfo.
	/// </summary>
	public class InfoForm : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Label uxInfo;

		public InfoForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.uxInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// uxInfo
			//
			this.uxInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uxInfo.Name = "uxInfo";
			this.uxInfo.TabIndex = 0;
			this.uxInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.uxInfo.UseMnemonic = false;
			//
			// InfoForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(283, 70);
			this.ControlBox = false;
			this.Controls.Add(this.uxInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "InfoForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
