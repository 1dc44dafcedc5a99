using System.Threading;

using M3060.Drivers;

namespace M3060.Hardware
{
	/// <summary>
	/// Tracks one digital input and raises ActivateEvent or DeactivateEvent from its own background
	/// thread on each change, so handlers run off the UI thread.
	/// </summary>
	public class Input
	{
		public enum InputStates
		{
			OFF,
			ON
		}

		public enum HARDWARE_INPUTS
		{
			INPUT_1,
			INPUT_2,
			INPUT_3
		}

		private Thread InputMonitorThread;
		private bool InputMonitorTerminate = false;
		private int checkRate = 5; // Check 5 times per second
		private HARDWARE_INPUTS m_InputNumber;
		private InputStates m_CurState;

		#region Public Members ------------------------------------------------------------
		public HARDWARE_INPUTS InputNumber
		{
			get{return m_InputNumber;}
			set
			{
				m_InputNumber = value;
				// Reading the new line here means no event fires for the change of line itself.
				m_CurState = getState();
			}
		}

		public InputStates State
		{
			get{return m_CurState;}
		}
		#endregion ---------------------------------------------------------------------------

		#region Constructors and Destructors ------------------------------------------------------------

		//Constructor on a particular input
		public Input(HARDWARE_INPUTS number)
		{
			m_InputNumber = number;
			m_CurState = getState();
			InputMonitorThread = new Thread(new ThreadStart(InputMonitor));
			InputMonitorThread.Name = "InputMonitor";
			InputMonitorThread.IsBackground  = true;
			InputMonitorThread.Priority = ThreadPriority.AboveNormal;
			InputMonitorThread.Start();
		}

		/// <summary>
		/// The background thread holds a reference to this object, so the finalizer only runs once
		/// that thread is gone; while the thread runs, polling does not stop.
		/// </summary>
		~Input()
		{
			InputMonitorTerminate=true;
		}
		#endregion ----------------------------------------------------------------

		//Returns ON if the input is set, OFF if the input is not set
		private InputStates getState()
		{	
			bool signal;
                    
			switch(m_InputNumber) 
			{ 
				case HARDWARE_INPUTS.INPUT_1:
					signal = GPIO.GetInput_0();
					break;
				case HARDWARE_INPUTS.INPUT_2:
					signal = GPIO.GetInput_1();
					break;
				case HARDWARE_INPUTS.INPUT_3:
					signal = GPIO.GetInput_2();
					break;
				default:
					signal = false;
					break;
			}
			if(signal)
			{
				return InputStates.ON;
			}
			else
			{
				return InputStates.OFF;
			}
		}


		#region ActivateEvent------------------------------------------
		//1. declare delegate for a ActivateEvent with the appropriate interface
		//definition
		public delegate void ActivateDelegate(object sender);

		//2. create event based on the delegate type we just defined
		public event ActivateDelegate	ActivateEvent;

		//3. write an event sender
		public void OnActivateEvent(object sender)
		{
			ActivateDelegate handlers = ActivateEvent;
			if (handlers!=null)
			{
				handlers(sender);
			}
		}
		#endregion -----------------------------------------------------

		#region DeactivateEvent------------------------------------------
		//1. declare delegate for a DeactivateEvent with the appropriate interface
		//definition
		public delegate void DeactivateDelegate(object sender);

		//2. create event based on the delegate type we just defined
		public event	DeactivateDelegate	DeactivateEvent;

		//3. write an event sender
		public void OnDeactivateEvent(object sender)
		{
			DeactivateDelegate handlers = DeactivateEvent;
			if (handlers !=null)
			{
				handlers(sender);
			}
		}
		#endregion -----------------------------------------------------
		
		private void InputMonitor()
		{
			Input.InputStates state     = Input.InputStates.OFF;
			int sleepTime = 1000/checkRate; // = 200

			while(InputMonitorTerminate == false)
			{
				state = getState();
				// Changes shorter than one 200 ms poll can be missed, and one change gives one
				// event.
				if(state != m_CurState)
				{
					if(state == Input.InputStates.ON)
					{
						OnActivateEvent(this);
					}
					else
					{
						OnDeactivateEvent(this);
					}
					m_CurState = state;
				}

				Thread.Sleep(sleepTime);
			}//while(InputMonitorTerminate == false)
		}
	}
}
