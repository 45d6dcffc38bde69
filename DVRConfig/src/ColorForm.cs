/*
 * Reads each level from the recorder when the form opens and sends every slider move straight back
 * to it. On OK it stores the final slider positions in the static array shared by all instances.
 * The loading flag brackets the constructor's slider setup so those first assignments are not
 * sent. Capture fetches a still from the recorder to judge the result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DVRConfig
{
	/// <summary>
	/// A camera's picture colour levels, 0 to 255 each.
	/// </summary>
	internal class ColorLevel
	{
		/// <summary>
		/// 128 is the middle of the 0 to 255 range, used when no level has been kept for a camera.
		/// </summary>
		public byte Contrast = 128;
		public byte Brightness = 128;
		public byte Hue = 128;
		public byte Saturation = 128;
	}

	/// <summary>
	/// Adjusts one camera's hue, saturation, contrast and brightness on the recorder as the sliders
	/// move. OK keeps the levels in PictureColorLevels; on Cancel the caller restores the recorder.
	/// </summary>
	internal class ColorForm : System.Windows.Forms.Form
	{
		/// <summary>The levels of cameras 0 to 3 as last loaded or kept with OK.</summary>
		public static ColorLevel[] PictureColorLevels = new ColorLevel[4];

		private DVRConnection DVR;
		private int cameraIndex;
		private bool latestCapture;
		/// <summary>
		/// True only while the constructor sets the sliders.
		/// </summary>
		private bool loading;
		private System.Windows.Forms.PictureBox uxPreview;
		private System.Windows.Forms.ProgressBar uxProgress;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TrackBar uxHue;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TrackBar uxSaturation;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TrackBar uxContrast;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TrackBar uxBrightness;
		private System.Windows.Forms.Button uxCapture;
		private System.Windows.Forms.Button uxOK;
		private System.Windows.Forms.Button uxCancel;

		/// <param name="cameraID">The camera, 1 to 4.</param>
		public ColorForm(DVRConnection dvr, int cameraID)
		{
			InitializeComponent();
			DVR = dvr;
			// cameraID 1 to 4 becomes index 0 to 3; any other value throws when the array is read.
			cameraIndex = cameraID - 1;
			Text = "Camera " + cameraID + " Colour";
			ColorLevel level = PictureColorLevels[cameraIndex];
			// The fresh default is only a fallback here and is not stored; the array changes only
			// on OK.
			if (level == null)
			{
				level = new ColorLevel();
			}
			// The sliders start at the recorder's levels, or at the kept ones where it gives none;
			// loading keeps their handlers from sending them back.
			loading = true;
			uxHue.Value = GetLevel(dvrController.ColorAttribute.Hue, level.Hue);
			uxSaturation.Value = GetLevel(dvrController.ColorAttribute.Saturation, level.Saturation);
			uxContrast.Value = GetLevel(dvrController.ColorAttribute.Contrast, level.Contrast);
			uxBrightness.Value = GetLevel(dvrController.ColorAttribute.Brightness, level.Brightness);
			loading = false;
		}

		public Image PreviewImage
		{
			get { return uxPreview.Image; }
			set { uxPreview.Image = value; }
		}

		/// <summary>True when PreviewImage was captured here, with the new levels.</summary>
		public bool LatestCapture
		{
			get { return latestCapture; }
		}

		/// <summary>
		/// value goes in by ref, so the kept level comes back unless the controller call writes
		/// another into it.
		/// </summary>
		private byte GetLevel(dvrController.ColorAttribute attr, byte value)
		{
			DVR.Controller.GetCameraColorAttribute(cameraIndex, attr, ref value);
			return value;
		}

		private void InitializeComponent()
		{
			this.uxPreview = new System.Windows.Forms.PictureBox();
			this.uxProgress = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.uxHue = new System.Windows.Forms.TrackBar();
			this.label2 = new System.Windows.Forms.Label();
			this.uxSaturation = new System.Windows.Forms.TrackBar();
			this.label3 = new System.Windows.Forms.Label();
			this.uxContrast = new System.Windows.Forms.TrackBar();
			this.label4 = new System.Windows.Forms.Label();
			this.uxBrightness = new System.Windows.Forms.TrackBar();
			this.uxCapture = new System.Windows.Forms.Button();
			this.uxOK = new System.Windows.Forms.Button();
			this.uxCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// uxPreview
			//
			this.uxPreview.BackColor = System.Drawing.Color.Black;
			this.uxPreview.Location = new System.Drawing.Point(8, 8);
			this.uxPreview.Name = "uxPreview";
			this.uxPreview.Size = new System.Drawing.Size(288, 230);
			this.uxPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.uxPreview.TabIndex = 0;
			//
			// uxProgress
			//
			this.uxProgress.Location = new System.Drawing.Point(104, 250);
			this.uxProgress.Name = "uxProgress";
			this.uxProgress.Size = new System.Drawing.Size(192, 16);
			this.uxProgress.TabIndex = 1;
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(304, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Hue";
			//
			// uxHue
			//
			this.uxHue.Location = new System.Drawing.Point(376, 8);
			this.uxHue.Maximum = 255;
			this.uxHue.Name = "uxHue";
			this.uxHue.Size = new System.Drawing.Size(176, 45);
			this.uxHue.TabIndex = 3;
			this.uxHue.TickFrequency = 16;
			this.uxHue.Tag = DVRConfig.dvrController.ColorAttribute.Hue;
			this.uxHue.ValueChanged += new System.EventHandler(this.uxLevel_ValueChanged);
			//
			// label2
			//
			this.label2.Location = new System.Drawing.Point(304, 70);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Saturation";
			//
			// uxSaturation
			//
			this.uxSaturation.Location = new System.Drawing.Point(376, 64);
			this.uxSaturation.Maximum = 255;
			this.uxSaturation.Name = "uxSaturation";
			this.uxSaturation.Size = new System.Drawing.Size(176, 45);
			this.uxSaturation.TabIndex = 5;
			this.uxSaturation.TickFrequency = 16;
			this.uxSaturation.Tag = DVRConfig.dvrController.ColorAttribute.Saturation;
			this.uxSaturation.ValueChanged += new System.EventHandler(this.uxLevel_ValueChanged);
			//
			// label3
			//
			this.label3.Location = new System.Drawing.Point(304, 126);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 16);
			this.label3.TabIndex = 6;
			this.label3.Text = "Contrast";
			//
			// uxContrast
			//
			this.uxContrast.Location = new System.Drawing.Point(376, 120);
			this.uxContrast.Maximum = 255;
			this.uxContrast.Name = "uxContrast";
			this.uxContrast.Size = new System.Drawing.Size(176, 45);
			this.uxContrast.TabIndex = 7;
			this.uxContrast.TickFrequency = 16;
			this.uxContrast.Tag = DVRConfig.dvrController.ColorAttribute.Contrast;
			this.uxContrast.ValueChanged += new System.EventHandler(this.uxLevel_ValueChanged);
			//
			// label4
			//
			this.label4.Location = new System.Drawing.Point(304, 182);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 16);
			this.label4.TabIndex = 8;
			this.label4.Text = "Brightness";
			//
			// uxBrightness
			//
			this.uxBrightness.Location = new System.Drawing.Point(376, 176);
			this.uxBrightness.Maximum = 255;
			this.uxBrightness.Name = "uxBrightness";
			this.uxBrightness.Size = new System.Drawing.Size(176, 45);
			this.uxBrightness.TabIndex = 9;
			this.uxBrightness.TickFrequency = 16;
			this.uxBrightness.Tag = DVRConfig.dvrController.ColorAttribute.Brightness;
			this.uxBrightness.ValueChanged += new System.EventHandler(this.uxLevel_ValueChanged);
			//
			// uxCapture
			//
			this.uxCapture.Location = new System.Drawing.Point(8, 246);
			this.uxCapture.Name = "uxCapture";
			this.uxCapture.Size = new System.Drawing.Size(90, 24);
			this.uxCapture.TabIndex = 10;
			this.uxCapture.Text = "Capture";
			this.uxCapture.Click += new System.EventHandler(this.uxCapture_Click);
			//
			// uxOK
			//
			this.uxOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.uxOK.Location = new System.Drawing.Point(396, 246);
			this.uxOK.Name = "uxOK";
			this.uxOK.Size = new System.Drawing.Size(75, 24);
			this.uxOK.TabIndex = 11;
			this.uxOK.Text = "OK";
			this.uxOK.Click += new System.EventHandler(this.uxOK_Click);
			//
			// uxCancel
			//
			this.uxCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.uxCancel.Location = new System.Drawing.Point(477, 246);
			this.uxCancel.Name = "uxCancel";
			this.uxCancel.Size = new System.Drawing.Size(75, 24);
			this.uxCancel.TabIndex = 12;
			this.uxCancel.Text = "Cancel";
			//
			// ColorForm
			//
			this.AcceptButton = this.uxOK;
			this.CancelButton = this.uxCancel;
			this.ClientSize = new System.Drawing.Size(560, 278);
			this.Controls.Add(this.uxPreview);
			this.Controls.Add(this.uxProgress);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.uxHue);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.uxSaturation);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.uxContrast);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.uxBrightness);
			this.Controls.Add(this.uxCapture);
			this.Controls.Add(this.uxOK);
			this.Controls.Add(this.uxCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ColorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		// Each slider's Tag is its dvrController.ColorAttribute; the recorder takes the level at once.
		private void uxLevel_ValueChanged(object sender, EventArgs e)
		{
			TrackBar bar = (TrackBar)sender;
			if (!loading)
			{
				// The cast is lossless because every slider's Maximum is 255.
				DVR.Controller.SetCameraColorAttribute(cameraIndex, (dvrController.ColorAttribute)bar.Tag, (byte)bar.Value);
			}
		}

		private void uxCapture_Click(object sender, EventArgs e)
		{
			Image capture = null;
			Cursor = Cursors.WaitCursor;
			// On failure the preview and LatestCapture stay as they were.
			if (DVR.CaptureCameraImage(cameraIndex, ref capture, uxProgress, false))
			{
				PreviewImage = capture;
				latestCapture = true;
			}
			Cursor = Cursors.Default;
		}

		private void uxOK_Click(object sender, EventArgs e)
		{
			ColorLevel level = new ColorLevel();
			level.Hue = (byte)uxHue.Value;
			level.Saturation = (byte)uxSaturation.Value;
			level.Contrast = (byte)uxContrast.Value;
			level.Brightness = (byte)uxBrightness.Value;
			// Replaces any earlier entry for this camera; uxOK's DialogResult then closes the
			// form.
			PictureColorLevels[cameraIndex] = level;
		}
	}
}
