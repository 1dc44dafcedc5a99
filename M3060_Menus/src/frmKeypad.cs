/*
 * Hosts a KeypadControl in a dialog whose result is the keypad's KeypadResult. The
 * DataEntryComplete handler is attached on Load and detached on Closing, and the keypad graphics
 * are set up and released at those same two points.
 */
using System;
using System.Windows.Forms;

using M3060.Controls;

namespace M3060_Menus
{
    public partial class frmKeypad : Form
    {
        public frmKeypad()
        {
            this.InitializeComponent();
        }

        public void frmKeypad_DataEntryComplete()
        {
            this.DialogResult = keypadControl1.KeypadResult;
            this.Visible = true;
        }

		private void frmKeypad_Load(object sender, EventArgs e)
		{
			keypadControl1.InitGraphics(M3060.Controls.KeypadControl.DECIMAL_COMMA.Decimal);
			#region EVENT REALTIME
			keypadControl1.DataEntryComplete += new KeypadControl.DataEntryCompleteEventHandler(
				this.frmKeypad_DataEntryComplete
				);
			#endregion
		}

		private void frmKeypad_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			keypadControl1.DeInitGraphics();
			#region EVENT REALTIME
			// Removing a new delegate instance works because delegates compare equal by target and
			// method.
			keypadControl1.DataEntryComplete -= new KeypadControl.DataEntryCompleteEventHandler(
				this.frmKeypad_DataEntryComplete
				);
			#endregion
		}
    }
}
