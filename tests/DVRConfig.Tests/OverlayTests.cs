/*
 * Opens OverlayForm on a configuration that the constructor writes to a fresh temporary folder.
 * Its VideoOverlay is driven with mouse events aimed near cell centres. Each test checks either
 * the items shown, through Layout, or the lines a Save writes, through OkAndSave. Every form ends
 * in Done, which presses OK and closes it so no question is left waiting. OkAndSave then saves the
 * shared cfg, and Reopen loads that file into a new ConfigFile to prove the round trip. The
 * constructor also resets the global lock and backdrop settings, which some tests change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using StackLtd.Windows.Forms;
using Xunit;
using static DVRConfig.Tests.FormDriver;

namespace DVRConfig.Tests
{
    /// <summary>
    /// The video overlay editor as Form1.uxOverlay_Click opens it, on a configuration loaded from a
    /// drive the test writes; OK and Save then write it back.
    /// </summary>
    public class OverlayTests
    {
        // PAL, GPS on, G sensors off: the G sensor item at row 5 is dropped on opening.
        const string Config = "sk_video_input = 0\nsk_record_resolution = 0\nsk_gps_enable = 1\nsk_adxl_enable = 0\nsk_can_enable = 0\n" +
            "sk_gfx_max_x = 46\nsk_gfx_max_y_pal = 21\nsk_gfx_param_cnt = 4\nsk_gfx_param_0 = 1,1,1,00:00:00,0\n" +
            "sk_gfx_param_1 = 0,19,1,DVR2-440,0\nsk_gfx_param_2 = 10,8,5,000,0\nsk_gfx_param_3 = 13,5,5,+00.00,0\n";

        /// <summary>
        /// Each test gets its own folder and ConfigFile, as xUnit builds a new instance for every
        /// test.
        /// </summary>
        readonly string drive = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly ConfigFile cfg = new ConfigFile();

        public OverlayTests()
        {
            Directory.CreateDirectory(drive);
            File.WriteAllText(Path.Combine(drive, "mpeg2_stack_cfg.txt"), Config);
            Assert.True(cfg.Load(drive));
            // Globals.Settings outlives a single test, and the lock and backdrop tests change
            // these two values, so every test starts unlocked on backdrop 1.
            Globals.Settings.OverlayLocked = false;
            Globals.Settings.BackdropSelectedIndex = 1;
        }

        static OverlayForm Open(ConfigFile config)
        {
            OverlayForm form = new OverlayForm(config);
            form.Show();
            Pump(200);
            return form;
        }

        static VideoOverlay Overlay(OverlayForm form)
        {
            return Get<VideoOverlay>(form, "uxVideoOverlay");
        }

        /// <summary>The mouse over a PAL cell: 15 x 27 pixels from the grid's corner at (18, 7).</summary>
        static MouseEventArgs At(int row, int column)
        {
            // Adding 7 and 13 to the cell's corner aims near its middle; for row 19, column 2 that
            // gives x = 18 + 30 + 7 = 55 and y = 7 + 513 + 13 = 533.
            return new MouseEventArgs(MouseButtons.Left, 1, 18 + 15 * column + 7, 7 + 27 * row + 13, 0);
        }

        static void Drag(OverlayForm form, int row, int column, int toRow, int toColumn)
        {
            // The protected mouse handlers are called down, move, up, the order a real drag raises
            // them.
            Call(Overlay(form), "OnMouseDown", At(row, column));
            Call(Overlay(form), "OnMouseMove", At(toRow, toColumn));
            Call(Overlay(form), "OnMouseUp", At(toRow, toColumn));
        }

        static void Click(OverlayForm form, int row, int column)
        {
            // A click is a drag that ends in the cell where it started.
            Drag(form, row, column, row, column);
        }

        /// <summary>OK and close, so that no unsaved-layout question waits for an answer.</summary>
        static void Done(OverlayForm form)
        {
            Call(form, "uxOK_Click", null, EventArgs.Empty);
            form.Close();
        }

        /// <summary>OK, then Save; returns the overlay lines of the written file.</summary>
        string[] OkAndSave(OverlayForm form)
        {
            Done(form);
            Assert.True(cfg.Save(drive));
            // Only overlay keys are kept, and sorting makes the comparison independent of write
            // order; sk_gfx_param_cnt sorts after the numbered lines.
            return File.ReadAllLines(Path.Combine(drive, "mpeg2_stack_cfg.txt")).Where(l => l.StartsWith("sk_gfx_param_") || l.StartsWith("pc_gfx")).OrderBy(l => l).ToArray();
        }

        OverlayForm Reopen()
        {
            ConfigFile saved = new ConfigFile();
            Assert.True(saved.Load(drive));
            return Open(saved);
        }

        /// <summary>The items shown, as row,column,text.</summary>
        static string Layout(OverlayForm form)
        {
            // Items with empty text are skipped, so cleared slots do not appear in the string.
            return string.Join("|", Get<List<VideoOverlay.IOverlayTextItem>>(form, "overlay")
                .Where(i => i.Text.Length > 0).Select(i => i.Coordinate.Row + "," + i.Coordinate.Column + "," + i.Text));
        }

        [Fact]
        public void OpeningShowsTheConfiguredItemsAndOnlyTheCategoriesOfEnabledHardware()
        {
            OverlayForm form = Open(cfg);

            // The clock item stored as 00:00:00 is shown as hh:mm:ss, and the row 5 item is absent
            // because the G sensors are off.
            Assert.Equal("1,1,hh:mm:ss|19,1,DVR2-440|8,5,000", Layout(form));
            ListBox categories = Get<ListBox>(form, "uxCategory");
            Assert.Contains("GPS Receiver (DVR)", categories.Items.Cast<string>());
            Assert.DoesNotContain("G Sensors (DVR)", categories.Items.Cast<string>());
            Assert.Equal("All", categories.SelectedItem);
            Done(form);
        }

        [Fact]
        public void ChoosingACategoryListsItsChannelsAndText()
        {
            OverlayForm form = Open(cfg);

            Get<ListBox>(form, "uxCategory").SelectedItem = "Real Time Clock (DVR)";
            Assert.Equal(new[] { "DATE (DVR)", "Text", "TIME (DVR)" }, Get<ListBox>(form, "uxChannels").Items.Cast<string>());
            Done(form);
        }

        [Fact]
        public void AddingAChannelValueAndATextItemWritesBoth()
        {
            OverlayForm form = Open(cfg);

            // The first click picks an empty cell, where the channel chosen next is placed; the
            // second click picks the cell for the text item.
            Click(form, 10, 20);
            Get<ListBox>(form, "uxChannels").SelectedItem = "ALTITUDE (DVR)";
            Click(form, 12, 3);
            Get<TextBox>(form, "uxLabel").Text = "PIT LANE";

            // The channel brings a unit item as well as its value, and the two link keys point
            // slots 3 and 4 at each other; the text item takes slot 5 and the count becomes 6.
            Assert.Equal(new[] { "pc_gfx_param_link_3 = 4", "pc_gfx_param_link_4 = 3", "sk_gfx_param_0 = 1,1,1,00:00:00,0",
                "sk_gfx_param_1 = 0,19,1,DVR2-440,0", "sk_gfx_param_2 = 10,8,5,000,0", "sk_gfx_param_3 = 0,10,20,    m,0",
                "sk_gfx_param_4 = 5,10,20,000,0", "sk_gfx_param_5 = 0,12,3,PIT LANE,0", "sk_gfx_param_cnt = 6" }, OkAndSave(form));
        }

        [Fact]
        public void AnItemMovedByMouseIsSavedAndReopenedAtItsNewCell()
        {
            OverlayForm form = Open(cfg);

            // The drag grabs DVR2-440 at its second column, so the item moves by the mouse's
            // offset: row 19 to 15 and its first column from 1 to 1 + (10 - 2) = 9, while the row
            // and column labels show the mouse's cell, 15 and 10.
            Drag(form, 19, 2, 15, 10);
            Assert.Equal("15", Get<Label>(form, "uxRow").Text);
            Assert.Equal("10", Get<Label>(form, "uxColumn").Text);

            Assert.Contains("sk_gfx_param_1 = 0,15,9,DVR2-440,0", OkAndSave(form));
            OverlayForm reopened = Reopen();
            Assert.Equal("1,1,hh:mm:ss|15,9,DVR2-440|8,5,000", Layout(reopened));
            Done(reopened);
        }

        [Fact]
        public void ChangedFormatAndUnitAreSavedAndReopened()
        {
            OverlayForm form = Open(cfg);

            // Selects the 000 item by its first cell.
            Click(form, 8, 5);
            Get<ComboBox>(form, "uxUnits").SelectedItem = "MPH";
            Get<ComboBox>(form, "uxFormat").SelectedItem = "000.0";

            string[] lines = OkAndSave(form);
            // Choosing a unit adds a unit item that takes slot 2, so the value moves to slot 3,
            // now with its last field at 1.
            Assert.Contains("sk_gfx_param_2 = 0,8,5,      MPH,0", lines);
            Assert.Contains("sk_gfx_param_3 = 10,8,5,000.0,1", lines);
            OverlayForm reopened = Reopen();
            Click(reopened, 8, 5);
            Assert.Equal("000.0", Get<ComboBox>(reopened, "uxFormat").Text);
            Assert.Equal("MPH", Get<ComboBox>(reopened, "uxUnits").Text);
            // The unit label box shows the unit with a leading space.
            Assert.Equal(" MPH", Get<TextBox>(reopened, "uxUnitLabel").Text);
            Done(reopened);
        }

        [Fact]
        public void ATextItemWhoseLabelIsClearedIsDroppedWhenTheCaretLeavesIt()
        {
            OverlayForm form = Open(cfg);

            Click(form, 19, 1);
            Get<TextBox>(form, "uxLabel").Text = string.Empty;
            // Moving the caret to another cell drops the emptied item; the later item is
            // renumbered to slot 1 and the count falls to 2.
            Click(form, 3, 3);

            Assert.Equal(new[] { "sk_gfx_param_0 = 1,1,1,00:00:00,0", "sk_gfx_param_1 = 10,8,5,000,0", "sk_gfx_param_cnt = 2" }, OkAndSave(form));
        }

        [Fact]
        public void EraseAllLeavesNoOverlayLines()
        {
            OverlayForm form = Open(cfg);

            Call(form, "uxErase_Click", null, EventArgs.Empty);

            // Not even a count line is left once every item is erased.
            Assert.Empty(OkAndSave(form));
        }

        [Fact]
        public void ACustomBackdropIsShownWhileItsPictureExistsAndTheDefaultOtherwise()
        {
            // As a camera Snapshot leaves it: a 24-bit JPEG of the overlay's own size.
            string picture = Path.Combine(drive, "DVR_capture.jpg");
            using (Bitmap bitmap = new Bitmap(720, 576, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.White);
                bitmap.Save(picture, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            Globals.Settings.CustomBackdrop = picture;
            Globals.Settings.BackdropSelectedIndex = OverlayForm.backdropCustom;

            OverlayForm form = Open(cfg);
            // The overlay takes the picture at its own size.
            Assert.Equal(new Size(720, 576), Overlay(form).BackgroundImage.Size);
            // The picture is on screen inside an empty cell (row 15, column 40), not black.
            using (Bitmap screen = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(screen))
                    g.CopyFromScreen(Overlay(form).PointToScreen(new Point(18 + 15 * 40 + 7, 7 + 27 * 15 + 13)), Point.Empty, screen.Size);
                Assert.True(screen.GetPixel(0, 0).GetBrightness() > 0.5f);
            }
            Assert.True(Get<Button>(form, "uxBrowse").Enabled);
            Done(form);

            File.Delete(picture);
            form = Open(cfg);
            // With the file gone, the form falls back to the default image, and both the combo box
            // and the stored setting return to index 1.
            Assert.Same(Get<PictureBox>(form, "uxDefaultBackdrop").Image, Overlay(form).BackgroundImage);
            Assert.Equal(1, Get<ComboBox>(form, "uxBackdrop").SelectedIndex);
            Assert.Equal(1, Globals.Settings.BackdropSelectedIndex);
            Done(form);
        }

        [Fact]
        public void ALockedLayoutCannotBeEditedUntilUnlocked()
        {
            OverlayForm form = Open(cfg);

            // Locking is stored in the global settings and disables the channel list.
            Call(form, "toolLock_Click", null, EventArgs.Empty);
            Assert.True(Globals.Settings.OverlayLocked);
            Assert.False(Get<ListBox>(form, "uxChannels").Enabled);
            // While locked, a drag from the item's first cell leaves the layout unchanged; after
            // unlocking, the same drag moves it from row 19 to 15, keeping column 1.
            Drag(form, 19, 1, 15, 1);
            Assert.Equal("1,1,hh:mm:ss|19,1,DVR2-440|8,5,000", Layout(form));

            Call(form, "toolUnlock_Click", null, EventArgs.Empty);
            Assert.True(Get<ListBox>(form, "uxChannels").Enabled);
            Drag(form, 19, 1, 15, 1);
            Assert.Equal("1,1,hh:mm:ss|15,1,DVR2-440|8,5,000", Layout(form));
            Done(form);
        }
    }
}
