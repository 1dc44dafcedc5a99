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
        static void Press(KeypadControl keypad, string key)
        {
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0);
            foreach (string handler in new string[] { "_MouseDown", "_MouseUp" })
                typeof(KeypadControl).GetMethod("pb" + key + handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(keypad, new object[] { null, click });
            Application.DoEvents();
        }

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

                Press(keypad, "One");
                Press(keypad, "Decimal");   // no point in a whole number
                Press(keypad, "Two");
                Press(keypad, "Three");
                Assert.Equal("123", text.Text);
                Press(keypad, "Enter");
                Assert.Equal(0, completed);
                Assert.True(Field<Label>(keypad, "lblError").Visible);
                Assert.Equal("Please enter a value between 0 and 100", Field<Label>(keypad, "lblError").Text);

                Press(keypad, "Clear");
                Press(keypad, "Enter");
                Assert.Equal(1, completed);
                Assert.Equal(DialogResult.OK, keypad.KeypadResult);
                Assert.Equal("12", keypad.ReturnValue);
                keypad.DeInitGraphics();
            }
        }
    }
}
