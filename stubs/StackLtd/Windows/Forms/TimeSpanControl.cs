// Stand-in for the maker's StackLtd library (not available): an hh:mm:ss editor held within MinTime and MaxTime.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace StackLtd.Windows.Forms
{
    public class TimeSpanControl : UserControl
    {
        private readonly NumericUpDown uxHours = new NumericUpDown { Maximum = 9999 };
        private readonly NumericUpDown uxMinutes = new NumericUpDown { Maximum = 59 };
        private readonly NumericUpDown uxSeconds = new NumericUpDown { Maximum = 59 };
        private TimeSpan time;
        private TimeSpan minTime = TimeSpan.Zero;
        private TimeSpan maxTime = new TimeSpan(99, 59, 59);
        private bool updating;

        public event EventHandler ValueChanged;

        public TimeSpanControl()
        {
            NumericUpDown[] fields = { uxHours, uxMinutes, uxSeconds };
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i].SetBounds(i * 50, 0, 40, 20);
                fields[i].ValueChanged += Field_ValueChanged;
                fields[i].Leave += Field_Leave;
                Controls.Add(fields[i]);
                if (i > 0)
                {
                    Controls.Add(new Label { Text = ":", Bounds = new Rectangle(i * 50 - 10, 2, 10, 18) });
                }
            }
            Size = new Size(140, 20);
        }

        public TimeSpan Value
        {
            get { return time; }
            set
            {
                if (value > maxTime)
                {
                    value = maxTime;
                }
                if (value < minTime)
                {
                    value = minTime;
                }
                bool changed = value != time;
                time = value;
                updating = true;
                uxHours.Value = (int)time.TotalHours;
                uxMinutes.Value = time.Minutes;
                uxSeconds.Value = time.Seconds;
                updating = false;
                if (changed)
                {
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public TimeSpan MinTime
        {
            get { return minTime; }
            set { minTime = value; Value = time; }
        }

        public TimeSpan MaxTime
        {
            get { return maxTime; }
            set { maxTime = value; Value = time; }
        }

        // Mono's NumericUpDown does not validate typed text on leaving, and after the text is set does not
        // take a first keystroke as an edit: each field's typed text is taken when the field is left.
        private void Field_Leave(object sender, EventArgs e)
        {
            NumericUpDown field = (NumericUpDown)sender;
            if (decimal.TryParse(field.Text, out decimal typed))
            {
                field.Value = Math.Min(Math.Max(typed, field.Minimum), field.Maximum);
            }
        }

        private void Field_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                Value = new TimeSpan((int)uxHours.Value, (int)uxMinutes.Value, (int)uxSeconds.Value);
            }
        }
    }
}
