/*
 * Drives the Output, Input and GPIO classes and checks them against the PAD1: device's registers,
 * read back directly. Each test writes a known value into a register, acts through the class, then
 * compares the register's low byte; the input test instead changes the register and waits for the
 * Input object to react.
 */
using System.Reflection;
using System.Threading;
using M3060.Drivers;
using M3060.Hardware;
using Xunit;

namespace M3060.Tests
{
    /// <summary>
    /// Output and Input through GPIO; the FPGA's shift registers are read and set on the PAD1:
    /// device as the hardware would (outputs and inputs are active low).
    /// </summary>
    public class HardwareTests
    {
        const uint SHIFT_OUT = 0x0A003000;
        const uint SHIFT_IN = 0x0A003002;

        /// <summary>
        /// Opens PAD1: on every call, writes the two bytes only when given, then reads two bytes
        /// back and returns just the first.
        /// </summary>
        static byte Register(uint address, byte[] write)
        {
            DriverInterface pad = new DriverInterface();
            byte[] value = new byte[2];
            pad.ALNEREX_CreateFile("PAD1:");
            if (write != null)
                pad.ALNEREX_DeviceIoControl(address, write, 2, null, 0);
            pad.ALNEREX_DeviceIoControl(address, null, 0, value, 2);
            pad.ALNEREX_CloseHandle();
            return value[0];
        }

        [Fact]
        public void OutputSwitchesItsLine()
        {
            // All ones leaves every active-low output off; switching OUTPUT_2 on must clear only
            // bit 0x40, giving 0xBF.
            Register(SHIFT_OUT, new byte[] { 0xFF, 0xFF });
            Output output = new Output(Output.HARDWARE_Outputs.OUTPUT_2, Output.OutputStates.ON);
            Assert.Equal(0xFF & ~0x40, Register(SHIFT_OUT, null));
            output.State = Output.OutputStates.OFF;
            Assert.Equal(0xFF, Register(SHIFT_OUT, null));
        }

        [Fact]
        public void SerialReceiveAndTransmitSwitchOnlyTheirOwnBit()
        {
            const uint P7_UART = 0x0A000800;
            // From 0x03, disabling receive must leave 0x01; after receive is enabled again,
            // disabling transmit must leave 0x02.
            Register(P7_UART, new byte[] { 0x03, 0x00 });
            GPIO.DisableReceive_P7();
            Assert.Equal(0x01, Register(P7_UART, null));
            GPIO.EnableReceive_P7();
            GPIO.DisableTransmit_P7();
            Assert.Equal(0x02, Register(P7_UART, null));
        }

        [Fact]
        public void InputRaisesActivateWhenItsLineGoesLow()
        {
            Register(SHIFT_IN, new byte[] { 0xFF, 0xFF });
            Input input = new Input(Input.HARDWARE_INPUTS.INPUT_3);
            ManualResetEvent activated = new ManualResetEvent(false);
            input.ActivateEvent += sender => activated.Set();
            try
            {
                Assert.Equal(Input.InputStates.OFF, input.State);
                // 0x7F pulls the top bit of the low byte low; the event comes later, so the wait
                // allows 3000 ms.
                Register(SHIFT_IN, new byte[] { 0x7F, 0xFF });
                Assert.True(activated.WaitOne(3000), "no ActivateEvent");
                Assert.Equal(Input.InputStates.ON, input.State);
            }
            finally
            {
                // Done in finally, so the private InputMonitorTerminate flag is raised even after
                // a failed assertion.
                typeof(Input).GetField("InputMonitorTerminate", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(input, true);
            }
        }
    }
}
