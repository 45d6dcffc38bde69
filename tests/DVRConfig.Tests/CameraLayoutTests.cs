/*
 * Exercises the camera layout window, opened from the Video tab, against a StandInRecorder whose
 * recorder.txt holds one comma-separated camN line per camera. Layout opens the window, waits
 * until it has read the cameras, runs a test's actions inside it, closes it, and rethrows any
 * failure afterwards. Camera reads a camera's fields back, so each action can be checked on the
 * recorder at once. Find, Window, Drag and Mouse reach the window's controls and feed it mouse
 * events. The last test calls the controller's camera commands directly with camera numbers out of
 * range.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using StackLtd.Windows.Forms;
using Xunit;
using static DVRConfig.Tests.FormDriver;

namespace DVRConfig.Tests
{
    public class CameraLayoutTests
    {
        // Fields of a "camN" line in the stand-in's recorder.txt.
        const int Enable = 0, Priority = 1, Border = 2, Mirror = 3, Flip = 4, OutLeft = 9, OutRight = 10, OutTop = 11, OutBottom = 12, Brightness = 16;

        /// <summary>
        /// Opens the layout window from the Video tab's Camera Layout button and, once it has read
        /// the cameras, runs act in it; then closes it, answering No to "Layout Changed" if asked.
        /// What act throws is thrown again once the window is closed.
        /// </summary>
        static void Layout(Form1 main, Action<Four2OneCfgForm> act, bool autoCapture = false)
        {
            // Set on every call because Globals.Settings is shared, so that one call with
            // autoCapture true does not carry over into the next.
            Globals.Settings.AutoCapture = autoCapture;
            ShowTab(main, "tabVideoSetup");
            ExceptionDispatchInfo failed = null;
            bool shown = false;
            // The predicate accepts the window once UndoBufferEnabled turns true, or after 15
            // seconds regardless. In the second case the assert in the handler fails instead of
            // the wait going on forever.
            DateTime end = DateTime.Now.AddSeconds(15);
            Timer opened = WhenShown(f => f is Four2OneCfgForm && (((Four2OneCfgForm)f).UndoBufferEnabled || DateTime.Now > end), f =>
            {
                shown = true;
                try
                {
                    Assert.True(((Four2OneCfgForm)f).UndoBufferEnabled);
                    act((Four2OneCfgForm)f);
                }
                catch (Exception e)
                {
                    // The exception is captured rather than thrown here, so the window is still
                    // closed below; Throw after the click rethrows it with its original stack
                    // trace.
                    failed = ExceptionDispatchInfo.Capture(e);
                }
                // act may already have closed the window, as the OK and close tests do. Otherwise
                // the window is closed, No answers any Layout Changed question, and the pump lets
                // the close finish.
                if (f.Visible)
                {
                    using (WhenShown(IsMessageBox, box => Press(box, "No")))
                    {
                        f.Close();
                        Pump(200);
                    }
                }
            });
            Get<Button>(main, "uxFourOne").PerformClick();
            // Disposing the timer stops the pending handler, so it cannot fire on a later window.
            opened.Dispose();
            // shown is checked only after the click returns; false means no layout window ever
            // passed the predicate.
            Assert.True(shown);
            failed?.Throw();
        }

        static int[] Camera(StandInRecorder recorder, int id)
        {
            // First throws if there is no such line. The space before = keeps "cam1 =" from
            // matching a longer id such as cam10.
            string line = recorder.ReadState("recorder.txt").Split('\n').First(l => l.StartsWith("cam" + id + " ="));
            // Everything after the = is split at commas and parsed with int.Parse, so every field
            // must be a whole number.
            return line.Substring(line.IndexOf('=') + 1).Split(',').Select(int.Parse).ToArray();
        }

        /// <summary>A control of camera's group on the layout window, by its text.</summary>
        static T Find<T>(Form form, int camera, string text) where T : Control
        {
            // Groups are titled with one-based numbers: Find(form, 2, ...) is checked against
            // Camera(recorder, 1) below.
            GroupBox group = form.Controls.OfType<GroupBox>().First(g => g.Text == "Camera " + camera);
            return group.Controls.OfType<T>().First(c => c.Text == text);
        }

        static Control Window(Four2OneCfgForm form, int index)
        {
            // Entry index of the window's _controls array is read by name, and its Main control is
            // the on-screen window for recorder camera index.
            return Get<CameraControls[]>(form, "_controls")[index].Main;
        }

        /// <summary>Presses the left mouse button at from in the window, moves it by (dx, dy) and lets go.</summary>
        static void Drag(Control window, Point from, int dx, int dy)
        {
            // Only one move is sent between press and release, so the window has to act on the
            // move's offset from the press.
            Mouse(window, "OnMouseDown", from.X, from.Y);
            Mouse(window, "OnMouseMove", from.X + dx, from.Y + dy);
            Mouse(window, "OnMouseUp", from.X + dx, from.Y + dy);
        }

        static void Mouse(Control window, string method, int x, int y)
        {
            // OnMouseDown and the other handlers are protected on Control, so they are invoked by
            // reflection with a left-button, single-click event at (x, y).
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        [Fact]
        public void OpeningCapturesEachCamerasPictureAndLeavesTheRecordersLayout()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 main = ConnectedForm(recorder);
                string before = recorder.ReadState("recorder.txt");
                Layout(main, form =>
                {
                    Image[] captures = Get<CameraControls[]>(form, "_controls").Select(c => c.Capture).ToArray();
                    Assert.All(captures, c => Assert.Equal(new Size(720, 576), c.Size));
                    // Each picture is its camera alone, filling the frame, and no two are alike.
                    Point[] quarters = { new Point(180, 144), new Point(540, 144), new Point(180, 432), new Point(540, 432) };
                    // Each capture is sampled at the centre of each quarter of the 720 x 576
                    // frame.
                    Color[][] samples = captures.Select(c => quarters.Select(p => ((Bitmap)c).GetPixel(p.X, p.Y)).ToArray()).ToArray();
                    // One distinct colour per capture means its camera fills the whole frame.
                    Assert.All(samples, s => Assert.Single(s.Distinct()));
                    // Four distinct first samples mean that no two cameras gave the same picture.
                    Assert.Equal(4, samples.Select(s => s[0]).Distinct().Count());
                    // Capturing must leave the recorder's layout text exactly as it was before the
                    // window opened.
                    Assert.Equal(before, recorder.ReadState("recorder.txt"));
                }, true);
                RecorderConnectionTests.Close(main, recorder);
            }
        }

        [Theory]
        [InlineData("Enable", Enable)]
        [InlineData("Mirror", Mirror)]
        [InlineData("Flip", Flip)]
        [InlineData("Border", Border)]
        public void TickingABoxSetsItOnTheRecorder(string box, int field)
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 main = ConnectedForm(recorder);
                Layout(main, form =>
                {
                    CheckBox check = Find<CheckBox>(form, 2, box);
                    // The box is toggled twice and the recorder checked each time. This proves
                    // that both setting and clearing reach that field of camera 1, the group
                    // titled Camera 2.
                    check.Checked = !check.Checked;
                    Assert.Equal(check.Checked ? 1 : 0, Camera(recorder, 1)[field]);
                    check.Checked = !check.Checked;
                    Assert.Equal(check.Checked ? 1 : 0, Camera(recorder, 1)[field]);
                });
                RecorderConnectionTests.Close(main, recorder);
            }
        }

        [Fact]
        public void DraggingAWindowMovesItAndDraggingItsCornerSizesIt()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 main = ConnectedForm(recorder);
                Layout(main, form =>
                {
                    Control window = Window(form, 0);
                    // The window shows the 720 x 576 output at half size.
                    Drag(window, new Point(90, 72), 40, 30);
                    // 40 by 30 on screen is 80 by 60 on the output. From 0, 360, 0, 288, the
                    // layout the close test expects back, the window moves to left 80, right 440,
                    // top 60, bottom 348 and keeps its 360 by 288 size.
                    Assert.Equal(new[] { 80, 440, 60, 348 }, Camera(recorder, 0).Skip(OutLeft).Take(4));
                    // Grabbing 3 pixels inside the bottom-right corner and dragging by -40, -30
                    // resizes instead of moving. Right and bottom shrink by 80 and 60 to 360 and
                    // 288, while left and top stay at 80 and 60.
                    Drag(window, new Point(window.Width - 3, window.Height - 3), -40, -30);
                    Assert.Equal(new[] { 80, 360, 60, 288 }, Camera(recorder, 0).Skip(OutLeft).Take(4));
                });
                RecorderConnectionTests.Close(main, recorder);
            }
        }

        [Fact]
        public void FrontAndBackRestackTheWindowsAndTheRecorder()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 main = ConnectedForm(recorder);
                Layout(main, form =>
                {
                    // stacking gives each window's index among its parent's children, where index
                    // 0 is the front of the WinForms z-order.
                    Func<int[]> stacking = () => Enumerable.Range(0, 4).Select(i => Window(form, i).Parent.Controls.GetChildIndex(Window(form, i))).ToArray();
                    Func<int[]> priorities = () => Enumerable.Range(0, 4).Select(i => Camera(recorder, i)[Priority]).ToArray();

                    Find<Button>(form, 4, "Front").PerformClick();
                    // Front on camera 4 (index 3) gives it priority 0 and moves the other three
                    // back one, so priority 0 is the front.
                    Assert.Equal(new[] { 1, 2, 3, 0 }, priorities());
                    // The windows are restacked so that each child index equals its camera's
                    // priority.
                    Assert.Equal(priorities(), stacking());

                    Find<Button>(form, 1, "Back").PerformClick();
                    // Back on camera 1 (index 0) gives it priority 3, and cameras 2 and 3 move
                    // forward one. Camera 4 stays at 0.
                    Assert.Equal(new[] { 3, 1, 2, 0 }, priorities());
                    Assert.Equal(priorities(), stacking());
                });
                RecorderConnectionTests.Close(main, recorder);
            }
        }

        [Fact]
        public void ColourCancelRestoresTheRecorderAndOKKeepsTheLevel()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 main = ConnectedForm(recorder);
                Layout(main, form =>
                {
                    int live = 0;
                    // adjust queues a handler for the next ColorForm. The handler sets the last
                    // track bar, records camera 0's brightness on the recorder while the dialog is
                    // still open, and then presses the named button.
                    Action<int, string> adjust = (level, button) => WhenShown(f => f is ColorForm, colour =>
                    {
                        colour.Controls.OfType<TrackBar>().Last().Value = level;
                        live = Camera(recorder, 0)[Brightness];
                        colour.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
                    });

                    adjust(200, "Cancel");
                    Find<Button>(form, 1, "Colour").PerformClick();
                    // The 200 reached the recorder live while the dialog was open, and Cancel then
                    // put back the 128.
                    Assert.Equal(200, live);
                    Assert.Equal(128, Camera(recorder, 0)[Brightness]);

                    adjust(60, "OK");
                    Find<Button>(form, 1, "Colour").PerformClick();
                    Assert.Equal(60, Camera(recorder, 0)[Brightness]);
                    // OK also leaves the level in the shared static PictureColorLevels, at index 0
                    // for camera 1.
                    Assert.Equal(60, ColorForm.PictureColorLevels[0].Brightness);
                });
                RecorderConnectionTests.Close(main, recorder);
            }
        }

        [Fact]
        public void OKSavesTheChangesIntoTheConfigurationWithoutAsking()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 main = ConnectedForm(recorder);
                List<string> asked = new List<string>();
                // Every message box is recorded and answered No, so an empty list proves that OK
                // asked nothing.
                using (WhenShown(IsMessageBox, box => { asked.Add(box.Text); Press(box, "No"); }))
                    Layout(main, form =>
                    {
                        Find<CheckBox>(form, 1, "Border").Checked = false;
                        form.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    });
                Assert.Empty(asked);
                // Unticking Border on camera 1 reaches the main form's configuration as
                // sk_cam_0_bound 0 without the user pressing Save.
                Assert.Equal("0", Device(main).CfgFile.Params["sk_cam_0_bound"]);
                // The status label is expected to show the resource string uxSaveIndicator.Text1.
                Assert.Equal(Form1.rmStrings.GetString("uxSaveIndicator.Text1"), Get<ToolStripStatusLabel>(main, "uxSaveIndicator").Text);
                RecorderConnectionTests.Close(main, recorder);
            }
        }

        [Fact]
        public void ClosingWithChangesAsksAndNoPutsTheSavedLayoutBack()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 main = ConnectedForm(recorder);
                List<string> asked = new List<string>();
                Layout(main, form =>
                {
                    Drag(Window(form, 0), new Point(90, 72), 40, 30);
                    Find<CheckBox>(form, 1, "Border").Checked = false;
                    // Cancel is answered first and must leave the window open; No then closes it.
                    foreach (string answer in new[] { "Cancel", "No" })
                    {
                        WhenShown(IsMessageBox, box => { asked.Add(box.Text); Press(box, answer); });
                        form.Close();
                        Pump(200);
                        Assert.Equal(answer == "Cancel", form.Visible);
                    }
                });
                Assert.Equal(new[] { "Layout Changed", "Layout Changed" }, asked);
                int[] camera = Camera(recorder, 0);
                // After No, camera 0 is back at 0, 360, 0, 288 despite the drag, and Border is
                // back at 1, both on the recorder and in the configuration.
                Assert.Equal(new[] { 0, 360, 0, 288 }, camera.Skip(OutLeft).Take(4));
                Assert.Equal(1, camera[Border]);
                Assert.Equal("1", Device(main).CfgFile.Params["sk_cam_0_bound"]);
                RecorderConnectionTests.Close(main, recorder);
            }
        }

        [Fact]
        public void SnapshotSavesTheRecordersPictureAsDVRCaptureInPictures()
        {
            // The snapshot goes to a fixed name in the user's Pictures folder.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "DVR_capture.jpg");
            // The folder is there on Windows; Mono only names it.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Removed first so that an earlier file cannot pass the size check; File.Delete does
            // not throw when the file is absent.
            File.Delete(file);
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Form1 main = ConnectedForm(recorder);
                Layout(main, form => form.Controls.OfType<Button>().First(b => b.Text == "Snapshot").PerformClick());
                using (Image snapshot = Image.FromFile(file))
                    Assert.Equal(new Size(720, 576), snapshot.Size);
                // The saved file's path becomes the CustomBackdrop setting.
                Assert.Equal(file, Globals.Settings.CustomBackdrop);
                // The capture became the overlay backdrop; other tests expect the saved settings.
                Globals.Settings.Reload();
                RecorderConnectionTests.Close(main, recorder);
            }
        }

        [Theory]
        [InlineData(-1)]
        [InlineData(4)]
        public void CameraCommandsRefuseACameraOutsideZeroToThree(int camera)
        {
            // Nothing listens at this address; the asserts expect ArgumentOutOfRangeException for
            // -1 and for 4, not a connection failure.
            dvrController controller = new DVRConnection("127.0.0.1").Controller;
            CameraSetup setup = new CameraSetup();
            byte value = 0;
            Assert.Throws<ArgumentOutOfRangeException>(() => controller.EnableCamera(camera, true));
            Assert.Throws<ArgumentOutOfRangeException>(() => controller.SetCameraWindowPriority(camera, 0));
            // Here the bad number is passed as the priority, so priorities are held to 0 to 3 as
            // well.
            Assert.Throws<ArgumentOutOfRangeException>(() => controller.SetCameraWindowPriority(0, camera));
            Assert.Throws<ArgumentOutOfRangeException>(() => controller.SetCameraWindowCoordinates(camera, Rectangle.Empty, Rectangle.Empty));
            Assert.Throws<ArgumentOutOfRangeException>(() => controller.SetCameraRotation(camera, false, false));
            Assert.Throws<ArgumentOutOfRangeException>(() => controller.SetCameraWindowBorder(camera, false));
            // setup and value are ref arguments, so they are locals captured by the lambdas.
            Assert.Throws<ArgumentOutOfRangeException>(() => controller.GetCameraSetup(camera, ref setup));
            Assert.Throws<ArgumentOutOfRangeException>(() => controller.SetCameraColorAttribute(camera, dvrController.ColorAttribute.Hue, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => controller.GetCameraColorAttribute(camera, dvrController.ColorAttribute.Hue, ref value));
        }
    }
}
