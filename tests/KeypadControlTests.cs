/*
 * Exercises the on-screen keypad and the message box on real forms by invoking their private mouse
 * handlers through reflection and pumping the message queue after each step. One keypad control is
 * initialised twice, first for a whole number and then for a comma-separated Double, and its text
 * field, error label and completion event are checked. One message box is shown three times with
 * different timeouts.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using M3060.Configuration;
using M3060.Controls;
using Xunit;

namespace M3060.Tests
{
    /// <summary>
    /// KeypadControl on a form under Xvfb, its keys pressed through their mouse handlers.
    /// </summary>
    public class KeypadControlTests
    {
        /// <summary>
        /// Calls the pb-named button's down handler, then its up handler, with a null sender and a
        /// left click at 10,10, then lets the form process what they queued.
        /// </summary>
        static void Press(KeypadControl keypad, string key)
        {
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0);
            foreach (string handler in new string[] { "_MouseDown", "_MouseUp" })
                typeof(KeypadControl).GetMethod("pb" + key + handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(keypad, new object[] { null, click });
            Application.DoEvents();
        }

        /// <summary>
        /// Reads a non-public field by name; a wrong name makes GetField return null and the call
        /// throw.
        /// </summary>
        static T Field<T>(KeypadControl keypad, string name)
        {
            return (T)typeof(KeypadControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keypad);
        }

        [Fact]
        public void KeypadRejectsAnOutOfRangeEntryAndAcceptsTheCorrectedOne()
        {
            using (Form form = new Form())
            {
                KeypadControl keypad = new KeypadControl();
                form.Controls.Add(keypad);
                int completed = 0;
                keypad.DataEntryComplete += () => completed++;
                // UInt16 from 0 to 100, no timeout
                Assert.True(keypad.Init(DATA_TYPE.NUMERIC, FIELD_TYPE.UInt16, 100, 0, 5, 0, -1, "", null, "7"));
                keypad.InitGraphics(KeypadControl.DECIMAL_COMMA.Decimal);
                form.Show();
                TextBox text = Field<TextBox>(keypad, "txtEditField");
                text.Select();
                Application.DoEvents();

                // Decimal is expected to be ignored, so the keys give 123, above the maximum of
                // 100: Enter must show the range error and leave DataEntryComplete unraised.
                Press(keypad, "One");
                Press(keypad, "Decimal");   // no point in a whole number
                Press(keypad, "Two");
                Press(keypad, "Three");
                Assert.Equal("123", text.Text);
                Press(keypad, "Enter");
                Assert.Equal(0, completed);
                Assert.True(Field<Label>(keypad, "lblError").Visible);
                Assert.Equal("Please enter a value between 0 and 100", Field<Label>(keypad, "lblError").Text);

                // A short Clear removes one character, leaving 12, which is in range and completes
                // with OK.
                Press(keypad, "Clear");
                Press(keypad, "Enter");
                Assert.Equal(1, completed);
                Assert.Equal(DialogResult.OK, keypad.KeypadResult);
                Assert.Equal("12", keypad.ReturnValue);
                keypad.DeInitGraphics();

                // shown again for a Double with a comma separator; Clear held after another key empties the field
                Assert.True(keypad.Init(DATA_TYPE.NUMERIC, FIELD_TYPE.Double, 100, 0, 8, 0, -1, "", null, "7"));
                keypad.InitGraphics(KeypadControl.DECIMAL_COMMA.Comma);
                // With the comma separator the Decimal key must insert a comma, giving 1,5 in the
                // TextBox fetched before the second Init.
                Press(keypad, "One");
                Press(keypad, "Decimal");
                Press(keypad, "Five");
                Assert.Equal("1,5", text.Text);
                Press(keypad, "Two");
                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0);
                // Only the down handler runs, so Clear stays pressed; two seconds of pumping give
                // the hold time to act before the empty field is checked.
                typeof(KeypadControl).GetMethod("pbClear_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(keypad, new object[] { null, click });
                for (DateTime end = DateTime.Now.AddSeconds(2); DateTime.Now < end; System.Threading.Thread.Sleep(20))
                    Application.DoEvents();
                Assert.Equal("", text.Text);
                keypad.DeInitGraphics();
            }
        }

        [Fact]
        public void MsgBoxClosesOnItsTimeoutAndNotOnceReused()
        {
            using (MsgBox box = new MsgBox("Title", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.None, "Prompt", 1))
            {
                box.Show();
                // Pumps until the box hides itself or 4 s pass; a timeout of 1 must close it with
                // OK.
                for (DateTime end = DateTime.Now.AddSeconds(4); box.Visible && DateTime.Now < end; System.Threading.Thread.Sleep(20))
                    Application.DoEvents();
                Assert.False(box.Visible);
                Assert.Equal(DialogResult.OK, box.DialogResult);

                // OK pressed before a timeout, then the box reused with none: it stays open
                box.Init("Title", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.None, "Prompt", 5);
                box.Show();
                Application.DoEvents();
                // The OK key's up handler, called with null arguments, must close the box before
                // its timeout of 5 runs out.
                typeof(MsgBox).GetMethod("picKey2Up_MouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { null, null });
                Assert.False(box.Visible);
                box.Init("Title", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.None, "Prompt", MsgBox.MSG_DISPLAY_NO_TIMEOUT);
                box.Show();
                // Reused with MSG_DISPLAY_NO_TIMEOUT, the box must still be visible after 2.5 s of
                // pumping.
                for (DateTime end = DateTime.Now.AddSeconds(2.5); DateTime.Now < end; System.Threading.Thread.Sleep(20))
                    Application.DoEvents();
                Assert.True(box.Visible);
            }
        }
    }
}
