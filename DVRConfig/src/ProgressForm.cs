/*
 * Shows a fixed "Please Wait" dialog whose bar advances one step per second and closes itself once
 * full. The static field keeps at most one window: Start clears the earlier one through Stop,
 * builds a form, sets the bar's range to the given seconds and starts a one-second timer. Each
 * tick advances the bar or, at its maximum, calls Stop, which callers may also call to close it
 * sooner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DVRConfig
{
	public class ProgressForm : System.Windows.Forms.Form
	{
	
		#region フィールド

		/// <summary>
		/// The one open window. Start closes any earlier one.
		/// </summary>
		private static ProgressForm openForm = null;

		#endregion

		#region Windows フォーム デザイナで生成されたコード 
		
		private System.Windows.Forms.Label uxInfo;
		private System.Windows.Forms.Timer uxTimer;
		private System.Windows.Forms.ProgressBar uxProgressBar;
		private System.ComponentModel.IContainer components;

		private ProgressForm()
		{
			try
			{
				InitializeComponent();
			}
			catch
			{
				// Frees a partly built form before rethrowing.
				base.Dispose(true);
				throw;
			}
		}

		private void DisposeComponents()
		{
			if (components != null)
			{
				components.Dispose();
			}
		}

		/// <summary>
		/// プログレスフォームを表示開始
		/// </summary>
		/// <param name="Info">表示するメッセージ</param>
		/// <param name="TimeInSeconds">経過時間（秒）</param>
		public static void Start(Form owner, string Info, int TimeInSeconds)
		{
			//	一度前回使っていたオブジェクトを解放
			Stop();

			openForm = new ProgressForm();

			openForm.uxInfo.Text = Info;
			openForm.uxProgressBar.Value = 0;
			openForm.uxProgressBar.Minimum = 0;
			openForm.uxProgressBar.Maximum = TimeInSeconds;

			// Show is modeless, so Start returns at once; ticks then run only through the owner's
			// message loop.
			openForm.Show(owner);
			openForm.uxTimer.Start();
		}

		/// <summary>
		/// プログレスフォームを終了
		/// </summary>
		public static void Stop()
		{
			if (openForm != null)
			{
				// The timer stops first so no tick runs during the close, and clearing the field
				// makes repeat calls do nothing.
				openForm.uxTimer.Stop();
				openForm.uxProgressBar.Value = 0;
				openForm.Close();
				openForm.Dispose();
				openForm = null;
			}
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.uxInfo = new System.Windows.Forms.Label();
			this.uxProgressBar = new System.Windows.Forms.ProgressBar();
			this.uxTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			//
			// uxInfo
			//
			this.uxInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
			this.uxInfo.Location = new System.Drawing.Point(12, 18);
			this.uxInfo.Name = "uxInfo";
			this.uxInfo.Size = new System.Drawing.Size(252, 26);
			this.uxInfo.TabIndex = 0;
			this.uxInfo.Text = "label1";
			this.uxInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.uxInfo.UseMnemonic = false;
			//
			// uxProgressBar
			//
			this.uxProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.uxProgressBar.Location = new System.Drawing.Point(12, 60);
			this.uxProgressBar.Name = "uxProgressBar";
			this.uxProgressBar.Size = new System.Drawing.Size(259, 21);
			this.uxProgressBar.TabIndex = 1;
			//
			// uxTimer
			//
			this.uxTimer.Interval = 1000;
			this.uxTimer.Tick += new System.EventHandler(this.uxTimer_Tick);
			//
			// ProgressForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(283, 93);
			this.ControlBox = false;
			this.Controls.Add(this.uxProgressBar);
			this.Controls.Add(this.uxInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Please Wait";
			this.ResumeLayout(false);
		}
			
		/// <summary>
		/// Fires once a second. With TimeInSeconds 3, the bar shows 1, 2, 3 and the form closes on
		/// the fourth tick, about 4 seconds in.
		/// </summary>
		private void uxTimer_Tick(object sender, System.EventArgs e)
		{
			// With TimeInSeconds 0 the first tick finds 0 >= 0 and closes the form about a second
			// in.
			if (uxProgressBar.Value >= uxProgressBar.Maximum)
			{
				Stop();
			}
			else
			{
				uxProgressBar.Value++;
			}
		}

		/// <summary>
		/// The timer belongs to components, so disposing them releases it before the form itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeComponents();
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

		#endregion

	}
}
