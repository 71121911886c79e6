/*
 * Edits a six-byte MAC address as six two-character hex boxes laid out side by side. Value parses
 * each box's text as hex into a MacAddress and writes each byte back as two uppercase hex digits,
 * while Text goes through MacAddress's own text form and parser. A text change in any box raises
 * ValueChanged, including the boxes rewritten by the Value setter, so one set can raise it up to
 * six times.
 */
using System;
using System.Windows.Forms;

namespace PAlpha
{
    public partial class MacAddressControl : UserControl
    {
        public MacAddressControl()
        {
            InitializeComponent();
        }

        private void MacAddressControl_Load(object sender, EventArgs e)
        {
        }

        public MacAddress Value
        {
            get {
                MacAddress value = new MacAddress();
                // An empty box or one holding non-hex characters makes byte.Parse throw, so
                // reading Value while a box is mid-edit can fail; for example "1f" parses to 0x1F.
                value[0] = byte.Parse(addr0.Text, System.Globalization.NumberStyles.HexNumber);
                value[1] = byte.Parse(addr1.Text, System.Globalization.NumberStyles.HexNumber);
                value[2] = byte.Parse(addr2.Text, System.Globalization.NumberStyles.HexNumber);
                value[3] = byte.Parse(addr3.Text, System.Globalization.NumberStyles.HexNumber);
                value[4] = byte.Parse(addr4.Text, System.Globalization.NumberStyles.HexNumber);
                value[5] = byte.Parse(addr5.Text, System.Globalization.NumberStyles.HexNumber);
                return value;
            }
            set
            {
                // X2 pads to two uppercase digits, so 10 becomes "0A", which fits each box's
                // two-character limit.
                addr0.Text = string.Format("{0:X2}", value[0]);
                addr1.Text = string.Format("{0:X2}", value[1]);
                addr2.Text = string.Format("{0:X2}", value[2]);
                addr3.Text = string.Format("{0:X2}", value[3]);
                addr4.Text = string.Format("{0:X2}", value[4]);
                addr5.Text = string.Format("{0:X2}", value[5]);
            }
        }

        public override string Text
        {
            get
            {
                // Reading Text parses all six boxes, so it throws in the same cases as Value.
                return this.Value.Text;
            }
            set
            {
                // Every field is rewritten from the parsed address, so the current fields need not
                // parse.
                this.Value = MacAddress.Parse(value);
            }
        }

        public event EventHandler ValueChanged;

        private void addr0_TextChanged(object sender, EventArgs e)
        {
            TriggerChanged();
        }

        private void addr1_TextChanged(object sender, EventArgs e)
        {
            TriggerChanged();
        }

        private void addr2_TextChanged(object sender, EventArgs e)
        {
            TriggerChanged();
        }

        private void addr3_TextChanged(object sender, EventArgs e)
        {
            TriggerChanged();
        }

        private void addr4_TextChanged(object sender, EventArgs e)
        {
            TriggerChanged();
        }

        private void addr5_TextChanged(object sender, EventArgs e)
        {
            TriggerChanged();
        }

        /// <summary>
        /// The null check skips raising the event when no handler is attached.
        /// </summary>
        private void TriggerChanged()
        {
            if (this.ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
        }
    }
}
