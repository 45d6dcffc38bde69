// Stand-in for the maker's StackLtd library (not available): a four-field IPv4 address editor.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace StackLtd.Windows.Forms
{
    public class FieldChangedEventArgs : EventArgs
    {
    }

    public class IPAddressControl : UserControl
    {
        private readonly TextBox[] fields = new TextBox[4];

        public event EventHandler<FieldChangedEventArgs> FieldChanged;

        public IPAddressControl()
        {
            BackColor = SystemColors.Window;
            BorderStyle = BorderStyle.Fixed3D;
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i] = new TextBox { BorderStyle = BorderStyle.None, MaxLength = 3, TextAlign = HorizontalAlignment.Center };
                fields[i].KeyPress += Field_KeyPress;
                fields[i].TextChanged += Field_TextChanged;
            }
            Controls.AddRange(fields);
        }

        // A dotted quad; a blank field stays blank between the dots (the text does not parse), and all fields blank reads as "".
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                if (Array.TrueForAll(fields, f => f.Text.Length == 0))
                {
                    return "";
                }
                return string.Join(".", Array.ConvertAll(fields, f => int.TryParse(f.Text, out int n) ? n.ToString() : ""));
            }
            set
            {
                string[] parts = (value ?? "").Split('.');
                for (int i = 0; i < fields.Length; i++)
                {
                    fields[i].Text = i < parts.Length && int.TryParse(parts[i], out int n) && n >= 0 ? n.ToString() : "";
                }
            }
        }

        public void ClearAddress()
        {
            foreach (TextBox field in fields)
            {
                field.Text = "";
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int width = ClientSize.Width / fields.Length;
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i].SetBounds(i * width + 1, (ClientSize.Height - fields[i].Height) / 2, width - 6, fields[i].Height);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int width = ClientSize.Width / fields.Length;
            for (int i = 1; i < fields.Length; i++)
            {
                TextRenderer.DrawText(e.Graphics, ".", Font, new Rectangle(i * width - 6, 0, 6, ClientSize.Height), ForeColor);
            }
        }

        // Only digits are taken; a '.' moves on to the next field.
        private void Field_KeyPress(object sender, KeyPressEventArgs e)
        {
            int index = Array.IndexOf(fields, sender);
            if (e.KeyChar == '.' && index < fields.Length - 1)
            {
                fields[index + 1].Focus();
                fields[index + 1].SelectAll();
            }
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

        // A field over 255 is held to 255.
        private void Field_TextChanged(object sender, EventArgs e)
        {
            TextBox field = (TextBox)sender;
            if (int.TryParse(field.Text, out int n) && n > 255)
            {
                field.Text = "255";
                return;
            }
            FieldChanged?.Invoke(this, new FieldChangedEventArgs());
        }
    }
}
