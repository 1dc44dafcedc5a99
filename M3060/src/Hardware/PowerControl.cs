using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

using M3060.Drivers;
using M3060.Controls;
namespace M3060.Hardware
{
    /// <summary>
    /// Creating an instance starts a background thread that waits for the named power key events
    /// and either shows a shutdown progress form, shows a not allowed form, or raises key down and
    /// key up events.
    /// </summary>
    public class PowerControl
    {
        public PowerControl()
        {
            // Start the thread that waits for power off request
            StartMonitoring();
        }

        // Destructor: we need to make sure that the thread is closed to clean
        //  up everything
        ~PowerControl()
        {
            Dispose();
        }

        // Does what the destructor does, when the owner closes
        public void Dispose()
        {
            // Clearing the flag before signalling the key down event lets the wait return and the
            // loop test see false.
            runThread = false;

            // Set the close request
            alnerex_driver.ALNEREX_SetEvent(powerKeyDownHandle);

            // Thread shutdown will try to gracefully close the thread
            //	-- There is no easy way to close all the thread. This will
            //	accomplish it.
            if (!powerThread.Join(10))
                powerThread.Abort();

            // Handles are closed only after the thread has been joined or aborted, so it is not
            // left waiting on a closed handle.
            alnerex_driver.ALNEREX_CloseHandle(powerKeyDownHandle);
            alnerex_driver.ALNEREX_CloseHandle(powerKeyUpHandle);
            alnerex_driver.ALNEREX_CloseHandle(pullPowerHandle);
            GC.SuppressFinalize(this);
        }


        #region Events

        // Event is raised every time a power off request is received.
        public event EventHandler ShutdownEvent;

        // Event is raised every time a power off request is sent by pressing 
        //		the power key
        public event EventHandler PowerKeyDownEvent;

        // Event is raised when the power key is release after pressing it down
        public event EventHandler PowerKeyUpEvent;
        #endregion

        #region Properties
        // When shutdown is not allowed, an indicator form will be displayed
        private bool m_ShutdownAllowed = false;
        /// <summary>
        /// Read by the monitor thread on each key down to choose the progress form branch.
        /// </summary>
        public bool ShutdownAllowed
        {
            get { return m_ShutdownAllowed; }
            set { m_ShutdownAllowed = value; }
        }

        // A user can choose to have this form display every time a shutdown 
        //	request is made. Similarly, the user can choose not to display the form.
        private bool m_ShowNotAllowedForm = false;
        public bool ShowNotAllowedForm
        {
            get
            {
                return m_ShowNotAllowedForm;
            }
            set
            {
                m_ShowNotAllowedForm = value;
            }
        }


        // This is the Shutdown Indictor Form is allowed
        private String m_UpperShutdownText
            = "Release Power Key to Shutdown.";
        public String UpperShutdownText
        {
            get
            {
                return m_UpperShutdownText;
            }
            set
            {
                m_UpperShutdownText = value;
            }
        }

        private String m_LowerShutdownText
            = "Cannot Shutdown while key is held.";
        public String LowerShutdownText
        {
            get
            {
                return m_LowerShutdownText;
            }
            set
            {
                m_LowerShutdownText = value;
            }
        }



        // Default text for showing up an indictor form when shut down isn't
        //	allowed.
        private String m_UpperShutdownNotAllowedText
            = "Shutdown not possible.";
        public String UpperShutdownNotAllowedText
        {
            get
            {
                return m_UpperShutdownNotAllowedText;
            }
            set
            {
                m_UpperShutdownNotAllowedText = value;
            }
        }

        private String m_LowerShutdownNotAllowedText
            = "";
        public String LowerShutdownNotAllowedText
        {
            get
            {
                return m_LowerShutdownNotAllowedText;
            }
            set
            {
                m_LowerShutdownNotAllowedText = value;
            }
        }

        #endregion

        #region Private Implementation

        // ALNEREX driver object
        private DriverInterface
                    alnerex_driver = new DriverInterface();

        // 	Handle we receive when making a handle to listen request to power
        //	    off request
        private IntPtr powerKeyDownHandle;

        //  Similarly, we create a handle to listen to power off release request
        private IntPtr powerKeyUpHandle;

        /// <summary>
        /// Signalled by ShutdownIndicator; it is not among the events the monitor thread waits on.
        /// </summary>
        private IntPtr pullPowerHandle;

        // Thread that will be started for this purpose
        private Thread powerThread;
        /// <summary>
        /// Read by the monitor thread only between key presses, so clearing it ends the loop after
        /// the current wait returns.
        /// </summary>
        private bool runThread = true;


        //	Method that the thread will be using for constantly checking whether
        //		we have received a powerOff request
        private void WaitForPowerOffRequest()
        {
            // create array of event handle
            IntPtr[] targetEvents =
                new IntPtr[1] { powerKeyDownHandle };

            uint dwReturnVal;
            Int32 powerOffCount;
            bool releasePower;

            while (runThread)
            {
                // Waits with no timeout on the key down event alone, so the return value is not
                // used to tell events apart.
                dwReturnVal
                    = alnerex_driver.ALNEREX_WaitForMultipleObjects(targetEvents,
                                                false, uint.MaxValue);

                // Dispose signals the key down event only to end this loop.
                if (!runThread)
                    break;

                // if we allow the shutdown, then we start displaying the
                //		shutdown indicator screen
                if (m_ShutdownAllowed)
                {
                    // Display Shut Down Indicator Form
                    frmPowerOff shutdownForm
                            = new frmPowerOff();

                    // Allow the user to see the shutdown indicator screen
                    shutdownForm.Show();

                    releasePower = false;
                    while (!releasePower)
                    {
                        dwReturnVal
                            = alnerex_driver.ALNEREX_WaitForSingleObject(
                                powerKeyUpHandle, 10);

                        // 0x0102 is the wait timeout result: the key is still held, so the
                        // progress bar moves one step about every 10 ms.
                        if (dwReturnVal == 0x0102)
                        {
                            // if release didn't happen, then keep
                            //	updating the timeout indicator
                            powerOffCount = shutdownForm.pbShutDown.Value;
                            ++powerOffCount;
                            // Once past the bar maximum the shutdown texts are shown, the value is
                            // capped at the maximum, and the loop ends after the key is released.
                            if (powerOffCount
                                > shutdownForm.pbShutDown.Maximum)
                            {
                                // Timer limit is reached: Power off and
                                //  indicate that it is shutting down
                                shutdownForm.lblShutDown1.Text
                                    = m_UpperShutdownText;
                                shutdownForm.lblShutDown2.Text
                                    = m_LowerShutdownText;
                                powerOffCount
                                    = shutdownForm.pbShutDown.Maximum;
                                releasePower = true;
                                shutdownForm.pbShutDown.Value = powerOffCount;
                                shutdownForm.Refresh();
                                Application.DoEvents();

                                // wait until power key up happens
                                dwReturnVal
                                    = alnerex_driver.ALNEREX_WaitForSingleObject(
                                            powerKeyUpHandle,
                                            uint.MaxValue);

                                // Invoke Event
                                EventHandler shutdownHandlers = ShutdownEvent;
                                if (shutdownHandlers != null)
                                    shutdownHandlers(this, new EventArgs());

                            }
                            shutdownForm.pbShutDown.Value = powerOffCount;
                            shutdownForm.Refresh();
                            // The form belongs to this thread, which has no message loop: its
                            // panel and texts are painted from this thread's message queue.
                            Application.DoEvents();
                        }
                        else
                            // power key up event is detected.
                            releasePower = true;

                    } // while (!releasePower)

                    // make sure to close the form
                    shutdownForm.Close();
                    shutdownForm.Dispose();
                    shutdownForm = null;
                }
                else if (m_ShowNotAllowedForm)
                {
                    // show the not allowed form
                    frmPowerOff NotAllowForm
                       = new frmPowerOff();

                    // The progress bar is hidden because this form only tells the user the
                    // shutdown is refused.
                    NotAllowForm.pbShutDown.Visible = false;
                    NotAllowForm.lblShutDown1.Text
                        = m_UpperShutdownNotAllowedText;
                    NotAllowForm.lblShutDown2.Text
                        = m_LowerShutdownNotAllowedText;
                    NotAllowForm.Show();
                    NotAllowForm.Refresh();

                    // until user releases power key, we don't want to
                    //  show further power key info form
                    dwReturnVal
                        = alnerex_driver.ALNEREX_WaitForSingleObject(
                                powerKeyUpHandle,
                                uint.MaxValue);

                    // close the form
                    NotAllowForm.Close();
                    NotAllowForm.Dispose();
                    NotAllowForm = null;
                }
                else // if none of the indicator is requested, then just
                // rasie the event to indicate the receipt of power down
                // request
                {
                    // power off key down event happened
                    EventHandler keyDownHandlers = PowerKeyDownEvent;
                    if (keyDownHandlers != null)
                        keyDownHandlers(this, new EventArgs());

                    // wait until key is up
                    dwReturnVal = alnerex_driver.ALNEREX_WaitForSingleObject(
                                    powerKeyUpHandle, uint.MaxValue);

                    // unleash event for power off key up event
                    EventHandler keyUpHandlers = PowerKeyUpEvent;
                    if (keyUpHandlers != null)
                        keyUpHandlers(this, new EventArgs());
                }

            } // while (runThread)

        }


        /// <summary>
        /// 	Method starts power monitoring thread and intialize related
        /// 	components
        /// </summary>
        private void StartMonitoring()
        {
            // register events
            powerKeyDownHandle
                = alnerex_driver.ALNEREX_CreateEvent("POWER_OFF_REQUEST");
            // Events are created by name, so the handles refer to events signalled outside this
            // class.
            powerKeyUpHandle
                = alnerex_driver.ALNEREX_CreateEvent("POWER_OFF_CANCEL");
            pullPowerHandle
                = alnerex_driver.ALNEREX_CreateEvent("PULL_POWER");

            // set up thread
            powerThread
                = new Thread(new ThreadStart(WaitForPowerOffRequest));
            powerThread.Name = "PowerMonitor";
            // A background thread does not keep the process alive when the application exits.
            powerThread.IsBackground = true;
            powerThread.Priority = ThreadPriority.Normal;

            // start thread
            powerThread.Start();
        }

        #endregion


        /// <summary>
        ///     Stops the power monitoring loop and signals the pull power
        ///     event.
        /// </summary>
        public void ShutdownIndicator()
        {
            // Only stops the loop on its next check; a thread blocked in an infinite wait stays
            // there until a key event arrives.
            runThread = false;
            alnerex_driver.ALNEREX_SetEvent(pullPowerHandle);
        }

        public void StartWindowsExplorer()
        {

            // Start failures are discarded, so the caller cannot tell whether the shell was
            // launched.
            Process proc = new Process();
            try
            {
                proc.StartInfo.FileName = "explorer.exe";
                proc.Start();
            }
            catch { }
            proc.Dispose();

        }
    }
}
