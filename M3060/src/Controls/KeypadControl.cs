/*
 * Touch keypad control that edits one value in a text box by multi-tap keys, keyboard or barcode
 * scanner, reporting the result through DataEntryComplete. Callers run Init, then InitGraphics,
 * which loads key images, builds each key's character cycle from the field and data types, and
 * arms key and scanner handling until DeInitGraphics. Key presses share current_button,
 * current_index and m_InitialCharacter to choose whether a character replaces the last one or is
 * added, filter it through EnforceEntryRules and post it as a keyboard message. Enter checks range
 * and list before returning OK; Esc or timeout returns Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using M3060.Utilities;
using M3060.Hardware;
using M3060.OS;

namespace M3060.Controls
{
	/// <summary>
	/// Each on-screen key is a pair of PictureBoxes, a normal image and a pressed twin at the same
	/// point, whose Visible flags are swapped on mouse down and up. The keyboard handlers are
	/// attached to the text box, not to the control itself.
	/// </summary>
	public class KeypadControl : UserControl
	{
		/// <summary>
		/// Carries one scanned barcode to frmKeypad_ScannerData; the constructor replaces the empty
		/// default with the given string.
		/// </summary>
		public class ScannerDataEventArgs : EventArgs
		{
			public readonly string Barcode = "";

			public ScannerDataEventArgs( string barcode )  // constructor
			{
				this.Barcode = barcode;
			}

		} // public class ScannerDataEventArgs : EventArgs

		/// <summary>
		/// Takes no arguments, so a handler learns the outcome by reading KeypadResult and, when it
		/// is OK, ReturnValue.
		/// </summary>
		public delegate void DataEntryCompleteEventHandler();

		/// <summary>
		/// Lets ScannerUpdate re-post itself to the control's UI thread through BeginInvoke.
		/// </summary>
		private delegate void ScannerUpdateDelegate( string barcode );

		/// <summary>
		/// Chooses both the character the decimal key types, "." or ",", and whether LoadDecimal or
		/// LoadComma supplies its image; InitGraphics stores the choice in DisplaySeparator.
		/// </summary>
		public enum DECIMAL_COMMA
		{
			Decimal = 0,
			Comma = 1
		}

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Holds the value being entered. Its KeyUp and KeyPress events drive the keyboard and
		/// scanner path, so those handlers only see keys while it has focus.
		/// </summary>
		private TextBox txtEditField;
		/// <summary>
		/// Text is filled by EnforceMinMax, HandleEnter and ScannerUpdate; it occupies the same
		/// position and size as lblUnits.
		/// </summary>
		private Label lblError;
		private PictureBox pbEsc;
		private PictureBox pbPlusMinus;
		private PictureBox pbAdvance;
		private PictureBox pbFour;
		private PictureBox pbOne;
		private PictureBox pbTwo;
		private PictureBox pbDecimal;
		private PictureBox pbZero;
		private PictureBox pbThree;
		private PictureBox pbNine;
		private PictureBox pbSeven;
		private PictureBox pbClear;
		private PictureBox pbFive;
		private PictureBox pbEnter;
		private PictureBox pbSix;
		private PictureBox pbEight;
		/// <summary>
		/// Each ...Clicked box is the pressed image of the key with the same stem and sits at the
		/// same location; it has no mouse handlers of its own.
		/// </summary>
		private PictureBox pbOneClicked;
		private PictureBox pbZeroClicked;
		private PictureBox pbTwoClicked;
		private PictureBox pbThreeClicked;
		private PictureBox pbFourClicked;
		private PictureBox pbFiveClicked;
		private PictureBox pbPlusMinusClicked;
		private PictureBox pbClearClicked;
		private PictureBox pbEscClicked;
		private PictureBox pbSixClicked;
		private PictureBox pbSevenClicked;
		private PictureBox pbEightClicked;
		private PictureBox pbNineClicked;
		private PictureBox pbDecimalClicked;
		private PictureBox pbEnterClicked;
		private PictureBox pbAdvanceClicked;
		/// <summary>
		/// Armed on every key down and stopped on key up; if it reaches its interval while Clear is
		/// still pressed, the text is emptied.
		/// </summary>
		private System.Windows.Forms.Timer tmrKeyHeld;
		/// <summary>
		/// Armed after a value key is released; when it fires the multi-tap cycle ends, so the next
		/// press of the same key adds a new character.
		/// </summary>
		private System.Windows.Forms.Timer tmrAdvance;
		/// <summary>
		/// Inactivity timer whose tick cancels entry like Esc. It only runs once Timeout is given a
		/// value other than -1.
		/// </summary>
		private System.Windows.Forms.Timer tmrTimeout;
		private Label lblUnits;

		#region Windows Form Designer generated code

		public event DataEntryCompleteEventHandler DataEntryComplete;

		/// <summary>
		/// Raised from HandleEsc and HandleEnter after the timers are stopped and KeypadResult is
		/// set, so handlers see the final state.
		/// </summary>
		private void OnDataEntryComplete()
		{
			if( DataEntryComplete != null )
			{
				DataEntryComplete();
			}
		}

		/// <summary>
		/// Source of every key image; the names passed to GetManifestResourceStream must match the
		/// embedded resource names exactly.
		/// </summary>
		private System.Reflection.Assembly _assembly = System.Reflection.Assembly.GetExecutingAssembly();

		// Members that expose public properties
		private bool m_InitialCharacter = true;
		/// <summary>
		/// Stays OK until HandleEsc sets Cancel; HandleEnter sets OK again on an accepted entry.
		/// </summary>
		private DialogResult m_KeypadResult = DialogResult.OK;
		/// <summary>
		/// ResetTimeout only restarts the timer for values above zero, and HandleEsc and
		/// HandleEnter put this back to -1 so nothing restarts it afterwards.
		/// </summary>
		private int m_Timeout = -1; // -1 means no timeout

		public KeypadControl()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the fixed 800 by 440 layout: the text box across the top, the error and units
		/// labels below it, and three rows of 98 by 105 keys, each with a pressed twin at the same
		/// point. Only the normal keys get MouseDown and MouseUp handlers. Both key timers get 1500
		/// ms and the inactivity timer 60000 ms until Timeout overrides it.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtEditField = new TextBox();
			this.lblError = new Label();
			this.pbEsc = new PictureBox();
			this.pbPlusMinus = new PictureBox();
			this.pbAdvance = new PictureBox();
			this.pbFour = new PictureBox();
			this.pbOne = new PictureBox();
			this.pbTwo = new PictureBox();
			this.pbDecimal = new PictureBox();
			this.pbZero = new PictureBox();
			this.pbThree = new PictureBox();
			this.pbNine = new PictureBox();
			this.pbSeven = new PictureBox();
			this.pbClear = new PictureBox();
			this.pbFive = new PictureBox();
			this.pbEnter = new PictureBox();
			this.pbSix = new PictureBox();
			this.pbEight = new PictureBox();
			this.pbOneClicked = new PictureBox();
			this.pbZeroClicked = new PictureBox();
			this.pbTwoClicked = new PictureBox();
			this.pbThreeClicked = new PictureBox();
			this.pbFourClicked = new PictureBox();
			this.pbFiveClicked = new PictureBox();
			this.pbPlusMinusClicked = new PictureBox();
			this.pbClearClicked = new PictureBox();
			this.pbEscClicked = new PictureBox();
			this.pbSixClicked = new PictureBox();
			this.pbSevenClicked = new PictureBox();
			this.pbEightClicked = new PictureBox();
			this.pbNineClicked = new PictureBox();
			this.pbDecimalClicked = new PictureBox();
			this.pbEnterClicked = new PictureBox();
			this.pbAdvanceClicked = new PictureBox();
			this.tmrKeyHeld = new System.Windows.Forms.Timer();
			this.tmrAdvance = new System.Windows.Forms.Timer();
			this.tmrTimeout = new System.Windows.Forms.Timer();
			this.lblUnits = new Label();
			this.SuspendLayout();
			//
			// txtEditField
			//
			this.txtEditField.BackColor = Color.LightGray;
			this.txtEditField.BorderStyle = BorderStyle.None;
			this.txtEditField.Font = new Font( "Tahoma", 32F, FontStyle.Regular );
			this.txtEditField.ForeColor = Color.Blue;
			this.txtEditField.Location = new Point( 0, 0 );
			this.txtEditField.MaxLength = 40;
			this.txtEditField.Name = "txtEditField";
			this.txtEditField.Size = new Size( 800, 58 );
			this.txtEditField.TabIndex = 1;
			this.txtEditField.KeyUp += new KeyEventHandler( this.KeypadControl_KeyUp );
			this.txtEditField.KeyPress += new KeyPressEventHandler( this.KeypadControl_KeyPress );
			//
			// lblError
			//
			this.lblError.BackColor = Color.LightSteelBlue;
			this.lblError.Font = new Font( "Tahoma", 20F, FontStyle.Regular );
			this.lblError.ForeColor = Color.Red;
			this.lblError.Location = new Point( 0, 61 );
			this.lblError.Name = "lblError";
			this.lblError.Size = new Size( 800, 36 );
			this.lblError.Visible = false;
			//
			// pbEsc
			//
			this.pbEsc.Location = new Point( 1, 98 );
			this.pbEsc.Name = "pbEsc";
			this.pbEsc.Size = new Size( 98, 105 );
			this.pbEsc.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbEsc.MouseDown += new MouseEventHandler( this.pbEsc_MouseDown );
			this.pbEsc.MouseUp += new MouseEventHandler( this.pbEsc_MouseUp );
			//
			// pbPlusMinus
			//
			this.pbPlusMinus.Location = new Point( 282, 98 );
			this.pbPlusMinus.Name = "pbPlusMinus";
			this.pbPlusMinus.Size = new Size( 98, 105 );
			this.pbPlusMinus.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbPlusMinus.MouseDown += new MouseEventHandler( this.pbPlusMinus_MouseDown );
			this.pbPlusMinus.MouseUp += new MouseEventHandler( this.pbPlusMinus_MouseUp );
			//
			// pbAdvance
			//
			this.pbAdvance.Location = new Point( 562, 98 );
			this.pbAdvance.Name = "pbAdvance";
			this.pbAdvance.Size = new Size( 98, 105 );
			this.pbAdvance.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbAdvance.MouseDown += new MouseEventHandler( this.pbAdvance_MouseDown );
			this.pbAdvance.MouseUp += new MouseEventHandler( this.pbAdvance_MouseUp );
			//
			// pbFour
			//
			this.pbFour.Location = new Point( 422, 331 );
			this.pbFour.Name = "pbFour";
			this.pbFour.Size = new Size( 98, 105 );
			this.pbFour.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbFour.MouseDown += new MouseEventHandler( this.pbFour_MouseDown );
			this.pbFour.MouseUp += new MouseEventHandler( this.pbFour_MouseUp );
			//
			// pbOne
			//
			this.pbOne.Location = new Point( 1, 331 );
			this.pbOne.Name = "pbOne";
			this.pbOne.Size = new Size( 98, 105 );
			this.pbOne.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbOne.MouseDown += new MouseEventHandler( this.pbOne_MouseDown );
			this.pbOne.MouseUp += new MouseEventHandler( this.pbOne_MouseUp );
			//
			// pbTwo
			//
			this.pbTwo.Location = new Point( 142, 331 );
			this.pbTwo.Name = "pbTwo";
			this.pbTwo.Size = new Size( 98, 105 );
			this.pbTwo.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbTwo.MouseDown += new MouseEventHandler( this.pbTwo_MouseDown );
			this.pbTwo.MouseUp += new MouseEventHandler( this.pbTwo_MouseUp );
			//
			// pbDecimal
			//
			this.pbDecimal.Location = new Point( 422, 98 );
			this.pbDecimal.Name = "pbDecimal";
			this.pbDecimal.Size = new Size( 98, 105 );
			this.pbDecimal.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbDecimal.MouseDown += new MouseEventHandler( this.pbDecimal_MouseDown );
			this.pbDecimal.MouseUp += new MouseEventHandler( this.pbDecimal_MouseUp );
			//
			// pbZero
			//
			this.pbZero.Location = new Point( 631, 214 );
			this.pbZero.Name = "pbZero";
			this.pbZero.Size = new Size( 98, 105 );
			this.pbZero.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbZero.MouseDown += new MouseEventHandler( this.pbZero_MouseDown );
			this.pbZero.MouseUp += new MouseEventHandler( this.pbZero_MouseUp );
			//
			// pbThree
			//
			this.pbThree.Location = new Point( 282, 331 );
			this.pbThree.Name = "pbThree";
			this.pbThree.Size = new Size( 98, 105 );
			this.pbThree.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbThree.MouseDown += new MouseEventHandler( this.pbThree_MouseDown );
			this.pbThree.MouseUp += new MouseEventHandler( this.pbThree_MouseUp );
			//
			// pbNine
			//
			this.pbNine.Location = new Point( 491, 214 );
			this.pbNine.Name = "pbNine";
			this.pbNine.Size = new Size( 98, 105 );
			this.pbNine.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbNine.MouseDown += new MouseEventHandler( this.pbNine_MouseDown );
			this.pbNine.MouseUp += new MouseEventHandler( this.pbNine_MouseUp );
			//
			// pbSeven
			//
			this.pbSeven.Location = new Point( 211, 214 );
			this.pbSeven.Name = "pbSeven";
			this.pbSeven.Size = new Size( 98, 105 );
			this.pbSeven.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbSeven.MouseDown += new MouseEventHandler( this.pbSeven_MouseDown );
			this.pbSeven.MouseUp += new MouseEventHandler( this.pbSeven_MouseUp );
			//
			// pbClear
			//
			this.pbClear.Location = new Point( 142, 98 );
			this.pbClear.Name = "pbClear";
			this.pbClear.Size = new Size( 98, 105 );
			this.pbClear.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbClear.MouseDown += new MouseEventHandler( this.pbClear_MouseDown );
			this.pbClear.MouseUp += new MouseEventHandler( this.pbClear_MouseUp );
			//
			// pbFive
			//
			this.pbFive.Location = new Point( 562, 331 );
			this.pbFive.Name = "pbFive";
			this.pbFive.Size = new Size( 98, 105 );
			this.pbFive.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbFive.MouseDown += new MouseEventHandler( this.pbFive_MouseDown );
			this.pbFive.MouseUp += new MouseEventHandler( this.pbFive_MouseUp );
			//
			// pbEnter
			//
			this.pbEnter.Location = new Point( 702, 98 );
			this.pbEnter.Name = "pbEnter";
			this.pbEnter.Size = new Size( 98, 105 );
			this.pbEnter.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbEnter.MouseDown += new MouseEventHandler( this.pbEnter_MouseDown );
			this.pbEnter.MouseUp += new MouseEventHandler( this.pbEnter_MouseUp );
			//
			// pbSix
			//
			this.pbSix.Location = new Point( 71, 214 );
			this.pbSix.Name = "pbSix";
			this.pbSix.Size = new Size( 98, 105 );
			this.pbSix.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbSix.MouseDown += new MouseEventHandler( this.pbSix_MouseDown );
			this.pbSix.MouseUp += new MouseEventHandler( this.pbSix_MouseUp );
			//
			// pbEight
			//
			this.pbEight.Location = new Point( 351, 214 );
			this.pbEight.Name = "pbEight";
			this.pbEight.Size = new Size( 98, 105 );
			this.pbEight.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbEight.MouseDown += new MouseEventHandler( this.pbEight_MouseDown );
			this.pbEight.MouseUp += new MouseEventHandler( this.pbEight_MouseUp );
			//
			// pbOneClicked
			//
			this.pbOneClicked.Location = new Point( 1, 331 );
			this.pbOneClicked.Name = "pbOneClicked";
			this.pbOneClicked.Size = new Size( 98, 105 );
			this.pbOneClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbOneClicked.Visible = false;
			//
			// pbZeroClicked
			//
			this.pbZeroClicked.Location = new Point( 631, 214 );
			this.pbZeroClicked.Name = "pbZeroClicked";
			this.pbZeroClicked.Size = new Size( 98, 105 );
			this.pbZeroClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbZeroClicked.Visible = false;
			//
			// pbTwoClicked
			//
			this.pbTwoClicked.Location = new Point( 142, 331 );
			this.pbTwoClicked.Name = "pbTwoClicked";
			this.pbTwoClicked.Size = new Size( 98, 105 );
			this.pbTwoClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbTwoClicked.Visible = false;
			//
			// pbThreeClicked
			//
			this.pbThreeClicked.Location = new Point( 282, 331 );
			this.pbThreeClicked.Name = "pbThreeClicked";
			this.pbThreeClicked.Size = new Size( 98, 105 );
			this.pbThreeClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbThreeClicked.Visible = false;
			//
			// pbFourClicked
			//
			this.pbFourClicked.Location = new Point( 422, 331 );
			this.pbFourClicked.Name = "pbFourClicked";
			this.pbFourClicked.Size = new Size( 98, 105 );
			this.pbFourClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbFourClicked.Visible = false;
			//
			// pbFiveClicked
			//
			this.pbFiveClicked.Location = new Point( 562, 331 );
			this.pbFiveClicked.Name = "pbFiveClicked";
			this.pbFiveClicked.Size = new Size( 98, 105 );
			this.pbFiveClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbFiveClicked.Visible = false;
			//
			// pbPlusMinusClicked
			//
			this.pbPlusMinusClicked.Location = new Point( 282, 98 );
			this.pbPlusMinusClicked.Name = "pbPlusMinusClicked";
			this.pbPlusMinusClicked.Size = new Size( 98, 105 );
			this.pbPlusMinusClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbPlusMinusClicked.Visible = false;
			//
			// pbClearClicked
			//
			this.pbClearClicked.Location = new Point( 142, 98 );
			this.pbClearClicked.Name = "pbClearClicked";
			this.pbClearClicked.Size = new Size( 98, 105 );
			this.pbClearClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbClearClicked.Visible = false;
			//
			// pbEscClicked
			//
			this.pbEscClicked.Location = new Point( 1, 98 );
			this.pbEscClicked.Name = "pbEscClicked";
			this.pbEscClicked.Size = new Size( 98, 105 );
			this.pbEscClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbEscClicked.Visible = false;
			//
			// pbSixClicked
			//
			this.pbSixClicked.Location = new Point( 71, 214 );
			this.pbSixClicked.Name = "pbSixClicked";
			this.pbSixClicked.Size = new Size( 98, 105 );
			this.pbSixClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbSixClicked.Visible = false;
			//
			// pbSevenClicked
			//
			this.pbSevenClicked.Location = new Point( 211, 214 );
			this.pbSevenClicked.Name = "pbSevenClicked";
			this.pbSevenClicked.Size = new Size( 98, 105 );
			this.pbSevenClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			//
			// pbEightClicked
			//
			this.pbEightClicked.Location = new Point( 351, 214 );
			this.pbEightClicked.Name = "pbEightClicked";
			this.pbEightClicked.Size = new Size( 98, 105 );
			this.pbEightClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbEightClicked.Visible = false;
			//
			// pbNineClicked
			//
			this.pbNineClicked.Location = new Point( 491, 214 );
			this.pbNineClicked.Name = "pbNineClicked";
			this.pbNineClicked.Size = new Size( 98, 105 );
			this.pbNineClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbNineClicked.Visible = false;
			//
			// pbDecimalClicked
			//
			this.pbDecimalClicked.Location = new Point( 422, 98 );
			this.pbDecimalClicked.Name = "pbDecimalClicked";
			this.pbDecimalClicked.Size = new Size( 98, 105 );
			this.pbDecimalClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbDecimalClicked.Visible = false;
			//
			// pbEnterClicked
			//
			this.pbEnterClicked.Location = new Point( 702, 98 );
			this.pbEnterClicked.Name = "pbEnterClicked";
			this.pbEnterClicked.Size = new Size( 98, 105 );
			this.pbEnterClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbEnterClicked.Visible = false;
			//
			// pbAdvanceClicked
			//
			this.pbAdvanceClicked.Location = new Point( 562, 98 );
			this.pbAdvanceClicked.Name = "pbAdvanceClicked";
			this.pbAdvanceClicked.Size = new Size( 98, 105 );
			this.pbAdvanceClicked.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbAdvanceClicked.Visible = false;
			//
			// tmrKeyHeld
			//
			this.tmrKeyHeld.Interval = 1500;
			this.tmrKeyHeld.Tick += new EventHandler( this.tmrKeyHeld_Tick );
			//
			// tmrAdvance
			//
			this.tmrAdvance.Interval = 1500;
			this.tmrAdvance.Tick += new EventHandler( this.tmrAdvance_Tick );
			//
			// tmrTimeout
			//
			this.tmrTimeout.Interval = 60000;
			this.tmrTimeout.Tick += new EventHandler( this.tmrTimeout_Tick );
			//
			// lblUnits
			//
			this.lblUnits.BackColor = Color.LightSteelBlue;
			this.lblUnits.Font = new Font( "Tahoma", 20F, FontStyle.Regular );
			this.lblUnits.ForeColor = Color.Black;
			this.lblUnits.Location = new Point( 0, 61 );
			this.lblUnits.Name = "lblUnits";
			this.lblUnits.Size = new Size( 800, 36 );
			this.lblUnits.Visible = false;
			//
			// KeypadControl
			//
			this.AutoScaleDimensions = new SizeF( 96F, 96F );
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			this.Controls.Add( this.lblUnits );
			this.Controls.Add( this.pbEsc );
			this.Controls.Add( this.pbPlusMinus );
			this.Controls.Add( this.pbAdvance );
			this.Controls.Add( this.pbFour );
			this.Controls.Add( this.pbOne );
			this.Controls.Add( this.pbTwo );
			this.Controls.Add( this.pbDecimal );
			this.Controls.Add( this.pbZero );
			this.Controls.Add( this.pbThree );
			this.Controls.Add( this.pbNine );
			this.Controls.Add( this.pbSeven );
			this.Controls.Add( this.pbClear );
			this.Controls.Add( this.pbFive );
			this.Controls.Add( this.pbEnter );
			this.Controls.Add( this.pbSix );
			this.Controls.Add( this.pbEight );
			this.Controls.Add( this.pbOneClicked );
			this.Controls.Add( this.pbZeroClicked );
			this.Controls.Add( this.pbTwoClicked );
			this.Controls.Add( this.pbThreeClicked );
			this.Controls.Add( this.pbFourClicked );
			this.Controls.Add( this.pbFiveClicked );
			this.Controls.Add( this.pbPlusMinusClicked );
			this.Controls.Add( this.pbClearClicked );
			this.Controls.Add( this.pbEscClicked );
			this.Controls.Add( this.pbSixClicked );
			this.Controls.Add( this.pbSevenClicked );
			this.Controls.Add( this.pbEightClicked );
			this.Controls.Add( this.pbNineClicked );
			this.Controls.Add( this.pbDecimalClicked );
			this.Controls.Add( this.pbEnterClicked );
			this.Controls.Add( this.pbAdvanceClicked );
			this.Controls.Add( this.lblError );
			this.Controls.Add( this.txtEditField );
			this.Font = new Font( "Tahoma", 10F, FontStyle.Regular );
			this.Name = "KeypadControl";
			this.Size = new Size( 800, 440 );
			this.ResumeLayout( false );
		}

		/// <summary>
		/// Read by DataEntryComplete handlers: OK with ReturnValue set after an accepted Enter,
		/// Cancel after Esc or a timeout.
		/// </summary>
		public DialogResult KeypadResult
		{
			get
			{
				return m_KeypadResult;
			}

			set
			{
				m_KeypadResult = value;
			}
		}

		/// <summary>
		/// Besides storing the type, PASSWORD masks the text box with '*' and any other type
		/// removes the mask. LoadKeyValues and EnforceEntryRules read it, so it must be set before
		/// InitGraphics.
		/// </summary>
		public Configuration.DATA_TYPE DataType
		{
			get
			{
				return m_DataType;
			}

			set
			{
				m_DataType = value;
				if( m_DataType == Configuration.DATA_TYPE.PASSWORD )
				{
					txtEditField.PasswordChar = '*';
				}
				else
				{
					txtEditField.PasswordChar = '\0';
				}
			}
		}

		/// <summary>
		/// Chooses the outer branch in LoadKeyValues, EnforceEntryRules and EnforceMinMax; Boolean
		/// matches no branch in the last two, so it gets no entry or Enter checks.
		/// </summary>
		public Configuration.FIELD_TYPE FieldType
		{
			get
			{
				return m_FieldType;
			}

			set
			{
				m_FieldType = value;
			}
		}

		/// <summary>
		/// Upper bound for numeric field types in EnforceMinMax, compared inclusively: with
		/// MaxValue 100, "100" passes and "101" fails.
		/// </summary>
		public double MaxValue
		{
			get
			{
				return m_MaxValue;
			}

			set
			{
				m_MaxValue = value;
			}
		}

		/// <summary>
		/// Lower bound in EnforceMinMax; only while it is below zero does the plus/minus key toggle
		/// a leading '-' on signed fields.
		/// </summary>
		public double MinValue
		{
			get
			{
				return m_MinValue;
			}

			set
			{
				m_MinValue = value;
			}
		}

		/// <summary>
		/// For String and checksum fields, the shortest text Enter accepts; checksum fields only
		/// test the check digit when the text is longer than this.
		/// </summary>
		public int MinLength
		{
			get
			{
				return m_MinLength;
			}

			set
			{
				m_MinLength = value;
			}
		}

		/// <summary>
		/// For String fields EnforceEntryRules refuses new characters at this length unless a
		/// selection will be replaced, and Enter checks it for String and checksum fields;
		/// ScannerUpdate passes it to the validator. It is separate from the text box's own
		/// MaxLength of 40.
		/// </summary>
		public int MaxLength
		{
			get
			{
				return m_MaxLength;
			}

			set
			{
				m_MaxLength = value;
			}
		}

		/// <summary>
		/// Milliseconds, since it is copied to the timer interval. Any value other than -1 starts
		/// the timer at once; setting -1 leaves the timer as it is.
		/// </summary>
		public int Timeout
		{
			get
			{
				return m_Timeout;
			}

			set
			{
				m_Timeout = value;
				if( m_Timeout != -1 )
				{
					tmrTimeout.Interval = m_Timeout;
					tmrTimeout.Enabled = true;
				}
			}
		}

		/// <summary>
		/// The setter writes the text box at once; the getter returns the value given, not the
		/// edited text, which ends up in ReturnValue.
		/// </summary>
		public string CurrentValue
		{
			get
			{
				return m_CurrentValue;
			}

			set
			{
				m_CurrentValue = value;
				txtEditField.Text = m_CurrentValue;
			}
		}

		/// <summary>
		/// Set by HandleEnter from the text box only when the entry passes the range and list
		/// checks.
		/// </summary>
		public string ReturnValue
		{
			get
			{
				return m_ReturnValue;
			}

			set
			{
				m_ReturnValue = value;
			}
		}

		public string Units
		{
			get
			{
				return m_Units;
			}

			set
			{
				m_Units = value;
				lblUnits.Text = m_Units;
			}
		}

		/// <summary>
		/// Allowed list for FoundInList: null accepts any text, otherwise Enter needs an exact,
		/// case-sensitive match with one element.
		/// </summary>
		public string[] Validation
		{
			get
			{
				return m_Validation;
			}

			set
			{
				m_Validation = value;
			}
		}

		// Members that are not exposed as public properties
		private Configuration.DATA_TYPE m_DataType;
		private Configuration.FIELD_TYPE m_FieldType;
		private double m_MaxValue;
		private double m_MinValue;
		private int m_MinLength;
		private int m_MaxLength;
		private string m_CurrentValue;
		private string m_ReturnValue;
		private string m_Units;
		private string[] m_Validation = null;

		#endregion

		#region Public Members

		/// <summary>
		/// Applies every setting through the property setters, so DataType sets the password mask,
		/// Timeout may start the timer and CurrentValue fills the text box. Any exception returns
		/// false; setters that ran before it keep their new values and those after keep the old
		/// ones. InitGraphics must follow, since it builds the key characters from these settings
		/// and clears the text for WEP and ENCRYPTEDSTRING.
		/// </summary>
		public bool Init( Configuration.DATA_TYPE dataType, Configuration.FIELD_TYPE fieldType,
						  double maxValue, double minValue, int maxLength, int minLength, int timeout,
						  string units, string[] validation, string currentValue )
		{
			try
			{
				DataType = dataType;
				FieldType = fieldType;
				MaxValue = maxValue;
				MinValue = minValue;
				MaxLength = maxLength;
				MinLength = minLength;
				Timeout = timeout;
				Units = units;
				Validation = validation;
				CurrentValue = currentValue;
			}
			catch
			{
				return false;
			}
			return true;
		}

		#endregion

		#region Initialize, DeInitialize

		/// <summary>
		/// Fills the per-key strings that GetInsertionString indexes: a key with several characters
		/// cycles on repeated presses, a one-character key types at once, and an empty string makes
		/// the key type nothing. The _LC strings are used while m_LowerCase is set. Reads
		/// DisplaySeparator, so InitGraphics sets that first.
		/// </summary>
		private void LoadKeyValues()
		{
			switch( m_FieldType )
			{
				case Configuration.FIELD_TYPE.UInt32:
				case Configuration.FIELD_TYPE.UInt16:
				case Configuration.FIELD_TYPE.Byte:
					CHARS_ONE = "1";
					CHARS_TWO = "2";
					CHARS_TWO_LC = "2";
					CHARS_THREE = "3";
					CHARS_THREE_LC = "3";
					CHARS_FOUR = "4";
					CHARS_FOUR_LC = "4";
					CHARS_FIVE = "5";
					CHARS_FIVE_LC = "5";
					CHARS_SIX = "6";
					CHARS_SIX_LC = "6";
					CHARS_SEVEN = "7";
					CHARS_SEVEN_LC = "7";
					CHARS_EIGHT = "8";
					CHARS_EIGHT_LC = "8";
					CHARS_NINE = "9";
					CHARS_NINE_LC = "9";
					CHARS_ZERO = "0";
					CHARS_DECIMAL = "";
					CHARS_PLUS = "";
					break;
				case Configuration.FIELD_TYPE.Double:
				case Configuration.FIELD_TYPE.Single:
					CHARS_ONE = "1";
					CHARS_TWO = "2";
					CHARS_TWO_LC = "2";
					CHARS_THREE = "3";
					CHARS_THREE_LC = "3";
					CHARS_FOUR = "4";
					CHARS_FOUR_LC = "4";
					CHARS_FIVE = "5";
					CHARS_FIVE_LC = "5";
					CHARS_SIX = "6";
					CHARS_SIX_LC = "6";
					CHARS_SEVEN = "7";
					CHARS_SEVEN_LC = "7";
					CHARS_EIGHT = "8";
					CHARS_EIGHT_LC = "8";
					CHARS_NINE = "9";
					CHARS_NINE_LC = "9";
					CHARS_ZERO = "0";
					// The decimal key follows the separator chosen in InitGraphics;
					// EnforceEntryRules compares against this same string for Double and Single
					// fields.
					if( DECIMAL_COMMA.Decimal == DisplaySeparator )
					{
						CHARS_DECIMAL = ".";
					}
					else
					{
						CHARS_DECIMAL = ",";
					}
					// Two characters make plus/minus a cycling key; for signed fields
					// EnforceEntryRules turns either one into a sign toggle instead of inserting
					// it.
					CHARS_PLUS = "+-";
					break;
				case Configuration.FIELD_TYPE.Int32:
				case Configuration.FIELD_TYPE.Int16:
					CHARS_ONE = "1";
					CHARS_TWO = "2";
					CHARS_TWO_LC = "2";
					CHARS_THREE = "3";
					CHARS_THREE_LC = "3";
					CHARS_FOUR = "4";
					CHARS_FOUR_LC = "4";
					CHARS_FIVE = "5";
					CHARS_FIVE_LC = "5";
					CHARS_SIX = "6";
					CHARS_SIX_LC = "6";
					CHARS_SEVEN = "7";
					CHARS_SEVEN_LC = "7";
					CHARS_EIGHT = "8";
					CHARS_EIGHT_LC = "8";
					CHARS_NINE = "9";
					CHARS_NINE_LC = "9";
					CHARS_ZERO = "0";
					CHARS_DECIMAL = "";
					CHARS_PLUS = "+-";
					break;
				// Boolean assigns nothing, so the key strings keep whatever they held before.
				case Configuration.FIELD_TYPE.Boolean:
					break;
				case Configuration.FIELD_TYPE.String:
				case Configuration.FIELD_TYPE.Mod10Checksum:
				case Configuration.FIELD_TYPE.Mod7Checksum:
					// String and checksum fields take their key layout from the data type.
					switch( m_DataType )
					{
						case Configuration.DATA_TYPE.PASSWORD:
							CHARS_ONE = "1";
							CHARS_TWO = "2";
							CHARS_TWO_LC = "2";
							CHARS_THREE = "3";
							CHARS_THREE_LC = "3";
							CHARS_FOUR = "4";
							CHARS_FOUR_LC = "4";
							CHARS_FIVE = "5";
							CHARS_FIVE_LC = "5";
							CHARS_SIX = "6";
							CHARS_SIX_LC = "6";
							CHARS_SEVEN = "7";
							CHARS_SEVEN_LC = "7";
							CHARS_EIGHT = "8";
							CHARS_EIGHT_LC = "8";
							CHARS_NINE = "9";
							CHARS_NINE_LC = "9";
							CHARS_ZERO = "0";
							CHARS_DECIMAL = "";
							CHARS_PLUS = "";
							break;
						case Configuration.DATA_TYPE.WEP:
							CHARS_ONE = "1";
							CHARS_TWO = "2ABC";
							CHARS_TWO_LC = "2abc";
							CHARS_THREE = "3DEF";
							CHARS_THREE_LC = "3def";
							CHARS_FOUR = "4";
							CHARS_FOUR_LC = "4";
							CHARS_FIVE = "5";
							CHARS_FIVE_LC = "5";
							CHARS_SIX = "6";
							CHARS_SIX_LC = "6";
							CHARS_SEVEN = "7";
							CHARS_SEVEN_LC = "7";
							CHARS_EIGHT = "8";
							CHARS_EIGHT_LC = "8";
							CHARS_NINE = "9";
							CHARS_NINE_LC = "9";
							CHARS_ZERO = "0";
							CHARS_DECIMAL = "";
							CHARS_PLUS = "";
							break;
						case Configuration.DATA_TYPE.NUMERIC:
							CHARS_ONE = "1";
							CHARS_TWO = "2";
							CHARS_TWO_LC = "2";
							CHARS_THREE = "3";
							CHARS_THREE_LC = "3";
							CHARS_FOUR = "4";
							CHARS_FOUR_LC = "4";
							CHARS_FIVE = "5";
							CHARS_FIVE_LC = "5";
							CHARS_SIX = "6";
							CHARS_SIX_LC = "6";
							CHARS_SEVEN = "7";
							CHARS_SEVEN_LC = "7";
							CHARS_EIGHT = "8";
							CHARS_EIGHT_LC = "8";
							CHARS_NINE = "9";
							CHARS_NINE_LC = "9";
							CHARS_ZERO = "0";
							if( DECIMAL_COMMA.Decimal == DisplaySeparator )
							{
								CHARS_DECIMAL = ".";
							}
							else
							{
								CHARS_DECIMAL = ",";
							}
							CHARS_PLUS = "+-";
							break;
						case Configuration.DATA_TYPE.ALPHA:
							// In ALPHA entry the 1 key types nothing and 0 types a space.
							CHARS_ONE = "";
							CHARS_TWO = "ABC";
							CHARS_TWO_LC = "abc";
							CHARS_THREE = "DEF";
							CHARS_THREE_LC = "def";
							CHARS_FOUR = "GHI";
							CHARS_FOUR_LC = "ghi";
							CHARS_FIVE = "JKL";
							CHARS_FIVE_LC = "jkl";
							CHARS_SIX = "MNO";
							CHARS_SIX_LC = "mno";
							CHARS_SEVEN = "PQRS";
							CHARS_SEVEN_LC = "pqrs";
							CHARS_EIGHT = "TUV";
							CHARS_EIGHT_LC = "tuv";
							CHARS_NINE = "WXYZ";
							CHARS_NINE_LC = "wxyz";
							CHARS_ZERO = " ";
							CHARS_DECIMAL = "";
							CHARS_PLUS = "";
							break;
						case Configuration.DATA_TYPE.ALPHANUM:
							CHARS_ONE = "1";
							CHARS_TWO = "2ABC";
							CHARS_TWO_LC = "2abc";
							CHARS_THREE = "3DEF";
							CHARS_THREE_LC = "3def";
							CHARS_FOUR = "4GHI";
							CHARS_FOUR_LC = "4ghi";
							CHARS_FIVE = "5JKL";
							CHARS_FIVE_LC = "5jkl";
							CHARS_SIX = "6MNO";
							CHARS_SIX_LC = "6mno";
							CHARS_SEVEN = "7PQRS";
							CHARS_SEVEN_LC = "7pqrs";
							CHARS_EIGHT = "8TUV";
							CHARS_EIGHT_LC = "8tuv";
							CHARS_NINE = "9WXYZ";
							CHARS_NINE_LC = "9wxyz";
							CHARS_ZERO = "0 ";
							CHARS_DECIMAL = "";
							CHARS_PLUS = "";
							break;
						case Configuration.DATA_TYPE.UPPERALPHA:
							// The _LC strings equal the upper-case ones, so the case flag cannot
							// change what is typed; KeypadControl_KeyUp also refuses F1 for this
							// type.
							CHARS_ONE = "";
							CHARS_TWO = "ABC";
							CHARS_TWO_LC = "ABC";
							CHARS_THREE = "DEF";
							CHARS_THREE_LC = "DEF";
							CHARS_FOUR = "GHI";
							CHARS_FOUR_LC = "GHI";
							CHARS_FIVE = "JKL";
							CHARS_FIVE_LC = "JKL";
							CHARS_SIX = "MNO";
							CHARS_SIX_LC = "MNO";
							CHARS_SEVEN = "PQRS";
							CHARS_SEVEN_LC = "PQRS";
							CHARS_EIGHT = "TUV";
							CHARS_EIGHT_LC = "TUV";
							CHARS_NINE = "WXYZ";
							CHARS_NINE_LC = "WXYZ";
							CHARS_ZERO = " ";
							CHARS_DECIMAL = "";
							CHARS_PLUS = "";
							break;
						case Configuration.DATA_TYPE.UPPERALPHANUM:
							CHARS_ONE = "1";
							CHARS_TWO = "2ABC";
							CHARS_TWO_LC = "2ABC";
							CHARS_THREE = "3DEF";
							CHARS_THREE_LC = "3DEF";
							CHARS_FOUR = "4GHI";
							CHARS_FOUR_LC = "4GHI";
							CHARS_FIVE = "5JKL";
							CHARS_FIVE_LC = "5JKL";
							CHARS_SIX = "6MNO";
							CHARS_SIX_LC = "6MNO";
							CHARS_SEVEN = "7PQRS";
							CHARS_SEVEN_LC = "7PQRS";
							CHARS_EIGHT = "8TUV";
							CHARS_EIGHT_LC = "8TUV";
							CHARS_NINE = "9WXYZ";
							CHARS_NINE_LC = "9WXYZ";
							CHARS_ZERO = "0 ";
							CHARS_DECIMAL = "";
							CHARS_PLUS = "";
							break;
						case Configuration.DATA_TYPE.UPPERSTRING:
							CHARS_ONE = "1@,<>?/!#$%^&*()[];:'\"\\~|";
							CHARS_TWO = "2ABC";
							CHARS_TWO_LC = "2ABC";
							CHARS_THREE = "3DEF";
							CHARS_THREE_LC = "3DEF";
							CHARS_FOUR = "4GHI";
							CHARS_FOUR_LC = "4GHI";
							CHARS_FIVE = "5JKL";
							CHARS_FIVE_LC = "5JKL";
							CHARS_SIX = "6MNO";
							CHARS_SIX_LC = "6MNO";
							CHARS_SEVEN = "7PQRS";
							CHARS_SEVEN_LC = "7PQRS";
							CHARS_EIGHT = "8TUV";
							CHARS_EIGHT_LC = "8TUV";
							CHARS_NINE = "9WXYZ";
							CHARS_NINE_LC = "9WXYZ";
							CHARS_ZERO = "0 ";
							if( DECIMAL_COMMA.Decimal == DisplaySeparator )
							{
								CHARS_DECIMAL = ".";
							}
							else
							{
								CHARS_DECIMAL = ",";
							}
							CHARS_PLUS = "+-";
							break;
						// Any other data type, ENCRYPTEDSTRING included, gets the full layout:
						// symbols on 1, letters in both cases, and live separator and sign keys.
						default:
							CHARS_ONE = "1@,<>?/!#$%^&*()[];:'\"\\~|";
							CHARS_TWO = "2ABC";
							CHARS_TWO_LC = "2abc";
							CHARS_THREE = "3DEF";
							CHARS_THREE_LC = "3def";
							CHARS_FOUR = "4GHI";
							CHARS_FOUR_LC = "4ghi";
							CHARS_FIVE = "5JKL";
							CHARS_FIVE_LC = "5jkl";
							CHARS_SIX = "6MNO";
							CHARS_SIX_LC = "6mno";
							CHARS_SEVEN = "7PQRS";
							CHARS_SEVEN_LC = "7pqrs";
							CHARS_EIGHT = "8TUV";
							CHARS_EIGHT_LC = "8tuv";
							CHARS_NINE = "9WXYZ";
							CHARS_NINE_LC = "9wxyz";
							CHARS_ZERO = "0 ";
							if( DECIMAL_COMMA.Decimal == DisplaySeparator )
							{
								CHARS_DECIMAL = ".";
							}
							else
							{
								CHARS_DECIMAL = ",";
							}
							CHARS_PLUS = "+-";
							break;
					}
					break;
			}
		}

		/// <summary>
		/// Example: with CurrentValue "42", InitGraphics selects it through here, and a first press
		/// of 7 in a numeric field leaves "7".
		/// </summary>
		private void SetSelectionPoint()
		{
			// The selection makes the next character replace the whole text. m_InitialCharacter
			// marks that the first press must not move the caret; the cycle starts at the key's
			// first character.
			txtEditField.SelectAll();
			m_InitialCharacter = true;
			current_index = 0;
		}

		#endregion

		#region Utilities

		/// <summary>
		/// Cycle strings filled by LoadKeyValues; pbOne, pbZero, pbPlusMinus and pbDecimal have no
		/// lower-case variant.
		/// </summary>
		String CHARS_ONE;
		String CHARS_TWO;
		String CHARS_TWO_LC;
		String CHARS_THREE;
		String CHARS_THREE_LC;
		String CHARS_FOUR;
		String CHARS_FOUR_LC;
		String CHARS_FIVE;
		String CHARS_FIVE_LC;
		String CHARS_SIX;
		String CHARS_SIX_LC;
		String CHARS_SEVEN;
		String CHARS_SEVEN_LC;
		String CHARS_EIGHT;
		String CHARS_EIGHT_LC;
		String CHARS_NINE;
		String CHARS_NINE_LC;
		String CHARS_ZERO;
		String CHARS_DECIMAL;
		String CHARS_PLUS;

		/// <summary>
		/// The key whose cycle is in progress, or null after tmrAdvance_Tick. A press on any other
		/// button starts a new character.
		/// </summary>
		private PictureBox current_button = null;
		/// <summary>
		/// Position in current_button's string of the next character to type; raised after each
		/// cycling insertion and wrapped by GetInsertionString.
		/// </summary>
		private int current_index = 0;

		// Cycle through chars for button
		private string GetInsertionString( ref bool auto_advance )
		{
			// This default only survives if current_button is none of the value keys.
			string insert_string = " ";


			if( current_button == pbOne )
			{
				insert_string = CHARS_ONE;
			}
			else if( current_button == pbTwo )
			{
				if( m_LowerCase )
				{
					insert_string = CHARS_TWO_LC;
				}
				else
				{
					insert_string = CHARS_TWO;
				}
			}
			else if( current_button == pbThree )
			{
				if( m_LowerCase )
				{
					insert_string = CHARS_THREE_LC;
				}
				else
				{
					insert_string = CHARS_THREE;
				}
			}
			else if( current_button == pbFour )
			{
				if( m_LowerCase )
				{
					insert_string = CHARS_FOUR_LC;
				}
				else
				{
					insert_string = CHARS_FOUR;
				}
			}
			else if( current_button == pbFive )
			{
				if( m_LowerCase )
				{
					insert_string = CHARS_FIVE_LC;
				}
				else
				{
					insert_string = CHARS_FIVE;
				}
			}
			else if( current_button == pbSix )
			{
				if( m_LowerCase )
				{
					insert_string = CHARS_SIX_LC;
				}
				else
				{
					insert_string = CHARS_SIX;
				}
			}
			else if( current_button == pbSeven )
			{
				if( m_LowerCase )
				{
					insert_string = CHARS_SEVEN_LC;
				}
				else
				{
					insert_string = CHARS_SEVEN;
				}
			}
			else if( current_button == pbEight )
			{
				if( m_LowerCase )
				{
					insert_string = CHARS_EIGHT_LC;
				}
				else
				{
					insert_string = CHARS_EIGHT;
				}
			}
			else if( current_button == pbNine )
			{
				if( m_LowerCase )
				{
					insert_string = CHARS_NINE_LC;
				}
				else
				{
					insert_string = CHARS_NINE;
				}
			}
			else if( current_button == pbZero )
			{
				insert_string = CHARS_ZERO;
			}
			else if( current_button == pbPlusMinus )
			{
				insert_string = CHARS_PLUS;
			}
			else if( current_button == pbDecimal )
			{
				insert_string = CHARS_DECIMAL;
			}

			// Wraps past the end: with "2ABC" and current_index 4 this resets to 0, so a fifth
			// press types '2' again. An empty string also ends here with index 0.
			if( current_index > insert_string.Length - 1 )
			{
				current_index = 0;
			}

			// auto_advance tells HandleCurrentButtonUp whether to leave the caret after the
			// character (single-character keys) or select it for the next press to replace
			// (cycling keys); an empty string counts as single.
			if( insert_string.Length > 1 )
			{
				auto_advance = false;
			}
			else
			{
				auto_advance = true;
			}

			// Only an empty key string fails this test, giving "" so nothing is posted.
			if( insert_string.Length > current_index )
			{
				return insert_string.Substring( current_index, 1 );
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Starts the timeout period again; -1 (no timeout) leaves the timer alone.
		/// </summary>
		private void ResetTimeout()
		{
			if( m_Timeout > 0 )
			{
				tmrTimeout.Interval = m_Timeout;
				// Stop then Start restarts the count from zero, so every key or Enter gains a full
				// interval.
				tmrTimeout.Stop();
				tmrTimeout.Start();
			}
		}

		/// <summary>
		/// Shows the pressed image in place of the normal one and repaints at once so the press is
		/// seen immediately. Arming tmrKeyHeld lets a long press be detected; stopping tmrAdvance
		/// keeps the cycle open while the key is down, and HandleCurrentButtonUp enabling it again
		/// then gives a full 1500 ms.
		/// </summary>
		private void HandleCurrentButtonDown( PictureBox button, PictureBox button_clicked, bool value_button )
		{
			button_clicked.Visible = true;
			button.Visible = false;
			this.Refresh();

			ResetTimeout();

			tmrKeyHeld.Enabled = true;
			tmrAdvance.Enabled = false;
		}

		/// <summary>
		/// Filters one candidate character by field and data type and returns it, possibly
		/// upper-cased, or "" to refuse it. For signed fields a sign character is never inserted
		/// but edits the text box directly. Used for keypad presses and for keyboard or scanner
		/// characters alike.
		/// </summary>
		private string EnforceEntryRules( string insert_string )
		{
			// switch on field type
			switch( m_FieldType )
			{
				case Configuration.FIELD_TYPE.Int32:
				case Configuration.FIELD_TYPE.Int16:
					// Example with MinValue -50: text "12" becomes "-12" and a second press gives
					// "12" again; empty text becomes "-". With MinValue 0 or above the sign is
					// simply dropped.
					if( "+" == insert_string ||
						"-" == insert_string )
					{
						// Only allow this entry if the minimum value is negative
						if( m_MinValue < 0.00 )
						{
							// Remove negative symbol if it is there
							if( txtEditField.Text.Length > 0 )
							{
								if( txtEditField.Text.Substring( 0, 1 ) == "-" )
								{
									txtEditField.Text = txtEditField.Text.Substring( 1 );
								}
								else
								{
									txtEditField.Text = '-' + txtEditField.Text;
								}
							}
							else
							{
								txtEditField.Text = "-";
							}
							insert_string = "";
						}
						else
						{
							insert_string = "";
						}
					}
					else if( "." == insert_string )
					{
						insert_string = "";
					}
					break;
				case Configuration.FIELD_TYPE.UInt32:
				case Configuration.FIELD_TYPE.UInt16:
				case Configuration.FIELD_TYPE.Byte:
				case Configuration.FIELD_TYPE.Mod10Checksum:
				case Configuration.FIELD_TYPE.Mod7Checksum:
					// Unsigned and checksum fields drop sign and '.' characters but let every
					// other character through here.
					if( "+" == insert_string ||
						"-" == insert_string )
					{
						insert_string = "";
					}
					else if( "." == insert_string )
					{
						insert_string = "";
					}
					break;
				case Configuration.FIELD_TYPE.Double:
				case Configuration.FIELD_TYPE.Single:
					// firstChar stays '\0' for an empty string, which the digit test below then
					// refuses.
					char firstChar = '\0';
					if( insert_string.Length > 0 )
					{
						firstChar = insert_string[0];
					}
					if( "+" == insert_string ||
						"-" == insert_string )
					{
						// Only allow this entry if the minimum value is negative
						if( m_MinValue < 0.00 )
						{
							// Remove negative symbol if it is there
							if( txtEditField.Text.Length > 0 )
							{
								if( txtEditField.Text.Substring( 0, 1 ) == "-" )
								{
									txtEditField.Text = txtEditField.Text.Substring( 1 );
								}
								else
								{
									txtEditField.Text = '-' + txtEditField.Text;
								}
							}
							else
							{
								txtEditField.Text = "-";
							}
							insert_string = "";
						}
						else
						{
							insert_string = "";
						}
					}
					else if( CHARS_DECIMAL == insert_string )
					{
						// The separator is the decimal key's "." or ",". A second one is refused only
						// once the text already holds one after its first character.
						if( txtEditField.Text.IndexOf( CHARS_DECIMAL ) > 0 )
						{
							insert_string = "";
						}
					}
					else if( firstChar < '0' || firstChar > '9' )
					{
						// Anything that is neither sign, separator nor digit is refused, such as a
						// letter from a keyboard or scanner.
						insert_string = "";
					}
					break;
				case Configuration.FIELD_TYPE.String:
					// char1 stays '\0' for an empty string, which fails every range test below.
					char char1 = '\0';
					if( insert_string.Length > 0 )
					{
						char1 = insert_string[0];
					}
					switch( m_DataType )
					{
						case Configuration.DATA_TYPE.ALPHANUM:
							// 0 - 9, A - Z, a - z and space
							if( ( char1 < '0' || char1 > '9' ) &&
								( char1 < 'A' || char1 > 'Z' ) &&
								( char1 < 'a' || char1 > 'z' ) &&
								( char1 != ' ' ) )
							{
								insert_string = "";
							}
							break;
						case Configuration.DATA_TYPE.ALPHA:
							// A - Z, a - z and space
							if( ( char1 < 'A' || char1 > 'Z' ) &&
								( char1 < 'a' || char1 > 'z' ) &&
								( char1 != ' ' ) )
							{
								insert_string = "";
							}
							break;
						case Configuration.DATA_TYPE.UPPERALPHANUM:
							// Upper-casing first keeps a lower-case letter such as 'q' as 'Q'
							// instead of refusing it.
							insert_string = insert_string.ToUpper();
							if( insert_string.Length > 0 )
							{
								char1 = insert_string[0];
							}
							// 0 - 9, A - Z and space
							if( ( char1 < '0' || char1 > '9' ) &&
								( char1 < 'A' || char1 > 'Z' ) &&
								( char1 != ' ' ) )
							{
								insert_string = "";
							}
							break;
						case Configuration.DATA_TYPE.UPPERALPHA:
							insert_string = insert_string.ToUpper();
							if( insert_string.Length > 0 )
							{
								char1 = insert_string[0];
							}
							// A - Z and space
							if( ( char1 < 'A' || char1 > 'Z' ) &&
								( char1 != ' ' ) )
							{
								insert_string = "";
							}
							break;
						case Configuration.DATA_TYPE.UPPERSTRING:
							// UPPERSTRING accepts any character and only raises its case.
							insert_string = insert_string.ToUpper();
							break;
						case Configuration.DATA_TYPE.NUMERIC:
							// 0 - 9
							if( char1 < '0' || char1 > '9' )
							{
								insert_string = "";
							}
							break;
						case Configuration.DATA_TYPE.PASSWORD:
							// 0 - 9
							if( char1 < '0' || char1 > '9' )
							{
								insert_string = "";
							}
							break;
						case Configuration.DATA_TYPE.WEP:
							// Upper-casing first lets 'a' through 'f' pass the hex test as 'A'
							// through 'F'.
							insert_string = insert_string.ToUpper();
							if( insert_string.Length > 0 )
							{
								char1 = insert_string[0];
							}
							// WEP can be HEX ( 0-9, A-F )
							if( ( char1 < '0' || char1 > '9' ) &&
								( char1 < 'A' || char1 > 'F' ) )
							{
								insert_string = "";
							}
							break;
					}

					// The cap applies to every String data type. A selection exempts the insert
					// because it replaces the selected text: with MaxLength 8 and eight
					// characters, a new key is refused, but cycling the selected last character is
					// allowed.
					if( txtEditField.Text.Length >= m_MaxLength &&
						txtEditField.SelectionLength <= 0 )
					{
						insert_string = "";
					}
					break;
			} // end switch on field type

			return insert_string;
		}

		/// <summary>
		/// Checks the whole text on Enter and returns false with lblError.Text set for HandleEnter
		/// to show. In numeric fields every parse failure, such as empty text, a lone "-" or a
		/// negative number in an unsigned field, is caught and reported as out of range.
		/// </summary>
		private bool EnforceMinMax()
		{
			bool minmax = true;

			// switch on field type
			switch( m_FieldType )
			{
				case Configuration.FIELD_TYPE.Int32:
				case Configuration.FIELD_TYPE.Int16:
					//////////////////////////////////////////////////////////////////////////////
					// INT
					//////////////////////////////////////////////////////////////////////////////
					try
					{
						int val = Convert.ToInt32( txtEditField.Text );
						// Bounds are inclusive: with MinValue -10 and MaxValue 10, "-10" passes
						// and "11" fails.
						if( val > m_MaxValue || val < m_MinValue )
						{
							lblError.Text = "Please enter a value between " + m_MinValue.ToString() + " and " + m_MaxValue.ToString();
							minmax = false;
						}
					}
					catch( Exception )
					{
						lblError.Text = "Please enter a value between " + m_MinValue.ToString() + " and " + m_MaxValue.ToString();
						minmax = false;
					}
					break;
				case Configuration.FIELD_TYPE.UInt32:
				case Configuration.FIELD_TYPE.UInt16:
				case Configuration.FIELD_TYPE.Byte:
					//////////////////////////////////////////////////////////////////////////////
					// UINT
					//////////////////////////////////////////////////////////////////////////////
					try
					{
						// Convert.ToUInt32 throws on negative text, so it lands in the catch with
						// the range message.
						uint val = Convert.ToUInt32( txtEditField.Text );
						if( val > m_MaxValue || val < m_MinValue )
						{
							lblError.Text = "Please enter a value between " + m_MinValue.ToString() + " and " + m_MaxValue.ToString();
							minmax = false;
						}
					}
					catch( Exception )
					{
						lblError.Text = "Please enter a value between " + m_MinValue.ToString() + " and " + m_MaxValue.ToString();
						minmax = false;
					}
					break;
				case Configuration.FIELD_TYPE.Double:
				case Configuration.FIELD_TYPE.Single:
					//////////////////////////////////////////////////////////////////////////////
					// FLOAT
					//////////////////////////////////////////////////////////////////////////////
					try
					{
						// The float is widened to double for the comparison with the bounds.
						float val = Convert.ToSingle( txtEditField.Text );
						if( val > m_MaxValue || val < m_MinValue )
						{
							lblError.Text = "Please enter a value between " + m_MinValue.ToString() + " and " + m_MaxValue.ToString();
							minmax = false;
						}
					}
					catch( Exception )
					{
						lblError.Text = "Please enter a value between " + m_MinValue.ToString() + " and " + m_MaxValue.ToString();
						minmax = false;
					}
					break;
				case Configuration.FIELD_TYPE.String:
					//////////////////////////////////////////////////////////////////////////////
					// STRING
					//////////////////////////////////////////////////////////////////////////////
					try
					{
						if( txtEditField.Text.Length < m_MinLength
							|| txtEditField.Text.Length > m_MaxLength )
						{
							// Equal bounds give the fixed-length wording: MinLength 4 and
							// MaxLength 4 ask for 4 characters.
							if( m_MaxLength == m_MinLength )
							{
								lblError.Text = "Please enter " + m_MaxLength.ToString() + " characters";
							}
							else
							{
								lblError.Text = "Please enter between " + m_MinLength.ToString() + " and " + m_MaxLength.ToString() + " characters";
							}
							minmax = false;
						}
					}
					catch( Exception )
					{
						minmax = false;
					}
					break;
				case Configuration.FIELD_TYPE.Mod10Checksum:
					//////////////////////////////////////////////////////////////////////////////
					// STRING WITH Mod 10 Checksum
					//////////////////////////////////////////////////////////////////////////////
					try
					{
						if( txtEditField.Text.Length < m_MinLength
							|| txtEditField.Text.Length > m_MaxLength )
						{
							lblError.Text = "Please enter between " + m_MinLength.ToString() + " and " + m_MaxLength.ToString() + " characters";
							minmax = false;
						}
						else
						{
							// only verify the check digit when the text is longer than the minimum length
							if( txtEditField.Text.Length > m_MinLength )
							{
								byte csum = Checksums.Mod10Checksum2( txtEditField.Text );
								// The last character, read as a number, must equal the computed
								// value: text ending in '7' needs Mod10Checksum2 to return 7. A
								// non-digit last character makes Convert.ToByte throw, and the
								// catch fails the entry.
								if( csum != Convert.ToByte( txtEditField.Text.Substring( txtEditField.Text.Length - 1, 1 ) ) )
								{
									lblError.Text = "Check Digit Error";
									minmax = false;
								}
							}
						}
					}
					catch( Exception )
					{
						minmax = false;
					}
					break;
				case Configuration.FIELD_TYPE.Mod7Checksum:
					//////////////////////////////////////////////////////////////////////////////
					// STRING WITH Mod 7 Checksum
					//////////////////////////////////////////////////////////////////////////////
					try
					{
						if( txtEditField.Text.Length < m_MinLength
							|| txtEditField.Text.Length > m_MaxLength )
						{
							lblError.Text = "Please enter between " + m_MinLength.ToString() + " and " + m_MaxLength.ToString() + " characters";
							minmax = false;
						}
						else
						{
							// only verify the check digit when the text is longer than the minimum length
							if( txtEditField.Text.Length > m_MinLength )
							{
								byte csum = Checksums.Mod7Checksum( txtEditField.Text );
								// Same test as the Mod 10 branch, using Mod7Checksum.
								if( csum != Convert.ToByte( txtEditField.Text.Substring( txtEditField.Text.Length - 1, 1 ) ) )
								{
									lblError.Text = "Check Digit Error";
									minmax = false;
								}
							}
						}
					}
					catch( Exception )
					{
						minmax = false;
					}
					break;
			} // end switch on field type

			return minmax;
		}

		/// <summary>
		/// Restores the key image, hides any old error and stops tmrKeyHeld, then decides where the
		/// next character goes. The first press after SetSelectionPoint keeps the full selection so
		/// it replaces the old value; a press on a key other than current_button restarts the cycle
		/// and moves the caret to the end, so the previous character stays. The same key again
		/// keeps the selection, so its next character replaces the last.
		/// </summary>
		private void HandleCurrentButtonUp( PictureBox button, PictureBox button_clicked, bool value_button )
		{
			button.Visible = true;
			button_clicked.Visible = false;
			this.Refresh();

			ResetTimeout();

			lblError.Visible = false;

			tmrKeyHeld.Enabled = false;

			if( m_InitialCharacter )
			{
				m_InitialCharacter = false;
			}
			else if( button != current_button )
			{
				current_index = 0;
				txtEditField.SelectionStart = txtEditField.TextLength;
			}

			current_button = button;

			// Only digit, sign and separator keys type. Clear, Esc, Enter and Advance still became
			// current_button above, so the next value key starts a new character.
			if( value_button )
			{
				tmrAdvance.Enabled = true;
				bool auto_advance = false;
				// Example in ALPHANUM: pressing 2 types '2', selects it and sets index 1; pressing
				// 2 again types 'A' over it; after the advance interval 'A' is kept and the next
				// press of 2 starts a new '2'.
				string insert_string = GetInsertionString( ref auto_advance );
				insert_string = EnforceEntryRules( insert_string );

				if( insert_string != "" )
				{
					// provide HMI feedback
					VirtualKeyboard.PostKeyboardMessage( insert_string );

					// select the inserted character so the next press replaces it
					if( auto_advance == false )
					{
						VirtualKeyboard.VirtualShiftOn();
						VirtualKeyboard.VirtualKeyPress( Convert.ToInt32( Keys.Left ) );
						VirtualKeyboard.VirtualShiftOff();

						// The index only advances here, so single-character keys always type their
						// one character.
						current_index++;
					}
				}
			}
		}

		#endregion

		#region Keypad Events

		///////////////////////////////////////////////////////////////////////////////
		// Picture Boxes
		///////////////////////////////////////////////////////////////////////////////
		private void pbZero_MouseDown( object sender, MouseEventArgs e )
		{
			// Every key handler does nothing until InitGraphics sets m_ButtonsAlive, and again
			// once DeInitGraphics clears it.
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbZero, pbZeroClicked, true );
		}

		private void pbZero_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonUp( pbZero, pbZeroClicked, true );
		}

		private void pbOne_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbOne, pbOneClicked, true );
		}

		private void pbOne_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonUp( pbOne, pbOneClicked, true );
		}

		private void pbTwo_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbTwo, pbTwoClicked, true );
		}

		private void pbTwo_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonUp( pbTwo, pbTwoClicked, true );
		}

		private void pbThree_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbThree, pbThreeClicked, true );
		}

		private void pbThree_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonUp( pbThree, pbThreeClicked, true );
		}

		private void pbFour_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbFour, pbFourClicked, true );
		}

		private void pbFour_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonUp( pbFour, pbFourClicked, true );
		}

		private void pbFive_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbFive, pbFiveClicked, true );
		}

		private void pbFive_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonUp( pbFive, pbFiveClicked, true );
		}

		private void pbSix_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbSix, pbSixClicked, true );
		}

		private void pbSix_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonUp( pbSix, pbSixClicked, true );
		}

		private void pbSeven_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbSeven, pbSevenClicked, true );
		}

		private void pbSeven_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonUp( pbSeven, pbSevenClicked, true );
		}

		private void pbEight_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbEight, pbEightClicked, true );
		}

		private void pbEight_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonUp( pbEight, pbEightClicked, true );
		}

		private void pbNine_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbNine, pbNineClicked, true );
		}

		private void pbNine_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonUp( pbNine, pbNineClicked, true );
		}

		private void pbPlusMinus_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbPlusMinus, pbPlusMinusClicked, true );
		}

		private void pbPlusMinus_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonUp( pbPlusMinus, pbPlusMinusClicked, true );
		}

		private void pbDecimal_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbDecimal, pbDecimalClicked, true );
		}

		private void pbDecimal_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonUp( pbDecimal, pbDecimalClicked, true );
		}

		private void pbClear_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbClear, pbClearClicked, false );
		}

		private void pbClear_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
			{
				HandleCurrentButtonUp( pbClear, pbClearClicked, false );
				// Each short press removes one character as a Backspace key press; holding Clear
				// past tmrKeyHeld's interval has already emptied the text before this runs.
				VirtualKeyboard.VirtualKeyPress( Convert.ToInt32( Keys.Back ) );
			}
		}

		private void pbEsc_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbEsc, pbEscClicked, false );
		}

		private void pbEsc_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
			{
				HandleCurrentButtonUp( pbEsc, pbEscClicked, false );

				HandleEsc();
			}
		}

		private void pbEnter_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbEnter, pbEnterClicked, false );
		}

		private void pbEnter_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
			{
				HandleCurrentButtonUp( pbEnter, pbEnterClicked, false );

				HandleEnter();
			}
		}

		private void pbAdvance_MouseDown( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
				HandleCurrentButtonDown( pbAdvance, pbAdvanceClicked, false );
		}

		private void pbAdvance_MouseUp( object sender, MouseEventArgs e )
		{
			if( m_ButtonsAlive )
			{
				HandleCurrentButtonUp( pbAdvance, pbAdvanceClicked, false );

				// Calling the tick handler directly ends the cycle at once instead of waiting for
				// tmrAdvance.
				tmrAdvance_Tick( sender, e );
			}
		}

		/// <summary>
		/// Stops all three timers and sets m_Timeout to -1 so ResetTimeout cannot restart the
		/// inactivity timer, then reports Cancel; ReturnValue keeps whatever it held.
		/// </summary>
		private void HandleEsc()
		{
			tmrTimeout.Enabled = false;
			m_Timeout = -1;

			tmrAdvance.Enabled = false;
			tmrKeyHeld.Enabled = false;

			m_KeypadResult = DialogResult.Cancel;
			OnDataEntryComplete(); // fire notification event
		}

		/// <summary>
		/// An empty array matches nothing, so every Enter then fails with "Entry not found".
		/// </summary>
		private bool FoundInList()
		{
			bool found = false;

			if( m_Validation != null )
			{
				for( int j = 0; j < m_Validation.Length; j++ )
				{
					if( m_Validation[j].Equals( txtEditField.Text ) )
					{
						found = true;
						break;
					}
				}
			}
			else
			{
				found = true;
			}

			return found;
		}

		/// <summary>
		/// Shared by the Enter key image, the keyboard Enter key and accepted scans. Range checks
		/// run before the list check, so a value outside the range reports the range message even
		/// if it is in the list. On failure the label is shown and the whole text selected.
		/// </summary>
		private void HandleEnter()
		{
			// reset the timeout interval
			ResetTimeout();

			// hide error field
			lblError.Visible = false;

			bool isInRange = EnforceMinMax();

			if( isInRange )
			{
				// if valid set result to OK and exit
				if( FoundInList() )
				{
					// The timers and timeout are shut off before the event so nothing fires after
					// the result is set.
					tmrTimeout.Enabled = false;
					m_Timeout = -1;

					tmrAdvance.Enabled = false;
					tmrKeyHeld.Enabled = false;

					m_ReturnValue = txtEditField.Text;
					m_KeypadResult = DialogResult.OK;

					OnDataEntryComplete();
				}
				else
				{
					lblError.Text = "Entry not found";
					lblError.Visible = true;
					txtEditField.SelectAll();
				}
			}
			else
			{
				lblError.Visible = true;
				txtEditField.SelectAll();
			}
		}

		/// <summary>
		/// Disables itself, so it runs once per hold. It only acts if Clear's pressed image is
		/// still shown, meaning Clear has been held for the full interval; other held keys end with
		/// no effect.
		/// </summary>
		private void tmrKeyHeld_Tick( object sender, EventArgs e )
		{
			tmrKeyHeld.Enabled = false;
			if( pbClearClicked.Visible )
			{
				txtEditField.Text = "";
			}
		}

		/// <summary>
		/// Ends the multi-tap cycle: clearing current_button makes the next press count as a new
		/// key, and the End key press moves the caret past the selected character so it is kept.
		/// </summary>
		private void tmrAdvance_Tick( object sender, EventArgs e )
		{
			tmrAdvance.Enabled = false;
			current_index = 0;
			current_button = null;
			VirtualKeyboard.VirtualKeyPress( Convert.ToInt32( Keys.End ) );
		}

		///////////////////////////////////////////////////////////////////////////////
		// Font buttons
		// Toggle upper and lower case
		///////////////////////////////////////////////////////////////////////////////

		private bool m_LowerCase = false;
		/// <summary>
		/// Set by InitGraphics before LoadKeyValues reads it.
		/// </summary>
		private DECIMAL_COMMA DisplaySeparator;
		/// <summary>
		/// Gate for frmKeypad_ScannerData, on from InitGraphics until DeInitGraphics.
		/// </summary>
		private bool m_AcceptScannerInput;
		/// <summary>
		/// Gate for every key mouse handler, over the same span.
		/// </summary>
		private bool m_ButtonsAlive;

		/// <summary>
		/// Swaps the images of keys 2 to 9 and their pressed twins to the upper-case set, disposing
		/// each old bitmap first. Images only; the caller sets m_LowerCase, which decides the
		/// characters typed.
		/// </summary>
		private void LoadUpperCase()
		{
			if( pbTwo.Image != null )
				pbTwo.Image.Dispose();
			pbTwo.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.2a.jpg" ) );

			if( pbThree.Image != null )
				pbThree.Image.Dispose();
			pbThree.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.3a.jpg" ) );

			if( pbFour.Image != null )
				pbFour.Image.Dispose();
			pbFour.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.4a.jpg" ) );

			if( pbFive.Image != null )
				pbFive.Image.Dispose();
			pbFive.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.5a.jpg" ) );

			if( pbSix.Image != null )
				pbSix.Image.Dispose();
			pbSix.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.6a.jpg" ) );

			if( pbSeven.Image != null )
				pbSeven.Image.Dispose();
			pbSeven.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.7a.jpg" ) );

			if( pbEight.Image != null )
				pbEight.Image.Dispose();
			pbEight.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.8a.jpg" ) );

			if( pbNine.Image != null )
				pbNine.Image.Dispose();
			pbNine.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.9a.jpg" ) );

			if( pbTwoClicked.Image != null )
				pbTwoClicked.Image.Dispose();
			pbTwoClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.2b.jpg" ) );

			if( pbThreeClicked.Image != null )
				pbThreeClicked.Image.Dispose();
			pbThreeClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.3b.jpg" ) );

			if( pbFourClicked.Image != null )
				pbFourClicked.Image.Dispose();
			pbFourClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.4b.jpg" ) );

			if( pbFiveClicked.Image != null )
				pbFiveClicked.Image.Dispose();
			pbFiveClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.5b.jpg" ) );

			if( pbSixClicked.Image != null )
				pbSixClicked.Image.Dispose();
			pbSixClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.6b.jpg" ) );

			if( pbSevenClicked.Image != null )
				pbSevenClicked.Image.Dispose();
			pbSevenClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.7b.jpg" ) );

			if( pbEightClicked.Image != null )
				pbEightClicked.Image.Dispose();
			pbEightClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.8b.jpg" ) );

			if( pbNineClicked.Image != null )
				pbNineClicked.Image.Dispose();
			pbNineClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.9b.jpg" ) );
		}

		/// <summary>
		/// Mirror of LoadUpperCase with the lower-case images; again the caller sets m_LowerCase.
		/// </summary>
		private void LoadLowerCase()
		{
			if( pbTwo.Image != null )
				pbTwo.Image.Dispose();
			pbTwo.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.2alc.jpg" ) );

			if( pbThree.Image != null )
				pbThree.Image.Dispose();
			pbThree.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.3alc.jpg" ) );

			if( pbFour.Image != null )
				pbFour.Image.Dispose();
			pbFour.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.4alc.jpg" ) );

			if( pbFive.Image != null )
				pbFive.Image.Dispose();
			pbFive.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.5alc.jpg" ) );

			if( pbSix.Image != null )
				pbSix.Image.Dispose();
			pbSix.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.6alc.jpg" ) );

			if( pbSeven.Image != null )
				pbSeven.Image.Dispose();
			pbSeven.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.7alc.jpg" ) );

			if( pbEight.Image != null )
				pbEight.Image.Dispose();
			pbEight.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.8alc.jpg" ) );

			if( pbNine.Image != null )
				pbNine.Image.Dispose();
			pbNine.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.9alc.jpg" ) );

			if( pbTwoClicked.Image != null )
				pbTwoClicked.Image.Dispose();
			pbTwoClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.2blc.jpg" ) );

			if( pbThreeClicked.Image != null )
				pbThreeClicked.Image.Dispose();
			pbThreeClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.3blc.jpg" ) );

			if( pbFourClicked.Image != null )
				pbFourClicked.Image.Dispose();
			pbFourClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.4blc.jpg" ) );

			if( pbFiveClicked.Image != null )
				pbFiveClicked.Image.Dispose();
			pbFiveClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.5blc.jpg" ) );

			if( pbSixClicked.Image != null )
				pbSixClicked.Image.Dispose();
			pbSixClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.6blc.jpg" ) );

			if( pbSevenClicked.Image != null )
				pbSevenClicked.Image.Dispose();
			pbSevenClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.7blc.jpg" ) );

			if( pbEightClicked.Image != null )
				pbEightClicked.Image.Dispose();
			pbEightClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.8blc.jpg" ) );

			if( pbNineClicked.Image != null )
				pbNineClicked.Image.Dispose();
			pbNineClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.9blc.jpg" ) );
		}

		/// <summary>
		/// Only the images change; the character typed comes from CHARS_DECIMAL in LoadKeyValues.
		/// </summary>
		private void LoadDecimal()
		{
			if( pbDecimal.Image != null )
				pbDecimal.Image.Dispose();
			pbDecimal.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.decimala.jpg" ) );

			if( pbDecimalClicked.Image != null )
				pbDecimalClicked.Image.Dispose();
			pbDecimalClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.decimalb.jpg" ) );
		}

		/// <summary>
		/// Only the images change; the comma typed comes from CHARS_DECIMAL in LoadKeyValues.
		/// </summary>
		private void LoadComma()
		{
			if( pbDecimal.Image != null )
				pbDecimal.Image.Dispose();
			pbDecimal.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.commaa.jpg" ) );

			if( pbDecimalClicked.Image != null )
				pbDecimalClicked.Image.Dispose();
			pbDecimalClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.commab.jpg" ) );
		}

		/// <summary>
		/// Prepares the control for one entry and must follow Init: loads images, resets to upper
		/// case, records the separator, selects the text, builds the key strings and finally arms
		/// keys and scanner input. SetSelectionPoint resets the cycle state so the first press
		/// replaces the shown value.
		/// </summary>
		public void InitGraphics( DECIMAL_COMMA separator )
		{
			// Images from an earlier InitGraphics are disposed before they are loaded again.
			foreach( PictureBox pb in new PictureBox[] { pbZero, pbZeroClicked, pbOne, pbOneClicked, pbPlusMinus, pbPlusMinusClicked, pbClear, pbClearClicked, pbEsc, pbEscClicked, pbEnter, pbEnterClicked, pbAdvance, pbAdvanceClicked } )
			{
				if( pb.Image != null )
					pb.Image.Dispose();
			}

			pbZero.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.0a.jpg" ) );
			pbZeroClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.0b.jpg" ) );

			pbOne.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.1a.jpg" ) );
			pbOneClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.1b.jpg" ) );

			pbPlusMinus.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.plus_minusa.jpg" ) );
			pbPlusMinusClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.plus_minusb.jpg" ) );

			pbClear.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.cleara.jpg" ) );
			pbClearClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.clearb.jpg" ) );

			pbEsc.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.esca.jpg" ) );
			pbEscClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.escb.jpg" ) );

			pbEnter.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.entera.jpg" ) );
			pbEnterClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.enterb.jpg" ) );

			pbAdvance.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.adva.jpg" ) );
			pbAdvanceClicked.Image =
				new Bitmap( _assembly.GetManifestResourceStream( "M3060.Graphics.advb.jpg" ) );

			// Keys start in upper-case images, and m_LowerCase is reset to match.
			LoadUpperCase();
			m_LowerCase = false;

			DisplaySeparator = separator;

			if( DECIMAL_COMMA.Decimal == DisplaySeparator )
			{
				LoadDecimal();
			}
			else
			{
				LoadComma();
			}

			lblError.Visible = false;

			SetSelectionPoint();

			// Must run after DisplaySeparator is set above, since the separator key string depends
			// on it.
			LoadKeyValues();

			//
			// must clear text box if editing WEP or ENCRYPTED STRING fields because they do not display previous value
			//
			if( DataType == Configuration.DATA_TYPE.WEP || DataType == Configuration.DATA_TYPE.ENCRYPTEDSTRING )
			{
				txtEditField.Text = "";
			}

			// Repeated after the possible clear above, since assigning Text drops the earlier
			// selection.
			txtEditField.SelectAll();

			// Enabled last so no key or scan is handled before the key strings exist.
			m_AcceptScannerInput = true;
			m_ButtonsAlive = true; // enable button graphic handling
		}

		/// <summary>
		/// Puts every key back to its normal image and hides every pressed image, so a key left
		/// mid-press is not shown pressed next time, then stops key and scanner handling. The
		/// keyboard handlers are not gated by these flags.
		/// </summary>
		public void DeInitGraphics()
		{
			pbEsc.Visible = true;
			pbPlusMinus.Visible = true;
			pbAdvance.Visible = true;
			pbFour.Visible = true;
			pbOne.Visible = true;
			pbTwo.Visible = true;
			pbDecimal.Visible = true;
			pbZero.Visible = true;
			pbThree.Visible = true;
			pbNine.Visible = true;
			pbSeven.Visible = true;
			pbClear.Visible = true;
			pbFive.Visible = true;
			pbEnter.Visible = true;
			pbSix.Visible = true;
			pbEight.Visible = true;

			pbOneClicked.Visible = false;
			pbZeroClicked.Visible = false;
			pbTwoClicked.Visible = false;
			pbThreeClicked.Visible = false;
			pbFourClicked.Visible = false;
			pbFiveClicked.Visible = false;
			pbPlusMinusClicked.Visible = false;
			pbClearClicked.Visible = false;
			pbEscClicked.Visible = false;
			pbSixClicked.Visible = false;
			pbSevenClicked.Visible = false;
			pbEightClicked.Visible = false;
			pbNineClicked.Visible = false;
			pbDecimalClicked.Visible = false;
			pbEnterClicked.Visible = false;
			pbAdvanceClicked.Visible = false;

			this.Refresh();

			m_ButtonsAlive = false; // disable button graphic handling
			m_AcceptScannerInput = false;
		}

		#endregion

		#region Keyboard Events

		/// <summary>
		/// Handles Enter, Escape and F1 on release from a physical keyboard; any key release
		/// restarts the inactivity timer.
		/// </summary>
		private void KeypadControl_KeyUp( object sender, KeyEventArgs e )
		{

			// reset the timeout interval
			ResetTimeout();

			switch( e.KeyCode )
			{
				case Keys.Enter:
					e.Handled = true;
					HandleEnter();
					break;
				case Keys.Escape:
					e.Handled = true;
					HandleEsc();
					break;
				case Keys.F1:
					e.Handled = true;
					// F1 toggles case for every non-String field, and for String fields except
					// PASSWORD, WEP and the three upper-case types; it swaps the key images and
					// flips m_LowerCase, which GetInsertionString reads.
					if( m_FieldType != Configuration.FIELD_TYPE.String ||
						( m_DataType != Configuration.DATA_TYPE.PASSWORD &&
							m_DataType != Configuration.DATA_TYPE.WEP &&
							m_DataType != Configuration.DATA_TYPE.UPPERALPHA &&
							m_DataType != Configuration.DATA_TYPE.UPPERALPHANUM &&
							m_DataType != Configuration.DATA_TYPE.UPPERSTRING ) )
					{
						if( m_LowerCase ) // upper
						{
							LoadUpperCase();
							m_LowerCase = false;
						}
						else // lower
						{
							LoadLowerCase();
							m_LowerCase = true;
						}
					}
					break;
			}
		}

		// Alphanumeric entires < 256 only come through here because of scanner input
		// DON'T PROCESS KEYPAD FROM THIS METHOD, numbers come in as keyboard input that's why we don't get them here
		private void KeypadControl_KeyPress( object sender, KeyPressEventArgs e )
		{
			// Only printable ASCII from space to '~' is filtered; control characters such as
			// Backspace pass untouched.
			if( e.KeyChar >= ' ' && e.KeyChar <= '~' )
			{
				// Necessary since Upper Case conversion
				string input_string = System.Convert.ToString( e.KeyChar );
				input_string = EnforceEntryRules( input_string );

				if( input_string == "" )
				{
					e.Handled = true;
				}
				else
				{
					// If the filter changed the character, such as 'q' to 'Q' in an UPPERALPHA
					// field, the original is suppressed and the changed one posted; an unchanged
					// character is left for the text box to insert.
					if( e.KeyChar != input_string[0] )
					{
						e.Handled = true;
						VirtualKeyboard.PostKeyboardMessage( input_string );
					}
				}
			}
		}

		#endregion

		#region Timeout and Scanner Events

		/// <summary>
		/// A timeout cancels exactly as Esc does.
		/// </summary>
		private void tmrTimeout_Tick( object sender, EventArgs e )
		{
			HandleEsc();
		}

		/// <summary>
		/// Scanner data may arrive on another thread, so the call re-posts itself to the UI thread
		/// with BeginInvoke and returns at once. On the UI thread the barcode is validated first; a
		/// valid one replaces the whole text and goes through HandleEnter, which can still refuse
		/// it by range or list. An invalid one leaves the text and shows the validator's message.
		/// </summary>
		private void ScannerUpdate( string barcode )
		{
			if( InvokeRequired == true )
			{
				ScannerUpdateDelegate method = new ScannerUpdateDelegate( ScannerUpdate );
				BeginInvoke( method, new object[]
				{barcode} );
			}
			else
			{
				// parse the data and make sure it's valid
				string out_message = "";
				if( M3060.Validation.ValidateEntry( barcode, m_DataType, m_FieldType, m_MaxLength, ref out_message ) == true )
				{
					txtEditField.Text = barcode;
					HandleEnter();
				}
				else
				{
					lblError.Text = out_message;
					lblError.Visible = true;
				}
			}
		}

		/// <summary>
		/// Public handler for scanner data; scans are dropped unless InitGraphics has run and
		/// DeInitGraphics has not.
		/// </summary>
		public void frmKeypad_ScannerData( object sender, ScannerDataEventArgs e )
		{
			if( m_AcceptScannerInput == true )
			{
				ScannerUpdate( e.Barcode );
			}
		}

		#endregion

	} // public class KeypadControl : UserControl

} // namespace M3060.Controls
