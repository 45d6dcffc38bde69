// Stand-in for the maker's StackLtd library (not available): a text box that takes only a number.
using System.Globalization;
using System.Windows.Forms;

namespace StackLtd.Windows.Forms
{
    public class NumericTextBox : TextBox
    {
        // An empty or unparsable text reads as 0.
        public decimal Number
        {
            get
            {
                decimal number;
                return decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out number) ? number : 0m;
            }
            set { Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        public double FloatNumber
        {
            get
            {
                double number;
                return double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out number) ? number : 0.0;
            }
            set { Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        // Digits, one decimal point and a leading minus are taken; any other character is dropped.
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            string point = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            string rest = Text.Remove(SelectionStart, SelectionLength);
            char c = e.KeyChar;
            e.Handled = !(char.IsDigit(c) || char.IsControl(c)
                || (c.ToString() == point && !rest.Contains(point))
                || (c == '-' && SelectionStart == 0 && !rest.StartsWith("-")));
            base.OnKeyPress(e);
        }
    }
}
