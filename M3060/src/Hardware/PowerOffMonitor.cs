using System;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
//******************************************************************************
//
//Description:
//   This file contains the PowerOffMonitor() class which watches the power
//   key events and controls the shutdown sequence.
//******************************************************************************
namespace M3060.Hardware
{
	//***************************************************************************
	//
	//Purpose:
	//   Listens via named events for a POWER_OFF_REQUEST message, shows the
	//   shutdown progress while the power key is held and publishes the
	//   power key, shutdown and application exit events.
	//
	//***************************************************************************
    public class PowerOffMonitor
    {
		#region Event Handling & Delegates
		/**************Event Handling & Delegates**************/


		public event EventHandler ShutdownEvent; 		// Event when everything shuts down.
		public event EventHandler ExitApplicationEvent; // Event to cleanly exit the CE app.
		public event EventHandler PowerKeyDownEvent;	// Notify app the power button has been pushed.
		public event EventHandler PowerKeyUpEvent;		// Notify app the power button has been released.


		#endregion


		// Variables.

		private const uint WAIT_TIMEOUT = 258;		// Wait result when the timeout elapsed.
		private bool m_ShutdownAllowed = false;		//Indicates the shutdown is allowed to occur.
		private bool m_ShowNotAllowedForm = false;	//Indicates the shutdown not allowed form should be visible.
		private string m_UpperShutdownText = "Release Power Key to Shutdown.";
		private string m_LowerShutdownText = "Cannot Shutdown while key is held.";
		private string m_UpperShutdownNotAllowedText = "Shutdown not possible in the menus.";
		private string m_LowerShutdownNotAllowedText = "Exit menu system to Shutdown.";
		IntPtr powerKeyDownHandle = IntPtr.Zero;	// Event generated on a POWER_OFF_REQUEST message.
		IntPtr powerKeyUpHandle = IntPtr.Zero;		// Event generated when the power button has been released.
		IntPtr pullPowerHandle = IntPtr.Zero;		// Event signalled to indicate the shutdown to the driver.
		IntPtr exitApplicationHandle = IntPtr.Zero;	// Allows the application to cleanly exit without powering the device off.
		Thread powerThread;
		Drivers.DriverInterface alnerex_driver = new Drivers.DriverInterface();


		#region Properties
		/**************Properties**************/

		/// <summary>
		/// Indicate the power off shutdown monitor initiates shutdown sequence.
		/// </summary>
		public bool ShutdownAllowed
		{
			get{ return m_ShutdownAllowed;}
			set{m_ShutdownAllowed = value;}
		} // Property ShutdownAllowed

		/// <summary>
		/// Indicate the power off shutdown monitor should display the shutdown
		/// not possible form.
		/// </summary>
		public bool ShowNotAllowedForm
		{
			get{ return m_ShowNotAllowedForm;}
			set{m_ShowNotAllowedForm = value;}
		} // Property ShowNotAllowedForm

		/// <summary>
		/// Upper text string used for the shutdown form.
		/// </summary>
		public string UpperShutdownText
		{
			get{ return m_UpperShutdownText;}
			set{m_UpperShutdownText = value;}
		} // Property UpperShutdownText

		/// <summary>
		/// Lower text string used for the shutdown form.
		/// </summary>
		public string LowerShutdownText
		{
			get{ return m_LowerShutdownText;}
			set{	m_LowerShutdownText = value;
			} // Property LowerShutdownText
		}

		/// <summary>
		/// Upper text string used for the shutdown not allowed form.
		/// </summary>
		public string UpperShutdownNotAllowedText
		{
			get{ return m_UpperShutdownNotAllowedText;}
			set{m_UpperShutdownNotAllowedText = value;
			} // Property UpperShutdownNotAllowedText
		}

		/// <summary>
		/// Lower text string used for the shutdown not allowed form.
		/// </summary>
		public string LowerShutdownNotAllowedText
		{
			get{ return m_LowerShutdownNotAllowedText;}
			set{m_LowerShutdownNotAllowedText = value;
			} // Property LowerShutdownNotAllowedText
		}


		#endregion

		#region Methods
		/******************Methods*****************/


		/// <summary>
		/// Initialization method
		/// </summary>
		public PowerOffMonitor()
		{

			// The monitor thread starts as soon as the object is built, so the event handlers may
			// fire before any subscriber has attached; those events are then lost.
			StartMonitoring();

		} // Constructor PowerOffMonitor()

		/// <summary>
		/// Waits for a POWER_OFF_REQUEST message and then selects the appropriate
		/// action to be taken. While the key is held the progress is polled
		/// once every 10mS.
		/// There is separate state where the user separately generates external 
		/// application exit request which will immediately cause a cleanup and
	    /// exit. However, this should not poweroff the device.
		/// </summary>
		private void WaitForPowerOffRequest()
		{
			// Index 0 is the power key request and index 1 the application exit request; a wait
			// result of 1 is read below as the exit request, so this order must be kept.
			IntPtr[] waitobjects = new IntPtr[2];
			UInt32 result;
			Int32 newValue;
			bool shutdown;
			Controls.frmPowerOff shutdownForm;
			Controls.frmPowerOff shutdownNotAllowedForm;

			waitobjects[0] = powerKeyDownHandle;
			waitobjects[1] = exitApplicationHandle;
			shutdown = false;

			// Loop forever unless an exit application or shutdown occurs.
			while(false == shutdown)
			{
				// Wait for a shutdown event...
				result = alnerex_driver.ALNEREX_WaitForMultipleObjects(waitobjects, false,
					                         UInt32.MaxValue);
				// Handle the external application exit request.
				if( 1 == result )
				{
					// Terminate the wait loop...
					shutdown = true;
					EventHandler exitHandlers = ExitApplicationEvent;
					if(null != exitHandlers)
					{
						exitHandlers(this,new EventArgs());
					}
					// Returns without raising ShutdownEvent, so an application exit never runs the
					// shutdown path.
					return;
				}
		
				// Display Shutdown window when shutdown allowed...
				if(true == m_ShutdownAllowed)
				{
					// Lets the user know the power off countdown has started...
					shutdownForm = new Controls.frmPowerOff();
					shutdownForm.Show();
					// Loop forever while the button is depressed...
					while(false == shutdown)
					{
						// Polling with a 10 mS timeout paces the progress bar: one step per
						// timeout, so a bar with Maximum 100 fills after roughly one second of
						// holding the key.
						result = alnerex_driver.ALNEREX_WaitForSingleObject(powerKeyUpHandle,10);
						// The power key has been released...
						if(result != WAIT_TIMEOUT)
						{
							// Releasing the key before the bar fills leaves shutdown false, so the
							// outer loop goes back to waiting for the next power key request.
							break;
						}
						newValue = shutdownForm.pbShutDown.Value;
						newValue = newValue + 1;
						// Once the bar passes its maximum the countdown is complete; the texts
						// change, the loop is marked to end, and the thread then blocks until the
						// key is released.
						if(newValue > shutdownForm.pbShutDown.Maximum)
						{
							shutdownForm.lblShutDown1.Text = m_UpperShutdownText;
							shutdownForm.lblShutDown2.Text = m_LowerShutdownText;
							newValue = shutdownForm.pbShutDown.Maximum;
							// The countdown has completed, shut down once released...
							shutdown = true;
							shutdownForm.pbShutDown.Value = newValue;
							shutdownForm.Refresh();
							// Wait for the power key to be released...
							result = alnerex_driver.ALNEREX_WaitForSingleObject(powerKeyUpHandle,UInt32.MaxValue);
						}
						// After the completed countdown this writes Maximum again, which is
						// harmless because newValue was clamped above.
						shutdownForm.pbShutDown.Value = newValue;
						shutdownForm.Refresh();
					
					}// while(false == shutdown)
					// The form is created, shown and closed on this monitor thread rather than the
					// UI thread that owns the rest of the application.
					shutdownForm.Close();
					shutdownForm.Dispose();
					shutdownForm = null;
				}
				// Display ShutdownNotAllowed form when needed...
				else if(true == m_ShowNotAllowedForm)
				{
					// Lets the user know the power off countdown could not start...
					shutdownNotAllowedForm = new Controls.frmPowerOff();
					// The same form type is reused for the notice; hiding the progress bar and
					// replacing both labels turns it into the not allowed message.
					shutdownNotAllowedForm.pbShutDown.Visible = false;
					shutdownNotAllowedForm.lblShutDown1.Text = m_UpperShutdownNotAllowedText;
					shutdownNotAllowedForm.lblShutDown2.Text = m_LowerShutdownNotAllowedText;
					shutdownNotAllowedForm.Show();
					shutdownNotAllowedForm.Refresh();
					// The notice stays on screen until the key is released, then the outer loop
					// resumes waiting.
					result = alnerex_driver.ALNEREX_WaitForSingleObject(powerKeyUpHandle,UInt32.MaxValue);
					shutdownNotAllowedForm.Close();
					shutdownNotAllowedForm.Dispose();
					shutdownNotAllowedForm = null;
				}
				else
				{
					// Publish Power Key Down Here...
					EventHandler keyDownHandlers = PowerKeyDownEvent;
					if(null != keyDownHandlers)
					{
						// When neither shutdown nor the notice applies, the application gets down
						// and up events and decides for itself what the key press means.
						keyDownHandlers(this,new EventArgs());
					}
					// Loop forever while the button is depressed...
					result = alnerex_driver.ALNEREX_WaitForSingleObject(powerKeyUpHandle,UInt32.MaxValue);

					EventHandler keyUpHandlers = PowerKeyUpEvent;
					if(null != keyUpHandlers)
					{
						keyUpHandlers(this,new EventArgs());
					}
				}
			}// while(false == shutdown)
			// Perform the shutdown activities here ...
			EventHandler shutdownHandlers = ShutdownEvent;
			if(null != shutdownHandlers)
			{
				shutdownHandlers(this,new EventArgs());
			}
		}// WaitForPowerOffRequest()


		/// <summary>
		/// Starts the polling task to wait for power off messages.
		/// </summary>
		private void StartMonitoring()
		{
            powerKeyDownHandle = alnerex_driver.ALNEREX_CreateEvent(
                                     "POWER_OFF_REQUEST");
            powerKeyUpHandle = alnerex_driver.ALNEREX_CreateEvent(
                                     "POWER_OFF_CANCEL");
			pullPowerHandle = alnerex_driver.ALNEREX_CreateEvent("PULL_POWER");
			exitApplicationHandle = alnerex_driver.ALNEREX_CreateEvent(
				                                  "EXIT_POWER");
			// A background thread does not keep the process alive, so the monitor ends with the
			// application.
			powerThread = new Thread(new ThreadStart(WaitForPowerOffRequest));
			powerThread.Name = "PowerMonitor";
			powerThread.IsBackground = true;
			powerThread.Priority = ThreadPriority.Normal;
			powerThread.Start();
		} // StartMonitoring()

		public void ShutdownIndicator()
		{
			// Only signals the named event to the driver; nothing in this class waits on it.
			alnerex_driver.ALNEREX_SetEvent(pullPowerHandle);

		} // ShutdownIndicator()

		/// <summary>
		/// Cleanly exits the CE framework without powering off the device.
		/// For security reasons an explorer should be started in case the
		/// main application crashes to access things like Control Panel.
		/// </summary>
		public void ExitApplication()
		{
            // Starting explorer first keeps a shell available after the application exits; a
            // failure to start it is ignored so the exit event is still signalled.
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            
            try
            {
                p.StartInfo.FileName = "explorer.exe";
                p.Start();
            }
            catch
            {
            }
            p.Dispose();

			// Wakes the monitor thread through wait index 1, which raises ExitApplicationEvent and
			// ends the thread.
			alnerex_driver.ALNEREX_SetEvent(exitApplicationHandle);
		} // ExitApplication()

		#endregion


	}// PowerOffMonitor
}// M3060.Hardware
