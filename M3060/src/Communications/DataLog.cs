using System;
using System.Windows.Forms;
using Charon.Communications;
using OpenNETCF.Net;

//******************************************************************************
//
//Description:
//   This file contains the class definition and declarations for a floating
//   data log in RAM memory on the CPU. This is necessary because errors can
//   be generated which cannot be immediately reported and therefore need
//   storing until a later date.
//******************************************************************************
namespace M3060.Communications
{
	//***************************************************************************
	//
	//Purpose:
	//   Provides a floating data log in RAM memory.
	//
	//***************************************************************************
    public class DataLog
    {
		#region Variables
		/**************Variables***************/

		/// <summary>
		/// Synchronizes access to the log data.
		/// </summary>
		private object lock_object = new object();

		private string[] m_Message;		// The log data itself...
		private int[]    m_Module;		// The module generating the log...
		private int[]    m_Level;		// The log level : Comments=0,Info=1,Warning=2,Error=3.
		private int m_MostRecentIndex;	// The index of the most recently added log message...
		private int m_LeastRecentIndex; // The index of the oldest log message...
		private int m_WriteIndex;		// The location to be written to when a message is sent...
		private int m_ItemsInLog;		// Number of messages currently held in the log...
		private int m_LogSize = 0;		// Number of message in the log.

		// The diagnostic log file...
		private string logFilePath;

		#endregion


		#region Methods
		/**************Methods**************/

		/// <summary>
		/// Implements the initialization code required to use the data log.
		/// InitializeDataLog(Int32 LogSize) - the passed in LogSize is the 
		/// number of messages which can be held. Once the log wraps around
		/// the oldest messages are overwritten.
		/// </summary>
		public void InitializeDataLog(int LogSize, string path)
		{
			// Reinitialising discards all earlier messages and resets every index.
			lock(lock_object)
			{
				// Allocate the log storage...
				m_LogSize = LogSize;
				// LogSize must be at least 1; with 0 the first LogData writes out of range and the
				// exception is swallowed there.
				m_Message = new string[LogSize];
				m_Module = new int[LogSize];
				m_Level = new int[LogSize];
				m_MostRecentIndex = 0;
				m_LeastRecentIndex = 0;
				m_WriteIndex = 0;
				m_ItemsInLog = 0;
				logFilePath = path;
			} // lock(lock_object)
		}


		/// <summary>
		/// Releases the log storage.
		/// This explicitly drops the references which is not strictly necessary
		/// but it does make it clear when it has occurred.
		/// </summary>
		public void DeinitializeDataLog()
		{
			lock(lock_object)
			{
				// Release the log storage...
				m_LogSize = 0;
				// After this LogData silently does nothing, while the read methods index the null
				// arrays and throw.
				m_Message = null;
				m_Module = null;
				m_Level = null;
			} // lock(lock_object)
		}


		/// <summary>
		/// Writes into a ring of LogSize slots; once full, each new message overwrites the oldest
		/// one. Any exception is swallowed so logging never disturbs the caller.
		/// </summary>
		public void LogData(string Message,int Module,int Level)
		{
			try
			{
				lock(lock_object)
				{
					if ((m_Message != null)&&
						(m_Module  != null)&&
						(m_Level   != null))
					{
						// Save the time and message into the data log...
						m_Message[m_WriteIndex] = Message +" "+DateTime.Now.ToShortDateString()+" "+
							                              DateTime.Now.ToShortTimeString();
					
						// Save the Module and level into the data log...
						m_Module[m_WriteIndex] = Module;
						m_Level[m_WriteIndex] = Level;

						// Update the log pointers...
						m_MostRecentIndex = m_WriteIndex;
						m_WriteIndex++;
						if(m_WriteIndex >= m_LogSize)
						{
							m_WriteIndex = 0;
						}
						// The count is capped at LogSize, so after wrapping it stays equal to the
						// capacity.
						m_ItemsInLog++;
						if(m_ItemsInLog > m_LogSize)
						{
							m_ItemsInLog = m_LogSize;
							// The next slot to write holds the oldest message: with LogSize 4 and
							// five messages written, WriteIndex is 1 and so is this.
							m_LeastRecentIndex = m_WriteIndex;
							if(m_LeastRecentIndex >= m_LogSize)
							{
								m_LeastRecentIndex = 0;
							}
						}
					} // if ((m_Message != null)&&
				} // lock(lock_object)
			}
			catch
			{
			}

		} // LogData ...


		/// <summary>
		/// Returns slot 0 before any message is logged, which holds null and zeros.
		/// </summary>
		public void ReadMostRecent(out string Message,out int Module,out int Level)
		{
			lock(lock_object)
			{
				Message = m_Message[m_MostRecentIndex];
				Module = m_Module[m_MostRecentIndex];
				Level = m_Level[m_MostRecentIndex];
			} // lock(lock_object)
		}


		/// <summary>
		/// Results run from newest to oldest, starting at the most recent entry and stepping
		/// backwards.
		/// </summary>
		public void ReadAll(out string[] Message,out int[] Module,out int[] Level)
		{
			int i,index;

			lock(lock_object)
			{
				Message = new string[m_ItemsInLog];
				Module = new int[m_ItemsInLog];
				Level = new int[m_ItemsInLog];

				// Read the message chronologically...
				index = m_MostRecentIndex;
				for(i=0;i < m_ItemsInLog;++i)
				{
					Message[i] = m_Message[index];
					Module[i]  = m_Module[index];
					Level[i]   = m_Level[index];
					index--;
					if(index < 0)
					{
						// Wraps to ItemsInLog - 1, which equals the last slot only once the log is
						// full, because ItemsInLog is capped at LogSize.
						index = m_ItemsInLog - 1;
					}
				}
			} // lock(lock_object)
		}


		#endregion


	}// Class DataLog 
}// namespace M3060.Communications
