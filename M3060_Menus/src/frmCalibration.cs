/*
 * Runs a calibration dialog whose mode (zero, span, live view, or span adjustment) comes from
 * Action, which must be set before the form is shown. The load handler builds the prompts and
 * buttons, stores the calibration settings through Persist, creates a Scale object and subscribes
 * to its display updates. The display-update handler only writes shared prompt, weight and
 * indicator fields, and timer1_Tick copies those fields to the labels. Enter and Escape, from keys
 * or picture buttons, drive the zero and span state machines. Enter in the first state starts a
 * background thread that waits on the driver's completion event, then signals the driver through a
 * named event to begin. When the wait ends, the thread moves the state to FINISHING or FAILING,
 * and a later Enter or Escape closes the dialog with OK or Abort.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;

using System.Data.SqlServerCe;

namespace M3060_Menus
{
    public class frmCalibration : Form
    {
        
        /// <summary>
        /// Span progress: PRE_SPAN until Enter, SPANNING while the driver works, FINISHING once it
        /// reports success (FAILING on a timeout or fault), then FINISHED to close.
        /// </summary>
        private enum SpanStates
        {
            PRE_SPAN,
            SPANNING,
            FAILING,
            FAILED,
            FINISHING,
            FINISHED,
        }

        /// <summary>
        /// Zero counterpart of SpanStates. CalZero sets FINISHING or FAILING; HandleEnter and
        /// HandleEscape read the state to decide whether to start, signal, close or ignore a key.
        /// </summary>
        private enum ZeroStates
        {
            PRE_ZERO,
            ZEROING,
            FAILING,
            FAILED,
            FINISHING,
            FINISHED,
        }

        /// <summary>
        /// Mode chosen by the caller. ZERO and SPAN run the driver state machines. VIEW and
        /// SPAN_ADJUST only show live weight, hide Esc and close on Enter. DISPLAY has no branch in
        /// any handler here, so it gets only the exit button and no prompt.
        /// </summary>
        public enum ACTION
        {
            ZERO,
            SPAN,
            VIEW,
            DISPLAY,
            SPAN_ADJUST,

        }

        /// <summary>
        /// CalZero and CalSpan fill this by casting the driver's event data straight to the enum,
        /// so member order must match the driver's numbering. Codes such as ERROR_DRIVER or any
        /// number past the last member fall to the generic "FAILED" prompt.
        /// </summary>
        public enum ErrorType
        {
            ERROR_NONE,				// no error occurred
	        ERROR_PENDING,			// application closed before cal completed
	        ERROR_RESOLUTION,		// Not enough resolution for good calibration
	        ERROR_CAL_WEIGHT, 	    // Cal weight must e at least 1% of Capacity

	        ERROR_MOTION,			// too much motion to process cal
	        ERROR_DRIVER,			// lost communication with the processor
	        ERROR_ABORT,			// NOT USED
	        ERROR_TIMEOUT,			// cal did not finish
        }

        /// <summary>
        /// Compared with the return of ALNEREX_WaitForSingleObject to tell an expired wait from a
        /// signalled completion event.
        /// </summary>
        private const uint WAIT_TIMEOUT = 258;

        /// <summary>
        /// Set after the first Load so the bitmaps and the Scale object are created once. A later
        /// Load only rebuilds the prompt and subscribes again.
        /// </summary>
        bool m_Loaded;
        private ConfigSettings m_config;

        /// <summary>
        /// Selects every branch in Load, the update handler, HandleEnter and HandleEscape. Changing
        /// it after Load mixes modes.
        /// </summary>
        ACTION m_Action;
        string m_Caption;

        /// <summary>
        /// Created in the first Load and the source of DisplayUpdateEvent and unit names. It is
        /// null until then, so Closing and the F3 handler depend on Load having run.
        /// </summary>
        M3060.Weighing.Scale m_ScaleObject;



        

        /// <summary>
        /// Gates the picture-button handlers. Paint sets it and Deactivate clears it, so taps are
        /// ignored until the form has drawn and while another window is active.
        /// </summary>
        bool m_ButtonsAlive;

        /// <summary>
        /// FACTORY switches to calibrator-box prompts, A/D counts for zero, hidden units, the
        /// factory driver events, a temporary capacity and division in Load, and
        /// Persist.ResetCalibration on close.
        /// </summary>
        clsMenu.MENU_ACCESS_LEVEL m_AccessLevel = clsMenu.MENU_ACCESS_LEVEL.NONE;
        public clsMenu.MENU_ACCESS_LEVEL AccessLevel
        {
            get
            {
                return m_AccessLevel;
            }
            set
            {
                m_AccessLevel = value;
            }
        }


        /// <summary>
        /// Holds the background thread running CalZero or CalSpan. It is a background thread, so it
        /// does not keep the process alive if the app exits mid-wait.
        /// </summary>
        Thread m_CalThread;

        /// <summary>
        /// Written by the UI side (HandleEnter) and by the calibration thread (CalZero/CalSpan),
        /// then read by the display handler and the key handlers.
        /// </summary>
        ZeroStates m_ZeroState;
        SpanStates m_SpanState;
        /// <summary>
        /// Set only by CalZero or CalSpan before they move the state to FAILING or FINISHING. The
        /// FAILING branches of the display handler map it to a prompt.
        /// </summary>
        ErrorType m_ErrorType;

        /// <summary>
        /// These display fields are the hand-off between the update handler and timer1_Tick. Each
        /// tick copies their current values to the labels, every 200 ticks of the designer-set
        /// timer interval.
        /// </summary>
        bool centerZeroVisible;
        bool motionVisible;

        string prompt = "";
        string weightString = "0";
        string unitsString = "lb";
        bool unitVisible = true;

        /// <summary>
        /// Wrapper for the named-event calls used to start, abort and await calibration in the
        /// driver.
        /// </summary>
        M3060.Drivers.DriverInterface awtx_driver = new M3060.Drivers.DriverInterface();

        /// <summary>
        /// Only builds the controls. Action, Caption, Config and AccessLevel are read in Load, so
        /// they must be set before Show or ShowDialog.
        /// </summary>
        public frmCalibration()
        {
            InitializeComponent();
        }



        public ACTION Action
        {
            get
            {
                return m_Action;
            }
            set
            {
                m_Action = value;
            }
        }


        public string Caption
        {
            get
            {
                return m_Caption;
            }
            set
            {
                m_Caption = value;
            }
        }


        /// <summary>
        /// Load reads and briefly writes Capacity and Division on this object, so it must be
        /// non-null before the form loads.
        /// </summary>
        public ConfigSettings Config
        {
            get
            {
                return m_config;
            }
            set
            {
                m_config = value;
            }
        }


        /// <summary>
        /// Each set-method opens the driver's named event, sets it once to signal the driver, and
        /// closes this handle again. Only the event name differs, and nothing is returned or
        /// awaited here.
        /// </summary>
        private void setCalibrationZero()
        {
            IntPtr eventHandle;
            eventHandle = awtx_driver.ALNEREX_CreateEvent("CAL_ZERO_EVENT");
            awtx_driver.ALNEREX_SetEvent(eventHandle);
            awtx_driver.ALNEREX_CloseHandle(eventHandle);
        }

        private void setCalibrationSpan()
        {
            IntPtr eventHandle;
            eventHandle = awtx_driver.ALNEREX_CreateEvent("CAL_SPAN_EVENT");
            awtx_driver.ALNEREX_SetEvent(eventHandle);
            awtx_driver.ALNEREX_CloseHandle(eventHandle);
        }

        /// <summary>
        /// Factory variant chosen by HandleEnter when AccessLevel is FACTORY.
        /// </summary>
        private void setFactoryCalibrationZero()
        {
            IntPtr eventHandle;
            eventHandle = awtx_driver.ALNEREX_CreateEvent("FACTORY_CAL_ZERO_EVENT");
            awtx_driver.ALNEREX_SetEvent(eventHandle);
            awtx_driver.ALNEREX_CloseHandle(eventHandle);
        }

        private void setFactoryCalibrationSpan()
        {
            IntPtr eventHandle;
            eventHandle = awtx_driver.ALNEREX_CreateEvent("FACTORY_CAL_SPAN_EVENT");
            awtx_driver.ALNEREX_SetEvent(eventHandle);
            awtx_driver.ALNEREX_CloseHandle(eventHandle);
        }

        /// <summary>
        /// Sent by HandleEscape only while ZEROING or SPANNING. The dialog stays open, and the
        /// waiting thread's later result picks the next state.
        /// </summary>
        private void AbortCalibration()
        {
            IntPtr eventHandle;
            eventHandle = awtx_driver.ALNEREX_CreateEvent("ABORT_CALIB_EVENT");
            awtx_driver.ALNEREX_SetEvent(eventHandle);
            awtx_driver.ALNEREX_CloseHandle(eventHandle);
        }

        /// <summary>
        /// Sent when Enter is pressed again during ZEROING or SPANNING.
        /// </summary>
        private void setCalibrationAsIs()
        {
            IntPtr eventHandle;
            eventHandle = awtx_driver.ALNEREX_CreateEvent("AS_IS_CALIB_EVENT");
            awtx_driver.ALNEREX_SetEvent(eventHandle);
            awtx_driver.ALNEREX_CloseHandle(eventHandle);
        }


        void SaveCurrentZeroSettings()
        {


        }

        void SaveCurrentSpanSettings()
        {
        }

        /// <summary>
        /// Runs on the calibration thread. It creates the completion event and blocks on it with a
        /// limit of 12000. A timeout gives ERROR_TIMEOUT; otherwise the event's data is read as the
        /// error code, e.g. data 5 becomes ERROR_MOTION and leads to "Too Much Motion on the
        /// Scale."
        /// </summary>
        private void CalZero()
        {
            IntPtr eventHandle;
            uint dataVal;

            eventHandle = awtx_driver.ALNEREX_CreateEvent("CALIB_ZERO_COMPLETE_EVENT");
            dataVal = awtx_driver.ALNEREX_WaitForSingleObject(eventHandle, 12000);
            if (dataVal == WAIT_TIMEOUT)
            {
                m_ErrorType = ErrorType.ERROR_TIMEOUT;
            }
            else
            {
                dataVal = awtx_driver.ALNEREX_GetEventData(eventHandle);
                m_ErrorType = (ErrorType)dataVal;

            }
            awtx_driver.ALNEREX_CloseHandle(eventHandle);

            // A timeout or error code lands in FAILING, success in FINISHING. The display handler
            // then shows the matching prompt on its next update.
            m_ZeroState = (m_ErrorType == ErrorType.ERROR_NONE) ? ZeroStates.FINISHING : ZeroStates.FAILING;
        }

        /// <summary>
        /// Same wait-and-classify sequence as CalZero, but on the span completion event. Its result
        /// goes into m_SpanState.
        /// </summary>
        private void CalSpan()
        {
            IntPtr eventHandle;
            uint dataVal;

            eventHandle = awtx_driver.ALNEREX_CreateEvent("CALIB_SPAN_COMPLETE_EVENT");
            dataVal = awtx_driver.ALNEREX_WaitForSingleObject(eventHandle, 12000);
            if (dataVal == WAIT_TIMEOUT)
            {
                m_ErrorType = ErrorType.ERROR_TIMEOUT;
            }
            else
            {
                dataVal = awtx_driver.ALNEREX_GetEventData(eventHandle);
                m_ErrorType = (ErrorType)dataVal;

            }
            awtx_driver.ALNEREX_CloseHandle(eventHandle);

            // ERROR_NONE gives FINISHING; every other code, including a timeout, gives FAILING.
            m_SpanState = (m_ErrorType == ErrorType.ERROR_NONE) ? SpanStates.FINISHING : SpanStates.FAILING;


        }


        /// <summary>
        /// Called for each scale display update. It writes only the shared fields that the timer
        /// copies to the labels, except the FINISHED and FAILED branches, which call HandleEnter or
        /// HandleEscape to close. In ZERO and SPAN mode it follows the current state; in VIEW and
        /// SPAN_ADJUST it shows gross weight with load status in the unit label.
        /// </summary>
        void m_ScaleObject_DisplayUpdateEvent(object o, M3060.Weighing.DisplayUpdateEventArgs e)
        {
            if (m_Action == ACTION.ZERO)
            {
                switch (m_ZeroState)
                {
                    case ZeroStates.PRE_ZERO:
						// A factory zero shows raw A/D counts with no unit or center-zero mark,
						// since no weight units apply yet. Other users see gross weight and the
						// center-zero flag.
						if (m_AccessLevel == clsMenu.MENU_ACCESS_LEVEL.FACTORY)
                        {
                            unitVisible = false;
                            weightString = e.RequestData.ADCounts;
                            centerZeroVisible = false;
                        }
                        else
                        {


                            weightString = e.RequestData.Gross;
                            centerZeroVisible = e.RequestData.CenterZero;
                        }
                        motionVisible = e.RequestData.Motion;


                        break;


                    // While the driver works, live data is ignored and both indicators are hidden,
                    // so the screen holds "BUSY..." until CalZero changes the state.
                    case ZeroStates.ZEROING:
                        prompt = "BUSY...";
                        weightString = "BUSY...";
                        centerZeroVisible = false;
                        motionVisible = false;
                        centerZeroVisible = false;
                        break;

                    // After success the live reading returns, chosen the same way as in PRE_ZERO,
                    // so the result can be checked before Enter closes with OK.
                    case ZeroStates.FINISHING:
                        prompt = "Success - Press Enter When Finished";
						if (m_AccessLevel == clsMenu.MENU_ACCESS_LEVEL.FACTORY)
                        {
                            unitVisible = false;
                            weightString = e.RequestData.ADCounts;
                            centerZeroVisible = false;
                        }
                        else
                        {


                            weightString = e.RequestData.Gross;
                            centerZeroVisible = e.RequestData.CenterZero;
                        }
                        motionVisible = e.RequestData.Motion;
                        break;

                    case ZeroStates.FINISHED:
                        HandleEnter();
                        centerZeroVisible = false;
                        motionVisible = false;
                        centerZeroVisible = false;
                        break;

                    // The prompt keeps showing the last weight text. Errors without their own
                    // message, such as ERROR_DRIVER or ERROR_PENDING, show "FAILED".
                    case ZeroStates.FAILING:
                        switch (m_ErrorType)
                        {
                            case ErrorType.ERROR_TIMEOUT:
                                prompt = "The Zero Function Timed Out.";
                                break;
                            case ErrorType.ERROR_CAL_WEIGHT:
                                prompt = "The Cal Weight must be at least 1% of the Capacity.";
                                break;
                            case ErrorType.ERROR_RESOLUTION:
                                prompt = "Not Enough Resolution in the Scale.";
                                break;
                            case ErrorType.ERROR_MOTION:
                                prompt = "Too Much Motion on the Scale.";
                                break;
                            case ErrorType.ERROR_NONE:
                            default:
                                prompt = "FAILED";
                                break;
                        }
                        centerZeroVisible = false;
                        motionVisible = false;
                        centerZeroVisible = false;
                        break;

                    case ZeroStates.FAILED:
                        HandleEscape();
                        break;

                }
            }
            else if (m_Action == ACTION.SPAN)
            {
                switch (m_SpanState)
                {
                    case SpanStates.PRE_SPAN:
						// Unlike zero, factory span shows gross weight and not A/D counts. Only
						// the unit and center-zero mark are hidden.
						if (m_AccessLevel == clsMenu.MENU_ACCESS_LEVEL.FACTORY)
                        {
                            unitVisible = false;
                            weightString = e.RequestData.Gross;
                            centerZeroVisible = false;
                        }
                        else
                        {
                            weightString = e.RequestData.Gross;
                            centerZeroVisible = e.RequestData.CenterZero;
                        }

                        motionVisible = e.RequestData.Motion;

                        break;


                    case SpanStates.SPANNING:
                        prompt = "BUSY...";
                        weightString = "BUSY...";
                        centerZeroVisible = false;
                        motionVisible = false;
                        centerZeroVisible = false;
                        break;

                    case SpanStates.FINISHING:
                        prompt = "Success - Press Enter When Finished";


                        motionVisible = e.RequestData.Motion;
						if (m_AccessLevel == clsMenu.MENU_ACCESS_LEVEL.FACTORY)
                        {
                            unitVisible = false;
                            weightString = e.RequestData.Gross;
                            centerZeroVisible = false;
                        }
                        else
                        {
                            weightString = e.RequestData.Gross;
                            centerZeroVisible = e.RequestData.CenterZero;
                        }
                        break;

                    case SpanStates.FINISHED:
                        HandleEnter();
                        break;

                    // Replaces the weight with "FAIL" and picks the prompt from m_ErrorType. It
                    // stays here until Escape, since Enter ignores FAILING.
                    case SpanStates.FAILING:
                        weightString = "FAIL";
                        centerZeroVisible = false;
                        motionVisible = false;
                        centerZeroVisible = false;
                        switch (m_ErrorType)
                        {
                            case ErrorType.ERROR_TIMEOUT:
                                prompt = "The Span Function Timed Out.";
                                break;
                            case ErrorType.ERROR_CAL_WEIGHT:
                                prompt = "The Cal Weight must be at least 1% of the Capacity.";
                                break;
                            case ErrorType.ERROR_RESOLUTION:
                                prompt = "Not Enough Resolution in the Scale.";
                                break;
                            case ErrorType.ERROR_MOTION:
                                prompt = "Too Much Motion on the Scale.";
                                break;
                            case ErrorType.ERROR_NONE:
                            default:
                                prompt = "FAILED";
                                break;
                        }

                        break;

                    case SpanStates.FAILED:
                        HandleEscape();
                        break;

                }

            }
            else if (m_Action == ACTION.VIEW)
            {
                // Overload is tested before underload, so if both flags are set the unit label
                // reads "OLOAD". The unit name is shown only when neither is set.
                if (e.RequestData.OverLoad)
                {
                    unitsString = "OLOAD";
                }
                else if (e.RequestData.UnderLoad)
                {
                    unitsString = "ULOAD";
                }
                else
                {
                    unitsString = m_ScaleObject.GetUnitName(e.RequestData.CurrentUnitOfMeasure);
                }

                motionVisible = e.RequestData.Motion;
                centerZeroVisible = e.RequestData.CenterZero;
                weightString = e.RequestData.Gross;
            }
            else if(m_Action == ACTION.SPAN_ADJUST)
            {
                if (e.RequestData.OverLoad)
                {
                    unitsString = "OLOAD";
                }
                else if (e.RequestData.UnderLoad)
                {
                    unitsString = "ULOAD";
                }
                else
                {
                    unitsString = m_ScaleObject.GetUnitName(e.RequestData.CurrentUnitOfMeasure);
                }

                motionVisible = e.RequestData.Motion;
                centerZeroVisible = e.RequestData.CenterZero;
                weightString = e.RequestData.Gross;
            }
        }


        /// <summary>
        /// The label is written and refreshed directly because the two-second sleep blocks the UI
        /// thread, so the timer cannot paint "ABORT" before the dialog closes with Abort.
        /// </summary>
        void AbortZero()
        {
            weightString = "ABORT";
            lblPrompt.Text = "ABORT";
            lblPrompt.Refresh();
            Thread.Sleep(2000);
            this.DialogResult = DialogResult.Abort;
            this.Close();
        }

        /// <summary>
        /// Span twin of AbortZero with the same two-second pause before DialogResult.Abort.
        /// </summary>
        void AbortSpan()
        {
            weightString = "ABORT";
            lblPrompt.Text = "ABORT";
            lblPrompt.Refresh();
            Thread.Sleep(2000);
            this.DialogResult = DialogResult.Abort;
            this.Close();
        }

        /// <summary>
        /// Escape before or after a calibration run closes the dialog with Abort. During a run it
        /// only signals the driver to abort, and the dialog stays open until the waiting thread
        /// reports. In FAILING, Escape closes with Abort.
        /// </summary>
        void HandleEscape()
        {
            switch (m_Action)
            {
                case ACTION.ZERO:

                    switch (m_ZeroState)
                    {
                        case ZeroStates.PRE_ZERO:
                            AbortZero();
                            break;

                        case ZeroStates.ZEROING:
                            AbortCalibration();
                            break;

                        case ZeroStates.FINISHED:
                            AbortZero();
                            break;

                        case ZeroStates.FINISHING:
                            AbortZero();
                            break;

                        case ZeroStates.FAILED:
                            AbortZero();
                            break;

                        case ZeroStates.FAILING:
                            AbortZero();
                            break;

                    }


                    break;
                case ACTION.SPAN:
                    switch (m_SpanState)
                    {
                        case SpanStates.PRE_SPAN:
                            AbortSpan();
                            break;

                        case SpanStates.SPANNING:
                            AbortCalibration();
                            break;

                        case SpanStates.FINISHED:
                            AbortSpan();
                            break;

                        case SpanStates.FINISHING:
                            AbortSpan();
                            break;

                        case SpanStates.FAILED:
                            AbortSpan();
                            break;

                        case SpanStates.FAILING:
                            AbortSpan();
                            break;
                    }
                    break;

            }
        }

        /// <summary>
        /// Enter in the first state sets the busy state before starting the waiting thread, then
        /// sends the start event, so the display shows BUSY and a second Enter sends the as-is
        /// event and does not start another run. Enter after success closes with OK; in FAILING or
        /// FAILED it does nothing. VIEW and SPAN_ADJUST close with OK at once.
        /// </summary>
        void HandleEnter()
        {

            switch (m_Action)
            {
                case ACTION.ZERO:

                    switch (m_ZeroState)
                    {
                        case ZeroStates.PRE_ZERO:

                            m_ZeroState = ZeroStates.ZEROING;

                            // The thread is started before the driver is signalled, so the wait on
                            // the completion event is already set up when the run begins.
                            m_CalThread = new Thread(new ThreadStart(CalZero));
                            m_CalThread.Name = "Calibration";
                            m_CalThread.IsBackground = true;
                            m_CalThread.Priority = ThreadPriority.Normal;
                            m_CalThread.Start();

							if (m_AccessLevel == clsMenu.MENU_ACCESS_LEVEL.FACTORY)
                            {
                                setFactoryCalibrationZero();
                            }
                            else
                            {
                                setCalibrationZero();
                            }

                            break;

                        case ZeroStates.ZEROING:
                            setCalibrationAsIs();
                            break;

                        case ZeroStates.FINISHING:
                        case ZeroStates.FINISHED:

                            this.DialogResult = DialogResult.OK;
                            this.Close();
                            break;

                        case ZeroStates.FAILING:
                            break;

                        case ZeroStates.FAILED:
                            break;

                    }

                    break;

                case ACTION.SPAN:
                    switch (m_SpanState)
                    {
                        case SpanStates.PRE_SPAN:

                            m_SpanState = SpanStates.SPANNING;

                            m_CalThread = new Thread(new ThreadStart(CalSpan));
                            m_CalThread.Name = "Calibration";
                            m_CalThread.IsBackground = true;
                            m_CalThread.Priority = ThreadPriority.Normal;
                            m_CalThread.Start();

							if (m_AccessLevel == clsMenu.MENU_ACCESS_LEVEL.FACTORY)
                            {
                                setFactoryCalibrationSpan();
                            }
                            else
                            {
                                setCalibrationSpan();
                            }


                            break;

                        case SpanStates.SPANNING:
                            setCalibrationAsIs();
                            break;

                        case SpanStates.FINISHING:
                        case SpanStates.FINISHED:

                            this.DialogResult = DialogResult.OK;
                            this.Close();
                            break;

                        case SpanStates.FAILING:
                            break;

                        case SpanStates.FAILED:
                            break;

                    }
                    break;

                case ACTION.VIEW:
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    break;
                case ACTION.SPAN_ADJUST:
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    break;

            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so these keys reach the form whichever control
        /// has focus. F3 requests a scale zero only in VIEW mode.
        /// </summary>
        private void frmCalibration_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                HandleEscape();
            }
            else if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                HandleEnter();
            }
            else if ((e.KeyCode == Keys.F3) && (m_Action == ACTION.VIEW))
            {
                m_ScaleObject.RequestZero();
            }
        }

        /// <summary>
        /// Each picture button is a pair of overlapping boxes. MouseDown swaps in the pressed image
        /// and Refresh paints it at once; the action runs on MouseUp.
        /// </summary>
        private void pbEsc_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEsc.Visible = false;
                pbEscClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbEsc_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEsc.Visible = true;
                pbEscClicked.Visible = false;
                this.Refresh();
                HandleEscape();
            }
        }

        private void pbEnter_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEnter.Visible = false;
                pbEnterClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbEnter_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEnter.Visible = true;
                pbEnterClicked.Visible = false;
                this.Refresh();
                HandleEnter();
            }
        }


        /// <summary>
        /// Capacity and Division are saved first because a factory span overwrites them before
        /// Persist.setCalibrationSettings and they are restored afterwards. For example, capacity
        /// 5000 becomes 1000000 with division _1 for the persisted settings, and the in-memory
        /// config is back to 5000 when Load returns.
        /// </summary>
        private void frmCalibration_Load(object sender, EventArgs e)
        {
            uint tmpCapacity;
            ConfigSettings.DIVISION_LIST tmpDivision;
            tmpCapacity = m_config.m_ScaleConfiguration.Capacity;
            tmpDivision = m_config.m_ScaleConfiguration.Division;

            if (!m_Loaded)
            {
                System.Reflection.Assembly a =
                   System.Reflection.Assembly.GetExecutingAssembly();
                // Zero and span get Esc and Enter images. Every other mode hides Esc and reuses
                // the Enter box as an Exit button, which closes with OK through HandleEnter.
                if ((m_Action == ACTION.SPAN) || (m_Action == ACTION.ZERO))
                {
                    pbEsc.Image = new Bitmap(
                          a.GetManifestResourceStream("M3060_Menus.esca.jpg"));
                    pbEscClicked.Image = new Bitmap(
                          a.GetManifestResourceStream("M3060_Menus.escb.jpg"));

                    pbEnter.Image = new Bitmap(
                         a.GetManifestResourceStream("M3060_Menus.entera.jpg"));
                    pbEnterClicked.Image = new Bitmap(
                      a.GetManifestResourceStream("M3060_Menus.enterb.jpg"));
                }
                else
                {
                    pbEsc.Visible = false;
                    pbEscClicked.Visible = false;
                    pbEnter.Image = new Bitmap(
                         a.GetManifestResourceStream("M3060_Menus.exita.jpg"));
                    pbEnterClicked.Image = new Bitmap(
                      a.GetManifestResourceStream("M3060_Menus.exitb.jpg"));
                }

                // The arrow boxes stay hidden, as set in InitializeComponent, except in
                // SPAN_ADJUST, where each release steps the span through Persist.
                if (m_Action == ACTION.SPAN_ADJUST)
                {
                    pbUp.Visible = true;
                    pbUpClicked.Visible = true;
                    pbDown.Visible = true;
                    pbDownClicked.Visible = true;
                    pbUp.Image = new Bitmap(
                         a.GetManifestResourceStream("M3060_Menus.uparrowa.jpg"));
                    pbUpClicked.Image = new Bitmap(
                      a.GetManifestResourceStream("M3060_Menus.uparrowb.jpg"));
                    pbDown.Image = new Bitmap(
                         a.GetManifestResourceStream("M3060_Menus.downarrowa.jpg"));
                    pbDownClicked.Image = new Bitmap(
                      a.GetManifestResourceStream("M3060_Menus.downarrowb.jpg"));
                }

                m_Loaded = true;

                m_ScaleObject = new M3060.Weighing.Scale();


            }
            lblMenuTitle.Text = m_Caption;
            weightString = "";

            // The timer starts before the scale subscription, so the first ticks show the prompt
            // and the empty weight until update events arrive.
            timer1.Enabled = true;

            if (m_Action == ACTION.ZERO)
            {

				if (m_AccessLevel == clsMenu.MENU_ACCESS_LEVEL.FACTORY)
                {
                    prompt = "Set the Calibrater Box to 0 mV/V and press Enter.";
                    unitVisible = false;
                }
                else
                {

                    prompt = "Remove the load from the scale and press Enter.";
                    unitsString = m_ScaleObject.GetUnitName((M3060.Weighing.UNITS)m_config.m_ScaleConfiguration.CalibrationUnits);
                }

            }
            else if (m_Action == ACTION.SPAN)
            {
				if (m_AccessLevel == clsMenu.MENU_ACCESS_LEVEL.FACTORY)
                {
                    unitVisible = false;
                    prompt = "Set the Calibrater Box to 1 mV/V and press Enter.";
                    m_config.m_ScaleConfiguration.Capacity = 1000000;
                    m_config.m_ScaleConfiguration.Division = ConfigSettings.DIVISION_LIST._1;
                }
                else
                {
                    // The prompt is built from the configured calibration weight and unit name,
                    // e.g. weight 100 in pounds reads "Add 100 lb to the scale and press Enter."
                    // if GetUnitName returns "lb".
                    prompt = "Add " + m_config.m_ScaleConfiguration.CalibrationWeight.ToString() + " " + m_ScaleObject.GetUnitName((M3060.Weighing.UNITS)m_config.m_ScaleConfiguration.CalibrationUnits) + " to the scale and press Enter.";
                    unitsString = m_ScaleObject.GetUnitName((M3060.Weighing.UNITS)m_config.m_ScaleConfiguration.CalibrationUnits);
                }
            }
            else if (m_Action == ACTION.VIEW)
            {
                prompt = "Press F3 to zero... Press Exit when done.";
            }
            else if (m_Action == ACTION.SPAN_ADJUST)
            {
                prompt = "Use the Arrows to Adjust the Span Up or Down one division.";
            }

 
            // Persisted for every mode, not only zero and span, after the factory-span override
            // above has been applied.
            Persist.setCalibrationSettings(m_config);

            m_config.m_ScaleConfiguration.Capacity = tmpCapacity;
            m_config.m_ScaleConfiguration.Division = tmpDivision;

            lblPrompt.Text = prompt;
            lblWeight.Text = weightString;
            // The handler is attached last, after the prompt fields are set, so the first update
            // finds them ready.
            m_ScaleObject.DisplayUpdateEvent += new M3060.Weighing.Scale.DisplayUpdateDelegate(m_ScaleObject_DisplayUpdateEvent);
        }

        private void frmCalibration_Paint(object sender, PaintEventArgs e)
        {

            m_ButtonsAlive = true;
        }

        private void frmCalibration_Deactivate(object sender, EventArgs e)
        {

            m_ButtonsAlive = false;
        }

        /// <summary>
        /// Detaches the update handler so the Scale object stops writing to this form. For factory
        /// access it also calls Persist.ResetCalibration, whether the dialog ended with OK or
        /// Abort.
        /// </summary>
        private void frmCalibration_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_ScaleObject.DisplayUpdateEvent -= new M3060.Weighing.Scale.DisplayUpdateDelegate(m_ScaleObject_DisplayUpdateEvent);
            if (m_AccessLevel == clsMenu.MENU_ACCESS_LEVEL.FACTORY)
            {
                Persist.ResetCalibration();
            }
            timer1.Enabled = false;
        }

        /// <summary>
        /// Runs on the form's thread and is the only regular writer of these labels, showing
        /// whatever the update handler and the calibration thread last stored.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            lblUnit.Text = unitsString;
            lblWeight.Text = weightString;
            lblPrompt.Text = prompt;
            lblUnit.Visible = unitVisible;
            lblMotion.Visible = motionVisible;
            lblCenterZero.Visible = centerZeroVisible;
        }

        private void pbUp_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbUp.Visible = false;
                pbUpClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbUp.Visible = true;
                pbUpClicked.Visible = false;
                this.Refresh();
                HandleUp();
            }
        }

        /// <summary>
        /// Each release of the up arrow makes one Persist.adjustSpanUp call, and HandleDown makes
        /// one adjustSpanDown call. The new span reaches the screen through the next display
        /// update.
        /// </summary>
        void HandleUp()
        {
            Persist.adjustSpanUp();
        }

        private void pbDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbDown.Visible = true;
                pbDownClicked.Visible = false;
                this.Refresh();
                HandleDown();
            }
        }

        void HandleDown()
        {
            Persist.adjustSpanDown();
        }

        private void pbDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbDown.Visible = false;
                pbDownClicked.Visible = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Lays out an 800 by 480 borderless form. Each pressed and unpressed picture box shares
        /// one location and size, so swapping Visible looks like a button press. timer1 ticks every
        /// 200 and drives the label refresh, and the startup texts of lblWeight and lblPrompt are
        /// overwritten in Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbEscClicked = new System.Windows.Forms.PictureBox();
            this.pbEsc = new System.Windows.Forms.PictureBox();
            this.pbEnterClicked = new System.Windows.Forms.PictureBox();
            this.pbEnter = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblWeight = new System.Windows.Forms.Label();
            this.lblPrompt = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.lblMotion = new System.Windows.Forms.Label();
            this.lblCenterZero = new System.Windows.Forms.Label();
            this.lblMenuTitle = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.pbUp = new System.Windows.Forms.PictureBox();
            this.pbUpClicked = new System.Windows.Forms.PictureBox();
            this.pbDownClicked = new System.Windows.Forms.PictureBox();
            this.pbDown = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pbEscClicked
            // 
            this.pbEscClicked.Location = new System.Drawing.Point(16, 365);
            this.pbEscClicked.Name = "pbEscClicked";
            this.pbEscClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEscClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbEsc
            // 
            this.pbEsc.Location = new System.Drawing.Point(16, 365);
            this.pbEsc.Name = "pbEsc";
            this.pbEsc.Size = new System.Drawing.Size(98, 105);
            this.pbEsc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbEsc.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEsc_MouseUp);
            this.pbEsc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEsc_MouseDown);
            // 
            // pbEnterClicked
            // 
            this.pbEnterClicked.Location = new System.Drawing.Point(692, 365);
            this.pbEnterClicked.Name = "pbEnterClicked";
            this.pbEnterClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEnterClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbEnter
            // 
            this.pbEnter.Location = new System.Drawing.Point(692, 365);
            this.pbEnter.Name = "pbEnter";
            this.pbEnter.Size = new System.Drawing.Size(98, 105);
            this.pbEnter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbEnter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseUp);
            this.pbEnter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseDown);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.label1.Font = new System.Drawing.Font("Tahoma", 22F, System.Drawing.FontStyle.Regular);
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(0, 212);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(800, 140);
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblWeight
            // 
            this.lblWeight.BackColor = System.Drawing.Color.Transparent;
            this.lblWeight.Font = new System.Drawing.Font("Tahoma", 125F, System.Drawing.FontStyle.Regular);
            this.lblWeight.ForeColor = System.Drawing.Color.Blue;
            this.lblWeight.Location = new System.Drawing.Point(16, 17);
            this.lblWeight.Name = "lblWeight";
            this.lblWeight.Size = new System.Drawing.Size(685, 195);
            this.lblWeight.Text = "50000000";
            this.lblWeight.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // lblPrompt
            // 
            this.lblPrompt.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblPrompt.Font = new System.Drawing.Font("Tahoma", 22F, System.Drawing.FontStyle.Regular);
            this.lblPrompt.ForeColor = System.Drawing.Color.Blue;
            this.lblPrompt.Location = new System.Drawing.Point(0, 255);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new System.Drawing.Size(800, 40);
            this.lblPrompt.Text = "50000000";
            this.lblPrompt.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblUnit
            // 
            this.lblUnit.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.lblUnit.ForeColor = System.Drawing.Color.Blue;
            this.lblUnit.Location = new System.Drawing.Point(723, 62);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(77, 32);
            this.lblUnit.Text = "lb";
            // 
            // lblMotion
            // 
            this.lblMotion.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.lblMotion.ForeColor = System.Drawing.Color.Blue;
            this.lblMotion.Location = new System.Drawing.Point(723, 109);
            this.lblMotion.Name = "lblMotion";
            this.lblMotion.Size = new System.Drawing.Size(67, 32);
            this.lblMotion.Text = "~";
            // 
            // lblCenterZero
            // 
            this.lblCenterZero.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.lblCenterZero.ForeColor = System.Drawing.Color.Blue;
            this.lblCenterZero.Location = new System.Drawing.Point(723, 156);
            this.lblCenterZero.Name = "lblCenterZero";
            this.lblCenterZero.Size = new System.Drawing.Size(77, 32);
            this.lblCenterZero.Text = ">0<";
            // 
            // lblMenuTitle
            // 
            this.lblMenuTitle.BackColor = System.Drawing.Color.LimeGreen;
            this.lblMenuTitle.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblMenuTitle.ForeColor = System.Drawing.Color.Black;
            this.lblMenuTitle.Location = new System.Drawing.Point(0, 0);
            this.lblMenuTitle.Name = "lblMenuTitle";
            this.lblMenuTitle.Size = new System.Drawing.Size(800, 45);
            this.lblMenuTitle.Text = "CALIBRATION";
            this.lblMenuTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // timer1
            // 
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pbUp
            // 
            this.pbUp.Location = new System.Drawing.Point(255, 365);
            this.pbUp.Name = "pbUp";
            this.pbUp.Size = new System.Drawing.Size(98, 105);
            this.pbUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseUp);
            this.pbUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseDown);
            this.pbUp.Visible = false;
            // 
            // pbUpClicked
            // 
            this.pbUpClicked.Location = new System.Drawing.Point(255, 365);
            this.pbUpClicked.Name = "pbUpClicked";
            this.pbUpClicked.Size = new System.Drawing.Size(98, 105);
            this.pbUpClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbUpClicked.Visible = false;
            // 
            // pbDownClicked
            // 
            this.pbDownClicked.Location = new System.Drawing.Point(447, 365);
            this.pbDownClicked.Name = "pbDownClicked";
            this.pbDownClicked.Size = new System.Drawing.Size(98, 105);
            this.pbDownClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbDownClicked.Visible = false;
            // 
            // pbDown
            // 
            this.pbDown.Location = new System.Drawing.Point(447, 365);
            this.pbDown.Name = "pbDown";
            this.pbDown.Size = new System.Drawing.Size(98, 105);
            this.pbDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseUp);
            this.pbDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseDown);
            this.pbDown.Visible = false;
            // 
            // frmCalibration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblMotion);
            this.Controls.Add(this.pbDown);
            this.Controls.Add(this.pbDownClicked);
            this.Controls.Add(this.pbUp);
            this.Controls.Add(this.lblMenuTitle);
            this.Controls.Add(this.lblCenterZero);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.pbEnter);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbEsc);
            this.Controls.Add(this.pbEnterClicked);
            this.Controls.Add(this.pbEscClicked);
            this.Controls.Add(this.lblWeight);
            this.Controls.Add(this.pbUpClicked);
            this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCalibration";
            this.Text = "frmCalibration";
            this.Load += new System.EventHandler(this.frmCalibration_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmCalibration_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmCalibration_Closing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmCalibration_KeyUp);
            this.Deactivate += new System.EventHandler(this.frmCalibration_Deactivate);
            this.ResumeLayout(false);
        }
        #region Designer Support Code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pbEscClicked;
        private System.Windows.Forms.PictureBox pbEsc;
        private System.Windows.Forms.PictureBox pbEnterClicked;
        private System.Windows.Forms.PictureBox pbEnter;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblWeight;
        private System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.Label lblMotion;
        private System.Windows.Forms.Label lblCenterZero;
        private System.Windows.Forms.Label lblMenuTitle;
        private System.Windows.Forms.Timer timer1;
        private PictureBox pbUp;
        private PictureBox pbUpClicked;
        private PictureBox pbDownClicked;
        private PictureBox pbDown;
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Clean up any resources being used.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Ends the scale's monitor thread, which would otherwise go on taking the driver's
            // events (display updates, zero and print results) after the screen has closed.
            if (disposing && (m_ScaleObject != null))
            {
                m_ScaleObject.Dispose();
            }
            base.Dispose(disposing);
        }


    }
}
