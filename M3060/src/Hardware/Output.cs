/*
 * Drives one of three digital output pins through GPIO and remembers the last state written, so it
 * can be read back and reapplied.
 */
using M3060.Drivers;

namespace M3060.Hardware
{
	public class Output
	{
		public enum OutputStates{OFF,ON};
        public enum HARDWARE_Outputs
		{ 
			OUTPUT_1,
			OUTPUT_2,
			OUTPUT_3
		};

		private HARDWARE_Outputs m_OutputNumber;
		private OutputStates m_CurState;

		#region Public Members ------------------------------------------------------------
		public HARDWARE_Outputs OutputNumber
		{
			get{return m_OutputNumber;}
			set
			{
				m_OutputNumber = value;
				// Reapplies the stored state to the newly chosen pin; the previously selected pin
				// keeps whatever level it last had.
				State = m_CurState;
			}
		}

		public OutputStates State
		{
			get{return m_CurState;}
			set
			{
				// Any value other than ON turns the pin off.
				m_CurState = value;
				if(m_CurState == OutputStates.ON)
				{
					switch(m_OutputNumber) 
					{ 
						case HARDWARE_Outputs.OUTPUT_1:
							GPIO.Output_0_On();
							break;
						case HARDWARE_Outputs.OUTPUT_2:
							GPIO.Output_1_On();
							break;
						case HARDWARE_Outputs.OUTPUT_3:
							GPIO.Output_2_On();
							break;
						// A number outside the three members stores the state but drives no pin.
						default:
							break;
					}
				}
				else
				{
					switch(m_OutputNumber) 
					{ 
						case HARDWARE_Outputs.OUTPUT_1:
							GPIO.Output_0_Off();
							break;
						case HARDWARE_Outputs.OUTPUT_2:
							GPIO.Output_1_Off();
							break;
						case HARDWARE_Outputs.OUTPUT_3:
							GPIO.Output_2_Off();
							break;
						default:
							break;
					}
				}
			}
		}
		#endregion ---------------------------------------------------------------------------

		#region Constructors and Destructors ------------------------------------------------------------
		public Output(HARDWARE_Outputs number, OutputStates initialState)
		{
			m_OutputNumber = number;
			// Goes through the State setter, so the pin is driven to initialState at construction.
			State = initialState;
		}

		~Output()
		{
		}
		#endregion ----------------------------------------------------------------
	}
}
