using System;
using System.Threading;
using System.Windows.Forms;

using M3060.Drivers;

namespace M3060
{
    /// <summary>
    /// Tells the user application what other programs ask of it. A background thread waits on the
    /// named events NOTIFY_ENTER_MENUS_EVENT and NOTIFY_EXIT_MENUS_EVENT (signalled by the menus
    /// program) and EXIT_APPLICATION (signalled by the updater) and raises EnterMenusEvent,
    /// ExitMenusEvent and RequestApplicationExitEvent. The events are raised on the thread that
    /// created this object when it is a UI thread, otherwise on the wait thread.
    /// </summary>
    public class Notification
    {
        // The wait returns this often so that Dispose can end the thread.
        private const uint WAIT_TIME = 200;

        public event EventHandler EnterMenusEvent;
        public event EventHandler ExitMenusEvent;
        public event EventHandler RequestApplicationExitEvent;

        private DriverInterface alnerex_driver = new DriverInterface();

        // The wait result is the index into this array: 0 enter menus, 1 exit menus, 2 exit
        // application.
        private IntPtr[] eventHandles;

        private Thread notifyThread;
        private volatile bool runThread = true;
        // Created on the creating thread when that is a UI thread; the events are invoked through it.
        private Control creator;

        public Notification()
        {
            if (SynchronizationContext.Current != null)
            {
                creator = new Control();
                creator.CreateControl();
            }

            eventHandles = new IntPtr[] { alnerex_driver.ALNEREX_CreateEvent("NOTIFY_ENTER_MENUS_EVENT"),
                                          alnerex_driver.ALNEREX_CreateEvent("NOTIFY_EXIT_MENUS_EVENT"),
                                          alnerex_driver.ALNEREX_CreateEvent("EXIT_APPLICATION") };

            notifyThread = new Thread(new ThreadStart(WaitForNotification));
            notifyThread.Name = "NotificationMonitor";
            notifyThread.IsBackground = true;
            notifyThread.Start();
        }

        /// <summary>
        /// Ends the wait thread and closes the event handles.
        /// </summary>
        public void Dispose()
        {
            runThread = false;
            notifyThread.Join();

            foreach (IntPtr handle in eventHandles)
            {
                alnerex_driver.ALNEREX_CloseHandle(handle);
            }

            if (creator != null)
            {
                creator.Dispose();
            }
        }

        private void WaitForNotification()
        {
            uint index;

            while (runThread)
            {
                index = alnerex_driver.ALNEREX_WaitForMultipleObjects(eventHandles, false, WAIT_TIME);

                if (index < eventHandles.Length)
                {
                    if (creator != null)
                    {
                        creator.BeginInvoke(new WaitCallback(RaiseEvent), new object[] { index });
                    }
                    else
                    {
                        RaiseEvent(index);
                    }
                }
            }
        }

        // The handler is read when the event is raised, so one removed meanwhile is not called.
        private void RaiseEvent(object index)
        {
            EventHandler handler;

            switch ((uint)index)
            {
                case 0: handler = EnterMenusEvent; break;
                case 1: handler = ExitMenusEvent; break;
                default: handler = RequestApplicationExitEvent; break;
            }

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
