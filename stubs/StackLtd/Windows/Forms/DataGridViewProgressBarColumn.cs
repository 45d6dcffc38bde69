// Stand-in for the maker's StackLtd library (not available): a read-only grid column that shows a 0-100 value as a bar.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace StackLtd.Windows.Forms
{
    public class DataGridViewProgressBarColumn : DataGridViewColumn
    {
        public DataGridViewProgressBarColumn()
            : base(new DataGridViewProgressBarCell())
        {
            ReadOnly = true;
        }
    }

    public class DataGridViewProgressBarCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            int percent;
            int.TryParse(Convert.ToString(value), out percent);
            percent = Math.Max(0, Math.Min(100, percent));
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, "", errorText, cellStyle, advancedBorderStyle, paintParts);
            Rectangle bar = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 5, cellBounds.Height - 5);
            graphics.FillRectangle(Brushes.LimeGreen, bar.X, bar.Y, bar.Width * percent / 100, bar.Height);
            graphics.DrawRectangle(Pens.Gray, bar);
            TextRenderer.DrawText(graphics, percent + "%", cellStyle.Font, bar, Color.Black,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
