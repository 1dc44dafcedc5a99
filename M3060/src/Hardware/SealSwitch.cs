/*
 * Reports the physical seal state read from GPIO on each access.
 */
using System.Windows.Forms;


namespace M3060.Hardware
{
	public static class SealSwitch
	{
		public static bool State
		{
			get{return GPIO.GetPhysicalSealState();}
		}
	}
}
