using System;
using System.Threading;
using System.Windows.Forms;

using M3060.Weighing;

namespace M3060.Communications.Protocols
{
    /// <summary>
    /// RD40 remote display and keypad on a serial port. Wire format (ASCII):
    /// <para>Out: on each scale display update, in NORMAL mode the scale's active value, in MESSAGE
    /// mode Message; either one padded with spaces on the left to 6 (SHORT) or 8 (LONG) characters,
    /// then CR (0x0D).</para>
    /// <para>In: one byte per key or input. 'H', 'G', 'P', 'T', 'Z' are the short presses of the
    /// Hold, Gross/Net, Print, Tare and Zero keys; '1', '2', '3' inputs 1 to 3; 'L' the long press
    /// of input 2. Other bytes are ignored.</para>
    /// The events are raised on the thread that created the object when it is a UI thread, otherwise
    /// on the port's receive thread.
    /// </summary>
    public class RD40
    {
        public enum MODE { NORMAL, MESSAGE }

        public enum MESSAGE_LENGTH { SHORT, LONG }

        public event EventHandler HoldKey_ShortPressEvent;
        public event EventHandler GrossKey_ShortPressEvent;
        public event EventHandler PrintKey_ShortPressEvent;
        public event EventHandler TareKey_ShortPressEvent;
        public event EventHandler ZeroKey_ShortPressEvent;
        public event EventHandler Input1_Event;
        public event EventHandler Input2_Event;
        public event EventHandler Input3_Event;
        public event EventHandler Input2_LongPressEvent;

        private SerialComm port;
        private Scale scale;
        private int width;
        // Created on the creating thread when that is a UI thread; the events are invoked through it.
        private Control creator;

        private MODE m_Mode;
        public MODE Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; }
        }

        private string m_Message = "";
        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }

        public RD40(SerialComm port, Scale scale, MODE mode, MESSAGE_LENGTH length)
        {
            this.port = port;
            this.scale = scale;
            this.m_Mode = mode;
            this.width = (length == MESSAGE_LENGTH.SHORT) ? 6 : 8;
            if (SynchronizationContext.Current != null)
            {
                creator = new Control();
                creator.CreateControl();
            }

            scale.DisplayUpdateEvent += new Scale.DisplayUpdateDelegate(scale_DisplayUpdateEvent);
            port.DataReceived += new ComDevice.DataReceivedEventHandler(port_DataReceived);
        }

        /// <summary>
        /// Stops the display frames and the key events.
        /// </summary>
        public void Dispose()
        {
            scale.DisplayUpdateEvent -= new Scale.DisplayUpdateDelegate(scale_DisplayUpdateEvent);
            port.DataReceived -= new ComDevice.DataReceivedEventHandler(port_DataReceived);

            // Under the lock, so no byte being received is passed to a disposed control.
            lock (this)
            {
                if (creator != null)
                {
                    creator.Dispose();
                }
            }
        }

        private void scale_DisplayUpdateEvent(object sender, DisplayUpdateEventArgs eventArgs)
        {
            string text = (m_Mode == MODE.NORMAL) ? eventArgs.RequestData.ActiveValue : m_Message;

            port.Send(text.PadLeft(width) + "\r");
        }

        private void port_DataReceived(object sender, EventArgs e)
        {
            byte ch;

            lock (this)
            {
                while (port.Receive(out ch))
                {
                    if (creator == null)
                    {
                        RaiseEvent(ch);
                    }
                    else if (!creator.IsDisposed)
                    {
                        creator.BeginInvoke(new WaitCallback(RaiseEvent), new object[] { ch });
                    }
                }
            }
        }

        // The handler is read when the event is raised, so one removed meanwhile is not called.
        private void RaiseEvent(object ch)
        {
            EventHandler handler;

            switch ((char)(byte)ch)
            {
                case 'H': handler = HoldKey_ShortPressEvent; break;
                case 'G': handler = GrossKey_ShortPressEvent; break;
                case 'P': handler = PrintKey_ShortPressEvent; break;
                case 'T': handler = TareKey_ShortPressEvent; break;
                case 'Z': handler = ZeroKey_ShortPressEvent; break;
                case '1': handler = Input1_Event; break;
                case '2': handler = Input2_Event; break;
                case '3': handler = Input3_Event; break;
                case 'L': handler = Input2_LongPressEvent; break;
                default: handler = null; break;
            }

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
