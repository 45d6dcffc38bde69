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
        public byte Contrast = 128;
        public byte Brightness = 128;
        public byte Hue = 128;
        public byte Saturation = 128;
    }

    /// <summary>
    /// Adjusts one camera's hue, saturation, contrast and brightness on the recorder as the sliders
    /// move. OK keeps the levels in PictureColorLevels; on Cancel the caller restores the recorder.
    /// </summary>
    internal class ColorForm : Form
    {
        /// <summary>The levels of cameras 0 to 3 as last loaded or kept with OK.</summary>
        public static ColorLevel[] PictureColorLevels = new ColorLevel[4];

        private DVRConnection DVR;
        private int cameraIndex;
        private bool latestCapture;
        private PictureBox uxPreview = new PictureBox { Bounds = new Rectangle(8, 8, 288, 230), SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.Black };
        private ProgressBar uxProgress = new ProgressBar { Bounds = new Rectangle(104, 250, 192, 16) };
        private TrackBar[] uxLevels = new TrackBar[4];

        /// <param name="cameraID">The camera, 1 to 4.</param>
        public ColorForm(DVRConnection dvr, int cameraID)
        {
            DVR = dvr;
            cameraIndex = cameraID - 1;
            ColorLevel level = PictureColorLevels[cameraIndex] ?? new ColorLevel();
            // In dvrController.ColorAttribute order.
            string[] names = { "Hue", "Saturation", "Contrast", "Brightness" };
            byte[] values = { level.Hue, level.Saturation, level.Contrast, level.Brightness };
            Text = "Camera " + cameraID + " Colour";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 278);
            Controls.Add(uxPreview);
            Controls.Add(uxProgress);
            for (int i = 0; i < 4; i++)
            {
                dvrController.ColorAttribute attr = (dvrController.ColorAttribute)i;
                DVR.Controller.GetCameraColorAttribute(cameraIndex, attr, ref values[i]);
                TrackBar bar = new TrackBar { Bounds = new Rectangle(376, 8 + i * 56, 176, 45), Maximum = 255, TickFrequency = 16, Value = values[i] };
                bar.ValueChanged += (s, e) => DVR.Controller.SetCameraColorAttribute(cameraIndex, attr, (byte)bar.Value);
                uxLevels[i] = bar;
                Controls.Add(new Label { Text = names[i], Bounds = new Rectangle(304, 14 + i * 56, 72, 16) });
                Controls.Add(bar);
            }
            Button uxCapture = new Button { Text = "Capture", Bounds = new Rectangle(8, 246, 90, 24) };
            uxCapture.Click += uxCapture_Click;
            Button uxOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(396, 246, 75, 24) };
            uxOK.Click += uxOK_Click;
            Button uxCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(477, 246, 75, 24) };
            Controls.Add(uxCapture);
            Controls.Add(uxOK);
            Controls.Add(uxCancel);
            AcceptButton = uxOK;
            CancelButton = uxCancel;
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

        private void uxCapture_Click(object sender, EventArgs e)
        {
            Image capture = null;
            Cursor = Cursors.WaitCursor;
            if (DVR.CaptureCameraImage(cameraIndex, ref capture, uxProgress, false))
            {
                PreviewImage = capture;
                latestCapture = true;
            }
            Cursor = Cursors.Default;
        }

        private void uxOK_Click(object sender, EventArgs e)
        {
            PictureColorLevels[cameraIndex] = new ColorLevel
            {
                Hue = (byte)uxLevels[0].Value,
                Saturation = (byte)uxLevels[1].Value,
                Contrast = (byte)uxLevels[2].Value,
                Brightness = (byte)uxLevels[3].Value
            };
        }
    }
}
