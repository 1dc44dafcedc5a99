using System;
using System.Windows.Forms;

namespace M3060.OS
{
    /// <summary>
    /// Types into the text control that has the focus, as key strokes from the keypad would. The
    /// text is edited directly, so no key events are raised.
    /// </summary>
    public static class VirtualKeyboard
    {
        private static bool m_Shift = false;

        /// <summary>
        /// The focused control of the active form, or of the first open form that has one.
        /// </summary>
        private static Control FocusedControl()
        {
            Control found = null;
            foreach (Form form in Application.OpenForms)
            {
                Control c = form;
                while (c is ContainerControl && ((ContainerControl)c).ActiveControl != null)
                {
                    c = ((ContainerControl)c).ActiveControl;
                }
                if (c != form && (found == null || form.ContainsFocus))
                {
                    found = c;
                }
            }
            return found;
        }

        /// <summary>
        /// Types the characters of s at the caret, replacing any selection.
        /// </summary>
        public static void PostKeyboardMessage(string s)
        {
            Control c = FocusedControl();
            if (c is TextBoxBase)
            {
                ((TextBoxBase)c).SelectedText = s;
            }
        }

        public static void VirtualShiftOn()
        {
            m_Shift = true;
        }

        public static void VirtualShiftOff()
        {
            m_Shift = false;
        }

        /// <summary>
        /// Presses and releases one key (Left, Back or End act on a text control; with Shift
        /// held, Left and End extend the selection).
        /// </summary>
        public static void VirtualKeyPress(int virtualKey)
        {
            Control c = FocusedControl();
            if (!(c is TextBoxBase))
            {
                return;
            }
            TextBoxBase tb = (TextBoxBase)c;
            int start = tb.SelectionStart;
            int length = tb.SelectionLength;

            switch ((Keys)virtualKey)
            {
                case Keys.Left:
                    if (m_Shift)
                    {
                        if (start > 0)
                        {
                            tb.Select(start - 1, length + 1);
                        }
                    }
                    else if (length > 0)
                    {
                        tb.Select(start, 0);
                    }
                    else if (start > 0)
                    {
                        tb.Select(start - 1, 0);
                    }
                    break;
                case Keys.End:
                    if (m_Shift)
                    {
                        tb.Select(start, tb.TextLength - start);
                    }
                    else
                    {
                        tb.Select(tb.TextLength, 0);
                    }
                    break;
                case Keys.Back:
                    if (length > 0)
                    {
                        tb.SelectedText = "";
                    }
                    else if (start > 0)
                    {
                        tb.Select(start - 1, 1);
                        tb.SelectedText = "";
                    }
                    break;
            }
        }
    }
}
