/*
 * Wraps a scale driver reached through the device SCL1: and a set of named events. The constructor
 * creates six named events, loads settings from a binary file and starts a background thread that
 * waits on those events. Each time the thread wakes, it reads a result code or a data block from
 * the driver and raises the matching .NET event on that thread. Operator actions go the other way:
 * they either set a named event or send a DeviceIoControl request on a short-lived driver handle,
 * and their outcome normally arrives later through the monitor thread. Loaded settings are exposed
 * as read-only properties and also decide which units SetCurrentUnit accepts.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using M3060.Drivers;
using static M3060.Utilities.Unions;


#region Enumerations
#endregion

namespace M3060.Weighing
{
    /// <summary>
    /// Each instance creates its own event handles and its own monitor thread. Dispose closes the
    /// handles and stops the thread; if Dispose is never called, the finalizer does the same work.
    /// </summary>
    public class Scale
    {
        private enum TARE_TYPE
        {
            NONE,
            PUSHBUTTON,
            KEYPAD,
            PRESET
        };

        /// <summary>
        /// The numeric value of a member is what the driver receives as the first int of an
        /// IOCTL_REQUEST_PRINT payload, so reordering members changes the request. RequestPrint
        /// sends PRINTKEY, which is 1.
        /// </summary>
        private enum PRINT_REQUEST_TYPE
        {
            NO_PRINT,
            PRINTKEY,
            AUTOPRINT,
            PRINT_ENQUIRE,
            PRINT_SMA,
            BROADCAST
        }

        /// <summary>
        /// The numeric value of a member is sent as the first int of an IOCTL_REQUEST_ACCUM
        /// payload. RequestAccum sends STOREKEY, which is 1, so inserting a member above it changes
        /// what the driver is asked to do.
        /// </summary>
        private enum ACCUM_REQUEST_TYPE
        {
            NO_ACCUM,
            STOREKEY,
            AUTOACCUM,
            ACCUM_SMA
        };

        #region DRIVER_IOCTLS
          //ReadOnly Data Requests
          private const int IOCTL_GET_DISPLAY_DATA        = 2;
        //Operator Activity Requests
        private const int IOCTL_SET_TARE = 8;
        /// <summary>
        /// These request codes go unchanged as the first argument of ALNEREX_DeviceIoControl, so
        /// changing a value changes which request the driver sees.
        /// </summary>
        private const int IOCTL_REQUEST_PRINT = 9;
        private const int IOCTL_REQUEST_ACCUM = 10;
        /// <summary>
        /// getEventData uses these two codes only after a print or accum completion event reports
        /// NO_ERROR, to fetch the data block that belongs to that result.
        /// </summary>
        private const int IOCTL_GET_PRINT_DATA = 11;
        private const int IOCTL_GET_ACCUM_DATA = 12;
        /// <summary>
        /// The payload for this code is a single byte holding the UNITS value; see SetCurrentUnit.
        /// </summary>
        private const int IOCTL_SET_UNIT = 15;

        #endregion

        #region SAVESCALECONFIG
        /// <summary>
        /// LoadConfiguration compares this value with the file's first four bytes read as an Int32.
        /// The ushort widens, so any nonzero high bytes in the file make the check fail and the
        /// whole file is ignored.
        /// </summary>
        private const ushort SAVESCALECONFIG_CHECKVALUE = 0xA5AA;
        /// <summary>
        /// Size of the buffer the file is read into. The layout that LoadConfiguration parses ends
        /// at offset 224, so the rest of the buffer is not read.
        /// </summary>
        private const int SAVESCALECONFIG_MAXSIZE = 512;
        private const string SAVESCALECONFIG_FILENAME = "\\ALNEREX_DRV1\\ScaleConfig.dat";
        #endregion
        #region members

        /// <summary>
        /// Indexes m_UnitNames by the numeric value of the unit. The array has six entries, so any
        /// cast value below 0 or above 5 throws IndexOutOfRangeException. The custom names reflect
        /// the last successful LoadConfiguration.
        /// </summary>
        public string GetUnitName(UNITS unit)
        {
            return m_UnitNames[(int)unit];
        }
        #region delegates
        public delegate void DisplayUpdateDelegate(object sender, DisplayUpdateEventArgs eventArgs);

        public delegate void ZeroCompleteDelegate(object sender, ScaleZeroRequestEventArgs eventArgs);

        public delegate void TareCompleteDelegate(object sender, ScaleTareRequestEventArgs eventArgs);

        public delegate void PrintCompleteDelegate(object sender, ScalePrintRequestEventArgs eventArgs);

        public delegate void AccumCompleteDelegate(object sender, ScaleAccumRequestEventArgs eventArgs);
        #endregion

        #region private members
        /// <summary>
        /// The order of entries must follow the UNITS numbering, because GetUnitName and
        /// LoadConfiguration index this array with (int)UNITS. LoadConfiguration overwrites the two
        /// custom entries.
        /// </summary>
        private string[] m_UnitNames = new string[] {"lb", "kg", "g", "oz", "custom1", "custom2"};

        /// <summary>
        /// Handles returned by ALNEREX_CreateEvent in the constructor. OS_EventMonitor copies them
        /// into its wait array when the thread starts, and their position in that array decides
        /// which index the wait returns.
        /// </summary>
        private nint updateEventHandle = 0;
        private nint checkConfigEventHandle = 0;
        private nint zeroCompleteEventHandle = 0;
        private nint tareCompleteEventHandle = 0;
        private nint printCompleteEventHandle = 0;
        private nint accumCompleteEventHandle = 0;

        /// <summary>
        /// Multicast handler lists behind the public events. They change only under the
        /// Synchronized add and remove accessors and are read without a lock by the On… methods.
        /// </summary>
        DisplayUpdateDelegate displayUpdateHandlers = null;
        ZeroCompleteDelegate zeroCompleteHandlers = null;
        TareCompleteDelegate tareCompleteHandlers = null;
        PrintCompleteDelegate printCompleteHandlers = null;
        AccumCompleteDelegate accumCompleteHandlers = null;

        /// <summary>
        /// The loop tests the terminate flag only after a wait returns, so setting the flag alone
        /// does not wake a thread that is blocked in the wait.
        /// </summary>
        private System.Threading.Thread OS_EventMonitorThread = null;
        private bool OS_EventMonitorTerminate = false;
        
        /// <summary>
        /// Shared instance used for named events and the wait. alnerex_monitor_driver is the monitor
        /// thread's open handle to SCL1:.
        /// </summary>
        private M3060.Drivers.DriverInterface alnerex_driver = new M3060.Drivers.DriverInterface();
        private M3060.Drivers.DriverInterface alnerex_monitor_driver = new M3060.Drivers.DriverInterface();

        #endregion

        #region private members for SAVESCALECONFIG
        /// <summary>
        /// Unit enable flags, all true by default until a valid configuration file clears them.
        /// SetCurrentUnit refuses any unit whose flag is false.
        /// </summary>
        private bool m_LB = true;
        private bool m_KG = true;
        private bool m_G = true;
        private bool m_OZ = true;

        private bool m_Custom1Unit = false;
        private bool m_Custom2Unit = false;

        /// <summary>
        /// The defaults below stay in force until LoadConfiguration finds a file with the right
        /// check value, and they survive a failed load.
        /// </summary>
        private string m_Custom1UnitName = "BLANK";
        private double m_Custom1CalWeight = 1;
        private double m_Custom1UnitWeight = 1;

        private string m_Custom2UnitName = "BLANK";
        private double m_Custom2CalWeight = 1;
        private double m_Custom2UnitWeight = 1;

        private double m_Capacity = 5000.0;
        private double m_Division = 0.5;
        private double m_CalibrationWeight = 5000.0;

        private UNITS m_CalibrationUnits = UNITS.LB;

        private ushort m_Averages = 16;

        private FILTER_TYPE m_FilterType = FILTER_TYPE.Filter2;

        private ushort m_Constant = 2;

        private ushort m_Threshold = 3;

        private double m_MotionWindow = 3.0;
        private double m_MotionTime = 1.0;

        private double m_AZTWindow = 3.0;
        private double m_AZTTime = 1.0;

        private bool m_MotionBlanking = false;
        private bool m_AutoTareClear = false;

        private RANGE_BASIS m_OverRangeBasis = RANGE_BASIS.Percentage;
        private double m_OverRange = 105.0;

        private RANGE_BASIS m_UnderRangeBasis = RANGE_BASIS.Percentage;
        private double m_UnderRange = 20.0;

        private double m_ZeroRange = 100.0;
        private double m_CenterOfZero = 0.25;

        private double m_GrossZeroBand = 50.0;

        private double m_AutoPrint = 0.0;

        private int m_UpdateRate = 10;

        private double m_Drift = 5.0;

        /// <summary>
        /// Shared receive buffer that getEventData fills and decodes. Only the monitor thread
        /// touches it, and OS_EventMonitor sizes it before the first read.
        /// </summary>
        private IO_ARRAY eventIoArray;

        #endregion
        #endregion

        #region constructor and destructor
        /// <summary>
        /// The order matters: the event handles must exist before Start_OS_EventMonitoring, because
        /// the monitor thread copies these fields into its wait array when it starts. The
        /// configuration is loaded before the thread starts, so the first decoded ScaleData already
        /// sees the loaded motion-blanking setting.
        /// </summary>
        public Scale()
        {
            // create events that driver communicates through 
            this.updateEventHandle = alnerex_driver.ALNEREX_CreateEvent("UPDATE_DISPLAY_EVENT");
            this.checkConfigEventHandle = alnerex_driver.ALNEREX_CreateEvent("CHECK_CONFIGURATION_EVENT");
            this.zeroCompleteEventHandle = alnerex_driver.ALNEREX_CreateEvent("ZERO_COMPLETE_EVENT");
            this.printCompleteEventHandle = alnerex_driver.ALNEREX_CreateEvent("PRINT_COMPLETE_EVENT");
            this.accumCompleteEventHandle = alnerex_driver.ALNEREX_CreateEvent("ACCUM_COMPLETE_EVENT");
            this.tareCompleteEventHandle = alnerex_driver.ALNEREX_CreateEvent("TARE_COMPLETE_EVENT");

            LoadConfiguration();
            Start_OS_EventMonitoring();
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~Scale()
        {
            Dispose();
        }

        /// <summary>
        /// What the finalizer does, at the caller's moment: closes the event handles and ends the
        /// monitor thread.
        /// </summary>
        public void Dispose()
        {
            // The handles are closed first and the stop flag is set after them. Because the
            // monitor loop checks the flag only after a wait returns, Abort is what ends a thread
            // that is still blocked in the wait.
            alnerex_driver.ALNEREX_CloseHandle(this.updateEventHandle);
            alnerex_driver.ALNEREX_CloseHandle(this.checkConfigEventHandle);
            alnerex_driver.ALNEREX_CloseHandle(this.zeroCompleteEventHandle);
            alnerex_driver.ALNEREX_CloseHandle(this.tareCompleteEventHandle);
            alnerex_driver.ALNEREX_CloseHandle(this.printCompleteEventHandle);
            alnerex_driver.ALNEREX_CloseHandle(this.accumCompleteEventHandle);

            Stop_OS_EventMonitoring();
            OS_EventMonitorThread.Abort();
            // Stops the finalizer from running Dispose a second time on this object.
            GC.SuppressFinalize(this);
        }
        #endregion
       

        #region Public Methods

        /// <summary>
        /// Signals the named event CYCLEUNITS_EVENT and closes the handle at once. Nothing comes
        /// back through this method; the new unit shows up in the next display update.
        /// </summary>
        public void CycleUnits()
        {
            nint eventHandle = alnerex_driver.ALNEREX_CreateEvent("CYCLEUNITS_EVENT");
            alnerex_driver.ALNEREX_SetEvent(eventHandle);
            alnerex_driver.ALNEREX_CloseHandle(eventHandle);
        }

        /// <summary>
        /// Returns false without contacting the driver when the unit is disabled in the loaded
        /// configuration or is not one of the six known units. Otherwise it returns the outcome of
        /// a one-byte IOCTL_SET_UNIT request.
        /// </summary>
        public bool SetCurrentUnit(UNITS unit) 
        { 
           int returnValue = 0;
           // This local hides the alnerex_driver field, so the request goes through a new handle
           // that is opened and closed inside this call, not through the shared instance.
           M3060.Drivers.DriverInterface alnerex_driver;
           IO_ARRAY io_array = new IO_ARRAY();

           // Each case consults the Enable property that mirrors a bit in the configuration file.
           // For example, a file whose unit mask is 0x03 enables only LB and KG, so a request for
           // OZ returns false here.
           switch(unit) 
           { 
              case UNITS.LB:
                 if(!this.EnableLB)
                 {
                     return false;
                 }
                 break;

              case UNITS.KG:
                 if(!this.EnableKG)
                 {
                     return false;
                 }
                 break;
    
              case UNITS.G:
                 if(!this.EnableG)
                 {
                     return false;
                 }
                 break;

              case UNITS.OZ:
                 if(!this.EnableOZ)
                 {
                     return false;
                 }
                 break;

              case UNITS.CUSTOM_1:
                 if(!this.EnableCustom1Unit)
                 {
                     return false;
                 }
                 break;

              case UNITS.CUSTOM_2:
                 if(!this.EnableCustom2Unit)
                 {
                     return false;
                 }
                 break;

              // Any cast value outside the six defined units is rejected the same way as a
              // disabled unit.
              default: return false;
           }

           alnerex_driver = new M3060.Drivers.DriverInterface();
           alnerex_driver.ALNEREX_CreateFile("SCL1:");

           // The driver receives the unit as its numeric enum value in a single byte.
           io_array.byteArray = new byte[1];
           io_array.byteArray[0] = (byte)unit;

           returnValue = alnerex_driver.ALNEREX_DeviceIoControl(IOCTL_SET_UNIT, io_array.byteArray, 1, null, 0);
           alnerex_driver.ALNEREX_CloseHandle();

           // Only -1 counts as failure; any other return from the driver is reported as success.
           if(returnValue == -1)
           {
              return false;
           }

           return true;
        }

        /// <summary>
        /// Asks the driver to toggle display hold; the hold state comes back in
        /// ScaleData.HoldEnabled with the next display update.
        /// </summary>
        public void RequestHold()
        {
            // Uses the same signal-by-name pattern as CycleUnits: create, set, close. This method
            // does not report whether the toggle took effect.
            nint eventHandle = alnerex_driver.ALNEREX_CreateEvent("PUSHBUTTON_HOLD_EVENT");
            alnerex_driver.ALNEREX_SetEvent(eventHandle);
            alnerex_driver.ALNEREX_CloseHandle(eventHandle);
        }

        /// <summary>
        /// Signals CYCLE_TYPE_EVENT and returns at once; the active value type comes back in
        /// ScaleData with the next display update.
        /// </summary>
        public void CycleActiveType()
        {
            nint eventHandle = alnerex_driver.ALNEREX_CreateEvent("CYCLE_TYPE_EVENT");
            alnerex_driver.ALNEREX_SetEvent(eventHandle);
            alnerex_driver.ALNEREX_CloseHandle(eventHandle);
        }

        /// <summary>
        /// Fire-and-forget. The driver's answer arrives through ZERO_COMPLETE_EVENT, which the
        /// monitor thread turns into ZeroCompleteEvent carrying a ZERO_REQUEST_RESULTS code.
        /// </summary>
        public void RequestZero()
        {
            nint eventHandle = alnerex_driver.ALNEREX_CreateEvent("PUSHBUTTON_ZERO_EVENT");
            alnerex_driver.ALNEREX_SetEvent(eventHandle);
            alnerex_driver.ALNEREX_CloseHandle(eventHandle);
        }
	
        /// <summary>
        /// Pushbutton tare, which carries no value. The outcome arrives later as TareCompleteEvent,
        /// raised on the monitor thread.
        /// </summary>
        public void RequestTare()
        {
            nint eventHandle = alnerex_driver.ALNEREX_CreateEvent("PUSHBUTTON_TARE_EVENT");
            alnerex_driver.ALNEREX_SetEvent(eventHandle);
            alnerex_driver.ALNEREX_CloseHandle(eventHandle);
        }

        /// <summary>
        /// Sends the tare value to the driver as 8 bytes with IOCTL_SET_TARE. On success nothing is
        /// raised here, and the result arrives later through TareCompleteEvent.
        /// </summary>
        public void RequestTare(double value)
        {
           int returnValue;
           M3060.Drivers.DriverInterface alnerex_driver = new M3060.Drivers.DriverInterface();
           IO_ARRAY io_array = new IO_ARRAY();

           // The value is written through doubleArray but sent through byteArray, so the request
           // relies on IO_ARRAY laying both arrays over the same 8 bytes.
           io_array.doubleArray = new double[1];
           io_array.byteArray = new byte[8];

           io_array.doubleArray[0] = value;

           alnerex_driver.ALNEREX_CreateFile("SCL1:");
           returnValue = alnerex_driver.ALNEREX_DeviceIoControl(IOCTL_SET_TARE, io_array.byteArray, 8, null, 0);
           alnerex_driver.ALNEREX_CloseHandle();

           // A driver failure is reported by raising TareCompleteEvent with DRIVER_ERROR
           // synchronously on the caller's thread, not on the monitor thread, so handlers can run
           // on either thread.
           if(returnValue == -1)
           {
              OnTareComplete(this, new ScaleTareRequestEventArgs(TARE_REQUEST_RESULTS.DRIVER_ERROR));
           }
        }
	
        /// <summary>
        /// Asks the driver to store the current reading. The result arrives later through
        /// AccumCompleteEvent, unless the request itself fails.
        /// </summary>
        public void RequestAccum()
        {
           int returnValue;
           M3060.Drivers.DriverInterface alnerex_driver = new M3060.Drivers.DriverInterface();
           IO_ARRAY io_array = new IO_ARRAY();

           io_array.longArray = new int[1];
           io_array.byteArray = new byte[8];

           // STOREKEY (1) fills the first four bytes of the 8-byte payload. The remaining bytes
           // are sent as allocated.
           io_array.longArray[0] = (int)ACCUM_REQUEST_TYPE.STOREKEY;

           alnerex_driver.ALNEREX_CreateFile("SCL1:");
           returnValue = alnerex_driver.ALNEREX_DeviceIoControl(IOCTL_REQUEST_ACCUM, io_array.byteArray, 8, null, 0);
           alnerex_driver.ALNEREX_CloseHandle();
           
           if(returnValue == -1)
           {
              // On failure handlers receive an empty ScaleData, because the driver produced no
              // accumulated reading.
              OnAccumComplete(this,
                              new ScaleAccumRequestEventArgs(ACCUM_REQUEST_RESULTS.DRIVER_ERROR,
                                                             new ScaleData()));
           }
        }

        /// <summary>
        /// Requests a print as if the print key had been pressed. The data to print comes back
        /// later with PrintCompleteEvent, raised from the monitor thread.
        /// </summary>
        public void RequestPrint()
        {
           IO_ARRAY io_array = new IO_ARRAY();

           io_array.longArray = new int[1];
           io_array.byteArray = new byte[8];
 
           int returnValue;
           M3060.Drivers.DriverInterface alnerex_driver = new M3060.Drivers.DriverInterface();

           // PRINTKEY (1) goes in the first int of the 8-byte payload, which the driver reads as
           // the request type.
           io_array.longArray[0] = (int)Scale.PRINT_REQUEST_TYPE.PRINTKEY;

           alnerex_driver.ALNEREX_CreateFile("SCL1:");
           returnValue = alnerex_driver.ALNEREX_DeviceIoControl(IOCTL_REQUEST_PRINT, io_array.byteArray, 8, null, 0);
           alnerex_driver.ALNEREX_CloseHandle();
           
           if(returnValue == -1)
           {
              // On a driver error handlers get DRIVER_ERROR with an empty ScaleData, on the
              // caller's thread.
              OnPrintComplete(this,
                              new ScalePrintRequestEventArgs(PRINT_REQUEST_RESULTS.DRIVER_ERROR,
                                                             new ScaleData()));
           }
        }
        #endregion

        #region Events  
        #region OnDisplayUpdateEvent 
        /// <summary>
        /// The Synchronized attribute locks on this instance, so concurrent subscribes and
        /// unsubscribes cannot lose an update to the combined delegate.
        /// </summary>
        public event DisplayUpdateDelegate DisplayUpdateEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            { 
                displayUpdateHandlers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                displayUpdateHandlers -= value;
            }
        }

        /// <summary>
        /// The handlers are read once, so a remove on another thread between the check and the
        /// invoke cannot leave a null to call.
        /// </summary>
        public void OnDisplayUpdate(Object sender, DisplayUpdateEventArgs eventArgs)
        {
            DisplayUpdateDelegate handlers = displayUpdateHandlers;
            if(handlers != null)
            {
                handlers(sender, eventArgs);
            }
        }
        #endregion

        #region OnZeroCompleteEvent
        public event ZeroCompleteDelegate ZeroCompleteEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                zeroCompleteHandlers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                zeroCompleteHandlers -= value;
            }
        }

        /// <summary>
        /// Called from the monitor thread when ZERO_COMPLETE_EVENT fires, so handlers run on that
        /// thread and must marshal to a UI thread themselves.
        /// </summary>
        public void OnZeroComplete(Object sender, ScaleZeroRequestEventArgs eventArgs)
        {
            ZeroCompleteDelegate handlers = zeroCompleteHandlers;
            if(handlers != null)
            {
                handlers(sender, eventArgs);
            }
        }
        #endregion

        #region OnTareCompleteEvent
        public event TareCompleteDelegate TareCompleteEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                tareCompleteHandlers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                tareCompleteHandlers -= value;
            }
        }
		
        /// <summary>
        /// Reached from the monitor thread for driver results and from RequestTare(double) on the
        /// caller's thread for DRIVER_ERROR.
        /// </summary>
        public void OnTareComplete(Object sender, ScaleTareRequestEventArgs eventArgs)
        {
            TareCompleteDelegate handlers = tareCompleteHandlers;
            if(handlers != null)
            {
                handlers(sender, eventArgs);
            }
        }
        #endregion
		
        #region OnPrintCompleteEvent   
        public event PrintCompleteDelegate PrintCompleteEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                printCompleteHandlers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                printCompleteHandlers -= value;
            }
        }

        /// <summary>
        /// Besides the monitor thread, RequestPrint calls this on the caller's thread when the
        /// request cannot be sent.
        /// </summary>
        public void OnPrintComplete(Object sender, ScalePrintRequestEventArgs eventArgs)
        {
            PrintCompleteDelegate handlers = printCompleteHandlers;
            if(handlers != null)
            {
                handlers(sender, eventArgs);
            }
        }
        #endregion

        #region OnAccumCompleteEvent 
        public event AccumCompleteDelegate AccumCompleteEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                accumCompleteHandlers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                accumCompleteHandlers -= value;
            }
        }

        /// <summary>
        /// Besides the monitor thread, RequestAccum calls this on the caller's thread when the
        /// request cannot be sent.
        /// </summary>
        public void OnAccumComplete(Object sender, ScaleAccumRequestEventArgs eventArgs)
        {
            AccumCompleteDelegate handlers = accumCompleteHandlers;
            if(handlers != null)
            {
                handlers(sender, eventArgs);
            }
        }
        #endregion
        #endregion


        /// <summary>
        /// The thread is a background thread, so it does not keep the process alive if Dispose is
        /// never called.
        /// </summary>
        private void Start_OS_EventMonitoring()
        {
            this.OS_EventMonitorThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.OS_EventMonitor));
            this.OS_EventMonitorThread.Name = "OS_EventMonitor";
            this.OS_EventMonitorThread.IsBackground = true;
            this.OS_EventMonitorThread.Priority = System.Threading.ThreadPriority.Normal;
            this.OS_EventMonitorThread.Start();
        }

        /// <summary>
        /// Only sets the flag. The loop notices it after its current wait returns.
        /// </summary>
        private void Stop_OS_EventMonitoring()
        {
            this.OS_EventMonitorTerminate = true;
        }

        /// <summary>
        /// Runs for the life of the instance. Each pass blocks until one of the six events is
        /// signalled, handles that event, and waits again.
        /// </summary>
        private void OS_EventMonitor()
        {
            // The position of each handle in this array is the index the wait returns and the
            // branches below test: 0 display, 1 configuration, 2 zero, 3 tare, 4 print, 5 accum.
            nint[] eventHandles = new nint[] {this.updateEventHandle,
                                             this.checkConfigEventHandle,
                                             this.zeroCompleteEventHandle,
                                             this.tareCompleteEventHandle,
                                             this.printCompleteEventHandle,
                                             this.accumCompleteEventHandle
                                            };

            UInt32 eventFlag;

            // getEventData replaces this with a new ScaleData on every successful read, and leaves
            // it unchanged when the read fails.
            ScaleData curData = new ScaleData();

            // All three arrays span 88 bytes: 11 doubles of 8 bytes, 22 ints of 4 bytes, and 88
            // single bytes.
            eventIoArray.doubleArray = new double[11];
            eventIoArray.longArray = new int[22];
            eventIoArray.byteArray = new byte[88];

            // The monitor keeps its own driver handle open for the whole loop so getEventData does
            // not reopen SCL1: on every event. The handle is closed only when the loop ends.
            alnerex_monitor_driver.ALNEREX_CreateFile("SCL1:");

            while(!OS_EventMonitorTerminate)
            {
                // Wakes on whichever event is signalled first and returns its index. A value
                // outside 0 to 5 matches no branch, and the loop simply waits again.
                eventFlag = alnerex_driver.ALNEREX_WaitForMultipleObjects(eventHandles, false, 0xFFFFFFFF);

                ///Update Display Event processing
                if(eventFlag == 0)
                {
                    // If the data read fails, no display update is raised for this signal, and the
                    // next signal tries again.
                    if(this.getEventData(IOCTL_GET_DISPLAY_DATA, ref curData))
                    {
                        this.OnDisplayUpdate(this, new DisplayUpdateEventArgs(SCALE_STATUS.NO_ERROR, curData));
                    }
                }
                ///Check Configuration Event processing
                else if(eventFlag == 1)
                {
                    // Re-reads the configuration file on the monitor thread. The success result is
                    // ignored, so a bad file leaves the previous values in place.
                    this.LoadConfiguration();
                }
                ///Zero Complete Event processing
                else if(eventFlag == 2)
                {
                    // The driver attaches the outcome to the event itself. GetEventData fetches
                    // it, and it is cast to the enum without range checking.
                    ZERO_REQUEST_RESULTS result = (ZERO_REQUEST_RESULTS)(int)alnerex_driver.ALNEREX_GetEventData(this.zeroCompleteEventHandle);
                    this.OnZeroComplete(this, new ScaleZeroRequestEventArgs(result));
                }
                ///Tare Complete Event processing
                else if(eventFlag == 3)
                {
                    TARE_REQUEST_RESULTS result = (TARE_REQUEST_RESULTS)(int)alnerex_driver.ALNEREX_GetEventData(this.tareCompleteEventHandle);
                    this.OnTareComplete(this, new ScaleTareRequestEventArgs(result));
                }
                ///Print Complete Event processing
                else if(eventFlag == 4)
                {
                    PRINT_REQUEST_RESULTS printResults;
                    printResults = (PRINT_REQUEST_RESULTS)(int)alnerex_driver.ALNEREX_GetEventData(this.printCompleteEventHandle);
                    // Only a NO_ERROR result fetches print data. If that fetch fails,
                    // PrintCompleteEvent is not raised at all for this completion.
                    if(printResults == PRINT_REQUEST_RESULTS.NO_ERROR)
                    {
                        if(this.getEventData(IOCTL_GET_PRINT_DATA, ref curData))
                        {
                            this.OnPrintComplete(this, new ScalePrintRequestEventArgs(printResults, curData));
                        }
                    }
                    else
                    {
                        // Any other result is passed on with an empty ScaleData.
                        this.OnPrintComplete(this, new ScalePrintRequestEventArgs(printResults, new ScaleData()));
                    }
                }
                ///Accum Complete Event processing
                else if(eventFlag == 5)
                {
                    ACCUM_REQUEST_RESULTS accumResults;
                    accumResults = (ACCUM_REQUEST_RESULTS)(int)alnerex_driver.ALNEREX_GetEventData(this.accumCompleteEventHandle);
                    // Same pattern as print: data is fetched only on NO_ERROR, and a failed fetch
                    // means no AccumCompleteEvent for this completion.
                    if(accumResults == ACCUM_REQUEST_RESULTS.NO_ERROR)
                    {
                        if(this.getEventData(IOCTL_GET_ACCUM_DATA, ref curData))
                        {
                            this.OnAccumComplete(this, new ScaleAccumRequestEventArgs(accumResults, curData));
                        }
                    }
                    else
                    {
                        this.OnAccumComplete(this, new ScaleAccumRequestEventArgs(accumResults, new ScaleData()));
                    }
                }
            }
            // Reached only when the stop flag is seen after a wait returns, not when the thread is
            // aborted.
            alnerex_monitor_driver.ALNEREX_CloseHandle();
        }

        /// <summary>
        /// Reads one data block for the given request code into eventIoArray and decodes it into
        /// curData. It returns false, and leaves curData untouched, when the driver returns -1.
        /// </summary>
        private bool getEventData(uint eventType, ref ScaleData curData)
        {
            int returnValue = 0;

            // No input is sent, and up to 81 bytes are requested into the 88-byte byte view.
            returnValue = alnerex_monitor_driver.ALNEREX_DeviceIoControl(eventType, null, 0, eventIoArray.byteArray, 81);
            if(returnValue == -1)
            {
                return false;
            }

            // The indices follow one byte layout: doubles 0 to 7 cover bytes 0 to 63, ints 16 and
            // 17 cover bytes 64 to 71, bytes 72 to 76 are flags (nonzero means true), 77 is the
            // unit, 78 a raw byte, and 79 the value type. The motion-blanking setting comes from
            // the loaded configuration, not from the driver.
            curData = new ScaleData(eventIoArray.doubleArray[0],
                                    eventIoArray.doubleArray[1],
                                    eventIoArray.doubleArray[2],
                                    eventIoArray.doubleArray[3],
                                    eventIoArray.doubleArray[4],
                                    eventIoArray.doubleArray[5],
                                    eventIoArray.doubleArray[6],
                                    eventIoArray.doubleArray[7],
                                    eventIoArray.longArray[16],
                                    eventIoArray.longArray[17],
                                    Convert.ToBoolean(eventIoArray.byteArray[72]),
                                    Convert.ToBoolean(eventIoArray.byteArray[73]),
                                    Convert.ToBoolean(eventIoArray.byteArray[74]),
                                    Convert.ToBoolean(eventIoArray.byteArray[75]),
                                    Convert.ToBoolean(eventIoArray.byteArray[76]),
                                    (UNITS)eventIoArray.byteArray[77],
                                    eventIoArray.byteArray[78],
                                    (VALUE_TYPE)eventIoArray.byteArray[79],
                                    this.m_MotionBlanking
                                    );

            return true;
        }


        /// <summary>
        /// Parses the configuration file into the fields in a fixed little-by-little walk of
        /// offsets. It returns true only when the check value matches and every read succeeds. It
        /// runs once from the constructor and again on the monitor thread whenever
        /// CHECK_CONFIGURATION_EVENT fires.
        /// </summary>
        private bool LoadConfiguration()
        {
            byte[] configBuffer = new byte[SAVESCALECONFIG_MAXSIZE];

            int index = 0;
            int tempInt32 = 0;

            try
            {
                // The check value at offset 0 decides whether the file is read at all. A missing
                // or unreadable file lands in the catch block and returns false.
                if(M3060.Utilities.FileIO.ReadInt32File(SAVESCALECONFIG_FILENAME, 0) == SAVESCALECONFIG_CHECKVALUE)
                {
                    M3060.Utilities.FileIO.ReadBytesFile(SAVESCALECONFIG_FILENAME, ref configBuffer, 0, SAVESCALECONFIG_MAXSIZE);

                    // Offset 4 holds the unit-enable bit mask.
                    index = 4;
                    tempInt32 = M3060.Utilities.ByteArrayAccess.GetInt32FromBuffer(configBuffer, index);

                    // Bits 0 to 5 map to LB, KG, G, OZ, Custom1 and Custom2. For example, a mask
                    // of 0x21 enables only LB and Custom2.
                    m_LB = Convert.ToBoolean(tempInt32 & 0x00000001);
                    m_KG = Convert.ToBoolean(tempInt32 & 0x00000002);
                    m_G = Convert.ToBoolean(tempInt32 & 0x00000004);
                    m_OZ = Convert.ToBoolean(tempInt32 & 0x00000008);
                    m_Custom1Unit = Convert.ToBoolean(tempInt32 & 0x00000010);
                    m_Custom2Unit = Convert.ToBoolean(tempInt32 & 0x00000020);

                    index += 4;
                    // A name field is always 16 bytes. Zero bytes are skipped rather than ending
                    // the name, so 'A',0,'B' reads as "AB". Each byte becomes one char with the
                    // same code, 0 to 255.
                    m_Custom1UnitName = "";
                    for(int i = 0; i < 16; i++)
                    {
                        if(M3060.Utilities.ByteArrayAccess.GetByteFromBuffer(configBuffer, index) != 0)
                        {
                           m_Custom1UnitName += Convert.ToChar(M3060.Utilities.ByteArrayAccess.GetByteFromBuffer(configBuffer, index));
                        }

                        index++;
                    }
                    // Puts the name into the table so GetUnitName returns it in place of the
                    // default.
                    m_UnitNames[(int)UNITS.CUSTOM_1] = m_Custom1UnitName;

                    // Unit weight is stored before calibration weight; the Custom2 block at offset
                    // 40 uses the same order.
                    m_Custom1UnitWeight = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8;
 
                    m_Custom1CalWeight = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8;

                    m_Custom2UnitName = "";
                    for(int i = 0; i < 16; i++)
                    {
                        if(M3060.Utilities.ByteArrayAccess.GetByteFromBuffer(configBuffer, index) != 0)
                        {
                           m_Custom2UnitName += Convert.ToChar(M3060.Utilities.ByteArrayAccess.GetByteFromBuffer(configBuffer, index));
                        }

                        index++;
                    }
                    m_UnitNames[(int)UNITS.CUSTOM_2] = m_Custom2UnitName;

                    m_Custom2UnitWeight = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8;
 
                    m_Custom2CalWeight = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8;

                    // Offset 72. The 32-bit value is truncated to ushort, so only its low 16 bits
                    // survive; the same holds for Constant and Threshold below.
                    m_Averages = (ushort)M3060.Utilities.ByteArrayAccess.GetInt32FromBuffer(configBuffer, index);
                    index += 4; 

                    m_FilterType = (FILTER_TYPE)M3060.Utilities.ByteArrayAccess.GetInt32FromBuffer(configBuffer, index);
                    index += 4; 

                    m_Constant = (ushort)M3060.Utilities.ByteArrayAccess.GetInt32FromBuffer(configBuffer, index);
                    index += 4;
  
                    m_Threshold = (ushort)M3060.Utilities.ByteArrayAccess.GetInt32FromBuffer(configBuffer, index);
                    index += 4;
 
                    m_ZeroRange = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8; 

                    m_CenterOfZero = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8;
  
                    m_AutoPrint = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8;
  
                    m_GrossZeroBand = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8;
  
                    // The bases are stored under first, then over, but the two range values that
                    // follow are stored over first, then under.
                    m_UnderRangeBasis = (RANGE_BASIS)M3060.Utilities.ByteArrayAccess.GetInt32FromBuffer(configBuffer, index);
                    index += 4;
  
                    m_OverRangeBasis = (RANGE_BASIS)M3060.Utilities.ByteArrayAccess.GetInt32FromBuffer(configBuffer, index);
                    index += 4;
  
                    m_OverRange = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8; 
 
                    m_UnderRange = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8;

                    m_Drift = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8; 

                    m_AZTWindow = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8; 

                    m_AZTTime = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8;
 
                    m_MotionWindow = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8; 

                    m_MotionTime = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8; 

                    // Offset 184. Any nonzero Int32 reads as true, here and for AutoTareClear.
                    m_MotionBlanking = Convert.ToBoolean(M3060.Utilities.ByteArrayAccess.GetInt32FromBuffer(configBuffer, index));
                    index += 4; 

                    m_AutoTareClear = Convert.ToBoolean(M3060.Utilities.ByteArrayAccess.GetInt32FromBuffer(configBuffer, index));
                    index += 4; 

                    m_UpdateRate = M3060.Utilities.ByteArrayAccess.GetInt32FromBuffer(configBuffer, index);
                    index += 4; 

                    m_CalibrationUnits = (UNITS)M3060.Utilities.ByteArrayAccess.GetInt32FromBuffer(configBuffer, index);
                    index += 4;   

                    m_Capacity = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8; 

                    m_Division = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    index += 8; 

                    m_CalibrationWeight = M3060.Utilities.ByteArrayAccess.GetDoubleFromBuffer(configBuffer, index);
                    // The last field ends at offset 224, well inside the 512-byte buffer.
                    index += 8; 

                    return true;
                }
              
                // A wrong check value leaves every field as it was before the call.
                return false;
            }
            catch
            {
                // An exception partway through keeps the fields assigned before it, so the
                // settings can end up mixed between the old and new file.
                return false;
            }
        }


        #region public properties

        /// <summary>
        /// This property and the ones below return the value from the last successful
        /// LoadConfiguration, or the field default if no load has succeeded.
        /// </summary>
        public UNITS CalibrationUnits
        {
            get
            {
                return(this.m_CalibrationUnits);
            }
        }

        /// <summary>
        /// SetCurrentUnit consults this flag and the other Enable properties before it sends
        /// IOCTL_SET_UNIT.
        /// </summary>
        public bool EnableLB
        {
            get
            {
                return(this.m_LB);
            }
        }
        
        public bool EnableKG
        {
            get
            {
                return(this.m_KG);
            }
        }

        public bool EnableG
        {
            get
            {
                return(this.m_G);
            }
        }

        public bool EnableOZ
        {
            get
            {
                return(this.m_OZ);
            }
        }

        public bool EnableCustom1Unit
        {
            get
            {
                return(this.m_Custom1Unit);
            }
        }

        public double Custom1CalWeight
        {
            get
            {
                return(this.m_Custom1CalWeight);
            }
        }

        public double Custom1UnitWeight
        {
            get
            {
                return(this.m_Custom1UnitWeight);
            }
        }

        public bool EnableCustom2Unit
        {
            get
            {
                return(this.m_Custom2Unit);
            }
        }

        public double Custom2CalWeight
        {
            get
            {
                return(this.m_Custom2CalWeight);
            }
        }

        public double Custom2UnitWeight
        {
            get
            {
                return(this.m_Custom2UnitWeight);
            }
        }

        public double Capacity
        {
            get
            {
                return(this.m_Capacity);
            }
        }

        public double Division
        {
            get
            {
                return(this.m_Division);
            }
        }

        public double CalibrationWeight
        {
            get
            {
                return(this.m_CalibrationWeight);
            }
        }

        public ushort Averages
        {
            get
            {
                return(this.m_Averages);
            }
        }

        public FILTER_TYPE FilterType
        {
            get
            {
                return(this.m_FilterType);
            }
        }

        public ushort Constant
        {
            get
            {
                return(this.m_Constant);
            }
        }

        public ushort Threshold
        {
            get
            {
                return(this.m_Threshold);
            }
        }

        public double MotionWindow
        {
            get
            {
                return(this.m_MotionWindow);
            }
        }

        public double MotionTime
        {
            get
            {
                return(this.m_MotionTime);
            }
        }

        public double AZTWindow
        {
            get
            {
                return(this.m_AZTWindow);
            }
        }

        public double AZTTime
        {
            get
            {
                return(this.m_AZTTime);
            }
        }

        /// <summary>
        /// The same value is copied into every ScaleData that getEventData builds.
        /// </summary>
        public bool MotionBlanking
        {
            get
            {
                return(this.m_MotionBlanking);
            }
        }

        public bool AutoTareClear
        {
            get
            {
                return(this.m_AutoTareClear);
            }
        }

        public RANGE_BASIS OverRangeBasis
        {
            get
            {
                return(this.m_OverRangeBasis);
            }
        }

        public double OverRange
        {
            get
            {
                return(this.m_OverRange);
            }
        }

        public RANGE_BASIS UnderRangeBasis
        {
            get
            {
                return(this.m_UnderRangeBasis);
            }
        }

        public double UnderRange
        {
            get
            {
                return(this.m_UnderRange);
            }
        }

        public double ZeroRange
        {
            get
            {
                return(this.m_ZeroRange);
            }
        }

        public double CenterOfZero
        {
            get
            {
                return(this.m_CenterOfZero);
            }
        }

        public double GrossZeroBand
        {
            get
            {
                return(this.m_GrossZeroBand);
            }
        }

        public double AutoPrint
        {
            get
            {
                return(this.m_AutoPrint);
            }
        }

        /// <summary>
        /// Read from offset 192 of the file. Nothing shown here sends it to the driver.
        /// </summary>
        public int UpdateRate
        {
            get
            {
                return(this.m_UpdateRate);
            }
        }

        #endregion
    }
}
