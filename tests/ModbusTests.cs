/*
 * Calls the modbus class directly on the port named by DRIVE_PORT: function 16 writes, function 3
 * reads, and a failure returns false with a reason in modbusStatus. Each test opens its own link
 * through Ui.OpenDrive and closes it.
 */
using System.Diagnostics;
using Xunit;

namespace 串口测试.Tests
{
    /// <summary>
    /// The serial link, through modbus against the drive stand-in.
    /// </summary>
    public class ModbusTests
    {
        [Fact]
        public void WrittenRegistersAreReadBack()
        {
            modbus mb = Ui.OpenDrive();
            try
            {
                // Three registers are written from 300; the value 65535 checks that a full 16-bit
                // word survives the round trip.
                Assert.True(mb.SendFc16(1, 300, 3, new ushort[] { 7, 65535, 0x1234 }), mb.modbusStatus);
                ushort[] values = new ushort[5];
                Assert.True(mb.SendFc3(1, 3, 300, 3, ref values), mb.modbusStatus);
                // The buffer holds five values but only three were read, so the last two stay 0.
                Assert.Equal(new ushort[] { 7, 65535, 0x1234, 0, 0 }, values);
            }
            finally
            {
                mb.Close();
            }
        }

        [Fact]
        public void AnotherSlaveTimesOutWithinASecond()
        {
            modbus mb = Ui.OpenDrive();
            try
            {
                ushort[] values = new ushort[1];
                Stopwatch watch = Stopwatch.StartNew();
                // Slave 2 never answers, so the read must give up close to one second (1200 ms
                // leaves slack).
                Assert.False(mb.SendFc3(2, 3, 0, 1, ref values));
                Assert.InRange(watch.ElapsedMilliseconds, 0, 1200);
                Assert.Contains("timeout", mb.modbusStatus);
                // The link still answers afterwards.
                Assert.True(mb.SendFc3(1, 3, 0, 1, ref values), mb.modbusStatus);
            }
            finally
            {
                mb.Close();
            }
        }

        [Fact]
        public void ExceptionReplyAndClosedPortGiveFalse()
        {
            modbus mb = Ui.OpenDrive();
            ushort[] values = new ushort[1];
            // Function code 4 gets an exception reply, whose code 1 is reported in modbusStatus.
            Assert.False(mb.SendFc3(1, 4, 0, 1, ref values));
            Assert.Equal("Exception code 1", mb.modbusStatus);
            Assert.True(mb.Close(), mb.modbusStatus);
            // After Close, a send fails at once instead of waiting for a timeout.
            Assert.False(mb.SendFc16(1, 0, 1, values));
            Assert.Equal("Serial port not open", mb.modbusStatus);
        }
    }
}
