// Stand-in for the maker's StackLtd library (not available): Four2OneForm, the 4-to-1 layout editor.
// One window per camera on a half-scale picture of the video output, moved by mouse and sized by its
// lower right corner; per camera enable, mirror, flip, border, front/back, capture and colour.
// Changes go through camSetup, which calls CameraLiveUpdate while DoUpdate is set.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace StackLtd.Windows.Forms
{
    public class Four2OneForm : Form
    {
        private const int Zoom = 2;
        private const int Grip = 10;

        protected Button uxOK;
        protected bool cameraOnly;
        protected int numberOfCameras;
        protected CameraControls[] _controls = new CameraControls[4];
        protected CameraWindowSetup[] camSetup = new CameraWindowSetup[4];
        protected WindowManager manager = new WindowManager();

        private readonly Panel uxVideo = new Panel { Location = new Point(8, 8), Size = new Size(360, 288), BackColor = Color.Black };
        private readonly CheckBox uxAutoCapture = new CheckBox { Text = "Capture on open", Bounds = new Rectangle(8, 306, 120, 20) };
        private readonly ProgressBar uxProgress = new ProgressBar { Bounds = new Rectangle(8, 334, 360, 16) };
        private readonly CheckBox[,] uxFlags = new CheckBox[4, 4];
        private Size videoSize = new Size(720, 576);
        private Point dragFrom;
        private Rectangle dragBounds;
        private bool dragging;
        private bool sizing;
        private bool undoBufferEnabled;

        public Four2OneForm(int cameraCount)
        {
            numberOfCameras = cameraCount;
            Text = "4 to 1";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(716, 358);
            Controls.Add(uxVideo);
            Controls.Add(uxAutoCapture);
            Controls.Add(uxProgress);
            string[] flags = { "Enable", "Mirror", "Flip", "Border" };
            string[] buttons = { "Front", "Back", "Capture", "Colour" };
            for (int i = 0; i < 4; i++)
            {
                int cam = i;
                camSetup[i] = new CameraWindowSetup(this, i);
                CameraWindow window = new CameraWindow { Tag = i, Visible = false };
                window.Paint += Window_Paint;
                window.MouseDown += Window_MouseDown;
                window.MouseMove += Window_MouseMove;
                window.MouseUp += Window_MouseUp;
                uxVideo.Controls.Add(window);
                GroupBox group = new GroupBox { Text = "Camera " + (i + 1), Bounds = new Rectangle(376, 4 + i * 72, 332, 68), Visible = i < cameraCount };
                Controls.Add(group);
                Button[] row = new Button[4];
                for (int j = 0; j < 4; j++)
                {
                    int field = j;
                    uxFlags[i, j] = new CheckBox { Text = flags[j], Bounds = new Rectangle(8 + j * 80, 16, 76, 20) };
                    uxFlags[i, j].CheckedChanged += (s, e) => FlagChanged(cam, field);
                    row[j] = new Button { Text = buttons[j], Bounds = new Rectangle(8 + j * 80, 38, 76, 24) };
                    group.Controls.Add(uxFlags[i, j]);
                    group.Controls.Add(row[j]);
                }
                row[0].Click += (s, e) => BringToFront(cam);
                row[1].Click += (s, e) => SendToBack(cam);
                row[2].Click += (s, e) => CaptureCamera(cam, null);
                row[3].Click += (s, e) => DisplayColorSettings(cam + 1);
                _controls[i] = new CameraControls { Main = window, Color = row[3] };
            }
            Button uxSnapshot = new Button { Text = "Snapshot", Bounds = new Rectangle(136, 304, 90, 24) };
            uxSnapshot.Click += (s, e) => CaptureCompositeImage(uxProgress);
            uxOK = new OKButton { Text = "OK", Bounds = new Rectangle(552, 326, 75, 24) };
            Button uxCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(633, 326, 75, 24) };
            Controls.Add(uxSnapshot);
            Controls.Add(uxOK);
            Controls.Add(uxCancel);
            AcceptButton = uxOK;
            CancelButton = uxCancel;
        }

        public bool AutoCapture
        {
            get { return uxAutoCapture.Checked; }
            set { uxAutoCapture.Checked = value; }
        }

        /// <summary>
        /// Set by the caller once the layout is loaded, which is when AutoCapture takes the pictures.
        /// There is no undo.
        /// </summary>
        public bool UndoBufferEnabled
        {
            get { return undoBufferEnabled; }
            set
            {
                undoBufferEnabled = value;
                for (int i = 0; value && AutoCapture && i < numberOfCameras; i++)
                {
                    CaptureCamera(i, null);
                }
            }
        }

        protected void SetVideoWindowSize(Size videoSize)
        {
            this.videoSize = videoSize;
            uxVideo.Size = new Size(videoSize.Width / Zoom, videoSize.Height / Zoom);
        }

        protected void SetCameraConfiguration(CameraSetup setting)
        {
            int i = setting.CameraID;
            Size half = new Size(videoSize.Width / 2, videoSize.Height / 2);
            if (setting.InRect.Width <= 0 || setting.InRect.Height <= 0)
            {
                setting.InRect = new Rectangle(Point.Empty, videoSize);
            }
            if (setting.OutRect.Width <= 0 || setting.OutRect.Height <= 0)
            {
                setting.OutRect = new Rectangle(new Point(i % 2 * half.Width, i / 2 * half.Height), half);
            }
            camSetup[i].Load(setting);
            // The recorder shows the saved layout already, except when changes are being discarded.
            camSetup[i].DoUpdate = cameraOnly;
            foreach (CameraSetupField field in Enum.GetValues(typeof(CameraSetupField)))
            {
                SetupChanged(i, field);
            }
            camSetup[i].DoUpdate = true;
        }

        protected void GetCameraConfiguration(ref CameraSetup camera)
        {
            CameraWindowSetup s = camSetup[camera.CameraID];
            camera.Enable = s.Enable;
            camera.Priority = s.Priority;
            camera.Border = s.Border;
            camera.Mirror = s.Mirror;
            camera.Flip = s.Flip;
            camera.InRect = s.InRect;
            camera.OutRect = s.OutRect;
        }

        /// <summary>Shows image as camera cameraIndex's picture; null takes a new one from the recorder.</summary>
        protected void CaptureCamera(int cameraIndex, Image image)
        {
            Cursor = Cursors.WaitCursor;
            if (image != null || CaptureCameraImage(cameraIndex, ref image, uxProgress, false))
            {
                _controls[cameraIndex].Capture = image;
                _controls[cameraIndex].Main.Invalidate();
            }
            Cursor = Cursors.Default;
        }

        protected virtual bool CaptureCameraImage(int cameraID, ref Image capture, ProgressBar progress, bool overlayText)
        {
            return false;
        }

        protected virtual void CaptureCompositeImage(ProgressBar progress)
        {
        }

        protected virtual void CameraLiveUpdate(int cameraID, CameraSetupField field)
        {
        }

        protected virtual void BringToFront(int camID)
        {
            camSetup[camID].Priority = 0;
        }

        protected virtual void SendToBack(int camID)
        {
            camSetup[camID].Priority = 3;
        }

        protected virtual void DisplayColorSettings(int cameraID)
        {
        }

        /// <summary>Shows camSetup[i] and passes the change on while DoUpdate is set.</summary>
        internal void SetupChanged(int i, CameraSetupField field)
        {
            CameraWindowSetup s = camSetup[i];
            Control window = _controls[i].Main;
            uxFlags[i, 0].Checked = s.Enable;
            uxFlags[i, 1].Checked = s.Mirror;
            uxFlags[i, 2].Checked = s.Flip;
            uxFlags[i, 3].Checked = s.Border;
            window.Visible = s.Enable && i < numberOfCameras;
            window.Bounds = new Rectangle(s.OutRect.X / Zoom, s.OutRect.Y / Zoom, s.OutRect.Width / Zoom, s.OutRect.Height / Zoom);
            if (field == CameraSetupField.Priority)
            {
                int z = 0;
                foreach (int cam in Enumerable.Range(0, 4).OrderBy(c => camSetup[c].Priority))
                {
                    manager.Find(_controls[cam].Main).SetZOrder(z++);
                }
            }
            window.Invalidate();
            if (s.DoUpdate)
            {
                CameraLiveUpdate(i, field);
            }
        }

        private void FlagChanged(int i, int flag)
        {
            bool value = uxFlags[i, flag].Checked;
            CameraWindowSetup s = camSetup[i];
            if (flag == 0 && s.Enable != value)
            {
                s.Enable = value;
            }
            else if (flag == 1 && s.Mirror != value)
            {
                s.Mirror = value;
            }
            else if (flag == 2 && s.Flip != value)
            {
                s.Flip = value;
            }
            else if (flag == 3 && s.Border != value)
            {
                s.Border = value;
            }
        }

        private void Window_Paint(object sender, PaintEventArgs e)
        {
            Control window = (Control)sender;
            int i = (int)window.Tag;
            CameraWindowSetup s = camSetup[i];
            Image capture = _controls[i].Capture;
            Rectangle r = window.ClientRectangle;
            e.Graphics.Clear(Color.DimGray);
            if (capture != null)
            {
                // The part InRect picks out of the picture, mirrored and flipped as the recorder shows it.
                float sx = (float)capture.Width / videoSize.Width;
                float sy = (float)capture.Height / videoSize.Height;
                RectangleF source = new RectangleF(s.InRect.X * sx, s.InRect.Y * sy, s.InRect.Width * sx, s.InRect.Height * sy);
                float x0 = s.Mirror ? r.Right : r.Left;
                float x1 = s.Mirror ? r.Left : r.Right;
                float y0 = s.Flip ? r.Bottom : r.Top;
                float y1 = s.Flip ? r.Top : r.Bottom;
                PointF[] corners = { new PointF(x0, y0), new PointF(x1, y0), new PointF(x0, y1) };
                e.Graphics.DrawImage(capture, corners, source, GraphicsUnit.Pixel);
            }
            e.Graphics.DrawString("Camera " + (i + 1), Font, Brushes.Yellow, 2, 2);
            if (s.Border)
            {
                e.Graphics.DrawRectangle(Pens.White, 0, 0, r.Width - 1, r.Height - 1);
            }
            e.Graphics.FillRectangle(Brushes.Yellow, r.Width - Grip / 2, r.Height - Grip / 2, Grip / 2, Grip / 2);
        }

        private void Window_MouseDown(object sender, MouseEventArgs e)
        {
            Control window = (Control)sender;
            if (manager.Locked || e.Button != MouseButtons.Left)
            {
                return;
            }
            dragging = true;
            dragFrom = new Point(window.Left + e.X, window.Top + e.Y);
            dragBounds = window.Bounds;
            sizing = e.X >= window.Width - Grip && e.Y >= window.Height - Grip;
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            Control window = (Control)sender;
            if (!dragging)
            {
                window.Cursor = e.X >= window.Width - Grip && e.Y >= window.Height - Grip ? Cursors.SizeNWSE : Cursors.SizeAll;
                return;
            }
            Point to = new Point(window.Left + e.X, window.Top + e.Y);
            Rectangle r = dragBounds;
            if (sizing)
            {
                r.Width = Math.Max(Grip * 2, Math.Min(r.Width + to.X - dragFrom.X, uxVideo.Width - r.X));
                r.Height = Math.Max(Grip * 2, Math.Min(r.Height + to.Y - dragFrom.Y, uxVideo.Height - r.Y));
            }
            else
            {
                r.X = Math.Max(0, Math.Min(r.X + to.X - dragFrom.X, uxVideo.Width - r.Width));
                r.Y = Math.Max(0, Math.Min(r.Y + to.Y - dragFrom.Y, uxVideo.Height - r.Height));
            }
            window.Bounds = r;
        }

        private void Window_MouseUp(object sender, MouseEventArgs e)
        {
            Control window = (Control)sender;
            int i = (int)window.Tag;
            if (!dragging)
            {
                return;
            }
            dragging = false;
            if (window.Bounds != dragBounds)
            {
                Rectangle r = window.Bounds;
                camSetup[i].OutRect = new Rectangle(r.X * Zoom, r.Y * Zoom, r.Width * Zoom, r.Height * Zoom);
            }
        }
    }

    /// <summary>
    /// Closes the form with OK after its Click handlers have run; Mono closes a dialog on a button's
    /// DialogResult before them.
    /// </summary>
    internal class OKButton : Button
    {
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            FindForm().DialogResult = DialogResult.OK;
        }
    }

    /// <summary>The controls of one camera: its window on the output, its colour button and its picture.</summary>
    public class CameraControls
    {
        public Control Main;
        public Control Color;
        public Image Capture;
    }

    /// <summary>One camera's settings on the form; each change is shown and, while DoUpdate is set, sent.</summary>
    public class CameraWindowSetup
    {
        private readonly Four2OneForm owner;
        private readonly int id;
        private CameraSetup setup;

        public bool DoUpdate = true;

        internal CameraWindowSetup(Four2OneForm owner, int id)
        {
            this.owner = owner;
            this.id = id;
        }

        public bool Enable
        {
            get { return setup.Enable; }
            set { setup.Enable = value; owner.SetupChanged(id, CameraSetupField.Enable); }
        }

        public int Priority
        {
            get { return setup.Priority; }
            set { setup.Priority = value; owner.SetupChanged(id, CameraSetupField.Priority); }
        }

        public bool Mirror
        {
            get { return setup.Mirror; }
            set { setup.Mirror = value; owner.SetupChanged(id, CameraSetupField.Rotation); }
        }

        public bool Flip
        {
            get { return setup.Flip; }
            set { setup.Flip = value; owner.SetupChanged(id, CameraSetupField.Rotation); }
        }

        public bool Border
        {
            get { return setup.Border; }
            set { setup.Border = value; owner.SetupChanged(id, CameraSetupField.Border); }
        }

        public Rectangle InRect
        {
            get { return setup.InRect; }
            set { setup.InRect = value; owner.SetupChanged(id, CameraSetupField.Size); }
        }

        public Rectangle OutRect
        {
            get { return setup.OutRect; }
            set { setup.OutRect = value; owner.SetupChanged(id, CameraSetupField.Size); }
        }

        internal void Load(CameraSetup setting)
        {
            setup = setting;
        }
    }

    /// <summary>Moves and sizes the camera windows; Locked stops the mouse while the layout loads.</summary>
    public class WindowManager
    {
        public bool Locked { get; set; }

        public CameraWindow Find(Control window)
        {
            return window as CameraWindow;
        }
    }

    public class CameraWindow : Control
    {
        public CameraWindow()
        {
            DoubleBuffered = true;
        }

        /// <summary>Stacks the window among the others, 0 in front.</summary>
        public void SetZOrder(int z)
        {
            Parent.Controls.SetChildIndex(this, z);
        }
    }
}
