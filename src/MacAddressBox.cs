/*
 * A two-character uppercase hex field meant to sit in a row of octet boxes. It selects its whole
 * contents on entry so typing replaces the octet, and it moves focus to the parent's next control
 * once two characters are entered.
 */
using System;
using System.Windows.Forms;

namespace PAlpha
{
    public class MacAddressBox : TextBox
    {
        #region Constructor
        public MacAddressBox()
        {
            Text = "00";
            Size = new System.Drawing.Size(25, 20);
            MaxLength = 2;
            HideSelection = false;
            CharacterCasing = CharacterCasing.Upper;
            Multiline = false;
        }
        #endregion

        #region Selection Control
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            SelectAll();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            SelectAll();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            SelectAll();
        }

        protected override void OnLeave(EventArgs e)
        {
            DeselectAll();
            base.OnLeave(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            DeselectAll();
            base.OnLostFocus(e);
        }
        #endregion

        #region Text editing control
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Base handlers run first. Any key other than a hex digit, backspace (0x08) or '.' is
            // then marked handled, which keeps it out of the text.
            if (!IsHex(e.KeyChar) && e.KeyChar != 0x08 && e.KeyChar != '.')
                e.Handled = true;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // With MaxLength 2, a caret at position 2 means the box is full. Typing A then F moves
            // focus on, while a backspace leaves the caret lower and focus stays.
            if (SelectionStart == 2)
                NextControl(true);
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
        }

        private void NextControl(bool forward)
        {
            Control next = Parent.GetNextControl(this, forward);
            if (next != null)
                next.Focus();
        }
        #endregion

        private static bool IsHex(char c)
        {
            return ((c >= '0' && c <= '9') ||
                    (c >= 'A' && c <= 'F') ||
                    (c >= 'a' && c <= 'f'));
        }
    }
}
